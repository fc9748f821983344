/*
 * Drives the front-end menus of a four-player game and hands the chosen line-up to the level.
 * Start picks the first screen from static flags that outlive scene loads: the intro, the main
 * screen, level selection or an immediate rematch. UpdateMenu moves between the main, game mode,
 * character, level and loading screens on "confirm", "back" and "back_to_menu", and each screen
 * spawns fresh selection cursors from selectionPrefab. OnGUI draws whichever screen flag is set
 * and records the portrait rectangles that cursors query through CursorHitsRect and the other
 * getters. After the loading screen's confirm, InitCharacters spawns the characters, fills the
 * static HUD texture arrays and destroys this menu object, while Update runs an idle timer that
 * returns to the main screen.
 */
#pragma warning disable 0168
using UnityEngine;

public class CharacterAssets : MonoBehaviour {
	/// <summary>
	/// Movie started by InitIntro and drawn full-screen by OnGUI until it stops playing.
	/// </summary>
	public MovieTexture JARRRIntro;
	public GameObject selectionPrefab;
	/// <summary>
	/// Most recently spawned cursor; screens with one cursor destroy it through this reference when
	/// leaving, and OnGUI reads its options focus on level selection.
	/// </summary>
	private GameObject selectionCursor;
	
	public enum Characters {Sherman,Helmut,Nikolai,Louis,None};
	/// <summary>
	/// Chosen character per player slot, index 0 being player 1; None marks an empty slot, which
	/// InitCharacters skips when counting and spawning.
	/// </summary>
	public Characters[] characterTypes = new Characters[4];
	/// <summary>
	/// Template copied element by element into characterTypes to reset every slot to None.
	/// </summary>
	public Characters[] cleanCharacterTypes = new Characters[] {Characters.None,Characters.None,Characters.None,Characters.None};
	/// <summary>
	/// InitCharacters matches each prefab by its name against the enum name, so a prefab spawns
	/// only if named exactly Sherman, Helmut, Nikolai or Louis; characterHolderPrefabs is read at
	/// the same index.
	/// </summary>
	public GameObject[] characterPrefabs = new GameObject[4];
	public GameObject[] characterHolderPrefabs = new GameObject[4];
	
	public Texture2D[] characterGUITextures = new Texture2D[4];					//[4(Sherman, Helmut, Nikolai, Louis)]  Full color textures for main selection menu	
	public Texture2D[] characterGUITexturesNotActive = new Texture2D[4];			//[4(Sherman, Helmut, Nikolai, Louis)]  Desaturated color for after player has selected
	public Texture2D[] characterGUISilhouettes = new Texture2D[4];					//[4(Sherman, Helmut, Nikolai, Louis)]  Black silhouette textures for main selection menu
	public Texture2D[] characterCursorGUITextures = new Texture2D[4];				//[4(Player1, Player2, Player3, Player4)] Cursor textures
	public Texture2D[] characterCursorReadyGUITextures = new Texture2D[4];			//[4(Player1, Player2, Player3, Player4)] Cursor textures for ready players
	/// <summary>
	/// Row 0 is set to the full-colour portraits and row 1 to the silhouettes in Start; OnGUI loops
	/// over both rows, drawing row 0 and only storing rectangles for row 1.
	/// </summary>
	[HideInInspector]
	public Texture2D[][] characterTextures = new Texture2D[2][];		//This groups the above textures together for get character by type function
	
	
	public Texture2D[] characterPortraits = new Texture2D[4];							//[4(Sherman, Helmut, Nikolai, Louis)]
	public Texture2D[] characterPortraitsRed = new Texture2D[4];						//[4(Sherman, Helmut, Nikolai, Louis)]
	public Texture2D[] characterPortraitsBlue = new Texture2D[4];						//[4(Sherman, Helmut, Nikolai, Louis)]
	public Texture2D[] characterPortraitsChosen = new Texture2D[4];					//[4(Sherman, Helmut, Nikolai, Louis)]
	public Texture2D[] playersNamesActive = new Texture2D[4];							//[4(Player 1, Player 2, Player 3, Player 4)]
	public Texture2D[] playersNamesNotActive = new Texture2D[4];						//[4(Player 1, Player 2, Player 3, Player 4)]
	
	public Texture2D[] freeForAllTextures = new Texture2D[4];							//[4(Sherman, Helmut, Nikolai, Louis)]
	public Texture2D[] freeForAllButton = new Texture2D[2];							//Free for all button active and inactive
	public Texture2D[] versusButton = new Texture2D[2];								//Versus button active and inactive
	
	public Texture2D[] levelTextures = new Texture2D[6];								//[6(Level_1, Level_2, Level_3, Level_4, Level_5, Level_6)]
	public Texture2D[] levelTexturesNot = new Texture2D[6];
	public Texture2D[] levelTexturesBig = new Texture2D[6];
	public Texture2D[] levelTexturesVersus = new Texture2D[6];						//[6(Level_1, Level_2, Level_3, Level_4, Level_5, Level_6)]
	public Texture2D[] levelTexturesVersusNot = new Texture2D[6];
	public Texture2D[] levelTexturesVersusBig = new Texture2D[6];
	
	public Texture2D[] loadingScreen = new Texture2D[2];								//Loading and loading complete
	public Texture2D[] characterOverlay = new Texture2D[4];							//[4(Sherman, Helmut, Nikolai, Louis) ] Overlay On top of HUD portrait
	public Texture2D[] characterBorders = new Texture2D[6];							//[6(Sherman, Helmut, Nikolai, Louis, Red, Blue) ] Outside border around HUD portrait
	public Texture2D levelBack,backgroundTexture,logoTexture,backTexture,confirmButtonTexture,nextButtonTexture;
	public Texture2D notActive,textOverlay,versusTexture,mainScreen,chooseACharacter;
	
