using UnityEngine;


//
//   GENERAL ORGANISATION AUDIO MANAGER
//
//   1. Sound Setup
//   - assign sounds to variables
//
//   2. Globals
//   - need the variables for certain things like if we show debug lines or not
//
//   3. Play sound implementing
//   - start of music  and stop of music here
//
//   4. Defines for scripts
//   - functions here to play the sounds in other scripts without needing the Audio Manager script in your scripts
//      doing it that way is fine too but the way I do it now looks cleaner
//
//   5. Debug info
//   - if a variable is true in the audio manager a debug message will be send to the engine everytime an audio is played or stopped
//      its always there so you can see in the engine as well what is going on yadda yadda yadda
//
//   6. Update
//   - continu check on audio if something should be put on or off
//
//
//  This is all for now. There are some Void in here which are not used but are for small audiojobs
//  For a person to implement for example calling the level in the function to play music used in SMB
//
public class AudioManager : MonoBehaviour
{
    /*
     *   SOUND SETUP
     *   every sound is assigned here so you can call them from other scripts without needing all kinds of variables packed to your whole audiosetup
     * 
     */

    public bool showDebugInConsole;
    public bool enableAudio;

    
    //game music sounds
    public GameObject inGameMusic;
    public GameObject inGameVersusMusic;
    public GameObject endGameMusic;
    public GameObject endGameVersusMusic;
    public GameObject menuMusic;

    //fx of the game
    public GameObject startOfLevel;
    public GameObject inRadiusTweet;
    public GameObject throwBomb;
    public GameObject dropBomb;
    public GameObject feetOnDirt;

    //sherman sounds

    public GameObject shermanJump;
    public GameObject shermanFallOffCliff;
    public GameObject shermanPickUpBomb;
    public GameObject bombPileExplosion;

    //player sounds

    public GameObject[] bombUnderWaterExplosion = new GameObject[4];
    public GameObject[] playerDrowns = new GameObject[4];
    public GameObject[] doubleJump = new GameObject[4];
    public GameObject[] hitBack = new GameObject[4];
    public GameObject[] hitFront = new GameObject[4];
    public GameObject[] hitBombPile = new GameObject[4];
    public GameObject[] bombSounds = new GameObject[4];
    public GameObject[] pickUpBombSoundsSherman = new GameObject[4];
    public GameObject[] pickUpBombSoundsHelmut= new GameObject[4];
    public GameObject[] pickUpBombSoundsNikolai = new GameObject[4];
    public GameObject[] pickUpBombSoundsLouis = new GameObject[4];
    public GameObject[] tauntSounds = new GameObject[4];
    public GameObject[] killedBySounds = new GameObject[4];
    public GameObject[] victoryTunes = new GameObject[4];
    public GameObject[] victoryTunesTwo = new GameObject[4];
    public GameObject[] victoryVoice = new GameObject[4];
    public GameObject[] characterChosen = new GameObject[4];

    public GameObject playerHitsWater;
    public GameObject launchPlayer;

    public GameObject redTeamWins;
    public GameObject blueTeamWins;
    public GameObject victoryTeamTune;

    public GameObject[] standardMenuSounds = new GameObject[3];
    public GameObject[] levelMenuSounds = new GameObject[3];

    /*
     *  GLOBALS
     *  need the variables in the functions for debugging and stuff
     *  
     *  there are more variables here because if one of us ever wants to make these sounds carry over one level to the other its possible
     *  because we have these variables which contain the audio sources
     *  
     */
    public static bool show_debug = false;
    public static bool enable_audio = true;

    public static GameObject ingame_music;
    public static GameObject ingame_ffa_music;
    public static GameObject ingame_versus_music;
    public static GameObject endgame_music;
    public static GameObject endgame_ffa_music;
    public static GameObject endgame_versus_music;
    public static GameObject menu_music;

    public static GameObject in_radius;
    public static GameObject throw_bomb;
    public static GameObject drop_bomb;
    public static GameObject feet_on_dirt;
    public static GameObject bomb_pile_explosion;
    public static GameObject start_of_level;

