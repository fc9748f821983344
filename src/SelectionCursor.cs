/*
 * Runs one player's cursor through the menu screens: game-mode choice, character selection, level
 * and match options, and confirm or back on the main and loading screens. Init binds the instance
 * to a player index, the shared CharacterAssets object and the SelectionInput on the same game
 * object, and boolean flags pick which screen it serves. Update reads that player's controller
 * each frame and changes state here, in the nested focus structs, in CharacterAssets or in
 * Globals. OnGUI draws from the same state, and on the character screen the cursor rect it
 * computes is what Update hit-tests on confirm. The mode and level focus lists are built on the
 * first OnGUI call, and Update leaves those screens alone until FocusSet reports true.
 */
using UnityEngine;
using XInputDotNetPure; // XInput functions and objects

/// <summary>
/// One instance serves one player index from 0 to 3. The cursors share no fields with each other,
/// so they coordinate only through the CharacterAssets counters and chosen-character flags and
/// through the static values on Globals and CharacterAssets.
/// </summary>
public class SelectionCursor : MonoBehaviour {
	
	// ####################### TEXTURES OF THE CURSOR #############################
	
	private Texture2D selectionCursorGUI;
    private Texture2D selectionCursorReadyGUI;

    // ####################### COMPONENTS #########################################

    // Access to the CharacterAssets Class
    private CharacterAssets _assets;

    // The player input of this game object
    private SelectionInput _input; 

    // ####################### PRIVATE STUFF ######################################

    // The id of the player
    private int id;

    // information about the self cursor status
    private bool cursor_enabled;
	private bool use_cursor;
	/// <summary>
	/// Becomes true once this player locks in a character. From then on OnGUI hides the cursor and
	/// Update takes the branch that only handles starting the match or undoing the choice.
	/// </summary>
	private bool ready;

    // Render settings
    private Rect rect;

    // speed of the cursor
    private float speed;

    // state of the cursor
	private bool character_chosen;
    /// <summary>
    /// Set by Init. Update tests main_screen, modi_select, character_select, level_select and
    /// loading_screen in that order, and OnGUI tests the middle three in the same order, so if
    /// several are true only the first one is served.
    /// </summary>
    private bool character_select;
    private bool modi_select;
    private bool main_screen;
    private bool loading_screen;
    private bool level_select;

    /// <summary>
    /// Multiplies every menu texture size and offset in OnGUI. The screen-height based scale, in
    /// contrast, sizes only the player cursor.
    /// </summary>
    private float scale_factor;

    // focus grid of the characters
    private int[,] focus = new int[2,4];

    // cursor_move
    private bool cursor_move_enabled = true;

    // did the cursor join yet?
    private bool joined;

    // last vector input
    private Vector3 last_vector_input;

    // select the character which you want to fight as:
    private int character_chosen_index = -1;

    /// <summary>
    /// Set in Init, as the engine gives no screen size while the component is created. Example: at
    /// 1080 px screen height, scale = 1.08.
    /// </summary>
    private float scale;

    /// <summary>
    /// Latch for the left stick: a deflection acts once and clears this flag, and the stick has to
    /// come back to exactly zero to set it again. It starts false, so a stick already held when the
    /// screen opens does nothing until it is released.
    /// </summary>
    private bool use_thumb;

    /// <summary>
    /// Match options shown on the level screen (lives and bomb piles). Init resets it from Globals.
    /// </summary>
    public FocusSettingsOptions options;
    /// <summary>
    /// The level grid focus. It is filled lazily by OnGUI and only then used by Update.
    /// </summary>
    public FocusSettingsLevelSelection level_focus;
    /// <summary>
    /// The game-mode focus, which is filled lazily in the same way as level_focus.
    /// </summary>
    public FocusSettingsGameMode menu_focus;

    /// <summary>
    /// Position of the player cursor on the character screen. It is initialised on the first joined
    /// OnGUI pass and then snapped to the focused cell.
    /// </summary>
    public CursorSettings settings;

    // Use this for initialization
    void Start () {

        

	}

    /// <summary>
    /// Must run before Update or OnGUI do anything useful, because it fills _assets and _input,
    /// which both dereference. _id must be 0 to 3, since focus has four columns and a larger value
    /// throws on the focus assignment below.
    /// </summary>
    public void Init(int _id, Texture2D _cursor_texture, Texture2D _cursor_ready_texture, bool _modi_select, bool _level_select,
                                                 bool _character_select, bool _use_cursor, bool _main_screen, bool _loading_screen, float _scale_factor)
    {

        // set indizes
        character_select = _character_select;
        modi_select = _modi_select;
        level_select = _level_select;
        main_screen = _main_screen;
        loading_screen = _loading_screen;
        scale_factor = _scale_factor;

        // Only the character screen starts unjoined. On the other screens joined keeps whatever it
        // already held, which for a new component is false.
        if (character_select)
        {
            joined = false;
        }
        
        id = _id;

        // Starts this player's focus on row 0 at its own column, so player 2 begins on the third
        // cell. No other cell is set here, and the movement code relies on exactly one cell of the
        // grid holding 1.
        focus[0,id] = 1;

        // reset everything

        _assets = GameObject.Find("CharacterAssets").GetComponent<CharacterAssets>();
        // These counters live on the shared CharacterAssets object, so every cursor's Init zeroes
        // them again. Any join or ready counted before the last cursor's Init would be lost.
        _assets.numberOfPlayersReady = 0;
        _assets.numberOfPlayersJoined = 0;

        // set player input
        _input = GetComponent<SelectionInput>();
        // Ties the input component to this player's index before any SetState or GetButton call is
        // made in Update.
        _input.InitIndex(id);


        // textures of the cursors
        scale = Screen.height * 0.001f;
        // Example of the speed value: at a screen height of 720, scale is 0.72 and speed is 2.16.
        speed = 3f * scale;
        selectionCursorGUI = _cursor_texture;
        selectionCursorReadyGUI = _cursor_ready_texture;
        cursor_enabled = true;
        use_cursor = _use_cursor;

        // Marks the confirm button as already handled for this cursor. Every confirm action in
        // Update first requires this entry to be false, so no confirm fires until that flag is
        // cleared again.
        _input.check_buttons[_input.GetButtonValue(_input.confirm)] = true;

        // Seeds the lives and bomb-pile selections from Globals, so the values chosen for the
        // previous match come back preselected.
        options.Init();
        
    }

    /// <summary>
    /// Maps the four character names to slots 0 to 3 of _audio and restarts that clip if it is
    /// already playing, so repeated picks never stack the same sound. Any other name plays nothing,
    /// and _audio must hold at least four entries.
    /// </summary>
    private void PlaySoundByType(string _type, GameObject[] _audio)
    {
        switch(_type)
        {
            case "Sherman":
                if (AudioManager.IsAudioPlaying(_audio[0 ]))
                    {AudioManager.StopSound(_audio[0 ], "2D");}
                AudioManager.Set2DSound(_audio[0]);
            break;
            case "Helmut":
                if (AudioManager.IsAudioPlaying(_audio[1 ]))
                {AudioManager.StopSound(_audio[1 ], "2D");}
                AudioManager.Set2DSound(_audio[1 ]);
                break;
            case "Nikolai":
                if (AudioManager.IsAudioPlaying(_audio[2 ]))
                {AudioManager.StopSound(_audio[2 ], "2D");}
                AudioManager.Set2DSound(_audio[2]);
                break;
            case "Louis":
                if (AudioManager.IsAudioPlaying(_audio[3 ]))
                {AudioManager.StopSound(_audio[3 ], "2D");}
                AudioManager.Set2DSound(_audio[3]);
                break;
        }
    }