	public Texture2D minimumTexture,minimumVersusTexture,readyTexture,confirmTexture,joinTexture;
	public Texture2D focusSmallTexture,focusTexture,focusSmallTextureInactive,focusTextureInactive;
	
	public Texture2D numberOfLivesText,numberOfTeamLivesText,numberOfBombPilesText;
	
	
	/// <summary>
	/// Statics survive scene loads, so these carry the last line-up, mode and level into the next
	/// menu or rematch; UpdateMenu assigns last_character_types the characterTypes array itself,
	/// not a copy.
	/// </summary>
	static public Characters[] last_character_types = new Characters[] {Characters.None,Characters.None,Characters.None,Characters.None};
	/// <summary>
	/// Each player's HUD textures, filled by InitCharacters: [0] overlay, [1] portrait, [2] border,
	/// [3] player name.
	/// </summary>
	static public Texture2D[] character_one_tex = new Texture2D[4];
	static public Texture2D[] character_two_tex = new Texture2D[4];
	static public Texture2D[] character_three_tex = new Texture2D[4];
	static public Texture2D[] character_four_tex = new Texture2D[4];
	static public Texture2D stars;
	/// <summary>
	/// Prefab index of each player's character, written by InitCharacters as it spawns them.
	/// </summary>
	static public int[] end_tags = new int[4];
	/// <summary>
	/// Reset to 0 in Start and raised once per non-None slot in InitCharacters; e.g. a line-up of
	/// Sherman, None, Louis, None gives 2.
	/// </summary>
	static public int num_players_joined=0;
	static public bool two_versus_two = false;
	static public int selected_level=0;
	/// <summary>
	/// Once set on the first menu start, later Start calls of the menu go straight to level
	/// selection with the previous mode and line-up.
	/// </summary>
	static public bool back_to_level_select=false;
	static public string last_game_mode = string.Empty;
	static public bool rematch = false;
	
	/// <summary>
	/// Hold the non-versus level textures captured in Start, so InitLevelSelection can restore them
	/// after a 2V2 visit has overwritten the instance arrays.
	/// </summary>
	static public Texture2D[] level_standard_active = new Texture2D[6];
	static public Texture2D[] level_standard_inactive = new Texture2D[6];
	static public Texture2D[] level_standard_big = new Texture2D[6];
	
	static public Texture2D logo_texture;
	static public Texture2D back_texture;
	static public Texture2D confirm_texture;
	static public Texture2D vs_texture;
	
	//Level Assets
	static public bool skip_character_selection;
	public bool skipModeSelection = false;
	public bool skipCharacterSelection;
	public bool twoVersusTwoWithoutCharacterSelect = false;
	
	//Input Timeout, if user has not input anything for timeToReturnToSplash seconds kick back to starting screen
	static public bool back_to_splash_timer = false;
	/// <summary>
	/// Seconds since the last UpdateMenu call; Update adds Time.deltaTime to it while
	/// back_to_splash_timer is set.
	/// </summary>
	static public float back_to_splash_elapsed = 0.0f;
	public float timeToReturnToSplash;
	
	/// <summary>
	/// True until the first intro finishes or a skip path clears it; being static, it stays false
	/// for later loads, which then open the main screen directly.
	/// </summary>
	static public bool show_intro = true;
	
	#region Private variables 
	
	[HideInInspector]
	public int numberOfPlayers,numberOfPlayersReady,numberOfPlayersJoined;
	private bool init_game = false;
	/// <summary>
	/// Indexed by character, not player: a true entry makes OnGUI draw that portrait with the
	/// desaturated texture.
	/// </summary>
	private bool[] character_chosen = new bool[4];
	/// <summary>
	/// Resized to numberOfPlayers by InitCharacterSelection; SetReady writes into it.
	/// </summary>
	private bool[] player_ready = new bool[1];
	/// <summary>
	/// char_rects are rewritten by OnGUI every frame on character selection and read by
	/// CursorHitsRect; before the first draw they are all zero-sized rectangles.
	/// </summary>
	private Rect[] char_rects = new Rect[4],sil_rects = new Rect[4],num_player_rects = new Rect[3];
	private int[] num_players = new int[3]{2,3,4};
	private float scale;
	

	/// <summary>
	/// Name table shared by SetCharacterType, GetType, GetIndexOfType and CursorHitsRect; its order
	/// matches the Characters enum and the per-character texture arrays.
	/// </summary>
	private string[] character_types = new string[4] {"Sherman","Helmut","Nikolai","Louis"};
	
	private bool menu_played = false;
	private float scale_factor = 0.0f;
	private bool[] current_menu = new bool[] {true,false};
	
	private bool show_main_screen;
	private bool show_game_mode_selection;
	private bool show_character_selection;
	private bool show_level_selection;
	private bool show_loading_screen;
	
	#endregion
	
