/*
 * Holds the match-wide settings and runs the main match loop. Start copies each inspector value
 * into a static field, so any script can read it without a reference to this component. Update
 * then drives the timers for sudden death, power-ups, the loading delay, the start countdown and
 * camera shake. Other scripts change shared match state through the static methods: registering
 * characters by controller slot, recording stats on death or win, and starting a shake or sudden
 * death. The in-match part of Update runs only once spawn is set and loading_screen_active is
 * false. On its first such pass it spawns the debug characters and picks power-up tiles, and from
 * then on it tops up bomb piles each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

//
// This class holds static variables shared between all classes
// Use to hold game variables
//
public class Globals : MonoBehaviour
{
	//
	// Public vars
	//

	public Vector3 CharactersVariables;
	public bool playerWalkUpLedge;
	/// <summary>
	/// Read in Update only when CharacterAssets.skip_character_selection is set; each enabled flag
	/// spawns that slot's prefab with controller number 1 to 4.
	/// </summary>
	public bool EnablePlayerOne;
	public bool EnablePlayerTwo;
	public bool EnablePlayerThree;
	public bool EnablePlayerFour;
	public GameObject CharacterOne;
	public GameObject CharacterTwo;
	public GameObject CharacterThree;
	public GameObject CharacterFour;

	public Vector3 GUIVariables;
	public Font gameFont;
	public float cameraShakeMaxTime;
	public float portraitShakeMaxTime;
	public float portraitShakeRange;
	public Texture2D gameOverlay;
	/// <summary>
	/// Start hands this array to bomb_pile_tex by reference, so the static and this field share one
	/// array.
	/// </summary>
	public Texture2D[] bombPileTexture = new Texture2D[5];
	public Texture2D[] liveTextures = new Texture2D[10];
	public Texture2D bombPileActive;
	public Texture2D bombPileInactive;
	public Texture2D liveActive;
	public Texture2D liveInactive;
	public bool shootGibs;
	public bool doNotShowHud;
	public bool enableOldGuiEndScreen;
	public int maximumLives;
	public int maximumVersusLives;
	public int maximumBombs;
	public Texture2D endGuiFFABackground;
	public Texture2D endPosition3;
	public Texture2D endPosition4;
	public Texture2D endGui2V2Background;
	public Texture[] playerStatsTags = new Texture[4];
	public Texture[] playerEndPosition = new Texture[4];
	/// <summary>
	/// OnGUI indexes this directly, so at least five entries are needed. Entry 0 is the backdrop
	/// for the first three seconds and entry 4 replaces it after that. Entries 3, 2 and 1 are the
	/// digits drawn in that order, one per second.
	/// </summary>
	public Texture[] counterTextures = new Texture[5];
	public Texture2D[] timeIndicator = new Texture2D[5];
	public Texture2D[] playerNumbers = new Texture2D[4];
	public Texture rematchButton;
	public bool showBombAbovePlayer;

	/// <summary>
	/// Hidden from the inspector, so it normally keeps its 6 second default, which Start copies
	/// into kill_time.
	/// </summary>
	[HideInInspector]
	public float killTime = 6.0f;


	public Vector3 PowerUpVariables;
	public bool debugModePowerUp;
	public bool enablePowerUp;
	public int numberOfPuzzlePieces;
	public GameObject puzzlePiece;
	public Texture2D puzzlePieceTexture;
	public int degreesOfGrabbing;
	public float maxTimePoweredUp;

	public Vector3 BombsVariables;
	public bool throwOnRelease;
	public bool throwBombFromHand;
	public float timeBetweenBombs;
	public float bombPickupTime;
	public float bombAliveDuration;
	public float throwBombDistance;
	public float throwBombHeight;
	public float timeBeforeBombAimAppears;
	public bool dropBombAtFeet;
	public float dropBombTimer;
	public float dropBombDistance;
	public float dropBombHeight;
	public float bombExplosionRadius;
	public float bombForceMultiplier;
	public float bombForceMultiplierSuddenDeath;
	public float bombForceMultiplierWhenHitPile;
	public bool explodeWhenBombHitsPlayer;

	public Vector3 BombPileVariables;
	public bool pickUpBombWithY;
	public GameObject bombPilePrefab;
	public bool throwBombsOnTime = true;
	public int minBombsToSpawn;
	public int bombsPerStack;
	public bool deleteBombFromStackOverTime;
	public float timePerDeleteBomb;
	public bool stunYourselfWithOwnBomb;

	public Vector3 SlowVariables;
	public float minimumSlowDuration;
	public float slowFactor;
	public float timePerSlowStack;
	public float slowDurationSuddenDeath;

	public Vector3 RespawnVariables;
	public bool launchPlayerWhenSpawning;
	public bool launchEnemyOnHit;
	public float launchForceOfEnemyWhoIsHit;
	public float launchEnemyWhenDistanceLessThan;
	public int numberOfStunStacksEnemyGetsOnHit;
	public float spawnSpeed;
	public float playerDiedMessageTime;
	public GameObject killMessage;
	public float respawnTime;

	public bool spawnCursorAtPortraits;
	public Texture2D cursorTexture;
	public Texture2D cursorCutout;
	public Texture2D cursorRing;
	public Texture2D XButton;
	public float cursorSpeed;


	public Vector3 SuddenDeathVariables;
	public int numberOfTilesLeftForSuddenDeath;
	public int timeInSecondsToActivateSuddenDeath;

	//
	// Public vars
	//

	public static float portrait_shake_max;
	/// <summary>
	/// Static fields keep their values across scene loads and their initializers run only once. Any
	/// field below that Start does not reassign, such as the timers, flags and lists, carries over
	/// from an earlier match unless other code resets it.
	/// </summary>
	public static float portrait_shake_range;
	public static Font game_font;
	public static Texture2D end_gui_ffa;
	public static Texture2D end_pos_3;
	public static Texture2D end_pos_4;
	public static Texture2D end_gui_2v2;
	public static bool shoot_gibs;
	public static bool launch_player;
	public static bool launch_enemy;
	public static float launch_enemy_force;
	public static float launch_distance_enemy;
	public static bool stun_yourself;
	public static bool show_bomb;
	public static bool push_player;
	public static bool explode_hit_player;
	public static bool only_lives;
	public static bool no_hud;
	public static bool drop_at_feet;
	public static float bomb_drop_time;
	public static bool delete_bomb;
	public static Texture2D game_overlay;
	public static Texture2D bomb_pile_active;
	public static Texture2D bomb_pile_inactive;
	public static Texture2D live_tex_active;
	public static Texture2D live_tex_inactive;
	public static Texture2D[] live_tex = new Texture2D[10];
	public static Texture[] player_stats_tags = new Texture[4];
	public static Texture[] player_end_pos = new Texture[4];
	public static Texture[] counter_textures = new Texture[4];
	public static Texture2D[] bomb_pile_tex;
	public static GameObject piece_of_puzzle;
	public static GameObject kill_message;
	public static Texture2D piece_texture;
	public static bool enable_power_up;
	public static int max_tiles;
	public static int grab_degree;
	public static float time_delete_bomb;
	public static bool throw_from_hand;
	public static bool use_old_gui;
	public static float spawn_speed;
	public static float bomb_max_dur;
	public static float bomb_radius;
	public static float force_multiplier;
	public static float force_multiplier_sudden_death;
	public static float force_multiplier_pile;
	public static int bombs_per_stack;
	public static float throw_bomb_dis;
	public static float throw_bomb_height;
	public static float time_aim;
	public static float time_aim_slow;
	public static float drop_bomb_dis;
	public static float drop_bomb_height;
	public static bool timed_bombs;
	public static float time_between_bombs;
	public static int max_lives;
	public static int max_standard_lives;
	public static int max_versus_lives;
	public static int max_bombs;
	public static int min_bomb_piles;
	public static int min_to_spawn;
	public static Texture rematch;
	public static float time_sudden_death_elapsed = 0.0f;
	public static bool sudden_death_timer = false;
	public static float pickup_time;
	public static float slow_factor;
	public static float time_per_slow_stack;
	public static float min_slow_dur;
	public static float slow_dur_sudden_death;
	public static Texture2D[] time_indicator = new Texture2D[5];
	public static float died_message_time;
	public static bool debug_mode_power_up;
	public static bool pick_up_with_y;
	public static float respawn_time;
	public static Texture2D cursor_tex;
	public static Texture2D cursor_ring;
	public static Texture2D cursor_cutout;
	public static Texture2D button_x;
	public static float cursor_speed;
	public static Texture2D[] player_numbers = new Texture2D[4];
	public static bool spawn_at_portrait;
	public static float kill_time;
	public static int tile_sudden_death;
	public static int time_sudden_death;
	public static bool walk_up_ledge;
	/// <summary>
	/// One slot per controller at index controller_number - 1. A slot returns to null when
	/// RefreshCharacters handles that character's death, and empty slots count as out when
	/// players_left is recounted.
	/// </summary>
	public static GameObject[] characters = new GameObject[4];
	public static bool[] characters_spawned = new bool[4];
	public static float max_power_time;
	public static int players_left;
	public static int hit_stun_stack;
	public static CharacterScript power_script;
	public static bool[] confused = new bool[4];
	/// <summary>
	/// Counts bombs rather than piles: Update adds bombsPerStack for each pile it places and
	/// compares the total with min_bomb_piles.
	/// </summary>
	public static int bombs_spawned = 0;
	public static bool spawn = false;
	public static List<GameObject> bomb_tiles = new List<GameObject>();
	public static List<BombPickup> bomb_scripts = new List<BombPickup>();
	public static List<GameObject> power_up_tiles = new List<GameObject>();
	public static List<GameObject> power_up_pieces = new List<GameObject>();
	/// <summary>
	/// The row is the character slot. Columns 0 to 6 hold kills, suicides, bombs thrown, bomb
	/// impacts on enemies, teamkills, deaths and accuracy. Column 7 holds players_left - 1 at the
	/// time the row was written, or the team value in two versus two.
	/// </summary>
	public static int[,] player_stats = new int[4,8];
	public static bool spawned_chars = false;
	public static float scale_factor;
	public static bool sudden_death = false;
	public static float power_time_elapsed = 0.0f;
	public static bool power_up_timer = false;
	public static bool power_up_activated = false;
	public static float camera_shake_elapsed = 0.0f;
	public static bool first_shake = false;
	public static bool camera_shake = false;
	public static bool count_down = false;
	public static float count_down_elapsed = 0.0f;
	/// <summary>
	/// Width of each camera swing. It starts at 0.3, shrinks by 0.01 per swing, and is reset to 0.3
	/// by SetCameraShake and when a shake ends.
	/// </summary>
	public static float max_range = 0.3f;
	public static List<GameObject> kill_msg_active = new List<GameObject>();
	/// <summary>
	/// Zero means no shake is running; SetCameraShake relies on this to decide whether to capture
	/// the camera's resting position.
	/// </summary>
	public static Vector3 last_transform = Vector3.zero;
	public static Vector3 begin_transform = Vector3.zero;
	public static Vector3 shake_swing = Vector3.zero;
	public static bool loading_screen_active = true;
	public static bool load_finished = false;
	public static bool enable_overlay = true;
	public static bool throw_on_release;
	public static bool sudden_death_fade_timer = false;
	public static float sudden_death_fade_elapsed = 0.0f;
	public static float sudden_death_fade_max = 1.5f;
	//
	// Private vars
	//

	bool audio_began = false;
	/// <summary>
	/// State of the loading delay: fixed_load marks the wait as running and fixed_max is its random
	/// length in seconds.
	/// </summary>
	bool fixed_load = false;
	float fixed_elapsed;
	float fixed_max;

	//
	// Public functions
	//

	// Use this for initialization
	void Start ()
	{
		// The hardware cursor stays visible in the editor and is hidden in builds.
		if(!Application.isEditor)
		{
			Screen.showCursor = false;
		}

		enable_overlay = true;
		portrait_shake_max = portraitShakeMaxTime;
		portrait_shake_range = portraitShakeRange;
		game_font = gameFont;
		
		// A fresh list on each Start drops references to pieces left over from an earlier match.
		power_up_pieces = new List<GameObject>();
		
		piece_texture = puzzlePieceTexture;
		power_up_activated = false;
		
		shoot_gibs = shootGibs;
		launch_player = launchPlayerWhenSpawning;
		launch_enemy = launchEnemyOnHit;
		launch_enemy_force = launchForceOfEnemyWhoIsHit;
		stun_yourself = stunYourselfWithOwnBomb;
		show_bomb = showBombAbovePlayer;
		explode_hit_player = explodeWhenBombHitsPlayer;
		no_hud = doNotShowHud;
		use_old_gui = enableOldGuiEndScreen;
		
		// push_player simply mirrors explode_hit_player.
		if(explode_hit_player)
		{
			push_player = true;
		}
		else
		{
			push_player = false;
		}
		
		// Arrays are assigned by reference, so these statics share the inspector arrays rather
		// than holding copies.
		bomb_pile_tex = bombPileTexture;
		bomb_pile_active = bombPileActive;
		bomb_pile_inactive = bombPileInactive;
		live_tex_active = liveActive;
		live_tex_inactive = liveInactive;
		live_tex = liveTextures;
		end_gui_ffa = endGuiFFABackground;
		end_pos_3 = endPosition3;
		end_pos_4 = endPosition4;
		end_gui_2v2 = endGui2V2Background;
		throw_from_hand = throwBombFromHand;
		drop_at_feet = dropBombAtFeet;
		bomb_drop_time = dropBombTimer;
		delete_bomb = deleteBombFromStackOverTime;
		time_delete_bomb = timePerDeleteBomb;
		spawn_speed = spawnSpeed;
		piece_of_puzzle = puzzlePiece;
		enable_power_up = enablePowerUp;
		game_overlay = gameOverlay;
		grab_degree = degreesOfGrabbing;
		timed_bombs = throwBombsOnTime;
		time_between_bombs = timeBetweenBombs;
		bomb_max_dur = bombAliveDuration;
		bomb_radius = bombExplosionRadius;
		force_multiplier = bombForceMultiplier;
		bombs_per_stack = bombsPerStack;
		throw_bomb_dis = throwBombDistance;
		throw_bomb_height = throwBombHeight;
		time_aim = timeBeforeBombAimAppears;
		drop_bomb_dis = dropBombDistance;
		drop_bomb_height = dropBombHeight;
		max_standard_lives = maximumLives;
		min_to_spawn = minBombsToSpawn;

		// max_lives, max_versus_lives and min_bomb_piles are only taken from the inspector when character
		// selection is skipped, so the selection flow is expected to set them before a match starts.
		if (CharacterAssets.skip_character_selection) {
			max_lives = maximumLives;
			max_versus_lives = maximumVersusLives;
		}

		max_bombs = maximumBombs;
		debug_mode_power_up = debugModePowerUp;
		player_stats_tags = playerStatsTags;
		player_end_pos = playerEndPosition;
		rematch = rematchButton;
		pickup_time = bombPickupTime;
		slow_factor = slowFactor;
		min_slow_dur = minimumSlowDuration;

		if (CharacterAssets.skip_character_selection) {
			min_bomb_piles = minBombsToSpawn;
		}

		kill_message = killMessage;
		died_message_time = playerDiedMessageTime;
		respawn_time = respawnTime;
		time_per_slow_stack = timePerSlowStack;
		spawn_at_portrait = spawnCursorAtPortraits;
		cursor_tex = cursorTexture;
		cursor_speed = cursorSpeed;
		kill_time = killTime;
		tile_sudden_death = numberOfTilesLeftForSuddenDeath;
		time_sudden_death = timeInSecondsToActivateSuddenDeath;
		button_x = XButton;
		time_indicator = timeIndicator;
		player_numbers = playerNumbers;
		cursor_ring = cursorRing;
		cursor_cutout = cursorCutout;
		walk_up_ledge = playerWalkUpLedge;
		hit_stun_stack = numberOfStunStacksEnemyGetsOnHit;
		max_tiles = numberOfPuzzlePieces;
		max_power_time = maxTimePoweredUp;
		pick_up_with_y = pickUpBombWithY;
		throw_on_release = throwOnRelease;
		launch_distance_enemy = launchEnemyWhenDistanceLessThan;
		force_multiplier_pile = bombForceMultiplierWhenHitPile;
		slow_dur_sudden_death = slowDurationSuddenDeath;
		force_multiplier_sudden_death = bombForceMultiplierSuddenDeath;

		// Placed last so every static above is already set before InitCharacters runs; it is only
		// called here on the skip-selection path.
		if (CharacterAssets.skip_character_selection) {
			GameObject.Find("CharacterAssets").GetComponent<CharacterAssets>().InitCharacters();
		}
	}

	/// <summary>
	/// Starts the countdown that Update advances and OnGUI draws. scale_factor sizes the counter
	/// textures. The start-of-level sound played here is also what Update waits on before switching
	/// to in-game music.
	/// </summary>
	public static void SetCountDownTimer(float _scale_factor)
	{
		count_down = true;
		count_down_elapsed = 0.0f;
		scale_factor = _scale_factor;
		AudioManager.Set2DSound(AudioManager.start_of_level);
	}

	/// <summary>
	/// Cancels a countdown: with count_down false, Update stops advancing the timer and OnGUI stops
	/// drawing it.
	/// </summary>
	public static void ResetCountDownTimer()
	{
		count_down = false;
		count_down_elapsed = 0.0f;
		AudioManager.StopSound(AudioManager.start_of_level, "2D");
	}

	/// <summary>
	/// Starts a power-up for one character and removes all puzzle pieces from the map at once;
	/// Update ends the power-up after max_power_time seconds.
	/// </summary>
	public static void SetPowerScript(CharacterScript _script)
	{
		power_script = _script;
		power_up_timer = true;
		power_up_activated = true;
		DeletePieces();
	}

	//
	// Once the player powers up we postpone the delete function until the time has passed
	//
	public static void DeletePowerScript()
	{
		// With no stored script this does nothing; otherwise it ends the power-up early. Unlike
		// the timeout in Update, it also clears power_script.
		if(power_script != null)
		{
			power_script.EndPowerUp();
			power_script = null;
			power_up_timer = false;
			power_time_elapsed = 0.0f;
		}
	}

	//
	// Called once per match
	// Picks the tiles for the puzzle pieces and spawns them
	//
	public static void InitPowerUp()
	{
		// Each pass draws one random top tile, looking the grid up again every time. The list ends
		// with max_tiles distinct tiles, which are then handed to SpawnPuzzlePiece.
		List<GameObject> temp_tiles = new List<GameObject>();

		// Find a bunch of random tiles
		for(int i = 0; i < max_tiles; ++i)
		{
			Generate grid = GameObject.Find("Grid_Creator").GetComponent<Generate>();

			// Grab random tile
			GameObject tile = grid.Get_Random_Top_Tile();
			
			//
			// If the tile is already selected we try for a new tile
			//
			if(temp_tiles.Contains(tile))
			{
				// A repeated tile steps i back so the pass is retried. With max_tiles 3, drawing
				// A, B, A, C takes four passes and keeps A, B, C.
				i--;
			}
			else
			{
				// Add this tile to the tiles that pieces are supposed to spawn at
				temp_tiles.Add(tile);
			}
		}

		// Spawn puzzle pieces
		SpawnPuzzlePiece(temp_tiles);

		// The chosen tiles are stored even outside debug mode, where SpawnPuzzlePiece spawns
		// nothing.
		power_up_tiles = temp_tiles;
	}

	//
	// Deletes pieces from the map (starting at pow up)
	//
	public static void DeletePieces()
	{
		// Pieces are destroyed but left in the list. Destroyed entries compare equal to null in
		// Unity, which this check relies on when it runs again.
		for(int i = 0; i < power_up_pieces.Count; ++i)
		{
			if(power_up_pieces[i] != null)
			{
				Destroy(power_up_pieces[i]);
			}
		}
	}

	//
	// Camera should rumble
	//
	public static void SetCameraShake()
	{
		// Each call restores the full swing width, so a new hit renews the shake strength.
		max_range = 0.3f;

		//
		// If last transform has not been set we set the
		// start offset and start the timer
		//
		if(last_transform == Vector3.zero)
		{
			camera_shake = true;
			camera_shake_elapsed = 0.0f;
			begin_transform = Camera.mainCamera.transform.position;
			last_transform = begin_transform;
		}
		//
		// Else we just set that we are rumbling
		//
		else
		{
			// During a running shake the camera is already offset, so begin_transform is not read
			// again. Only the timer restarts, which extends the shake to cameraShakeMaxTime from
			// this call.
			camera_shake_elapsed = 0.0f;
			camera_shake = true;
		}
		
	}

	//
	// Spawns a puzzle piece at specific location
	//
	public static void SpawnPiece(GameObject obj)
	{
		// Places a piece exactly at the given object's position, with no height offset. The piece
		// is tracked in power_up_pieces so DeletePieces can remove it.
		GameObject go = Instantiate(piece_of_puzzle) as GameObject;
		go.transform.position = obj.transform.position;
		go.name = "puzzle_piece";
		power_up_pieces.Add(go);
	}

	//
	// Random spawn for all game modes
	//
	public static void SpawnPieceAtRandom()
	{
		GameObject go = Instantiate(piece_of_puzzle) as GameObject;
		GameObject tile = GameObject.Find("Grid_Creator").GetComponent<Generate>().Get_Random_Top_Tile();

		//
		// Additional height for not reaching collision with floor
		//
		go.transform.position = tile.transform.position + new Vector3(0, 0.5f, 0);
		go.name = "puzzle_piece";
		power_up_pieces.Add(go);
	}

	//
	// Spawns a bunch of puzzle pieces wtih random positions
	//
	public static void SpawnPuzzlePiece(List<GameObject> obj)
	{
		//
		// For debug we can spawn them on the selected tiles
		//
		if(debug_mode_power_up)
		{
			// Needs obj to hold at least max_tiles entries, which InitPowerUp guarantees; outside
			// debug mode no pieces are spawned from the list.
			for(int i = 0; i < max_tiles; ++i)
			{
				GameObject go = Instantiate(piece_of_puzzle) as GameObject;
				
				go.transform.position = obj[i].transform.position;
				power_up_pieces.Add(go);
			}
		}
	}

	//
	// Starts the sudden death timer, once, when the live top tiles are down to tile_sudden_death
	//
	public static void SetSuddenDeath()
	{
		// Does nothing while sudden death is on or its timer is already counting, so repeated
		// calls during play cannot restart the countdown.
		if(sudden_death || sudden_death_timer)
		{
			return;
		}
		Generate grid = GameObject.Find("Grid_Creator").GetComponent<Generate>();
		// With tile_sudden_death at 10, the first call that finds 10 or fewer top tiles starts the
		// timer. Update then triggers sudden death time_sudden_death seconds later.
		if(grid.Get_Top_Tiles().Length <= tile_sudden_death)
		{
			sudden_death_timer = true;
		}
	}

	/// <summary>
	/// Sets sudden_death and starts the colour fade that Update runs for sudden_death_fade_max
	/// seconds (1.5 by default); nothing in this class clears sudden_death.
	/// </summary>
	public static void InitSuddenDeath()
	{
		sudden_death = true;
		sudden_death_fade_timer = true;
	}

	public static void AddCharacter(GameObject character)
	{
		// The character goes into slot controller_number - 1 only if that slot is empty. A second
		// character for an occupied slot, or a controller number outside 1 to 4, is ignored.
		CharacterInput ci = character.GetComponent<CharacterInput>();
		for(int i = 0; i < characters.Length; ++i)
		{
			if(i == ci.controller_number - 1 && characters[i] == null)
			{
				characters[i] = character;
				characters_spawned[i] = true;
				if(!CharacterAssets.skip_character_selection)
				{
					// When character selection was used and exactly one player joined,
					// players_left is left unchanged here.
					if(CharacterAssets.num_players_joined != 1)
					{
						players_left++;
					}
				}
				else
				{
					players_left++;
				}
				return;
			}
		}
	}

	/// <summary>
	/// Stores the winner's stats in its slot row and hides the overlay. Column 7 becomes
	/// players_left - 1, which is 0 when one player is left.
	/// </summary>
	public static void SetWinnerStats(string name)
	{
		for (int i = 0; i < characters.Length; ++i) 
		{
			if (characters[i] != null && characters[i].name == name) 
			{
				enable_overlay = false;
				CharacterScript cs = characters[i].GetComponent<CharacterScript>();
				player_stats[i,0] = cs.stats.GetKills();
				player_stats[i,1] = cs.stats.GetSuicides();
				player_stats[i,2] = cs.stats.GetBombsThrown();
				player_stats[i,3] = cs.stats.GetBombImpactOnEnemy();
				player_stats[i,4] = cs.stats.GetTeamkills();
				player_stats[i,5] = cs.stats.GetDeaths();
				player_stats[i,6] = cs.stats.GetAccuracy();
				player_stats[i,7] = players_left-1;
				// In two versus two the teams are slots 0 and 1 against slots 2 and 3, the same
				// pairs Update links as buddies. The winner's team gets 0 in column 7 and the
				// other team 1, overwriting what RefreshCharacters wrote.
				if(CharacterAssets.two_versus_two)
				{
					player_stats[i,7] = 0;
					switch (i)
					{
					case 0:
						player_stats[1,7] = 0;
						player_stats[2,7] = 1;
						player_stats[3,7] = 1;
						break;
					case 1:
						player_stats[0,7] = 0;
						player_stats[2,7] = 1;
						player_stats[3,7] = 1;
						break;
					case 2:
						player_stats[0,7] = 1;
						player_stats[1,7] = 1;
						player_stats[3,7] = 0;
						break;
					case 3:
						player_stats[0,7] = 1;
						player_stats[1,7] = 1;
						player_stats[2,7] = 0;
						break;
					default:
						break;
					}
				}
			}
		}
	}

	public static int[,] GetStats()
	{
		// Returns the shared array itself, so callers see later writes and their own changes reach
		// it too.
		return player_stats;
	}

	//
	// When a player dies we should refresh all the characters array to check if the game has ended
	// Update the player stats variable aswell
	//
	public static void RefreshCharacters(string name)
	{
		// Records the dead character's stats before its slot is cleared. Column 7 uses
		// players_left before the recount, so with four players alive the first to die gets 3.
		for (int i = 0; i < characters.Length; ++i) 
		{
			if (characters[i] != null && characters[i].name == name) 
			{
				CharacterScript cs = characters[i].GetComponent<CharacterScript>();
				player_stats[i,0] = cs.stats.GetKills();
				player_stats[i,1] = cs.stats.GetSuicides();
				player_stats[i,2] = cs.stats.GetBombsThrown();
				player_stats[i,3] = cs.stats.GetBombImpactOnEnemy();
				player_stats[i,4] = cs.stats.GetTeamkills();
				player_stats[i,5] = cs.stats.GetDeaths();
				player_stats[i,6] = cs.stats.GetAccuracy();
				player_stats[i,7] = players_left-1;

				characters[i] = null;

				// players_left is rebuilt from the slots rather than decremented, so slots that
				// were never filled also count as out. In a two-player match with slots 2 and 3
				// empty, one death gives 4 - 3 = 1.
				players_left = characters.Length;
				
				//
				// If it we have a dead character in the characters array - MINUS players_left
				//
				for(int k = 0; k < characters.Length; ++k)
				{
					if(characters[k] == null)
					{
						players_left--;
						if(CharacterAssets.two_versus_two)
						{							
							// The count drops inside the loop, so it reaches 3 at the first empty
							// slot on every call. In two versus two, endgame music therefore
							// starts on the first death, and the playing check keeps it from
							// restarting.
							if(players_left == 3 && AudioManager.IsAudioPlaying(AudioManager.endgame_music) == false)
							{
								if(AudioManager.IsAudioPlaying(AudioManager.ingame_music))
								{
									AudioManager.StopSound(AudioManager.ingame_music, "2D");
								}
								AudioManager.Set2DSound(AudioManager.endgame_music);
							}
						}
					}
				}
				return;
			}
		}
	}

	//
	// Displays counter and game overlay
	//
	void OnGUI()
	{
		//
		// Game overlay - image on top of the game with no opacity
		//
		if(enable_overlay)
		{
			// Drawn on every GUI event while enable_overlay is set; SetWinnerStats turns it off.
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), game_overlay);
		}

		if (count_down)
		{
			// ratio is each digit's final scale: over its second, a digit grows from zero to four
			// times its scaled texture size while fading out.
			float ratio = 4;
			// After three seconds the backdrop switches from texture 0 to texture 4 and no digit
			// is drawn; Update ends the countdown once the start sound has finished.
			if (count_down_elapsed <= 3.0f)
			{
				GUI.DrawTexture(new Rect(Screen.width*0.5f-counterTextures[0].width*0.5f*scale_factor, 
				                         Screen.height*0.5f-counterTextures[0].height*scale_factor, 
				                         counterTextures[0].width*scale_factor, 
				                         counterTextures[0].height*scale_factor), 
				                counterTextures[0]);
			}
			else
			{
				GUI.DrawTexture(new Rect(Screen.width*0.5f-counterTextures[4].width*0.5f*scale_factor, 
				                         Screen.height*0.5f-counterTextures[4].height*scale_factor, 
				                         counterTextures[4].width*scale_factor, 
				                         counterTextures[4].height*scale_factor), 
				                counterTextures[4]);
			}
			

			if(count_down_elapsed <= 1.0f)
			{
				// At count_down_elapsed 0.5, the digit is twice its scaled width wide and centred,
				// since x is half the screen minus half that width. It is drawn at alpha 0.5, and
				// its top moves up as the (1 - elapsed) term shrinks.
				Rect r = new Rect(Screen.width*0.5f-(counterTextures[3].width*0.5f*scale_factor*(count_down_elapsed)*ratio), 
				                  Screen.height*0.5f/ratio-counterTextures[3].height*0.1f*scale_factor + 
				                  counterTextures[3].height*0.35f*scale_factor*(1.0f-count_down_elapsed)*ratio, 
				                  counterTextures[3].width*scale_factor*count_down_elapsed*ratio, 
				                  counterTextures[3].height*scale_factor*count_down_elapsed*ratio);

				GUI.color = new Color(1.0f, 1.0f, 1.0f, 1.0f-count_down_elapsed);
				GUI.DrawTexture(r, counterTextures[3]);
			}
			else if(count_down_elapsed <= 2.0f)
			{
				// The same animation shifted by one second: subtracting 1 from the elapsed time
				// restarts the size at zero and the alpha at full.
				Rect r = new Rect(Screen.width*0.5f-(counterTextures[2].width*0.5f*scale_factor*(count_down_elapsed-1.0f)*ratio), 
				                  Screen.height*0.5f/ratio-counterTextures[2].height*0.1f*scale_factor + 
				                  counterTextures[2].height*0.35f*scale_factor*(2.0f-count_down_elapsed)*ratio, 
				                  counterTextures[2].width*scale_factor*(count_down_elapsed-1.0f)*ratio, 
				                  counterTextures[2].height*scale_factor*(count_down_elapsed-1.0f)*ratio);

				GUI.color = new Color(1.0f, 1.0f, 1.0f, 2.0f-count_down_elapsed);
				GUI.DrawTexture(r, counterTextures[2]);
			}
			else if(count_down_elapsed <= 3.0f)
			{
				Rect r = new Rect(Screen.width*0.5f-(counterTextures[1].width*0.5f*scale_factor*(count_down_elapsed-2.0f)*ratio), 
				                  Screen.height*0.5f/ratio-counterTextures[1].height*0.1f*scale_factor + 
				                  counterTextures[1].height*0.35f*scale_factor*(3.0f-count_down_elapsed)*ratio, 
				                  counterTextures[1].width*scale_factor*(count_down_elapsed-2.0f)*ratio, 
				                  counterTextures[1].height*scale_factor*(count_down_elapsed-2.0f)*ratio);
				
				GUI.color = new Color(1.0f, 1.0f, 1.0f, 3.0f-count_down_elapsed);
				GUI.DrawTexture(r, counterTextures[1]);
			}
		}

	}
	
	//
	// Main timer
	//
	void Update ()
	{
		//
		// Counter that is used for sudden death going from no red tiles to red
		//
		if(sudden_death_fade_timer)
		{
			// Runs for sudden_death_fade_max seconds after InitSuddenDeath, then stops and resets
			// itself.
			sudden_death_fade_elapsed += Time.deltaTime;

			if(sudden_death_fade_elapsed > sudden_death_fade_max)
			{
				sudden_death_fade_elapsed = 0.0f;
				sudden_death_fade_timer = false;
			}
		}

		//
		// Will be set when there is time sudden death and the remaining players is one
		// When the timer is up we call the function InitSuddenDeath
		//
		if(sudden_death_timer)
		{
			// The timer is cancelled when one or fewer players remain. That check comes first, so
			// the reset elapsed time cannot also trigger sudden death in the same frame.
			time_sudden_death_elapsed += Time.deltaTime;
			if(players_left <= 1)
			{
				sudden_death_timer = false;
				time_sudden_death_elapsed = 0.0f;
			}
			if(time_sudden_death_elapsed > time_sudden_death)
			{
				// DENNA SÄTTER NU REGLER FÖR FÄRGERNA ATT ÄNDRAS!!!!
				InitSuddenDeath();
				AudioManager.UpdateAudio();
				sudden_death_timer = false;
				time_sudden_death_elapsed = 0.0f;
			}
		}
	
		//
		// Counter for power ups to stay active only a certain amount of time
		//
		if(power_up_timer)
		{
			// Ends the power-up after max_power_time seconds. power_script is left set here; only
			// DeletePowerScript clears it.
			power_time_elapsed += Time.deltaTime;

			if(power_time_elapsed >= max_power_time)
			{
				power_script.EndPowerUp();
				power_up_timer = false;
				power_time_elapsed = 0.0f;
			}
		}

		// Once spawn is set, a random wait of 1 to 2 seconds starts, after which load_finished is
		// set. The load_finished check keeps the wait from starting again while that flag stays
		// true.
		if(spawn && fixed_load == false && load_finished == false)
		{
			fixed_load = true;
			fixed_max = UnityEngine.Random.Range(1.0f, 2.0f);
			fixed_elapsed = 0.0f;
		}

		if(fixed_load)
		{
			fixed_elapsed += Time.deltaTime;

			if(fixed_elapsed > fixed_max)
			{
				load_finished = true;
				fixed_load = false;
				fixed_max = UnityEngine.Random.Range(1.0f, 2.0f);
				fixed_elapsed = 0.0f;
			}
		}


		//
		// Fixes problem with the loading screen not being done yet
		// All main game loop is here
		//
		if(spawn && loading_screen_active == false)
		{
			//
			// Counter for the count down at the start of the level
			//
			if(count_down)
			{
				// count_down_elapsed advances only here, so the countdown holds still while the
				// loading screen is up.
				count_down_elapsed += Time.deltaTime;
			}

			//
			// Camera rumble logic
			//
			if(camera_shake)
			{
				camera_shake_elapsed += Time.deltaTime;

				// camera_shake_elapsed is not reset per swing, so after the first 0.06 seconds the
				// camera swings every frame until cameraShakeMaxTime.
				if(camera_shake_elapsed > 0.06f)
				{
					//
					// Snap the camera back to its original position
					//
					Camera.mainCamera.transform.position = begin_transform;

					//
					// Alternate between left and right
					//
					if(shake_swing.x < 0.0f)
					{
						// Each swing is measured from begin_transform, since the camera snaps back
						// first. Starting with shake_swing at zero, the first swing is -0.3,
						// doubled to an offset of -0.6. The next frame gives +0.29, then -0.28,
						// narrowing by 0.01 per frame.
						shake_swing = new Vector3(max_range, 0, 0);
					}
					else
					{
						shake_swing = new Vector3(-max_range, 0, 0);
					}
					if(first_shake == false)
					{
						Camera.mainCamera.transform.position += (shake_swing * 2);
						first_shake = true;
					}
					else
					{
						Camera.mainCamera.transform.position += shake_swing;
					}
					max_range -= 0.01f;
				}

				//
				// The camera has stopped rumbling
				//
				if(camera_shake_elapsed > cameraShakeMaxTime)
				{
					// Resetting last_transform to zero lets the next SetCameraShake capture a
					// fresh resting position.
					camera_shake = false;
					first_shake = false;
					camera_shake_elapsed = 0.0f;
					Camera.mainCamera.transform.position = begin_transform;
					last_transform = Vector3.zero;
					begin_transform = Vector3.zero;
					max_range = 0.3f;
				}
			}
			//
			// If we have not spawned any characters yet
			//
			if(spawned_chars == false)
			{
				// For each enabled flag, this instantiates that slot's character prefab under a
				// holder named Character_1 to Character_4 and initialises it with the matching
				// controller number.
				if (CharacterAssets.skip_character_selection) {
					if (EnablePlayerOne) {
						CharacterAssets ca = GameObject.Find("CharacterAssets").GetComponent<CharacterAssets>();
				
						GameObject go = Instantiate(ca.characterPrefabs[0]) as GameObject;
						go.name = CharacterAssets.Characters.Sherman.ToString();
					
						GameObject holder = Instantiate(ca.characterHolderPrefabs[0]) as GameObject;
						holder.name = "Character_" + 1;
						go.transform.parent = holder.transform;
					
						CharacterScript cs = holder.GetComponent<CharacterScript>();
						cs.InitPlayer(holder.name, 1);

						CharacterAssets.end_tags[0] = (int)Color_Enum.Green;
						CharacterAssets.num_players_joined++;
						// Destroy takes effect at the end of the frame, so the Find calls for
						// players two to four in this same pass still locate the CharacterAssets
						// object.
						Destroy(ca.gameObject);
					}
					if (EnablePlayerTwo) {
						CharacterAssets ca = GameObject.Find("CharacterAssets").GetComponent<CharacterAssets>();
				
						GameObject go = Instantiate(ca.characterPrefabs[1]) as GameObject;
						go.name = CharacterAssets.Characters.Helmut.ToString();
						
						GameObject holder = Instantiate(ca.characterHolderPrefabs[1]) as GameObject;
						holder.name = "Character_" + 2;
						go.transform.parent = holder.transform;
						
						CharacterScript cs = holder.GetComponent<CharacterScript>();
						cs.InitPlayer(holder.name, 2);
						
						CharacterAssets.end_tags[1] = (int)Color_Enum.Pink;
						CharacterAssets.num_players_joined++;
					}
					if (EnablePlayerThree) {
						CharacterAssets ca = GameObject.Find("CharacterAssets").GetComponent<CharacterAssets>();
				
						GameObject go = Instantiate(ca.characterPrefabs[2]) as GameObject;
						go.name = CharacterAssets.Characters.Nikolai.ToString();
						
						GameObject holder = Instantiate(ca.characterHolderPrefabs[2]) as GameObject;
						holder.name = "Character_" + 3;
						go.transform.parent = holder.transform;
						
						CharacterScript cs = holder.GetComponent<CharacterScript>();
						cs.InitPlayer(holder.name, 3);
						
						CharacterAssets.end_tags[2] = (int)Color_Enum.Orange;
						CharacterAssets.num_players_joined++;
					}
					if (EnablePlayerFour) {
						CharacterAssets ca = GameObject.Find("CharacterAssets").GetComponent<CharacterAssets>();
				
						GameObject go = Instantiate(ca.characterPrefabs[3]) as GameObject;
						go.name = CharacterAssets.Characters.Louis.ToString();
						
						GameObject holder = Instantiate(ca.characterHolderPrefabs[3]) as GameObject;
						holder.name = "Character_" + 4;
						go.transform.parent = holder.transform;
						
						CharacterScript cs = holder.GetComponent<CharacterScript>();
						cs.InitPlayer(holder.name, 4);

						CharacterAssets.end_tags[3] = (int)Color_Enum.Yellow;
						CharacterAssets.num_players_joined++;
					}

				}
				// spawned_chars makes this block run once; InitPowerUp runs here whether or not
				// power-ups are enabled.
				spawned_chars = true;
				InitPowerUp();
			}

			//
			// Sets player buddy connections for team settings
			//
			if(CharacterAssets.two_versus_two)
			{
				// characters[3] uses UnityEngine.Object's implicit bool, the same test as != null.
				// Pairing runs once all four slots are filled and none has a buddy yet, linking
				// slot 0 with 1 and slot 2 with 3.
				if(characters[0] != null && characters[1] != null && characters[2] != null && characters[3] && 
				   characters[0].GetComponent<CharacterScript>().buddy == null && characters[1].GetComponent<CharacterScript>().buddy == null && 
				   characters[2].GetComponent<CharacterScript>().buddy == null && characters[3].GetComponent<CharacterScript>().buddy == null)
				{
					characters[0].GetComponent<CharacterScript>().buddy = characters[1].GetComponent<CharacterScript>();
					characters[1].GetComponent<CharacterScript>().buddy = characters[0].GetComponent<CharacterScript>();
					characters[2].GetComponent<CharacterScript>().buddy = characters[3].GetComponent<CharacterScript>();
					characters[3].GetComponent<CharacterScript>().buddy = characters[2].GetComponent<CharacterScript>();
				}
			}

			//
			// At the beginning we are waiting for the music to begin
			// then we make the characters shoot the cursor at the same time
			// Only done once, audio_began is set for this logic
			//
			if(AudioManager.IsAudioPlaying(AudioManager.start_of_level) == false && audio_began == false && count_down_elapsed > 3.0f)
			{
				// The switch waits for the start sound to finish and for more than three seconds
				// of countdown; audio_began limits it to once per component instance.
				count_down = false;
				count_down_elapsed = 0.0f;
				if(CharacterAssets.two_versus_two)
				{
					// The music fields are chosen before playback starts; RefreshCharacters later
					// uses endgame_music for its switch.
					AudioManager.ingame_music = AudioManager.ingame_versus_music;
					AudioManager.endgame_music = AudioManager.endgame_versus_music;
				}
				else
				{
					AudioManager.ingame_music = AudioManager.ingame_ffa_music;
					AudioManager.endgame_music = AudioManager.endgame_ffa_music;
				}
				audio_began = true;
				AudioManager.StopSound(AudioManager.start_of_level, "2D");
				AudioManager.Set2DSound(AudioManager.ingame_music);
				// Every filled slot's cursor shoots its player in the same frame.
				for(int i = 0; i < characters.Length; ++i)
				{
					if(characters[i] != null)
					{
						characters[i].GetComponent<CharacterScript>().GetCursor().ShootPlayer();
					}
				}
			}

			//
			// Initializes power ups if it is enabled
			//
			if(enable_power_up && spawned_chars == false)
			{
				InitPowerUp();
				spawned_chars = true;
			}

			//
			// Spawn bombs aslong as we are below the max amount 
			//
			if(bombs_spawned < min_bomb_piles)
			{
				// At most one pile is placed per frame. A null tile, or one already in bomb_tiles,
				// skips this frame and the next frame tries again. With min_bomb_piles 6 and
				// bombsPerStack 3, two piles are placed and bombs_spawned reaches 6.
				Generate grid = GameObject.Find("Grid_Creator").GetComponent<Generate>();
				GameObject tile = grid.Get_Bomb_Tile();

				if(tile != null && !bomb_tiles.Contains(tile))
				{
					GameObject go = Instantiate(bombPilePrefab) as GameObject;
					go.name = "BombPile";
					Vector3 pos = tile.transform.position;
					// Raises the pile 0.7 above the tile's position.
					pos.y += 0.7f;
					go.transform.position = pos;
					BombPickup bp = go.GetComponent<BombPickup>();
					bp.SetTile(tile);
					bombs_spawned+=(bombsPerStack);
				}
			}
		}
	}
}
