/*
 * Runs an in-game pause screen for one player at a time. Other scripts call the static PauseGame
 * with a character type and a 1-based player id. It stops time, points the shared SelectionInput
 * at that player, pauses the level-start sound if it is playing and marks every character not
 * alive. UnPauseGame reverses each of these steps. While the game is paused, OnGUI draws the
 * overlay and builds the focus list on its first paused pass; only after that does Update read the
 * player's buttons and stick to move the focus, open the controls sheet, resume, or stop the
 * matching character's game. Start must run before PauseGame, because PauseGame uses the input
 * component that Start fetches.
 */
using UnityEngine;
using System.Collections.Generic;
using XInputDotNetPure;

public class PauseMenu : MonoBehaviour {

    /// <summary>
    /// Tracks which pause-menu entry has focus. Because it is a struct, it changes only because
    /// PauseMenu calls its methods on the menu_focus field directly. Copying menu_focus into a
    /// local and calling ChangeFocus on the copy would leave the menu unchanged.
    /// </summary>
    public struct FocusSettings
    {
        //FOCUS VARIABLE
        private string focus;
        //ONLY MEANT FOR CONTROLLERs
        private List<string> menu_items;
        /// <summary>
        /// Starts false as the struct default and becomes true in InitFocus. Nothing in this file
        /// sets it back, so the list is built once and the last focused entry is kept between
        /// pauses.
        /// </summary>
        private bool _first_focus;

        ///<summary>Initializes the focuses for the focus strings and the items into the list of menu items.</summary>
        public void InitFocus()
        {
            // Focus starts on the first entry, so a fresh menu opens on return-to-game.
            focus = "RTG";
            menu_items = new List<string>();
            //Add in any strings to represent buttons that can be navigated through in the pause menu below this list
            AddItem("RTG");
            AddItem("CONTROLS");
            AddItem("BTM");

            _first_focus = true;
        }

        ///<summary>Changes the focus according to where the player is positioned in the pause menu prior to changing.</summary>
        public void ChangeFocus(int _num)
        {
            // Steps by _num within the list when the result stays in range. With the entries RTG,
            // CONTROLS, BTM and focus on CONTROLS (index 1), _num = -1 gives index 0, so focus
            // moves to RTG.
            if (menu_items.IndexOf(focus) + _num >= 0 && menu_items.IndexOf(focus) + _num < menu_items.Count)
            {
                focus = menu_items[menu_items.IndexOf(focus) + _num];
            }
            else
            {
                // Only steps of 1 wrap correctly. Once the first branch has run, focus is index 0,
                // so the second check then sees 0 + _num. With _num = 1 that is not below zero, so it
                // leaves the focus alone.
                if(menu_items.IndexOf(focus) + _num == menu_items.Count)
                {
                    // Stepping past the end wraps to the start: focus on BTM (index 2) with _num =
                    // 1 gives 3, which equals Count, so focus goes to RTG.
                    focus = menu_items[0];
                }
                if(menu_items.IndexOf(focus) + _num < 0)
                {
                    // Stepping before the start wraps to the end: focus on RTG with _num = -1
                    // gives -1, so focus goes to BTM.
                    focus = menu_items[menu_items.Count - 1];
                }
            }
            //Set the sound for changing the focus of the menu (This should occur on change focus therefore it is here)
            AudioManager.Set2DSound(AudioManager.standard_menu[2]);
        }

        public void AddItem(string str)
        {
            // ChangeFocus locates the focus with IndexOf, which finds the first match, so a string
            // added twice is always stepped from its first position.
            menu_items.Add(str);
        }

        ///<summary>Gets the value for whether the focus has been set up in the settings yet.</summary>
        public bool FocusSet()
        {
            // Update and OnGUI test this before touching the focus; until it is true, GetFocus and
            // GetItems return null.
            return _first_focus;
        }

        ///<summary>Gets the current focus of the pause menu.</summary>
        public string GetFocus()
        { return focus; }