	// Use this for initialization
	void Start () {
		// Copied element by element, so characterTypes keeps its own array instead of sharing
		// cleanCharacterTypes.
		for(int i=0;i<cleanCharacterTypes.Length;i++){
			this.characterTypes[i] = this.cleanCharacterTypes[i];
		}
		
		// Captures the inspector's standard level arrays before any versus swap in
		// InitLevelSelection replaces the instance fields.
		level_standard_big = this.levelTexturesBig;
		level_standard_active = this.levelTextures;
		level_standard_inactive = this.levelTexturesNot;
		vs_texture = this.versusTexture;
		
		Globals.loading_screen_active = false;
		Globals.load_finished = false;
		
		stars = this.notActive;
		
		confirm_texture = confirmButtonTexture;
		back_texture = backTexture;
		logo_texture = logoTexture;
		// Fits the background's height to the screen: a 1440-pixel-high background on a 1080-pixel
		// screen gives 0.75, and every menu size in OnGUI is multiplied by it.
		this.scale_factor = Screen.height/ ((float)this.backgroundTexture.height);
		this.scale = Screen.width*.0005f;
		CharacterAssets.num_players_joined = 0;
		// Copied into the static so OnGUI, Update and InitCharacters read the setting; Update's
		// rematch check depends on it.
		CharacterAssets.skip_character_selection = this.skipCharacterSelection;
	
		this.characterTextures[0] = this.characterGUITextures;
		this.characterTextures[1] = this.characterGUISilhouettes;
		
		if(!skip_character_selection){
			if(rematch){
				// Rematch skips every menu: the level is begun at once, and Update spawns the previous
				// line-up once the level has loaded.
				this.characterTypes = last_character_types;
				BeginLevel();
			}else{
				this.numberOfPlayers = 4;
				selected_level = 0;
				// Coming back from a finished game lands on level selection with the previous mode
				// and line-up, while the first start plays the intro or shows the main screen.
				if(back_to_level_select){
					RefreshGameMode(last_game_mode);
					this.characterTypes = last_character_types;
					this.menu_played = false;
					InitLevelSelection();
				}else{
					if(!skipModeSelection){
						if(show_intro){
							InitIntro();
						}else{
							InitMainScreen();
						}
						// Set here so the next Start of this menu goes to level selection instead
						// of the intro.
						back_to_level_select = true;
					}else{
						// No intro plays here; left set, OnGUI would find no movie playing and open
						// the main screen over character selection.
						show_intro = false;
						InitCharacterSelection("FFA");
						back_to_level_select = true;
					}
				}
			}
		}else{
			
			// Without character selection, nothing waits for a loading screen, so loading is
			// marked finished at once. No intro plays either, so OnGUI must not open the main screen.
			show_intro = false;
			// No mode screen runs, so the team mode comes from the inspector setting.
			two_versus_two = twoVersusTwoWithoutCharacterSelect;
			Globals.loading_screen_active = false;
			Globals.load_finished = true;
		}
	}
	
	/// <summary>
	/// Maps a character name to its slot in a four-element per-character array; any other name,
	/// including "None" from an empty player slot, falls back to index 0, the Sherman texture.
	/// </summary>
	private Texture2D GetTextureByType(string _type,Texture2D[] _tex){
		switch(_type){
			case "Sherman":
				return _tex[0];
			case "Helmut":
				return _tex[1];
			case "Nikolai":
				return _tex[2];
			case "Louis":
				return _tex[3];
			default:
				return _tex[0];
		}
	} 
	
	/// <summary>
	/// Records the mode so later returns to level or character selection can rebuild it, then opens
	/// character selection, where InitCharacterSelection turns the mode into two_versus_two.
	/// </summary>
	public void SetGameMode(string mode){
		if(mode == "FFA"){
			
		}else if(mode == "2V2"){
			
		}
		last_game_mode = mode;
		InitCharacterSelection(mode);
	}
	
	public void RefreshGameMode(string mode){
		if(mode == "FFA"){
			
		}else if(mode == "2V2"){
			
		}
	}
	
	public void SetLevelSelected(int level){
		selected_level = level;
	}
	
	/// <summary>
	/// Single entry point for menu input: each action acts on whichever screen flag is set, and
	/// every call restarts the idle timer, so the timeout in Update fires only after
	/// timeToReturnToSplash seconds without a call.
	/// </summary>
	public void UpdateMenu(string action){
		if(!back_to_splash_timer){
			back_to_splash_timer = true;
		}
		CharacterAssets.back_to_splash_elapsed = 0f;
		if(action == "confirm"){
			if(show_main_screen){
				Object.Destroy(selectionCursor);
				AudioManager.Set2DSound(AudioManager.standard_menu[1]);
				InitGameModeSelection();
			}else if(show_game_mode_selection){
				AudioManager.Set2DSound(AudioManager.standard_menu[1]);
				Object.Destroy(selectionCursor);
			}else if(show_character_selection){
				// Shares the array rather than copying it, so later writes to characterTypes
				// elements also change last_character_types.
				last_character_types = characterTypes;
				// Destroy takes effect at the end of the frame, so childCount does not shrink
				// inside this loop and every cursor child is reached.
				for(int i=0;i<transform.childCount;i++){
					Object.Destroy(this.transform.GetChild(i).gameObject);
				}
				
				InitLevelSelection();
				AudioManager.Set2DSound(AudioManager.standard_menu[1]);
			}else if(show_level_selection){
				Object.Destroy(selectionCursor);
				
				// The loading screen starts the level load at once; its own confirm later spawns
				// the characters.
				InitLoadingScreen();
				AudioManager.Set2DSound(AudioManager.standard_menu[1]);
				
			}else if(show_loading_screen){
				// Confirm on the loading screen hands the line-up to the level; InitCharacters
				// then destroys this object.
				InitCharacters();
				AudioManager.Set2DSound(AudioManager.standard_menu[1]);
				
			}
		}else if(action == "back"){
			if(show_main_screen){
				// Back from the main screen quits the application.
				Application.Quit();
			}else if(show_game_mode_selection){
				Object.Destroy(selectionCursor);
				InitMainScreen();
				AudioManager.Set2DSound(AudioManager.standard_menu[0]);
			}else if(show_character_selection){
				// With mode selection skipped there is no earlier screen, so back does nothing
				// here.
				if(!skipModeSelection){
					show_game_mode_selection = true;
					//reset my characters
					for(int i = 0;i<this.cleanCharacterTypes.Length;i++){
						this.characterTypes[i] = this.cleanCharacterTypes[i];
					}
					this.character_chosen = new bool[4];
					for(int i=0;i<this.gameObject.transform.childCount;i++){
						Object.Destroy(this.gameObject.transform.GetChild(i).gameObject);
					}
					InitGameModeSelection();
					AudioManager.Set2DSound(AudioManager.standard_menu[0]);
				}
			}else if(show_level_selection){
				Object.Destroy(selectionCursor);
				this.characterTypes = last_character_types;
				this.character_chosen = new bool[4];
				InitCharacterSelection(last_game_mode);
				AudioManager.Set2DSound(AudioManager.standard_menu[0]);
			}
		}
		// Used by Update's idle timeout to return to the main screen from any of the three later
		// menus.
		if(action == "back_to_menu"){
			if(show_level_selection){
				Object.Destroy(selectionCursor);
				this.characterTypes = last_character_types;
				this.character_chosen = new bool[4];
				InitMainScreen();
				AudioManager.Set2DSound(AudioManager.standard_menu[0]);
			}else if(show_character_selection){
				for(int i = 0;i<this.cleanCharacterTypes.Length;i++){
					this.characterTypes[i] = this.cleanCharacterTypes[i];
				}
				this.character_chosen = new bool[4];
				for(int i=0;i<this.gameObject.transform.childCount;i++){
					Object.Destroy(this.gameObject.transform.GetChild(i).gameObject);
				}
				InitMainScreen();
				AudioManager.Set2DSound(AudioManager.standard_menu[0]);
			}else if(show_game_mode_selection){
				Object.Destroy(selectionCursor);
				InitMainScreen();
				AudioManager.Set2DSound(AudioManager.standard_menu[0]);
			}
			// Cleared whichever branch ran, because InitMainScreen only resets the main and game
			// mode flags.
			this.show_level_selection = false;
			this.show_character_selection = false;
			this.show_game_mode_selection = false;
		}
	}
	