    /// <summary>
    /// Unity may call this several times per frame, once per GUI event. Within one call, later
    /// DrawTexture calls on the same rect paint over earlier ones, so each layering sequence below
    /// depends on its order. GUI.color is a global tint that persists between draw calls until it
    /// is set again.
    /// </summary>
    void OnGUI () {

        // For game mode selection


        if (modi_select)
        {
            // The first call only builds the item list and draws nothing. This call on a struct
            // field changes the field itself, whereas a copy held in a local variable would be
            // lost.
            if (!menu_focus.FocusSet())
            {
                menu_focus.InitFocus();
            }
            else
            {

                GUI.depth = 0;

                // Element [0] of each button texture pair is the normal look and [1] the focused
                // look. The list order, FFA and then 2V2, decides only the draw order, not the
                // placement.
                for(int i = 0; i < menu_focus.GetItems().Count; i++)
                {

                    switch (menu_focus.GetItems()[i])
                    {
                        case "FFA":
                            if (menu_focus.GetFocus() != "FFA")
                            {
                                // Horizontally centred, with the top edge at 45 % of the screen
                                // height. Example: a 400 px wide button at scale_factor 1 on a
                                // 1920 px screen starts at x = 760.
                                GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.freeForAllButton[0].width * scale_factor * 0.5f, Screen.height * 0.45f, _assets.freeForAllButton[0].width * scale_factor, _assets.freeForAllButton[0].height * scale_factor), _assets.freeForAllButton[0]);
                            }
                            else
                            {
                                GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.freeForAllButton[1].width * scale_factor * 0.5f, Screen.height * 0.45f, _assets.freeForAllButton[1].width * scale_factor, _assets.freeForAllButton[1].height * scale_factor), _assets.freeForAllButton[1]);
                            }
                            break;
                        case "2V2":
                            if(menu_focus.GetFocus() != "2V2")
                            {
                                // Placed 1.5 FFA-button heights below the FFA top edge. Example:
                                // with a 100 px high FFA button, the 2V2 button starts 150 px
                                // lower, which leaves a 50 px gap.
                                GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.versusButton[0].width * scale_factor * 0.5f, Screen.height * 0.45f + _assets.freeForAllButton[0].height * scale_factor * 1.5f, _assets.versusButton[0].width * scale_factor, _assets.versusButton[0].height * scale_factor), _assets.versusButton[0]);
                            }
                            else
                            {
                                GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.versusButton[1].width * scale_factor * 0.5f, Screen.height * 0.45f + _assets.freeForAllButton[1].height * scale_factor * 1.5f, _assets.versusButton[1].width * scale_factor, _assets.versusButton[1].height * scale_factor), _assets.versusButton[1]);
                            }
                            break;
                    }

                }

            }

        }
        else if ( character_select)
        {

            // For character selection
            Rect _char_rect = new Rect(0, 0, 0, 0);

            // Four equal slots are laid out around the screen centre at offsets of -1.53, -0.51,
            // +0.51 and +1.53 portrait widths, each then shifted left by half a width. Example:
            // width 1920, portrait 200 px and scale_factor 1 give x = 554, 758, 962 and 1166,
            // which leaves 4 px between slots. The bottom edge sits at 60 % of the screen height.
            // Any other id keeps the zero-size rect.
            switch (id)
            {
                case 0:
                    _char_rect = new Rect(Screen.width * 0.5f - _assets.characterPortraits[0].width * 1.53f * scale_factor - _assets.characterPortraits[0].width * 0.5f * scale_factor, Screen.height * 0.6f - _assets.characterPortraits[0].height * scale_factor,
                                               _assets.characterPortraits[0].width * scale_factor, _assets.characterPortraits[0].height * scale_factor);
                    break;
                case 1:
                    _char_rect = new Rect(Screen.width * 0.5f - _assets.characterPortraits[0].width * 0.51f * scale_factor - _assets.characterPortraits[0].width * 0.5f * scale_factor, Screen.height * 0.6f - _assets.characterPortraits[0].height * scale_factor,
                                               _assets.characterPortraits[0].width * scale_factor, _assets.characterPortraits[0].height * scale_factor);
                    break;
                case 2:
                    _char_rect = new Rect(Screen.width * 0.5f + _assets.characterPortraits[0].width * 0.51f * scale_factor - _assets.characterPortraits[0].width * 0.5f * scale_factor, Screen.height * 0.6f - _assets.characterPortraits[0].height * scale_factor,
                                               _assets.characterPortraits[0].width * scale_factor, _assets.characterPortraits[0].height * scale_factor);
                    break;
                case 3:
                    _char_rect = new Rect(Screen.width * 0.5f + _assets.characterPortraits[0].width * 1.53f * scale_factor - _assets.characterPortraits[0].width * 0.5f * scale_factor, Screen.height * 0.6f - _assets.characterPortraits[0].height * scale_factor,
                                               _assets.characterPortraits[0].width * scale_factor, _assets.characterPortraits[0].height * scale_factor);
                    break;
            }

            // Empty-slot background that is drawn first in every state, so whatever comes next
            // covers it.
            GUI.DrawTexture(_char_rect, _assets.notActive);

            if (character_chosen)
            {

                GUI.depth = 0;

                // In free-for-all the overlay and border use the character's own index. In 2v2,
                // ids 0 and 1 get the red set at index 2, and ids 2 and 3 get the blue set at
                // index 3, with a team-tinted portrait.
                if(!CharacterAssets.two_versus_two)
                {
                    GUI.DrawTexture(_char_rect, _assets.characterOverlay[character_chosen_index]);
                    GUI.DrawTexture(_char_rect, _assets.characterPortraits[character_chosen_index]);
                    GUI.DrawTexture(_char_rect, _assets.characterBorders[character_chosen_index]);
                }

                else
                {

                    if( id == 0 || id == 1)
                    {
                        GUI.DrawTexture(_char_rect, _assets.characterOverlay[2]);
                        GUI.DrawTexture(_char_rect, _assets.characterPortraitsRed[character_chosen_index]);
                        GUI.DrawTexture(_char_rect, _assets.characterBorders[2]);
                    }

                    else
                    {
                        GUI.DrawTexture(_char_rect, _assets.characterOverlay[3]);
                        GUI.DrawTexture(_char_rect, _assets.characterPortraitsBlue[character_chosen_index]);
                        GUI.DrawTexture(_char_rect, _assets.characterBorders[3]);
                    }



                }

                

                // Drawn last, so the name and ready labels sit above the portrait and border.
                GUI.DrawTexture(_char_rect, _assets.textOverlay);
                GUI.DrawTexture(_char_rect, _assets.playersNamesActive[id]);
                GUI.DrawTexture(_char_rect, _assets.readyTexture);

            }

            else
            {

                GUI.depth = 0;

                // An unjoined slot shows the join prompt with the neutral border at index 4.
                if (!joined){
                    GUI.DrawTexture(_char_rect, _assets.joinTexture);
                    GUI.DrawTexture(_char_rect, _assets.characterBorders[4]);
                    GUI.DrawTexture(_char_rect, _assets.playersNamesActive[id]);

                }

                else
                {
                    // Hit-tests the cursor's top-left corner, not its centre. "None" means the
                    // corner lies on no character.
                    string _char_type = _assets.CursorHitsRect(new Vector2(rect.x, rect.y));

                    if (_char_type != "None")
                    {
                        int _index = _assets.GetIndexOfType(_char_type);

                        // While hovering, a character nobody has taken shows a preview with the
                        // confirm prompt. A character that is already taken shows its greyed
                        // portrait and border 5 instead.
                        if (!_assets.GetCharacterChosen(_index))
                        {

                            if(!CharacterAssets.two_versus_two)
                            {
                                GUI.DrawTexture(_char_rect, _assets.characterOverlay[_index]);
                                GUI.DrawTexture(_char_rect, _assets.characterPortraits[_index]);
                                GUI.DrawTexture(_char_rect, _assets.characterBorders[_index]);
                            }
                            else
                            {
                                
                                if(id == 0 || id == 1)
                                {
                                    GUI.DrawTexture(_char_rect, _assets.characterOverlay[2]);
                                    GUI.DrawTexture(_char_rect, _assets.characterPortraitsRed[_index]);
                                    GUI.DrawTexture(_char_rect, _assets.characterBorders[2]);
                                }

                                else
                                {
                                    GUI.DrawTexture(_char_rect, _assets.characterOverlay[3]);
                                    GUI.DrawTexture(_char_rect, _assets.characterPortraitsBlue[_index]);
                                    GUI.DrawTexture(_char_rect, _assets.characterBorders[3]);
                                }

                            }

                            GUI.DrawTexture(_char_rect, _assets.textOverlay);
                            GUI.DrawTexture(_char_rect, _assets.confirmTexture);

                        }

                        else
                        {
                            GUI.DrawTexture(_char_rect, _assets.characterPortraitsChosen[_index]);
                            GUI.DrawTexture(_char_rect, _assets.characterBorders[5]);

                        }

                        

                    }

                    // The player name is drawn for every joined, unready state, whether or not
                    // anything is hovered.
                    GUI.DrawTexture(_char_rect, _assets.playersNamesActive[id]);
                }

            }


            // The versus emblem is centred horizontally and vertically on the middle of the
            // portrait row, at 0.6 of the screen height minus half a portrait height.
            if(CharacterAssets.two_versus_two)
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.versusTexture.width * 0.5f * scale_factor, Screen.height * 0.6f - _assets.characterPortraits[0].height * 0.5f * scale_factor - _assets.versusTexture.height * 0.5f * scale_factor, _assets.versusTexture.width * scale_factor, _assets.versusTexture.height * scale_factor), _assets.versusTexture);
            }

            if (cursor_enabled)
            {

                // rect settings
                if (joined)
                {
                    // The first joined pass places the cursor on the rect of this player's own
                    // column and marks it initialised. From then on only the focus grid moves it.
                    if (!settings.CursorInit())
                    {

                        settings.InitCursor(_assets.GetCharRect(id), id, selectionCursorGUI, scale);
                        // Example of the rect size: a 32 px cursor texture at scale 1.08 gives a
                        // 34.56 px square rect.
                        rect = new Rect(settings.GetPosition().x, settings.GetPosition().y, selectionCursorGUI.width * scale, selectionCursorGUI.height * scale);

                        // render it
                        GUI.depth = 0;
                        GUI.DrawTexture(rect, selectionCursorGUI);



                    }
                    else
                    {
                        GUI.depth = 0;
                        // character focus
                        for (int i = 0; i < 2; i++)
                        {

                            for (int j = 0; j < 4; j++)
                            {

                                // Finds the single focused cell. Row 0 maps to the character rects
                                // and row 1 to the rects from GetSilRect, and the column picks
                                // which one.
                                if (focus[i, j] == 1)
                                {

                                    if (i == 0)
                                        settings.UpdatePosition(_assets.GetCharRect(j), id, selectionCursorGUI, scale);
                                    else
                                        settings.UpdatePosition(_assets.GetSilRect(j), id, selectionCursorGUI, scale);

                                    rect = new Rect(settings.GetPosition().x, settings.GetPosition().y, selectionCursorGUI.width * scale, selectionCursorGUI.height * scale);
                                }

                            }

                        }

                        // The position is still refreshed while ready, so the rect stays valid,
                        // but the cursor is only drawn before the player locks in.
                        if (!ready)
                            GUI.DrawTexture(rect, selectionCursorGUI);

                    }

                }

            }

        }

        // For level selection
        else if( level_select)
        {
            

            // As with the mode menu, the first call only builds the level list.
            if (!level_focus.FocusSet())
            {
                level_focus.InitFocus();
            }

            else
            {

                // In the options, focus 0 highlights the strip above the lives row (0.673 of the
                // height) and focus 1 the strip above the bomb-pile row (0.795). Outside the
                // options the large frame at 0.285 around the level grid is highlighted instead,
                // and both strips are drawn inactive.
                if(options.GetOptionsFocus())
                {
                    
                    if(options.GetFocus() == 0)
                    {
                        GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.focusSmallTexture.width * scale_factor * 0.5f, Screen.height * 0.673f, _assets.focusSmallTexture.width * scale_factor, _assets.focusSmallTexture.height * scale_factor), _assets.focusSmallTexture);
                        GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.focusSmallTexture.width * scale_factor * 0.5f, Screen.height * 0.795f, _assets.focusSmallTexture.width * scale_factor, _assets.focusSmallTexture.height * scale_factor), _assets.focusSmallTextureInactive);
                        GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.focusTexture.width * scale_factor * 0.5f, Screen.height * 0.285f, _assets.focusTexture.width * scale_factor, _assets.focusTexture.height * scale_factor), _assets.focusTextureInactive);
                    } else
                    {
                        GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.focusSmallTexture.width * scale_factor * 0.5f, Screen.height * 0.795f, _assets.focusSmallTexture.width * scale_factor, _assets.focusSmallTexture.height * scale_factor), _assets.focusSmallTexture);
                        GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.focusTexture.width * scale_factor * 0.5f, Screen.height * 0.285f, _assets.focusTexture.width * scale_factor, _assets.focusTexture.height * scale_factor), _assets.focusTextureInactive);
                        GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.focusSmallTexture.width * scale_factor * 0.5f, Screen.height * 0.673f, _assets.focusSmallTexture.width * scale_factor, _assets.focusSmallTexture.height * scale_factor), _assets.focusSmallTextureInactive);


                    }

                } else
                {
                    GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.focusSmallTexture.width * scale_factor * 0.5f, Screen.height * 0.673f, _assets.focusSmallTexture.width * scale_factor, _assets.focusSmallTexture.height * scale_factor), _assets.focusSmallTextureInactive);
                    GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.focusSmallTexture.width * scale_factor * 0.5f, Screen.height * 0.795f, _assets.focusSmallTexture.width * scale_factor, _assets.focusSmallTexture.height * scale_factor), _assets.focusSmallTextureInactive);
                    GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.focusTexture.width * scale_factor * 0.5f, Screen.height * 0.285f, _assets.focusTexture.width * scale_factor, _assets.focusTexture.height * scale_factor), _assets.focusTexture);

                }

                GUI.depth = 0;

                // Draws five choices per row, matching max_lifes and max_bomb_piles of 5, so
                // Globals.bomb_pile_tex and live_tex need at least five entries. Example for x =
                // centre - 2.5 w + i w: with w = 100 and width 1920, the icons start at 710, 810,
                // 910, 1010 and 1110, centred on 960.
                for (int i = 0; i < 5; i++)
                {
                    if (options.GetNumBombPiles() != i)
                    {
                        // Unselected choices get a grey tint at half alpha. The tint stays set for
                        // the icon drawn right after, so unselected icons are dimmed too.
                        GUI.color = new Color(Color.gray.r, Color.gray.g, Color.gray.b, 0.5f);
                        GUI.DrawTexture(new Rect(Screen.width * 0.5f - Globals.bomb_pile_tex[i].width * 2.5f * (scale_factor) + (i * Globals.bomb_pile_tex[i].width * scale_factor), Screen.height * 0.835f,
                        Globals.bomb_pile_tex[i].width * scale_factor, Globals.bomb_pile_tex[i].height * scale_factor), Globals.bomb_pile_inactive);
                    } else
                    {
                        GUI.color = Color.white;
                        GUI.DrawTexture(new Rect(Screen.width * 0.5f - Globals.bomb_pile_tex[i].width * 2.5f * (scale_factor) + (i * Globals.bomb_pile_tex[i].width * scale_factor), Screen.height * 0.835f,
                        Globals.bomb_pile_tex[i].width * scale_factor, Globals.bomb_pile_tex[i].height * scale_factor), Globals.bomb_pile_active);
                    }

                    // The icon is drawn on top of its active or inactive background, using
                    // whichever tint the branch above left.
                    GUI.DrawTexture(new Rect(Screen.width * 0.5f - Globals.bomb_pile_tex[i].width * 2.5f * (scale_factor) + (i * Globals.bomb_pile_tex[i].width * scale_factor), Screen.height * 0.835f,
                    Globals.bomb_pile_tex[i].width * scale_factor, Globals.bomb_pile_tex[i].height * scale_factor), Globals.bomb_pile_tex[i]);

                    if (options.GetNumLifes() != i)
                    {
                        GUI.color = new Color(Color.gray.r, Color.gray.g, Color.gray.b, 0.5f);
                        GUI.DrawTexture(new Rect(Screen.width * 0.5f - Globals.live_tex[i].width * 2.5f * (scale_factor) + (i * Globals.live_tex[i].width * scale_factor), Screen.height * 0.718f,
                        Globals.live_tex[i].width * scale_factor, Globals.live_tex[i].height * scale_factor), Globals.live_tex_inactive);
                    }
                    else
                    {
                        GUI.color = Color.white;
                        GUI.DrawTexture(new Rect(Screen.width * 0.5f - Globals.live_tex[i].width * 2.5f * (scale_factor) + (i * Globals.live_tex[i].width * scale_factor), Screen.height * 0.718f,
                        Globals.live_tex[i].width * scale_factor, Globals.live_tex[i].height * scale_factor), Globals.live_tex_active);
                    }

                    if (CharacterAssets.two_versus_two)
                    {
                        // In 2v2 the icon comes from live_tex[i * 2 + 1], so live_tex needs at
                        // least ten entries. The position still comes from live_tex[i].
                        GUI.DrawTexture(new Rect(Screen.width * 0.5f - Globals.live_tex[i].width * 2.5f * (scale_factor) + (i * Globals.live_tex[i].width * scale_factor), Screen.height * 0.718f,
                           Globals.live_tex[i * 2 + 1].width * scale_factor, Globals.live_tex[i * 2 + 1].height * scale_factor), Globals.live_tex[i * 2 + 1]);
                    } else
                    {
                        GUI.DrawTexture(new Rect(Screen.width * 0.5f - Globals.live_tex[i].width * 2.5f * (scale_factor) + (i * Globals.live_tex[i].width * scale_factor), Screen.height * 0.718f,
                           Globals.live_tex[i].width * scale_factor, Globals.live_tex[i].height * scale_factor), Globals.live_tex[i]);
                    }

                    
                }

                // Resets the tint so the labels and level tiles below are not drawn grey.
                GUI.color = Color.white;

                // The heading sits one label height above its row. The team-lives label replaces
                // the lives label in 2v2 and uses the size of numberOfLivesText.
                if (!CharacterAssets.two_versus_two)
                    GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.numberOfLivesText.width * scale_factor * 0.5f, Screen.height * 0.718f - _assets.numberOfLivesText.height * scale_factor, _assets.numberOfLivesText.width * scale_factor, _assets.numberOfLivesText.height * scale_factor), _assets.numberOfLivesText);
                else
                    GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.numberOfLivesText.width * scale_factor * 0.5f, Screen.height * 0.718f - _assets.numberOfLivesText.height * scale_factor, _assets.numberOfLivesText.width * scale_factor, _assets.numberOfLivesText.height * scale_factor), _assets.numberOfTeamLivesText);

                GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.numberOfLivesText.width * scale_factor * 0.5f, Screen.height * 0.835f - _assets.numberOfLivesText.height * scale_factor, _assets.numberOfLivesText.width * scale_factor, _assets.numberOfLivesText.height * scale_factor), _assets.numberOfBombPilesText);

                // Tiles are laid out three per row. The switch gives column i % 3 and row i / 3,
                // and handles up to nine items. The list built by InitFocus has six, so two rows
                // are drawn, and levelTextures, levelTexturesBig and levelTexturesNot must hold at
                // least that many entries.
                for (int i = 0; i < level_focus.GetItems().Count; i++)
                {
                    Vector2 _pos = new Vector2(0.0f, 0.0f);
                    // Example: item 4 gets _pos = (1, 1), which is the middle tile of the second
                    // row. The grid starts at the left edge of the logo and 34 % of the height,
                    // and columns are 0.94 tile widths apart, so neighbouring tiles overlap
                    // slightly.
                    switch (i)
                    {

                        case 0:
                            _pos = new Vector2(i, 0);
                            break;

                        case 1:
                            _pos = new Vector2(i, 0);
                            break;

                        case 2:
                            _pos = new Vector2(i, 0);
                            break;

                        case 3:
                            _pos = new Vector2(i - 3, 1);
                            break;

                        case 4:
                            _pos = new Vector2(i - 3, 1);
                            break;

                        case 5:
                            _pos = new Vector2(i - 3, 1);
                            break;

                        case 6:
                            _pos = new Vector2(i - 6, 2);
                            break;

                        case 7:
                            _pos = new Vector2(i - 6, 2);
                            break;

                        case 8:
                            _pos = new Vector2(i - 6, 2);
                            break;

                    }

                    // The focused tile is drawn at 1.15 times its size and moved back by 0.075 of
                    // its width and height (half of the extra 0.15) so it grows around its own
                    // centre. Example: a 200 px tile becomes 230 px and starts 15 px further left.
                    if (level_focus.GetFocus() == level_focus.GetItems()[i])
                    {
                        GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.logoTexture.width * scale_factor * 0.5f + (_assets.levelTextures[i].width * scale_factor * 0.94f * _pos.x) - (_assets.levelTextures[i].width * scale_factor * 0.075f), Screen.height * 0.340f + (_assets.levelTextures[i].height * scale_factor * _pos.y) - (_assets.levelTextures[i].height * scale_factor * 0.075f),
                                                _assets.levelTextures[i].width * scale_factor * 1.15f, _assets.levelTextures[i].height * scale_factor * 1.15f), _assets.levelTextures[i]);
                        // The large preview of the focused level is right-aligned with the right
                        // edge of the logo, at 29.2 % of the screen height.
                        GUI.DrawTexture(new Rect(Screen.width * 0.5f + _assets.logoTexture.width * scale_factor * 0.5f - _assets.levelTexturesBig[i].width * scale_factor, Screen.height * 0.292f,
                                                _assets.levelTexturesBig[i].width * scale_factor, _assets.levelTexturesBig[i].height * scale_factor), _assets.levelTexturesBig[i]);
                    }
                    else
                        GUI.DrawTexture(new Rect(Screen.width * 0.5f - _assets.logoTexture.width * scale_factor * 0.5f + (_assets.levelTextures[i].width * scale_factor * 0.94f * _pos.x), Screen.height * 0.340f + (_assets.levelTextures[i].height * scale_factor * _pos.y),
                                                _assets.levelTextures[i].width * scale_factor, _assets.levelTextures[i].height * scale_factor), _assets.levelTexturesNot[i]);
                }

            }
        }

        
		
	}
	
	// Update is called once per frame
	void Update ( ) {

        // The main screen uses playerReady as confirm and quit as back, and each press is
        // forwarded to CharacterAssets.UpdateMenu.
        if (main_screen)
        {

            _input.SetState();

            // Every button below uses the same guard: the action runs only when that button's
            // entry in check_buttons is false and GetButton reports it down. The empty else-if
            // branches for a released button change nothing. SetState is called before the first
            // read in each branch.
            if (!_input.check_buttons[_input.GetButtonValue(_input.playerReady)])
            {
                if (_input.GetButton(_input.playerReady))
                {
                    _assets.UpdateMenu("confirm");

                }
            }

            else if (!_input.GetButton(_input.playerReady))
            {
               
            }

            if (!_input.check_buttons[_input.GetButtonValue(_input.quit)])
            {
                if (_input.GetButton(_input.quit))
                {
                    _assets.UpdateMenu("back");
                }
            }
          
            else if (!_input.GetButton(_input.quit))
            {
                
            }

        }

        else {

            if (modi_select)
            {

                // Waits for OnGUI to build the menu list, because ChangeFocus and GetFocus use it.
                if (menu_focus.FocusSet())
                {
                    _input.SetState();


                    if (!_input.check_buttons[_input.GetButtonValue(_input.confirm)])
                    {
                        if (_input.GetButton(_input.confirm))
                        {

                            // The menu transition is requested first, and then the focused mode
                            // name ("FFA" or "2V2") is stored as the game mode.
                            _assets.UpdateMenu("confirm");
                            _assets.SetGameMode(menu_focus.GetFocus());
                        }
                    }

                    else if (!_input.GetButton(_input.confirm))
                    {
                        
                    }

                    if (!_input.check_buttons[_input.GetButtonValue(_input.deselect)])
                    {
                        if (_input.GetButton(_input.deselect))
                        {
                            _assets.UpdateMenu("back");
                        }
                    }

                    else if (!_input.GetButton(_input.deselect))
                    {
                        
                    }

                    if (!_input.check_buttons[_input.GetButtonValue(_input.up)])
                    {
                        if (_input.GetButton(_input.up))
                        {

                            // Up steps back and down steps forward. With two items both directions
                            // simply toggle, because ChangeFocus wraps either way.
                            menu_focus.ChangeFocus(-1);
                        }
                    }

                    else if (!_input.GetButton(_input.up))
                    {
                        
                    }

                    if (!_input.check_buttons[_input.GetButtonValue(_input.down)])
                    {
                        if (_input.GetButton(_input.down))
                        {
                            menu_focus.ChangeFocus(1);
                        }
                    }

                    else if (!_input.GetButton(_input.down))
                    {
                        
                    }

                    // Thumb input
                    if (_input.GetLeftDirection() != Vector3.zero && use_thumb)
                    {
                        
                        // Clearing the latch first means a held stick moves the focus once, not
                        // once per frame.
                        use_thumb = false;
                        // Uses the z axis of the stick as the vertical axis. Because the list has
                        // only two entries, either sign lands on the other item.
                        if (_input.GetLeftDirection().z > 0.0f)
                        {
                            
                            menu_focus.ChangeFocus(1);
                        }

                        else if (_input.GetLeftDirection().z < 0.0f)
                        {
                            
                            menu_focus.ChangeFocus(-1);

                        }
                    }

                    // Re-arms the latch only when the stick is exactly at rest.
                    if (_input.GetLeftDirection() == Vector3.zero && !use_thumb)
                    {
                        use_thumb = true;
                    }


                }

            }

            else if (character_select)
            {

                // if player joined
                if (joined)
                {

                    // player ready?
                    if (!ready)
                    {

                        // All choosing, moving and leaving in this branch requires the cursor to
                        // be enabled and the player to be not ready.
                        if (cursor_enabled)
                        {

                            _input.SetState();

                            // only choose when cursor is not fixed to choose a character too much

                            // if character is not chosen
                            if (!character_chosen)
                            {
                                if (!_input.check_buttons[_input.GetButtonValue(_input.confirm)])
                                {
                                    if (_input.GetButton(_input.confirm))
                                    {

                                        // Uses the rect from the latest OnGUI pass, so the pick is
                                        // whatever the cursor's top-left corner covered when it
                                        // was last drawn.
                                        string _char_type = _assets.CursorHitsRect(new Vector2(rect.x, rect.y));

                                        if (_char_type != "None")
                                        {
                                            int _index = _assets.GetIndexOfType(_char_type);

                                            // activate click sound

                                            if (!_assets.GetCharacterChosen(_index))
                                            {

                                                // Locks the choice in one step: it marks the
                                                // character taken in the shared assets, freezes
                                                // movement, counts this player as ready and records
                                                // its character type. Setting ready here means the
                                                // next frame takes the ready branch.
                                                character_chosen = true;
                                                character_chosen_index = _index;

                                                _assets.SetCharacterChosen(_index);

                                                PlaySoundByType(_char_type, AudioManager.character_chosen);

                                                cursor_move_enabled = false;

                                                _assets.numberOfPlayersReady++;
                                                _assets.SetCharacterType(id, character_chosen_index);
                                                _assets.SetReady(id);
                                                ready = true;
                                            }
                                        }
                                    }
                                }

                                else if (!_input.GetButton(_input.confirm))
                                {
                                    
                                }
                            }

                            // Only one horizontal step is taken per frame. Both the buttons and
                            // the stick wrap inside the current row of the focus grid.
                            if (cursor_move_enabled)
                            {
                                // right
                                if (!_input.check_buttons[_input.GetButtonValue(_input.right)])
                                {

                                    if (_input.GetButton(_input.right))
                                    {
                                        // set sound on
                                        AudioManager.Set2DSound(AudioManager.standard_menu[2]);
                                        // Moves the single 1 one column right, wrapping from
                                        // column 3 to 0. Example: focus[0,3] becomes focus[0,0].
                                        for (int j = 0; j < 2; j++)
                                        {

                                            for (int i = 0; i < 4; i++)
                                            {

                                                if (focus[j, i] == 1)
                                                {
                                                    focus[j, i] = 0;

                                                    

                                                    if (i < 3)
                                                        focus[j, i + 1] = 1;
                                                    else
                                                        focus[j, 0] = 1;

                                                    // Returning right away stops the scan from finding
                                                    // the freshly set cell and moving it again. It also
                                                    // ends Update for this frame, so the left button,
                                                    // the stick and deselect are not read until the next
                                                    // frame.
                                                    return;
                                                }

                                            }

                                        }
                                    }
                                }

                                else if (!_input.GetButton(_input.right))
                                {
                                    
                                }

                                // left
                                if (!_input.check_buttons[_input.GetButtonValue(_input.left)])
                                {
                                    if (_input.GetButton(_input.left))
                                    {
                                        // set sound on
                                        AudioManager.Set2DSound(AudioManager.standard_menu[2]);
                                        for (int j = 0; j < 2; j++)
                                        {

                                            for (int i = 0; i < 4; i++)
                                            {

                                                if (focus[j, i] == 1)
                                                {
                                                    focus[j, i] = 0;

                                                    

                                                    // Moves one column left, wrapping from column 0 to
                                                    // column 3. The return below has the same reason as
                                                    // for the right move.
                                                    if (i > 0)
                                                        focus[j, i - 1] = 1;
                                                    else
                                                        focus[j, 3] = 1;

                                                    return;
                                                }

                                            }

                                        }
                                    }
                                }

                                else if (!_input.GetButton(_input.left))
                                {
                                    
                                }

                                // Only the stick's x sign counts here. Any non-zero x moves one
                                // cell, and a pure z deflection just clears the latch.
                                if (_input.GetLeftDirection() != Vector3.zero && use_thumb)
                                {
                                 
                                    use_thumb = false;
                                    if (_input.GetLeftDirection().x > 0.0f)
                                    {
                                        
                                        // set sound on
                                        AudioManager.Set2DSound(AudioManager.standard_menu[2]);
                                        for (int j = 0; j < 2; j++)
                                        {

                                            for (int i = 0; i < 4; i++)
                                            {

                                                if (focus[j, i] == 1)
                                                {
                                                    focus[j, i] = 0;

                                                    

                                                    if (i < 3)
                                                        focus[j, i + 1] = 1;
                                                    else
                                                        focus[j, 0] = 1;

                                                    // Returns for the same reason as the button moves,
                                                    // so use_thumb, last_vector_input and deselect are
                                                    // skipped for this frame.
                                                    return;
                                                }

                                            }

                                        }

                                    }

                                    else if (_input.GetLeftDirection().x < 0.0f)
                                    {

                                        // set sound on
                                        AudioManager.Set2DSound(AudioManager.standard_menu[2]);
                                        for (int j = 0; j < 2; j++)
                                        {

                                            for (int i = 0; i < 4; i++)
                                            {

                                                if (focus[j, i] == 1)
                                                {
                                                    focus[j, i] = 0;

                                                    

                                                    if (i > 0)
                                                        focus[j, i - 1] = 1;
                                                    else
                                                        focus[j, 3] = 1;

                                                    return;
                                                }

                                            }

                                        }

                                    }


                                }

                                if (_input.GetLeftDirection() == Vector3.zero && !use_thumb)
                                {

                                    use_thumb = true;

                                }

                                // Stores the stick direction of the latest frame in which movement
                                // was processed.
                                last_vector_input = _input.GetLeftDirection();

                            }

                            // Leaving the lobby with deselect is only checked while movement is
                            // enabled, that is, before a character is locked in.
                            if (!cursor_move_enabled)
                            {

                            }

                            else if (!_input.check_buttons[_input.GetButtonValue(_input.deselect)])
                            {
                                if (_input.GetButton(_input.deselect))
                                {
                                    // Un-joins this player and lowers the shared join count. The
                                    // next frame falls into the not-joined branch, which waits for
                                    // playerReady again.
                                    joined = false;
                                    _assets.numberOfPlayersJoined--;

                                }
                            }

                            else if (!_input.GetButton(_input.deselect))
                            {
                                
                            }





                        }


                    }

                    else
                    {

                        // Ready players can only start the match (player 0 only) or undo their own
                        // choice.
                        _input.SetState();

                        // activate if at least one player is ready
                        if (id == 0 && _assets.numberOfPlayersReady >= 1)
                        {
                            // if all players joined are ready, go to game
                            if (!_input.check_buttons[_input.GetButtonValue(_input.confirm)])
                            {
                                if (_input.GetButton(_input.confirm))
                                {
                                    // Example of the start rule: in free-for-all, 3 joined and 2
                                    // ready does not start; 3 joined and 3 ready does. In 2v2 all
                                    // four must have joined and be ready.
                                    int _min_num_players = 2;

                                    if (CharacterAssets.two_versus_two)
                                        _min_num_players = 4;

                                    if (_assets.numberOfPlayersJoined >= _min_num_players && _assets.numberOfPlayersReady == _assets.numberOfPlayersJoined)
                                    {
                                        _assets.UpdateMenu("confirm");

                                    }

                                }
                            }

                            else if (!_input.GetButton(_input.confirm))
                            {
                                
                            }

                        }

                        if (!_input.check_buttons[_input.GetButtonValue(_input.deselect)])
                        {
                            if (_input.GetButton(_input.deselect))
                            {

                                // Reverses each step of the lock-in: it frees the character in the
                                // shared assets, resets this player's type to entry 0 of
                                // cleanCharacterTypes, lowers the ready count and re-enables
                                // movement. The focus grid is left as it was, so the cursor
                                // reappears where it was.
                                ready = false;
                                _assets.numberOfPlayersReady--;
                                _assets.DeleteCharacterChosen(character_chosen_index);
                                _assets.characterTypes[id] = _assets.cleanCharacterTypes[0];
                                cursor_move_enabled = true;
                                character_chosen = false;
                                character_chosen_index = -1;
                            }
                        }

                        else if (!_input.GetButton(_input.deselect))
                        {
                            
                        }

                    }

                }
                // else if player has not joined yet
                else
                {

                    // An unjoined player can only join. Player 0 can also go back to the previous
                    // menu from here.
                    _input.SetState();

                    if (!_input.check_buttons[_input.GetButtonValue(_input.playerReady)])
                    {
                        if (_input.GetButton(_input.playerReady))
                        {
                            // Joins on a fresh press. The cursor is placed on the next OnGUI pass,
                            // when settings is initialised.
                            joined = true;
                            _assets.numberOfPlayersJoined++;

                        }
                    }

                    else if (!_input.GetButton(_input.playerReady))
                    {
                        
                    }

                    if (id == 0)
                    {
                        if (!_input.check_buttons[_input.GetButtonValue(_input.deselect)])
                        {
                            if (_input.GetButton(_input.deselect))
                            {
                                _assets.UpdateMenu("back");

                            }
                        }

                        else if (!_input.GetButton(_input.deselect))
                        {
                            
                        }
                    }

                }

            }

            else if (level_select)
            {

                // Waits until OnGUI has built the level list.
                if (level_focus.FocusSet())
                {

                    _input.SetState();

                    if (!_input.check_buttons[_input.GetButtonValue(_input.confirm)])
                    {
                        if (_input.GetButton(_input.confirm))
                        {
                            
                            // Stores the index of the focused level on every confirm, so the
                            // selection always matches the highlighted tile.
                            _assets.SetLevelSelected(level_focus.GetItems().IndexOf(level_focus.GetFocus()));

                            if (options.GetOptionsFocus())
                            {

                                // Confirm walks forward through the steps: grid, then lives (focus
                                // 0), then bomb piles (focus 1), where it commits. On the lives
                                // row it only moves focus down to the bomb piles.
                                if (options.GetFocus() == 1)
                                {
                                    _assets.UpdateMenu("confirm");

                                    if(CharacterAssets.two_versus_two)
                                    {
                                        // The option index is zero-based. Example: option 2 gives
                                        // 3 lives in free-for-all, or 6 as the team total in 2v2.
                                        Globals.max_versus_lives = (options.GetNumLifes() + 1) * 2;   
                                    }

                                    else
                                    {
                                        Globals.max_lives = (options.GetNumLifes() + 1);
                                    }

                                    // Example: bomb-pile option 0 gives 4, and option 4 gives 20.
                                    // FocusSettingsOptions.Init inverts this with / 4 - 1.
                                    Globals.min_bomb_piles = ( options.GetNumBombPiles() + 1) * 4;

                                }  else
                                {
                                    //else lower focus to the piles
                                    options.SetFocus(1);
                                }


                            } else
                            {
                                _assets.SetLevelSelected(level_focus.GetItems().IndexOf(level_focus.GetFocus()));
                                // Enters the options with focus on the lives row
                                // (EnableOptionsFocus sets focus to 0).
                                options.EnableOptionsFocus();
                            }

                            

                        }
                    }

                    else if (!_input.GetButton(_input.confirm))
                    {
                        
                    }

                    if (!_input.check_buttons[_input.GetButtonValue(_input.deselect)])
                    {
                        if (_input.GetButton(_input.deselect))
                        {
                            // Back retraces the steps: bomb piles go to lives, lives leave the
                            // options, and the plain grid returns to the previous menu.
                            if (!options.GetOptionsFocus())
                            {
                                _assets.UpdateMenu("back");
                            } else
                            {
                                if (options.GetFocus() == 1)
                                {
                                    options.SetFocus(-1);
                                }
                                else
                                    options.DisableOptionsFocus();

                            }
                           
                        }
                    }

                    else if (!_input.GetButton(_input.deselect))
                    {
                        
                    }

                    if (!_input.check_buttons[_input.GetButtonValue(_input.up)])
                    {
                        if (_input.GetButton(_input.up))
                        {

                           // Vertical moves apply only to the level grid, a whole row (three
                           // items) at a time. In the options they are ignored.
                           if(!options.GetOptionsFocus())
                                level_focus.ChangeFocus(-3);
                        }
                    }

                    else if (!_input.GetButton(_input.up))
                    {
                        
                    }

                    if (!_input.check_buttons[_input.GetButtonValue(_input.down)])
                    {
                        if (_input.GetButton(_input.down))
                        {
                            
                            if(!options.GetOptionsFocus())
                                level_focus.ChangeFocus(3);

                        }
                    }

                    else if (!_input.GetButton(_input.down))
                    {
                        
                    }

                    if (!_input.check_buttons[_input.GetButtonValue(_input.left)])
                    {
                        if (_input.GetButton(_input.left))
                        {
                            // In the options, left and right change the value on the focused row.
                            // On the grid they move one tile.
                            if(options.GetOptionsFocus())
                            {
                                options.SetOptionsFocus(-1);
                            } else
                                level_focus.ChangeFocus(-1);
                        }
                    }

                    else if (!_input.GetButton(_input.left))
                    {
                        
                    }

                    if (!_input.check_buttons[_input.GetButtonValue(_input.right)])
                    {
                        if (_input.GetButton(_input.right))
                        {
                            if(options.GetOptionsFocus())
                            {
                                options.SetOptionsFocus(1);
                            } else
                                level_focus.ChangeFocus(1);
                        }

                    }

                    else if (!_input.GetButton(_input.right))
                    {
                        
                    }

                    // Thumb stick
                    if (_input.GetLeftDirection() != Vector3.zero && use_thumb)
                    {
                        
                        // The latch works as on the mode screen: one action per deflection.
                        use_thumb = false;

                        // The x axis takes priority. A diagonal deflection is handled as
                        // horizontal only, and z is used only when x is exactly zero.
                        if (_input.GetLeftDirection().x > 0.0f)
                        {
                            
                            if (options.GetOptionsFocus())
                            {
                                options.SetOptionsFocus(1);
                            }
                            else
                                level_focus.ChangeFocus(1);
                        }

                        else if (_input.GetLeftDirection().x < 0.0f)
                        {
                            
                            if (options.GetOptionsFocus())
                            {
                                options.SetOptionsFocus(-1);
                            }
                            else
                                level_focus.ChangeFocus(-1);
                        }

                        else if (_input.GetLeftDirection().z > 0.0f)
                        {
                            
                            if (!options.GetOptionsFocus())
                                level_focus.ChangeFocus(-3);
                        }

                        else if (_input.GetLeftDirection().z < 0.0f)
                        {
                            
                            if (!options.GetOptionsFocus())
                                level_focus.ChangeFocus(3);
                        }
                    }

                    if (_input.GetLeftDirection() == Vector3.zero && !use_thumb)
                    {
                        
                        use_thumb = true;
                    }


                }

            }

            else if( loading_screen )
            {

                // Confirm is ignored until the loading code sets Globals.load_finished.
                if (Globals.load_finished)
                {
                    _input.SetState();

                    if (!_input.check_buttons[_input.GetButtonValue(_input.confirm)])
                    {
                        if (_input.GetButton(_input.confirm))
                        {
                            _assets.UpdateMenu("confirm");
                        }
                    }

                    else if (!_input.GetButton(_input.confirm))
                    {
                        
                    }
                }

            }
        }

    }


    /// <summary>
    /// Holds the two match options and which row has focus. This is a struct held in a field, so
    /// its methods change the field in place.
    /// </summary>
    public struct FocusSettingsOptions
    {
        /// <summary>
        /// True while the option rows have focus, as opposed to the level grid.
        /// </summary>
        private bool focus_options;
        /// <summary>
        /// 0 is the lives row and 1 the bomb-pile row.
        /// </summary>
        private int focus;
        /// <summary>
        /// Zero-based index of the chosen bomb-pile choice, from 0 to max_bomb_piles - 1.
        /// </summary>
        private int option_focus_bomb_piles;
        private int max_bomb_piles;
        /// <summary>
        /// Zero-based index of the chosen lives choice, from 0 to max_lifes - 1.
        /// </summary>
        private int option_focus_lifes;
        private int max_lifes;
        private int numOptions;
        private int numBombPileOptions;
        private int numLifeOptions;

        /// <summary>
        /// Always enters on the lives row.
        /// </summary>
        public void EnableOptionsFocus ()
        {
            focus_options = true;
            focus = 0;
            AudioManager.Set2DSound(AudioManager.standard_menu[1]);
        }

        public void DisableOptionsFocus()
        {
            focus_options = false;
            AudioManager.Set2DSound(AudioManager.standard_menu[0]);
        }

        public int GetFocus()   { return focus; }

        /// <summary>
        /// Sets the limits of five choices each and leaves option focus off.
        /// </summary>
        public void Init()
        {
            max_lifes = 5;
            max_bomb_piles = 5;
            numOptions = 2; 
            focus_options = false;
            // Restores the last committed values when both globals are non-zero. Example:
            // max_lives 3 gives option 2, and min_bomb_piles 12 gives 12 / 4 - 1 = 2. Integer
            // division floors uneven values, so 14 also gives 2. Otherwise it falls back to
            // Globals.min_to_spawn and max_standard_lives.
            if (Globals.max_lives != 0 && Globals.min_bomb_piles != 0)
            {
                option_focus_bomb_piles = Globals.min_bomb_piles / 4 - 1;
                option_focus_lifes = Globals.max_lives - 1;
            } else
            {
                option_focus_bomb_piles = Globals.min_to_spawn / 4 - 1;
                option_focus_lifes = Globals.max_standard_lives - 1;
	        }
        }

        /// <summary>
        /// Adds num and wraps over the two rows. Example: focus 1 plus 1 is 2, which exceeds
        /// numOptions - 1, so it becomes 0. Only a num of exactly 1 or -1 plays a sound, with a
        /// different clip for each direction.
        /// </summary>
        public void SetFocus(int num)
        {
            focus += num;

            if (focus > numOptions - 1)
            {
                focus = 0;
            }

            else if (focus < 0)
            {
                focus = numOptions - 1;
            }

            if (num == 1)
                AudioManager.Set2DSound(AudioManager.standard_menu[1]);

            if (num == -1)
                AudioManager.Set2DSound(AudioManager.standard_menu[0]);

        }

        /// <summary>
        /// Changes the value on the focused row: focus 1 changes bomb piles and focus 0 changes
        /// lives.
        /// </summary>
        public void SetOptionsFocus(int num)
        {

            if(focus == 1)
            {
                // Clamps instead of wrapping. Example: at bomb-pile option 4, +1 would give 5,
                // which is not below 5, so the value stays 4. The move sound below still plays
                // when nothing changed.
                if (option_focus_bomb_piles + num > -1 && option_focus_bomb_piles + num < max_bomb_piles)
                {
                    option_focus_bomb_piles += num;
                }
            }

            else if(focus == 0)
            {
                if (option_focus_lifes + num > -1 && option_focus_lifes + num < max_lifes)
                {
                    option_focus_lifes += num;
                }
            }

            AudioManager.Set2DSound(AudioManager.standard_menu[2]);

        }

        public int GetNumBombPiles()
        {
            return option_focus_bomb_piles;
        }

        public int GetNumLifes()
        {
            return option_focus_lifes;
        }

        public bool GetOptionsFocus () { return focus_options; }

    }

    /// <summary>
    /// Holds the level list and the focused level name. Focus is stored as a string and turned into
    /// a position with IndexOf, so item names must be unique.
    /// </summary>
    public struct FocusSettingsLevelSelection
    {

        private string focus;
        private System.Collections.Generic.List<string> level_items;
        private bool _first_focus;

        

        /// <summary>
        /// Builds "level1" to "level6" and focuses the first. Setting _first_focus last means
        /// FocusSet turns true only once the list exists.
        /// </summary>
        public void InitFocus()
        {
            focus = "level1";

            level_items = new System.Collections.Generic.List<string>();

            for( int i = 0; i < 6; i++)
            {
                AddItem("level" + (i + 1));
            }

            _first_focus = true;
        }

        /// <summary>
        /// Moves focus on a grid that is three items wide. Steps of ±1 wrap within the row, and
        /// steps of ±3 wrap between rows. Any other value changes nothing, and the sound plays in
        /// every case.
        /// </summary>
        public void ChangeFocus(int _num)
        {
            switch (_num)
            {
                case 1:
                    // For a focus that is in the list this bound always holds. The inner test
                    // decides between stepping and wrapping.
                    if (level_items.IndexOf(focus) + _num >= 0 && level_items.IndexOf(focus) + _num < level_items.Count + 1)
                    {

                        // Items 2, 5 and 8 end a row and wrap to its first item. Example: index 5
                        // goes to 3, and index 4 goes to 5.
                        if (level_items.IndexOf(focus) != 2 && level_items.IndexOf(focus) != 5 && level_items.IndexOf(focus) != 8)
                        {
                            focus = level_items[level_items.IndexOf(focus) + _num];

                        }
                        else
                        {
                            focus = level_items[level_items.IndexOf(focus) - 2];

                        }
                    }

                    break;
                case -1:

                    // For a focus that is in the list this bound always holds as well.
                    if (level_items.IndexOf(focus) + _num >= -1 && level_items.IndexOf(focus) + _num < level_items.Count)
                    {
                        // Items 0, 3 and 6 start a row and wrap to its last item. Example: index 3
                        // goes to 5, and index 1 goes to 0.
                        if (level_items.IndexOf(focus) != 0 && level_items.IndexOf(focus) != 3 && level_items.IndexOf(focus) != 6)
                        {
                            focus = level_items[level_items.IndexOf(focus) + _num];

                        }
                        else
                        {
                            focus = level_items[level_items.IndexOf(focus) + 2];

                        }
                    }

                    break;

                // Moves one row down, and from the last row wraps to the same column of the first
                // row.
                case 3:

                    if (level_items.IndexOf(focus) + _num >= 0 && level_items.IndexOf(focus) + _num < level_items.Count)
                    {

                        focus = level_items[level_items.IndexOf(focus) + _num];
                    } else if (level_items.IndexOf(focus) + _num >= level_items.Count)
                    {
                        // Example with six items: from index 4, 4 + 3 = 7 is past the end, so
                        // focus goes to 0 + (4 + 3 - 6) = 1.
                        focus = level_items[0 + (level_items.IndexOf(focus) + 3 - level_items.Count)];
                    } else
                    {
                        if (level_items.IndexOf(focus) + _num < 0)
                        {
                            focus = level_items[level_items.Count + (level_items.IndexOf(focus) - 3)];
                        }
                    }


                    break;

                // Moves one row up, and from the first row wraps to the same column of the last
                // row.
                case -3:

                    if (level_items.IndexOf(focus) + _num >= 0 && level_items.IndexOf(focus) + _num < level_items.Count)
                    {

                        focus = level_items[level_items.IndexOf(focus) + _num];
                    }
                    else if (level_items.IndexOf(focus) + _num >= level_items.Count)
                    {
                        focus = level_items[0 + (level_items.IndexOf(focus) + 3 - level_items.Count)];
                    }
                    else
                    {
                        if (level_items.IndexOf(focus) + _num < 0)
                        {
                            // Example with six items: from index 1, 1 - 3 is negative, so focus
                            // goes to 6 + (1 - 3) = 4.
                            focus = level_items[level_items.Count + (level_items.IndexOf(focus) - 3)];
                        }
                    }

                    break;

            }

            AudioManager.Set2DSound(AudioManager.standard_menu[2]);

        }

        /// <summary>
        /// Requires InitFocus to have created the list first.
        /// </summary>
        public void AddItem(string str)
        {
            level_items.Add(str);
        }

        public bool FocusSet() { return _first_focus; }

        public string GetFocus() { return focus; }

        public System.Collections.Generic.List<string> GetItems() { return level_items; }
    }

    /// <summary>
    /// Holds the game-mode list ("FFA", "2V2") and the focused name. It is a struct field like the
    /// level focus, so its methods change the field in place.
    /// </summary>
    public struct FocusSettingsGameMode
    {
        private string focus;
        private System.Collections.Generic.List<string> menu_items;
        private bool _first_focus;

        /// <summary>
        /// Focus starts on "FFA". _first_focus is set after the list is filled, so FocusSet is true
        /// only for a complete list.
        /// </summary>
        public void InitFocus()
        {
            focus = "FFA";

            menu_items = new System.Collections.Generic.List<string>();

            AddItem("FFA");
            AddItem("2V2");

            _first_focus = true;
        }

        /// <summary>
        /// Steps through the list with wrap-around. Landing exactly one past the end goes to the
        /// first item, and going below zero goes to the last. Example with two items: index 1 plus
        /// 1 equals Count, so focus goes to "FFA". A step that lands further past the end leaves
        /// focus unchanged.
        /// </summary>
        public void ChangeFocus(int _num)
        {
            if (menu_items.IndexOf(focus) + _num >= 0 && menu_items.IndexOf(focus) + _num < menu_items.Count)
            {

                focus = menu_items[menu_items.IndexOf(focus) + _num];
            }

            else if (menu_items.IndexOf(focus) + _num == menu_items.Count)
            {
                focus = menu_items[0];
            }

            else if (menu_items.IndexOf(focus) + _num < 0)
            {
                focus = menu_items[menu_items.Count - 1];
            }

            AudioManager.Set2DSound(AudioManager.standard_menu[2]);
        }

        public void AddItem(string str)
        {
            menu_items.Add(str);
        }

        public bool FocusSet() { return _first_focus; }

        public string GetFocus() { return focus; }

        public System.Collections.Generic.List<string> GetItems() { return menu_items; }
    }

    /// <summary>
    /// Holds the player cursor's screen position and whether it has been placed yet.
    /// </summary>
    public struct CursorSettings
    {
        private Vector2 position;
        private bool init;

        /// <summary>
        /// Sets init before the first placement, so CursorInit reports true from the next OnGUI
        /// pass and the focus grid takes over positioning.
        /// </summary>
        public void InitCursor ( Rect _rect, int id, Texture2D indicator, float scale)
        {
            init = true;

            UpdatePosition(_rect, id, indicator, scale);

        }


        /// <summary>
        /// Snaps the cursor into the corner of _rect that belongs to this player, so up to four
        /// cursors can share a cell without covering each other.
        /// </summary>
        public void UpdatePosition( Rect _rect, int id, Texture2D indicator, float scale)
        {
            // place the player cursor in its own corner of the rect
            Vector2 _target_pos = new Vector2(_rect.x, _rect.y);
            // id 0 takes the top-left corner, 1 the top-right, 2 the bottom-left and 3 the
            // bottom-right, and any other id stays top-left. Example: a rect at x 554 and 200 px
            // wide, with a 32 px indicator at scale 1.08, puts id 1 at x = 554 + 200 - 34.56 =
            // 719.44.
            switch (id)
            {

                case 0:
                    break;

                case 1:
                    _target_pos.x += (_rect.width - indicator.width * scale);
                    break;

                case 2:
                    _target_pos.y += (_rect.height - indicator.height * scale);
                    break;

                case 3:
                    _target_pos.x += (_rect.width - indicator.width * scale);
                    _target_pos.y += (_rect.height - indicator.height * scale);
                    break;

            }

            SetPosition(_target_pos);
        }

        public bool CursorInit ()   { return init; }

        public void SetPosition ( Vector2 _pos ) { position = _pos; }

        public Vector2 GetPosition() { return position; }
    }

}