    public static GameObject[] water_explosion = new GameObject[4];
    public static GameObject player_water;
    public static GameObject[] player_drown = new GameObject[4];

    public static GameObject team_victory;

    public static GameObject sherman_fall_off_cliff;
    public static GameObject sherman_jump;
    public static GameObject sherman_pickup_bomb;

    public static GameObject launch_player;

    public static GameObject red_team;
    public static GameObject blue_team;

    public static GameObject fade_object;

    public static GameObject[] taunts = new GameObject[4];
    public static GameObject[] kill_sounds = new GameObject[4];
    public static GameObject[] bomb_sounds = new GameObject[4];
    public static GameObject[] pickup_sounds_sherman = new GameObject[4];
    public static GameObject[] pickup_sounds_helmut = new GameObject[4];
    public static GameObject[] pickup_sounds_nikolai = new GameObject[4];
    public static GameObject[] pickup_sounds_louis = new GameObject[4];

    public static GameObject[] victory_tunes = new GameObject[4];
    public static GameObject[] victory_tunes_two = new GameObject[4];
    public static GameObject[] victory_voice = new GameObject[4];
    public static GameObject[] character_chosen = new GameObject[4];

    public static GameObject[] sherman_double_jump = new GameObject[4];
    public static GameObject[] sherman_hit_back = new GameObject[4];
    public static GameObject[] sherman_hit_front = new GameObject[4];
    public static GameObject[] sherman_hit_below = new GameObject[4];
    
    public static GameObject[] standard_menu = new GameObject[3];
    public static GameObject[] paper_menu = new GameObject[3];
   
    public static int last_random_bomb = 0;
    public static int last_random_water = 0;

    public static bool checked_tweet = true;

    //
    //  fade out sounds used in de game
    //

    public static bool fade_timer = false;
    public static bool fade_used = false;
    public static float fade_elapsed = 0;
    public static float fade_max = 0;
    public static float fade_volume = 0;
   

    
    void Start()
    {
        player_water = playerHitsWater;
        // Arrays are assigned by reference, so the static array and the inspector array are the
        // same object; changing an element through either one changes both.
        player_drown = playerDrowns;
        in_radius = inRadiusTweet;
        throw_bomb = throwBomb;
        drop_bomb = dropBomb;
        bomb_pile_explosion = bombPileExplosion;
        bomb_sounds = bombSounds;
        taunts = tauntSounds;
        kill_sounds = killedBySounds;
        pickup_sounds_sherman = pickUpBombSoundsSherman;
        pickup_sounds_helmut = pickUpBombSoundsHelmut;
        pickup_sounds_nikolai = pickUpBombSoundsNikolai;
        pickup_sounds_louis = pickUpBombSoundsLouis;
        victory_tunes = victoryTunes;
        team_victory = victoryTeamTune;
        victory_tunes_two = victoryTunesTwo;
        victory_voice = victoryVoice;
        feet_on_dirt = feetOnDirt;
        ingame_versus_music = inGameVersusMusic;
        ingame_music = inGameMusic;
        // The free-for-all music and the default in-game music are the same object, so stopping or
        // checking one also affects the other.
        ingame_ffa_music = inGameMusic;
        endgame_music = endGameMusic;
        endgame_versus_music = endGameVersusMusic;
        endgame_ffa_music = endGameMusic;
        menu_music = menuMusic;
        start_of_level = startOfLevel;
        sherman_fall_off_cliff = shermanFallOffCliff;
        sherman_hit_back = hitBack;
        sherman_hit_front = hitFront;
        sherman_hit_below = hitBombPile;
        sherman_pickup_bomb = shermanPickUpBomb;
        sherman_jump = shermanJump;
        sherman_double_jump = doubleJump;
        show_debug = showDebugInConsole;
        enable_audio = enableAudio;
        launch_player = launchPlayer;
        standard_menu = standardMenuSounds;
        paper_menu = levelMenuSounds;
        character_chosen = characterChosen;
        water_explosion = bombUnderWaterExplosion;
        red_team = redTeamWins;
        blue_team = blueTeamWins;

        // This runs after the statics are filled in, so menuMusic must be assigned in the
        // inspector or this line throws.
        menu_music.audio.volume = 0.6f;
    }

    
    /*
     * 
     *   This seems alot but its easy to explain
     *   
     *   All these Audio functions we call:
     *   - check for the right typo of sound
     *   - detect 2d or 3d sound
     *   - check if debug is true so it can call the debug at the end
     *   
     *   So in other scripts we can call these sounds like this
     *      AudioManager.Set2DSound(AudioManager.endgame_music);
     * 
     *   We tell the funciton to play the audio manager's endgame_music variable which is a gameobject with an audiosource on it
     * 
     */