	/// <summary>
	/// Plays the movie's sound on a separate AudioSource placed at the object named AudioListener;
	/// OnGUI draws the frames and opens the main screen when the movie stops.
	/// </summary>
	void InitIntro(){
		JARRRIntro.Play();
		GameObject movie_object = new GameObject();
		movie_object.AddComponent<AudioSource>();
		movie_object.audio.clip = JARRRIntro.audioClip;
		movie_object.audio.playOnAwake = false;
		movie_object.name = "IntroMovie";
		// If no object named AudioListener exists, Find returns null and this line throws.
		movie_object.transform.position = GameObject.Find("AudioListener").gameObject.transform.position;
		movie_object.audio.Play();
	}
	
	/// <summary>
	/// The main screen uses one cursor for player 1; each screen's Init call sets a different one
	/// of the six flags, here the fifth.
	/// </summary>
	void InitMainScreen(){
		this.show_main_screen = true;
		this.show_game_mode_selection = false;
		
		for(int i=0;i<1;i++){
			selectionCursor = Instantiate(selectionPrefab) as GameObject;
			selectionCursor.name = "Character_"+(i+1);
			selectionCursor.transform.parent = this.transform;
			
			selectionCursor.GetComponent<SelectionCursor>().Init(i,this.characterCursorGUITextures[i],this.characterCursorReadyGUITextures[i],false,false,false,false,true,false,scale_factor);
		}
	}
	
	/// <summary>
	/// Clears two_versus_two so a previous 2V2 choice does not carry into the next mode pick.
	/// </summary>
	void InitGameModeSelection(){
		this.show_main_screen = false;
		two_versus_two = false;
		this.show_game_mode_selection = true;
		this.show_character_selection = false;
		
		for(int i=0;i<1;i++){
			selectionCursor = Instantiate(selectionPrefab) as GameObject;
			selectionCursor.name = "Character_"+(i+1);
			selectionCursor.transform.parent = this.transform;
			
			selectionCursor.GetComponent<SelectionCursor>().Init(i,this.characterCursorGUITextures[i],this.characterCursorReadyGUITextures[i],true,false,false,false,false,false,scale_factor);
		}
	}
	
	/// <summary>
	/// A mode other than "FFA" or "2V2" leaves two_versus_two as it was. One cursor is spawned per
	/// player, numberOfPlayers being 4 from Start, each named Character_1 upward with that player's
	/// cursor textures.
	/// </summary>
	void InitCharacterSelection(string mode){
		if (mode == "FFA"){
			two_versus_two = false;
		}else if (mode == "2V2"){
			two_versus_two = true;
		}
		// Clears the line-up by writing elements; while characterTypes is the same array as
		// last_character_types, both are cleared.
		for(int i = 0;i<this.cleanCharacterTypes.Length;i++){
			this.characterTypes[i] = this.cleanCharacterTypes[i];
		}
		this.show_game_mode_selection = false;
		this.show_character_selection = true;
		this.show_level_selection = false;
		this.player_ready = new bool[this.numberOfPlayers];
		for(int i=0;i<this.numberOfPlayers;i++){
			selectionCursor = Instantiate(selectionPrefab) as GameObject;
			selectionCursor.name = "Character_"+(i+1);
			selectionCursor.transform.parent = this.transform;
			
			selectionCursor.GetComponent<SelectionCursor>().Init(i,this.characterCursorGUITextures[i],this.characterCursorReadyGUITextures[i],false,false,true,true,false,false,scale_factor);
		}
	}
	
	/// <summary>
	/// Starts from the standard textures and swaps in the versus set for 2V2, so switching modes
	/// between visits shows the matching set.
	/// </summary>
	void InitLevelSelection(){
		this.levelTextures = level_standard_active;
		this.levelTexturesNot = level_standard_inactive;
		this.levelTexturesBig = level_standard_big;
		if(two_versus_two){
			this.levelTextures = this.levelTexturesVersus;
			this.levelTexturesNot = this.levelTexturesVersusNot;
			this.levelTexturesBig = this.levelTexturesVersusBig;
		}
		this.show_character_selection = false;
		this.show_level_selection = true;
		this.show_loading_screen = false;
		
		for(int i=0;i<1;i++){
			selectionCursor = Instantiate(selectionPrefab) as GameObject;
			selectionCursor.name = "Character_"+(i+1);
			selectionCursor.transform.parent = this.transform;
			
			selectionCursor.GetComponent<SelectionCursor>().Init(i,this.characterCursorGUITextures[i],this.characterCursorReadyGUITextures[i],false,true,false,false,false,false,scale_factor);
		}
	}
	