        ///<summary>Gets the list of menu items within the pause menu.</summary>
        public List<string> GetItems()
        { return menu_items; }
    };

    public Texture2D overlay;
    public Texture2D pauseText;
    public Texture2D controlsSheet;
    public Texture2D[] hexagonPlayer = new Texture2D[4];
    /// <summary>
    /// Index 0 is drawn when the entry lacks focus and index 1 when it has it; controls and
    /// backToMenu follow the same rule.
    /// </summary>
    public Texture2D[] returnToGame = new Texture2D[2];
    public Texture2D[] controls = new Texture2D[2];
    public Texture2D[] backToMenu = new Texture2D[2];
    public static bool pause_game;
    public static bool begin_game;
    public static string cur_type;
    public static int id;
    /// <summary>
    /// Latch for the left stick. A stick push changes focus only while this is true, and it is
    /// re-armed only when the stick reads exactly zero, so holding the stick moves one step. It
    /// starts false, so the stick must first be read at rest.
    /// </summary>
    bool use_thumb;
    public static bool show_controls;
    float scale_factor;
    public static float scale_factor_width;

    /// <summary>
    /// Static so the static PauseGame can reach it; in this file it is set only in Start.
    /// </summary>
    public static SelectionInput _input;

    public static Texture2D control_sheet;

    public FocusSettings menu_focus;

    void Start()
    {
        // Scales every menu texture by screen height over the controls sheet's height. For a
        // 1080-pixel screen and a 540-pixel sheet this is 2, so a 200-pixel-wide button is drawn
        // 400 wide. It is computed once, here.
        scale_factor = (float)Screen.height / (float)controlsSheet.height;
        // In this file the width factor sizes only the controls sheet.
        scale_factor_width = (float)Screen.width / (float)controlsSheet.width;
        _input = GetComponent<SelectionInput>();
        control_sheet = controlsSheet;
    }