    //
    //   MUSIC CHECK FOR END OF GAME
    //
    public static void UpdateAudio()
    {
        // Runs only while the end music is silent, so once it starts this check does nothing until
        // it stops again.
        if (!IsAudioPlaying(endgame_music))
        {
            int[] player_health = new int[4];
            bool player_wins = false;

            // Slots with no character are skipped, so a null entry never stops the check.
            for (int i = 0; i < player_health.Length; i++)
            {
                if (Globals.characters[i] != null)
                {
                    CreateGUI health_script = Globals.characters[i].GetComponent<CreateGUI>();
                    player_health[i] = health_script.health.GetHealth();
                    // With two players left, the end music waits until some character's health
                    // reads exactly 1.
                    if(Globals.players_left == 2)
                    {
                        if(player_health[i] == 1)
                        {
                            player_wins = true;
                        }
                    }else if(player_health[i] != 1)
                    {
                        return;
                    }

                    
                }

            }

            // Reaching this point with a count other than two means every present character had
            // health 1, or no character was present at all.
            if (player_wins == false && Globals.players_left == 2)
            {
                return;
            }
            else
            {
                 // stop the Game Music
                 if (IsAudioPlaying(ingame_music))
                 {
                     StopSound(ingame_music, "2D");
                }

              // start the endgamemusic
                Set2DSound(endgame_music);
            
            }
        }
        
    }
    // end update AudioManager

    //
    // SOUND IMPLEMENTING REGULAR SOUNDS
    // 
    
    //
    // 2D Sound
    //
    public static void Set2DSound(GameObject _source)
    {
        // When audio is disabled nothing plays and nothing is logged.
        if (enable_audio)
        {
            _source.audio.Play();

            DebugAudio(_source.name, "2D", true);
        }
    }

    public static void Set2DSoundWithVolume(GameObject _source, float velocity)
    {
        if (enable_audio)
        {
            _source.audio.Play();

            // The volume is set from velocity after Play. For example, a velocity of -5 gives 0.15
            // + 0.03 * 5 = 0.30, and a velocity of 0 gives 0.15. A positive velocity lowers the
            // volume below 0.15.
            _source.audio.volume = (float)(0.15f + (0.03 * -velocity));

            DebugAudio(_source.name, "2D", true);
        }
    }
    // end Set2dSound

    //
    // Pause Sound
    //
    public static void PauseAudio(GameObject _source)
    {
        if (IsAudioPlaying(_source))
        {
            _source.audio.Pause();
        }  
    }
    // end Pause Sound

    //
    // Resume Sound
    //
    public static void ResumeAudio(GameObject _source)
    {
        // Play restarts the clip from the start if the source was stopped, and continues from the
        // same point if it was paused.
        if (!IsAudioPlaying(_source))
        {
            _source.audio.Play();
        }
    }
    // end Resume Sound 

    //
    // SOUND IMPLEMENTING 3D SOUNDS
    // 
    public static void Set3DSound(GameObject _source, Vector3 _pos)
    {
        if (enable_audio)
        {
            // Stopping first makes a repeated call restart the clip rather than leave it playing
            // from where it was.
            if (IsAudioPlaying(_source))
            {
                StopSound(_source, "3D");
            }

            _source.transform.position = _pos;
            _source.audio.Play();

            DebugAudio(_source.name, "3D", true);
        }
    }
    //end Set3DSound