	void InitLoadingScreen(){
		AudioManager.StopSoundWithFade(AudioManager.menu_music,"2D");
		this.show_level_selection = false;
		this.show_loading_screen = true;
		
		for(int i=0;i<1;i++){
			selectionCursor = Instantiate(selectionPrefab) as GameObject;
			selectionCursor.name = "Character_"+(i+1);
			selectionCursor.transform.parent = this.transform;
			
			// This cursor sets the sixth flag, the one used for the loading screen.
			selectionCursor.GetComponent<SelectionCursor>().Init(i,this.characterCursorGUITextures[i],this.characterCursorReadyGUITextures[i],false,false,false,false,false,true,scale_factor);
		}
		//begin loading the level
		BeginLevel();
	}
	
	//
	// Adds the level scene, or in TEST_SCENE, which holds the level, enables the grid generator
	//
	void BeginLevel(){
		// LoadLevelAdditive keeps this scene and its menu object alive while the level loads,
		// which lets the loading screen and Update wait for Globals.load_finished.
		if(Application.loadedLevelName != "TEST_SCENE"){
			Application.LoadLevelAdditive("LEVEL_ONE");
		}else{
			GameObject.Find("Grid_Creator").GetComponent<Generate>().enabled = true;
		}
	}
	
	/// <summary>
	/// Redrawn on every GUI event: background, logo and back or confirm buttons first, then the
	/// body of whichever screen flag is set.
	/// </summary>
	void OnGUI(){
		// Menu music starts once after the intro unless both skip options are set; menu_played
		// keeps it from restarting after it ends.
		if(!skip_character_selection || !skipModeSelection){
			if(AudioManager.menu_music != null){
				if(!AudioManager.IsAudioPlaying(AudioManager.menu_music)){
					if(!show_intro){
						if(!menu_played){
							AudioManager.Set2DSound(AudioManager.menu_music);
							AudioManager.menu_music.audio.volume = 0.6f;
							menu_played = true;
						}
					}
				}
			}
		}
		
		GUI.depth = 1;
		float screenRatio = (float)Screen.width/Screen.height;
		// How much wider the scaled background is than the screen; drawing it at minus half this
		// centres it. E.g. a 2560-wide background at scale 0.75 is 1920 wide; on a 1440-wide
		// screen the rest is 480, so it is drawn from x = -240.
		float background_rest = (backgroundTexture.width*scale_factor)-Screen.width;
		GUI.DrawTexture(new Rect(-background_rest*.5f,0f,backgroundTexture.width*scale_factor,backgroundTexture.height*scale_factor),this.backgroundTexture);
		if(!show_loading_screen)
			GUI.DrawTexture(new Rect(Screen.width*.5f-logoTexture.width*scale_factor*.5f,Screen.height*.005f,logoTexture.width*scale_factor,logoTexture.height*scale_factor),this.logoTexture);
		
		if(show_game_mode_selection || show_level_selection || show_character_selection){
			// The back button shares the logo's left edge and sits at 90% of the screen height.
			GUI.DrawTexture(new Rect(Screen.width*.5f-logoTexture.width*scale_factor*.5f,Screen.height*.9f,backTexture.width*scale_factor,backTexture.height*scale_factor),this.backTexture);
		}
		
		if(show_level_selection){
			SelectionCursor s = selectionCursor.GetComponent<SelectionCursor>();
			// On level selection the confirm texture replaces the next texture only while the
			// cursor's options have focus and that focus is item 1.
			if(s.options.GetOptionsFocus()){
				if(s.options.GetFocus() == 1){
					GUI.DrawTexture(new Rect(Screen.width*.5f+logoTexture.width*scale_factor*.5f-confirmButtonTexture.width*scale_factor,Screen.height*.9f,confirmButtonTexture.width*scale_factor,confirmButtonTexture.height*scale_factor),this.confirmButtonTexture);
				}else{
					GUI.DrawTexture(new Rect(Screen.width*.5f+logoTexture.width*scale_factor*.5f-confirmButtonTexture.width*scale_factor,Screen.height*.9f,confirmButtonTexture.width*scale_factor,confirmButtonTexture.height*scale_factor),this.nextButtonTexture);
				}
			}else{
				GUI.DrawTexture(new Rect(Screen.width*.5f+logoTexture.width*scale_factor*.5f-confirmButtonTexture.width*scale_factor,Screen.height*.9f,confirmButtonTexture.width*scale_factor,confirmButtonTexture.height*scale_factor),this.nextButtonTexture);
			}
		}
		
		
		if(show_game_mode_selection || (show_loading_screen && Globals.load_finished)){
			GUI.DrawTexture(new Rect(Screen.width*.5f+logoTexture.width*scale_factor*.5f-confirmButtonTexture.width*scale_factor,Screen.height*.9f,confirmButtonTexture.width*scale_factor,confirmButtonTexture.height*scale_factor),this.confirmButtonTexture);
		}
		// Confirm appears once every joined player is ready, which also holds while nobody has
		// joined, since 0 equals 0.
		if(show_character_selection && numberOfPlayersReady == numberOfPlayersJoined){
			GUI.DrawTexture(new Rect(Screen.width*.5f+logoTexture.width*scale_factor*.5f-confirmButtonTexture.width*scale_factor,Screen.height*.9f,confirmButtonTexture.width*scale_factor,confirmButtonTexture.height*scale_factor),this.confirmButtonTexture);
		}
		
		
		// While the intro plays it covers the screen; the first GUI frame after it stops clears
		// show_intro and opens the main screen, which also lets the menu music start.
		if(show_intro){
			if(this.JARRRIntro.isPlaying){
				GUI.DrawTexture(new Rect(-background_rest*.5f,0,this.mainScreen.width*scale_factor,this.mainScreen.height*scale_factor),this.JARRRIntro);
			}else{
				show_intro = false;
				InitMainScreen();
			}
		}
		
		if(this.show_main_screen){
			GUI.DrawTexture(new Rect(-background_rest*.5f,0,this.mainScreen.width*scale_factor,this.mainScreen.height*scale_factor),this.mainScreen);
			GUI.DrawTexture(new Rect(Screen.width*.5f-logoTexture.width*scale_factor*.5f,Screen.height*.005f,logoTexture.width*scale_factor,logoTexture.height*scale_factor),this.logoTexture);
		}else if(this.show_game_mode_selection){
			
		}else if(this.show_character_selection){
			// Pass 0 draws the portraits around 75% of the screen height and stores their
			// rectangles for CursorHitsRect; pass 1 only stores the silhouette rectangles lower
			// down.
			for(int t = 0;t<this.characterTextures.Length;t++){
				for(int i=0;i<this.characterTextures[0].Length;i++){
					float x = 0f;
					// Portrait centres sit 0.65 and 1.95 scaled widths either side of screen
					// centre, 1.3 widths apart, and half a width is subtracted for the left edge.
					// E.g. width 200, scale 0.75, screen 1920: index 0 starts at 960 - 292.5 - 75
					// = 592.5.
					switch(i){
						case 0:
							//more to the left
							x = Screen.width*.5f -this.characterGUITextures[i].width*1.95f*scale_factor-this.characterGUITextures[i].width*.5f*scale_factor;
							break;
						case 1:
							//little left
							x = Screen.width*.5f -this.characterGUITextures[i].width*.65f*scale_factor-this.characterGUITextures[i].width*.5f*scale_factor;
							break;
						case 2:
							//little right
							x = Screen.width*.5f +this.characterGUITextures[i].width*.65f*scale_factor-this.characterGUITextures[i].width*.5f*scale_factor;
							break;
						case 3:
							//more right
							x = Screen.width*.5f +this.characterGUITextures[i].width*1.95f*scale_factor-this.characterGUITextures[i].width*.5f*scale_factor;
							break;
					}
					if(t == 0){
						Rect r = new Rect(x,
							Screen.height*.75f-this.characterGUITextures[i].height*scale_factor*.5f,
							this.characterGUITextures[i].width*scale_factor,
							this.characterGUITextures[i].height*scale_factor);
						
						SetCharRect(r,i);
						if(!character_chosen[i]){
							GUI.DrawTexture(r,this.characterGUITextures[i]);
						}else{
							GUI.DrawTexture(r,this.characterGUITexturesNotActive[i]);
						}
					}else{
						Rect r = new Rect(x,
							Screen.height*.68f+this.characterGUITextures[i].height*scale_factor*.65f,
							this.characterGUITextures[i].width*scale_factor,
							this.characterGUITextures[i].height*scale_factor);
						
						SetSilRect(r,i);
					}
				}
				// The minimum-players notice, a different texture for 2V2, sits below the
				// portraits.
				if(two_versus_two){
					GUI.DrawTexture(new Rect(Screen.width*.5f-minimumVersusTexture.width*scale_factor*.5f,
						(Screen.height*.715f+this.characterGUITextures[0].height*scale_factor*1.5f),
						this.minimumVersusTexture.width*scale_factor,
						this.minimumVersusTexture.height*scale_factor),
						this.minimumVersusTexture);
				}else{
					GUI.DrawTexture(new Rect(Screen.width*.5f-minimumTexture.width*scale_factor*.5f,
						(Screen.height*.715f+this.characterGUITextures[0].height*scale_factor*1.5f),
						this.minimumTexture.width*scale_factor,
						this.minimumTexture.height*scale_factor),
						this.minimumTexture);
				}
			}
		}else if(this.show_level_selection){
			
			
		}else if(this.show_loading_screen){
			// The control sheet is sized by PauseMenu's width-based scale at 90% and centred; the
			// strip below it switches texture once Globals.load_finished turns true.
			GUI.DrawTexture(new Rect(Screen.width*.5f-PauseMenu.control_sheet.width*.5f*PauseMenu.scale_factor_width*.9f,Screen.height*.5f-PauseMenu.control_sheet.height*.5f*PauseMenu.scale_factor_width*.9f,PauseMenu.control_sheet.width*PauseMenu.scale_factor_width*.9f,PauseMenu.control_sheet.height*PauseMenu.scale_factor_width*.9f),PauseMenu.control_sheet);
			if(!Globals.load_finished){
				GUI.DrawTexture(new Rect(Screen.width*.5f-loadingScreen[0].width*scale_factor*.5f,Screen.height*.9f,loadingScreen[0].width*scale_factor,loadingScreen[0].height*scale_factor),this.loadingScreen[0]);
			}else{
				GUI.DrawTexture(new Rect(Screen.width*.5f-loadingScreen[1].width*scale_factor*.5f,Screen.height*.9f,loadingScreen[1].width*scale_factor,loadingScreen[1].height*scale_factor),this.loadingScreen[1]);
			}
			
		}
	}
	