    void Update()
    {
        // Input is handled only while paused and after OnGUI has built the focus list. Update runs
        // before OnGUI within a frame, so input on the first paused frame is ignored.
        if (GetPaused())
        {
            if (menu_focus.FocusSet())
            {
                // Runs ahead of every button and stick read below in this frame.
                _input.SetState();
                if (!show_controls)
                {

                    // Each button is acted on only when check_buttons holds false for its slot.
                    // Confirm is handled before up and down, so confirm and a direction in one
                    // frame act on the focus held before the move.
                    if (!_input.check_buttons[_input.GetButtonValue(_input.confirm)])
                    {
                        if (_input.GetButton(_input.confirm))
                        {
                            switch (menu_focus.GetFocus())
                            {
                                case "RTG":
                                    UnPauseGame();
                                    break;
                                case "CONTROLS":
                                    // Switches to the controls view; from then on only deselect is
                                    // read, in the outer else branch.
                                    show_controls = true;
                                    break;
                                case "BTM":
                                    // Looks for characters whose type equals the type passed to
                                    // PauseGame. For each match, the game is resumed first,
                                    // restoring time scale, audio and alive flags, and then
                                    // StopGame is called. If nothing matches, the menu stays open.
                                    for (int i = 0; i < Globals.characters.Length; i++)
                                    {
                                        if (Globals.characters[i] != null)
                                        {
                                            CharacterScript temp = Globals.characters[i].GetComponent<CharacterScript>();
                                            if (temp.type == cur_type)
                                            {
                                                UnPauseGame();
                                                temp.StopGame();
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    else
                    {
                        if (!_input.GetButton(_input.confirm))
                        {
                        }
                    }

                    if (!_input.check_buttons[_input.GetButtonValue(_input.up)])
                    {
                        if (_input.GetButton(_input.up))
                        {
                            menu_focus.ChangeFocus(-1);
                        }
                    }
                    else
                    {
                        if (!_input.GetButton(_input.up))
                        {
                        }
                    }

                    if (!_input.check_buttons[_input.GetButtonValue(_input.down)])
                    {
                        if (_input.GetButton(_input.down))
                        {
                            menu_focus.ChangeFocus(1);
                        }
                    }
                    else
                    {
                        if (!_input.GetButton(_input.down))
                        {
                        }
                    }

                    // Positive z on the left stick moves focus up the list (step -1) and negative
                    // z moves it down. A push with z exactly zero uses up the latch without
                    // moving.
                    if (_input.GetLeftDirection() != Vector3.zero && use_thumb)
                    {
                        use_thumb = false;
                        if (_input.GetLeftDirection().z > 0)
                        {
                            menu_focus.ChangeFocus(-1);
                        }
                        else
                        {
                            if (_input.GetLeftDirection().z < 0)
                            {
                                menu_focus.ChangeFocus(1);
                            }
                        }
                    }
                    if (_input.GetLeftDirection() == Vector3.zero && !use_thumb)
                    {
                        use_thumb = true;
                    }

                    // In the menu view, deselect resumes the game whatever entry has focus.
                    if (!_input.check_buttons[_input.GetButtonValue(_input.deselect)])
                    {
                        if (_input.GetButton(_input.deselect))
                        {
                            UnPauseGame();
                        }
                    }
                    else
                    {
                        if (!_input.GetButton(_input.deselect))
                        {
                        }
                    }
                }
                else
                {
                    // In the controls view, deselect only closes the sheet and returns to the
                    // menu; the game stays paused.
                    if (!_input.check_buttons[_input.GetButtonValue(_input.deselect)])
                    {
                        if (_input.GetButton(_input.deselect))
                        {
                            show_controls = false;
                        }
                    }
                    else
                    {
                        if (!_input.GetButton(_input.deselect))
                        {
                        }
                    }
                }
            }
        }
    }

    public static void PauseGame(string type, int _id)
    {
        cur_type = type;
        id = _id;
        pause_game = true;
        // Setting timeScale to 0 halts time-scaled motion, while Update and OnGUI keep running,
        // which is what keeps this menu responsive.
        Time.timeScale = 0;

        // The id is 1-based, so player 1 maps to index 0.
        _input.InitIndex(id - 1);

        // begin_game records that the level-start sound was playing when the game paused, so that
        // UnPauseGame resumes it and then clears the flag.
        if(AudioManager.IsAudioPlaying(AudioManager.start_of_level))
        {
            begin_game = true;
        }
        if(begin_game)
        {
            AudioManager.PauseAudio(AudioManager.start_of_level);
        }

        for(int i = 0; i < Globals.characters.Length; i++)
        {
            if(Globals.characters[i] != null)
            {
                // Every non-null character is marked not alive for the length of the pause;
                // UnPauseGame sets each back to alive.
                Globals.characters[i].GetComponent<CharacterScript>().alive = false;
            }
        }
    }

    public static void UnPauseGame()
    {
        // Cleared so the next pause opens on the menu rather than on the sheet.
        show_controls = false;
        pause_game = false;
        Time.timeScale = 1;

        if (begin_game)
        {
            AudioManager.ResumeAudio(AudioManager.start_of_level);
            begin_game = false;
        }

        for(int i = 0; i < Globals.characters.Length; i++)
        {
            if(Globals.characters[i] != null)
            {
                Globals.characters[i].GetComponent<CharacterScript>().alive = true;
            }
        }
    }

    public static bool GetPaused()
    {
        return pause_game;
    }

    void OnGUI()
    {
        if(pause_game)
        {
            // Drawn first so every later texture appears on top of it.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlay);
            // Centred horizontally at 80% of screen height and drawn at half the menu scale. The
            // character layers below share this rect and are stacked in index order.
            Rect stars_temp = new Rect(Screen.width * 0.5f - CharacterAssets.stars.width * 0.5f * scale_factor * 0.5f, 
                Screen.height * 0.8f, 
                CharacterAssets.stars.width * scale_factor * 0.5f, 
                CharacterAssets.stars.height * scale_factor * 0.5f);
            if (!show_controls)
            {
                // Ids outside 1 to 4 draw no stars.
                switch (id)
                {
                    case 1:

                        GUI.DrawTexture(stars_temp, CharacterAssets.stars);
                        GUI.DrawTexture(stars_temp, CharacterAssets.character_one_tex[0]);
                        GUI.DrawTexture(stars_temp, CharacterAssets.character_one_tex[1]);
                        GUI.DrawTexture(stars_temp, CharacterAssets.character_one_tex[2]);
                        GUI.DrawTexture(stars_temp, CharacterAssets.character_one_tex[3]);
                        break;
                    case 2:

                        GUI.DrawTexture(stars_temp, CharacterAssets.stars);
                        GUI.DrawTexture(stars_temp, CharacterAssets.character_two_tex[0]);
                        GUI.DrawTexture(stars_temp, CharacterAssets.character_two_tex[1]);
                        GUI.DrawTexture(stars_temp, CharacterAssets.character_two_tex[2]);
                        GUI.DrawTexture(stars_temp, CharacterAssets.character_two_tex[3]);
                        break;
                    case 3:

                        GUI.DrawTexture(stars_temp, CharacterAssets.stars);
                        GUI.DrawTexture(stars_temp, CharacterAssets.character_three_tex[0]);
                        GUI.DrawTexture(stars_temp, CharacterAssets.character_three_tex[1]);
                        GUI.DrawTexture(stars_temp, CharacterAssets.character_three_tex[2]);
                        GUI.DrawTexture(stars_temp, CharacterAssets.character_three_tex[3]);
                        break;
                    case 4:

                        GUI.DrawTexture(stars_temp, CharacterAssets.stars);
                        GUI.DrawTexture(stars_temp, CharacterAssets.character_four_tex[0]);
                        GUI.DrawTexture(stars_temp, CharacterAssets.character_four_tex[1]);
                        GUI.DrawTexture(stars_temp, CharacterAssets.character_four_tex[2]);
                        GUI.DrawTexture(stars_temp, CharacterAssets.character_four_tex[3]);
                        break;
                }
            }

            if (menu_focus.FocusSet())
            {
                // Items are visited in list order, but each entry's vertical position is fixed by
                // its case, not by i.
                for (int i = 0; i < menu_focus.GetItems().Count; i++)
                {
                    if (!show_controls)
                    {
                        switch (menu_focus.GetItems()[i])
                        {
                            case "RTG":
                                if (menu_focus.GetFocus() != "RTG")
                                {
                                    // The top entry sits at 35% of screen height, centred by
                                    // subtracting half its scaled width.
                                    GUI.DrawTexture(new Rect(Screen.width * 0.5f - returnToGame[0].width * scale_factor * 0.5f,
                                    Screen.height * 0.35f,
                                    returnToGame[0].width * scale_factor,
                                    returnToGame[0].height * scale_factor),
                                    returnToGame[0]);
                                }
                                else
                                {
                                    GUI.DrawTexture(new Rect(Screen.width * 0.5f - returnToGame[1].width * scale_factor * 0.5f,
                                    Screen.height * 0.35f,
                                    returnToGame[1].width * scale_factor,
                                    returnToGame[1].height * scale_factor),
                                    returnToGame[1]);
                                }
                                break;
                            case "CONTROLS":
                                if (menu_focus.GetFocus() != "CONTROLS")
                                {
                                    // CONTROLS is placed 1.5 return-to-game heights below the top
                                    // entry, and BTM is placed 3 heights below. With a scaled
                                    // height of 120, those offsets are 180 and 360 pixels, leaving
                                    // a 60-pixel gap below each 120-pixel entry.
                                    GUI.DrawTexture(new Rect(Screen.width * 0.5f - controls[0].width * scale_factor * 0.5f,
                                    Screen.height * 0.35f + returnToGame[0].height * scale_factor * 1.5f,
                                    controls[0].width * scale_factor,
                                    controls[0].height * scale_factor),
                                    controls[0]);
                                }
                                else
                                {
                                    GUI.DrawTexture(new Rect(Screen.width * 0.5f - controls[1].width * scale_factor * 0.5f,
                                    Screen.height * 0.35f + returnToGame[1].height * scale_factor * 1.5f,
                                    controls[1].width * scale_factor,
                                    controls[1].height * scale_factor),
                                    controls[1]);
                                }
                                break;
                            case "BTM":
                                if (menu_focus.GetFocus() != "BTM")
                                {
                                    GUI.DrawTexture(new Rect(Screen.width * 0.5f - backToMenu[0].width * scale_factor * 0.5f,
                                    Screen.height * 0.35f + returnToGame[0].height * scale_factor * 3,
                                    backToMenu[0].width * scale_factor,
                                    backToMenu[0].height * scale_factor),
                                    backToMenu[0]);
                                }
                                else
                                {
                                    GUI.DrawTexture(new Rect(Screen.width * 0.5f - backToMenu[1].width * scale_factor * 0.5f,
                                    Screen.height * 0.35f + returnToGame[1].height * scale_factor * 3,
                                    backToMenu[1].width * scale_factor,
                                    backToMenu[1].height * scale_factor),
                                    backToMenu[1]);
                                }
                                break;
                        }
                    }
                }
            }
            else
            {
                // Builds the focus list on the first paused OnGUI pass; the entries are drawn from
                // the next pass on.
                menu_focus.InitFocus();
            }
            if (show_controls)
            {
                // Uses the width factor for both sides, which keeps the sheet's aspect at 90% of
                // screen width, centred. A 960-wide sheet on a 1920 screen gives 2 × 0.9 = 1.8, so
                // the sheet is 1728 wide and starts 96 pixels from the left.
                GUI.DrawTexture(new Rect(Screen.width * 0.5f - controlsSheet.width * 0.5f * scale_factor_width * 0.9f,
                    Screen.height * 0.5f - controlsSheet.height * 0.5f * scale_factor_width * 0.9f,
                    controlsSheet.width * scale_factor_width * 0.9f,
                    controlsSheet.height * scale_factor_width * 0.9f),
                    controlsSheet);
            }

            if (!show_controls)
            {
                // The logo appears only in the menu view, near the top at 3% of screen height.
                GUI.DrawTexture(new Rect(Screen.width * 0.5f - CharacterAssets.logo_texture.width * scale_factor * 0.5f,
                    Screen.height * 0.03f,
                    CharacterAssets.logo_texture.width * scale_factor,
                    CharacterAssets.logo_texture.height * scale_factor),
                    CharacterAssets.logo_texture);

            }

            // The back prompt is drawn in both views at 90% of screen height.
            GUI.DrawTexture(new Rect(Screen.width * 0.5f - CharacterAssets.logo_texture.width * scale_factor * 0.5f,
                Screen.height * 0.9f,
                CharacterAssets.back_texture.width * scale_factor,
                CharacterAssets.back_texture.height * scale_factor),
                CharacterAssets.back_texture);
            if(!show_controls)
            {
                // Its right edge lines up with the logo's right edge: x is the screen centre plus
                // half the scaled logo width minus the scaled confirm width. It is hidden in the
                // sheet view, where confirm does nothing.
                GUI.DrawTexture(new Rect(Screen.width * 0.5f + CharacterAssets.logo_texture.width * scale_factor * 0.5f - CharacterAssets.confirm_texture.width * scale_factor,
                    Screen.height * 0.9f,
                    CharacterAssets.confirm_texture.width * scale_factor,
                    CharacterAssets.confirm_texture.height * scale_factor),
                    CharacterAssets.confirm_texture);
            }
        }
    }
}