    //
    // Pick Up Sound
    //
    public static void SetPickUpSound(string _type, int _id)
    {
        switch(_type)
        {
            case "Sherman":
                Set2DSound(pickup_sounds_sherman[_id]);
                break;

            case "Helmut":
                Set2DSound(pickup_sounds_helmut[_id]);
                break;

            case "Nikolai":
                Set2DSound(pickup_sounds_nikolai[_id]);
                break;

            case "Louis":
                Set2DSound(pickup_sounds_louis[_id]);
                break;

            default:
                break;
        }
    }
    // end set pick up sound



    

    //
    // Stop Sound with OR without fade
    //
    public static bool IsAudioPlaying(GameObject _source)
    {
        return _source.audio.isPlaying;
    }
    //end Is playing
    
    public static void StopSound(GameObject _source, string _dim)
    {

        _source.audio.Stop();
        DebugAudio(_source.name, _dim, false);

        
    }
    // end StopSound()

    //stop with fade
    public static void StopSoundWithFade(GameObject _source, string _dim)
    {
        // a fade still running is finished first, so its sound is stopped and gets its volume back
        if (fade_timer)
        {
            StopSound(fade_object, "2D");
            fade_object.audio.volume = fade_volume;
        }
        fade_used = false;
        fade_timer = true;
        fade_elapsed = 0;
        fade_max = 2;
        fade_volume = _source.audio.volume;
        fade_object = _source;
    }
    //End stop sound with fade


    //
    // DEBUG IN ENGINE CONSOLE
    // 
    public static void DebugAudio(string _str, string _dim, bool _play)
    {
        if (show_debug)
        {
            if (_play)
            {
                /* played sound */
                Debug.Log(_dim + " Sound played: " + _str);
            }
            else
            {
                /* stopped sound */
                Debug.Log(_dim + " Sound stopped: " + _str);
            }

            
        }
    }

    public static void PlayRandomBomb(Vector3 _pos)
    {
        int randomInt = Random.Range(0, bomb_sounds.Length);
        // This loops forever if the array holds only one element, because the only index is always
        // the last one.
        while(randomInt == last_random_bomb)
        {
            randomInt = Random.Range(0, bomb_sounds.Length);
        }

        // The last index is saved after playing, so the next call will never repeat this sound.
        Set3DSound(bomb_sounds[randomInt], _pos);
        last_random_bomb = randomInt;
    }

    public static void PlayRandomSplash(Vector3 _pos)
    {
        int randomInt = Random.Range(0, water_explosion.Length);
        // The same rule applies as for bombs: with a one-element array this never ends.
        while (randomInt == last_random_water)
        {
            randomInt = Random.Range(0, water_explosion.Length);
        }

        // The position is ignored; the splash always plays as a 2D sound.
        Set2DSound(water_explosion[randomInt]);
        last_random_water = randomInt;
    }

    void Update()
    {
        if (fade_timer == true)
        {
            fade_elapsed += Time.deltaTime;

            // The volume drops in step with the frame time, so it reaches 0 as fade_max seconds
            // pass at any frame rate. For example, with fade_max = 2 and a start volume of 0.6, a
            // frame of 1/30 second subtracts 0.01.
            fade_object.audio.volume -= fade_volume * Time.deltaTime / fade_max;

            if (fade_elapsed > fade_max)
            {
                // The sound is stopped by elapsed time, not when the volume reaches 0.
                StopSound(fade_object, "2D");
                fade_object.audio.volume = fade_volume;
                fade_object = null;
                fade_elapsed = 0;
                fade_timer = false;
                fade_used = true;

            }
        }

        //check if the sound should be played
        if(!checked_tweet)
        {
            if(!in_radius.audio.isPlaying)
            {
                // The tweet starts when any player is confused.
                for(int i = 0; i < Globals.confused.Length; i++)
                {
                    if(Globals.confused[i])
                    {
                        Set2DSound(in_radius);
                        // Returning here skips resetting checked_tweet, so the check runs again on
                        // the next frame.
                        return;
                    }
                }
            }
            else
            {
                // Only four indices are checked, so confused must hold at least four entries.
                if(!Globals.confused[0] && !Globals.confused[1] && !Globals.confused[2] && !Globals.confused[3])
                {
                    StopSound(in_radius, "2D");
                }
            }

            checked_tweet = true;
           
        }
    }
}