	/// <summary>
	/// Array.SetValue throws for an id outside the array, which holds 3 mode rectangles.
	/// </summary>
	public void SetModeRect(Rect _rect,int _id){
		this.num_player_rects.SetValue(_rect,_id);
	}
	
	/// <summary>
	/// Ids 0-3 follow the character order of character_types; OnGUI calls this each frame.
	/// </summary>
	public void SetCharRect(Rect _rect,int _id){
		this.char_rects.SetValue(_rect,_id);
	}
	
	public void SetSilRect(Rect _rect,int _id){
		this.sil_rects.SetValue(_rect,_id);
	}
	
	public Rect GetCharRect(int _id){
		return this.char_rects[_id];
	}
	
	public Rect GetSilRect(int _id){
		return this.sil_rects[_id];
	}
	
	/// <summary>
	/// Indexed by character, marking that portrait as taken; DeleteCharacterChosen frees it again.
	/// </summary>
	public void SetCharacterChosen(int _id){
		this.character_chosen[_id] = true;
	}
	
	public void DeleteCharacterChosen(int _id){
		this.character_chosen[_id] = false;
	}
	
	public void SetReady(int _id){
		this.player_ready[_id] = true;
	}
	
	/// <summary>
	/// Turns the menu index of a character, in character_types order, into the enum value for
	/// player slot _id; e.g. SetCharacterType(2, 3) gives player 3 Louis.
	/// </summary>
	public void SetCharacterType(int _id,int _character_id){
		switch(this.character_types[_character_id]){
			case "Sherman":
				this.characterTypes[_id] = Characters.Sherman;
				break;
			case "Helmut":
				this.characterTypes[_id] = Characters.Helmut;
				break;
			case "Nikolai":
				this.characterTypes[_id] = Characters.Nikolai;
				break;
			case "Louis":
				this.characterTypes[_id] = Characters.Louis;
				break;
		}
	}
	
	public bool GetCharacterChosen(int _id){
		return this.character_chosen[_id];
	}
	
	/// <summary>
	/// Returns the name at a character index; the int parameter keeps it apart from the
	/// parameterless object.GetType().
	/// </summary>
	public string GetType(int _id){
		return this.character_types[_id];
	}
	
	/// <summary>
	/// Scans every name and keeps the last match; a name not in the table returns 0, the same as
	/// Sherman.
	/// </summary>
	public int GetIndexOfType(string _type){
		int index = 0;
		for(int i=0;i<this.character_types.Length;i++){
			if(this.character_types[i] == _type)
				index = i;
		}
		return index;
	}
	
	/// <summary>
	/// Returns the name of the character whose portrait rectangle contains the point, or "None";
	/// the scan does not stop at a hit, so with overlapping rectangles the higher index wins.
	/// </summary>
	public string CursorHitsRect(Vector2 position){
		string type = "None";
		for(int i=0;i<this.char_rects.Length;i++){
			if(this.char_rects[i].Contains(position)){
				type = this.character_types[i];
			}
		}
		return type;
	}
	
	/// <summary>
	/// Spawns the character of each non-None slot, then fills the static HUD texture sets and
	/// starts the level countdown.
	/// </summary>
	public void InitCharacters(){
		if(!this.skipCharacterSelection){
			
			// num_players_joined is not reset here, so it counts on from the value Start left.
			for(int i = 0;i<this.characterTypes.Length;i++){
				if(this.characterTypes[i].ToString() != "None"){
					num_players_joined++;
				}
			}
			// For each slot the prefab whose name equals the enum name is spawned inside a holder
			// named Character_<slot+1>; e.g. slot 2 holding Louis gives holder Character_3,
			// initialised as player 3.
			for(int t =0;t<this.characterTypes.Length;t++){
				for(int i=0;i<this.characterPrefabs.Length;i++){
					if(this.characterTypes[t].ToString() != "None" && this.characterPrefabs[i].name == this.characterTypes[t].ToString()){
						GameObject character = Instantiate(this.characterPrefabs[i]) as GameObject;
						character.name = this.characterTypes[t].ToString();
						
						GameObject holder = Instantiate(this.characterHolderPrefabs[i]) as GameObject;
						holder.name = "Character_"+(t+1);
						character.transform.parent = holder.transform;
						CharacterScript script = holder.GetComponent<CharacterScript>();
						script.InitPlayer(holder.name,(t+1));
						CharacterAssets.end_tags[t] = i;
					}
				}
			}
			// Destroy is deferred to the end of the frame, so the texture code below still runs
			// with this component's fields.
			Destroy(this.gameObject);
		}
		
		if(!CharacterAssets.skip_character_selection){
			// FFA: each player's overlay, portrait and border follow their own character; an empty
			// slot falls back to Sherman's textures through GetTextureByType.
			if(!CharacterAssets.two_versus_two){
				CharacterAssets.character_one_tex[0] = GetTextureByType(this.characterTypes[0].ToString(),characterOverlay);
				CharacterAssets.character_one_tex[1] = GetTextureByType(this.characterTypes[0].ToString(),characterPortraits); 
				CharacterAssets.character_one_tex[2] = GetTextureByType(this.characterTypes[0].ToString(),characterBorders);
				CharacterAssets.character_one_tex[3] = this.playersNamesActive[0];
				
				CharacterAssets.character_two_tex[0] = GetTextureByType(this.characterTypes[1].ToString(),characterOverlay);
				CharacterAssets.character_two_tex[1] = GetTextureByType(this.characterTypes[1].ToString(),characterPortraits); 
				CharacterAssets.character_two_tex[2] = GetTextureByType(this.characterTypes[1].ToString(),characterBorders);
				CharacterAssets.character_two_tex[3] = this.playersNamesActive[1];
				
				CharacterAssets.character_three_tex[0] = GetTextureByType(this.characterTypes[2].ToString(),characterOverlay);
				CharacterAssets.character_three_tex[1] = GetTextureByType(this.characterTypes[2].ToString(),characterPortraits); 
				CharacterAssets.character_three_tex[2] = GetTextureByType(this.characterTypes[2].ToString(),characterBorders);
				CharacterAssets.character_three_tex[3] = this.playersNamesActive[2];
				
				CharacterAssets.character_four_tex[0] = GetTextureByType(this.characterTypes[3].ToString(),characterOverlay);
				CharacterAssets.character_four_tex[1] = GetTextureByType(this.characterTypes[3].ToString(),characterPortraits); 
				CharacterAssets.character_four_tex[2] = GetTextureByType(this.characterTypes[3].ToString(),characterBorders);
				CharacterAssets.character_four_tex[3] = this.playersNamesActive[3];
			}else{
				// 2V2: players 1 and 2 take the Nikolai overlay and border with red portraits,
				// players 3 and 4 the Louis ones with blue; only the portrait depends on each
				// player's own character.
				CharacterAssets.character_one_tex[0] = GetTextureByType("Nikolai",characterOverlay);
				CharacterAssets.character_one_tex[1] = GetTextureByType(this.characterTypes[0].ToString(),characterPortraitsRed); 
				CharacterAssets.character_one_tex[2] = GetTextureByType("Nikolai",characterBorders);
				CharacterAssets.character_one_tex[3] = this.playersNamesActive[0];
				
				CharacterAssets.character_two_tex[0] = GetTextureByType("Nikolai",characterOverlay);
				CharacterAssets.character_two_tex[1] = GetTextureByType(this.characterTypes[1].ToString(),characterPortraitsRed); 
				CharacterAssets.character_two_tex[2] = GetTextureByType("Nikolai",characterBorders);
				CharacterAssets.character_two_tex[3] = this.playersNamesActive[1];
				
				CharacterAssets.character_three_tex[0] = GetTextureByType("Louis",characterOverlay);
				CharacterAssets.character_three_tex[1] = GetTextureByType(this.characterTypes[2].ToString(),characterPortraitsBlue); 
				CharacterAssets.character_three_tex[2] = GetTextureByType("Louis",characterBorders);
				CharacterAssets.character_three_tex[3] = this.playersNamesActive[2];
				
				CharacterAssets.character_four_tex[0] = GetTextureByType("Louis",characterOverlay);
				CharacterAssets.character_four_tex[1] = GetTextureByType(this.characterTypes[3].ToString(),characterPortraitsBlue); 
				CharacterAssets.character_four_tex[2] = GetTextureByType("Louis",characterBorders);
				CharacterAssets.character_four_tex[3] = this.playersNamesActive[3];
			}
		}else{
			// With selection skipped, player n takes the textures at fixed index n-1; e.g. player
			// 3 uses Nikolai's.
			if(!CharacterAssets.two_versus_two){
				CharacterAssets.character_one_tex[0] = characterOverlay[0];
				CharacterAssets.character_one_tex[1] = characterPortraits[0]; 
				CharacterAssets.character_one_tex[2] = characterBorders[0];
				CharacterAssets.character_one_tex[3] = playersNamesActive[0];
				
				CharacterAssets.character_two_tex[0] = characterOverlay[1];
				CharacterAssets.character_two_tex[1] = characterPortraits[1]; 
				CharacterAssets.character_two_tex[2] = characterBorders[1];
				CharacterAssets.character_two_tex[3] = playersNamesActive[1];
				
				CharacterAssets.character_three_tex[0] = characterOverlay[2];
				CharacterAssets.character_three_tex[1] = characterPortraits[2]; 
				CharacterAssets.character_three_tex[2] = characterBorders[2];
				CharacterAssets.character_three_tex[3] = playersNamesActive[2];
				
				CharacterAssets.character_four_tex[0] = characterOverlay[3];
				CharacterAssets.character_four_tex[1] = characterPortraits[3]; 
				CharacterAssets.character_four_tex[2] = characterBorders[3];
				CharacterAssets.character_four_tex[3] = playersNamesActive[3];
			}else{
				// Fixed 2V2 teams: overlay and border index 2 for players 1 and 2, index 3 for
				// players 3 and 4, with portraits taken by player index.
				CharacterAssets.character_one_tex[0] = characterOverlay[2];
				CharacterAssets.character_one_tex[1] = characterPortraitsRed[0]; 
				CharacterAssets.character_one_tex[2] = characterBorders[2];
				CharacterAssets.character_one_tex[3] = playersNamesActive[0];
				
				CharacterAssets.character_two_tex[0] = characterOverlay[2];
				CharacterAssets.character_two_tex[1] = characterPortraitsRed[1]; 
				CharacterAssets.character_two_tex[2] = characterBorders[2];
				CharacterAssets.character_two_tex[3] = playersNamesActive[1];
				
				CharacterAssets.character_three_tex[0] = characterOverlay[3];
				CharacterAssets.character_three_tex[1] = characterPortraitsBlue[2]; 
				CharacterAssets.character_three_tex[2] = characterBorders[3];
				CharacterAssets.character_three_tex[3] = playersNamesActive[2];
				
				CharacterAssets.character_four_tex[0] = characterOverlay[3];
				CharacterAssets.character_four_tex[1] = characterPortraitsBlue[3]; 
				CharacterAssets.character_four_tex[2] = characterBorders[3];
				CharacterAssets.character_four_tex[3] = playersNamesActive[3];
			}
		}
		// After a skipped selection there is no loading screen to start the level, so the level is
		// begun here as the loading screen does.
		if(this.skipCharacterSelection){
			BeginLevel();
		}
		// Passes the same screen-to-background height ratio that Start uses for scale_factor.
		Globals.SetCountDownTimer((float)Screen.height/((float)this.backgroundTexture.height));
	}
	
	/// <summary>
	/// Handles a pending rematch once the additive level load reports finished, and counts idle
	/// time toward the return to the main screen.
	/// </summary>
	void Update(){
		// InitCharacters destroys this object, so the rematch line-up is spawned in a single
		// frame.
		if(rematch && !skip_character_selection && Globals.load_finished){
			InitCharacters();
		}
		// Idle time is not counted on the main screen; e.g. with timeToReturnToSplash at 60, 60
		// seconds without an UpdateMenu call on a later menu returns to it.
		if(!show_main_screen){
			if(back_to_splash_timer){
				back_to_splash_elapsed+=Time.deltaTime;
				if(back_to_splash_elapsed > timeToReturnToSplash){
					// Cleared before the check, so on character selection with players joined the
					// timeout is dropped until the next UpdateMenu call restarts it.
					back_to_splash_timer = false;
					if(!show_character_selection){
						UpdateMenu("back_to_menu");
					}else{
						if(numberOfPlayersJoined == 0){
							UpdateMenu("back_to_menu");
						}
					}
				}
			}
		}
	}
}
