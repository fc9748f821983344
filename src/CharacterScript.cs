using UnityEngine;
using System.Collections.Generic;

public class CharacterScript : MonoBehaviour {

	/**
	 *	GLOBALS unique to each player 
	 *	E.g. Assets, Files etc.
	 */
	public Material[] playerVersusTexture = new Material[2];
	public string player_name;
	public string type;
	public int id;
	public Material playerTexture;
	public Material shermanHelmMaterial; 
	public Color bomb_color;
	public Color[] bombVersusColor = new Color[2];

	float run_speed;
	int lives;

	[HideInInspector]
	public bool col;
	[HideInInspector]
	public bool shot_from_spawn;
	bool col_first;
	bool inAir;
	bool double_jump_ready;
	bool has_bomb;
	bool is_waiting;
	bool is_picking_up_bomb;
	bool double_jumped;
	float current_time;
	float elapsed;
	
	float taunt_time;
	bool taunt_ready;
	
	//Different Script References
	Bomb bomb_script;
	Tile_Script tile_script;
	CreateGUI gui;
	CharacterInput input;
	CursorScript cursor;
	Properties properties;
	BombPickup _pickup;
	CharacterAnimation anim;
	
	[HideInInspector]
	public string last_hit_animation;
	
	public GameObject pre_bomb;
	GameObject new_bomb;
	public GameObject pre_projector;
	public GameObject[] pre_versus_projector = new GameObject[2];
	GameObject projector;
	
	public GameObject pre_dj; 
	GameObject dj;
	
	public GameObject pre_bomb_pickup;
	GameObject bomb_pick_up;
	
	public GameObject pre_jump_trail;
	GameObject trail;
	
	public GameObject pre_ass_particle;
	GameObject ass_particle;
	bool ass_particle_active;
	
	public GameObject pre_explosion;
	GameObject explosion;
	
	public GameObject pre_big;
	GameObject big_explosion;
	
	public GameObject pre_gibshooter;
	GameObject gibshooter;
	
	public GameObject pre_spawn_landing;
	GameObject spawn_landing;
	
	public GameObject waterSplash;
	GameObject splash;
	
	[HideInInspector]
	public bool alive;
	bool col_wall;
	bool scrabble;
	GameObject last_hit_by;
	int last_hit_id;
	string last_hit_type;
	
	bool kill_timer;
	bool button_bash;
	bool bomb_aim_timer;
	bool player_voice;
	bool show_died_message;
	float message_timer_elapsed;
	int player_id;
	
	float sound_time_elapsed;
	
	float kill_timer_elapsed;
	
	float bomb_aim_elapsed;
	
	bool tune_two;
	
	bool game_enabled;
	Transform hand;
	
	GameObject player_grabbed;
	bool grab_animation;
	float grab_animation_elapsed;
	float max_grab_length;
	
	bool next_bomb_timer;
	float next_bomb_elapsed;
	
	int mask;
	[HideInInspector]
	public CharacterScript buddy;
	List<Bomb> bombs_active = new List<Bomb>();
	
	
	public void InitPlayer(string _name,int _id)
	{
		
		// ONLY collide with the recreational layer
		mask = 1 << 4;
    	
    	// Invert the mask, so you collide with everything you want.
    	mask = ~mask;
    	
		gameObject.name = _name;
		player_name = _name;
		id = _id;
		// Sets the AI controller index
		transform.Find(type+"/root/pelvis_controller/center/abdomen/chest/neck/head/crown/DizzyStars").GetComponent<Dizzy>().InitPlayerIndex(_id);
		
		if(CharacterAssets.two_versus_two)
		{
			if(id == 1 || id == 2)
			{
				bomb_color = bombVersusColor[0];
				playerTexture = playerVersusTexture[0];
				pre_projector = pre_versus_projector[0];
			}
			else
			{
				bomb_color = bombVersusColor[1];
				playerTexture = playerVersusTexture[1];
				pre_projector = pre_versus_projector[1];
			}
		}
		
		if(type == "Sherman")
		{
			transform.Find(type+"/root/pelvis_controller/center/abdomen/chest/neck/head/crown/helm").renderer.material = playerTexture;
		}
		transform.Find(type+"/"+type.ToLower()).renderer.material = playerTexture;

		
		input = GetComponent<CharacterInput>();
		input.InitIndex(id);
		if(CharacterAssets.rematch){
			input.check_buttons[input.GetButtonValue(input.restart)] = true;
		}
		anim = GetComponent<CharacterAnimation>();
		gui = GetComponent<CreateGUI>();
		cursor = GetComponent<CursorScript>();
		cursor.InitCursorSettings(id);
		properties = GetComponent<Properties>();
		
		projector = Instantiate(pre_projector) as GameObject;
		projector.transform.position = new Vector3(transform.position.x,transform.position.y+0.2f,transform.position.z);
		projector.transform.parent = transform;
		
		gui.InitGUI(player_name,id);
		gui.bombs.SetBombs(properties.currentBombs);
		if(CharacterAssets.two_versus_two)
		{
			gui.health.SetHealth(Globals.max_versus_lives);
		}
		else
		{
			gui.health.SetHealth(Globals.max_lives);
		}
		gui.color.Set(bomb_color);
		Globals.AddCharacter(gameObject);
		alive = false;
		
		cursor.InitSettings(bomb_color, false);
		double_jump_ready = false;
		transform.position = new Vector3(0, -20, 0);
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		InitAnimationSettings();
		
		// Sets the hand that was assigned to the player
		if(type == "Louis" || type == "Nikolai")
		{
			hand = transform.FindChild(type+"/root/pelvis_controller/center/abdomen/chest/leftShoulder/leftUpperArm/leftForeArm/leftHand");
		}
		else
		{
			hand = transform.FindChild(type+"/root/pelvis_controller/center/abdomen/chest/rightShoulder/rightUpperArm/rightForeArm/rightHand");
		}

		
		if(properties.currentBombs > 0)
		{
			new_bomb = Instantiate(pre_bomb) as GameObject;
			bomb_script = new_bomb.GetComponent<Bomb>();
			bomb_script.InitBomb(transform.position,bomb_color, this);
			new_bomb.rigidbody.isKinematic = true;
			has_bomb = true;
			// ADD BOMB TO LIST
			bombs_active.Add(bomb_script);
			// Something funky was happening with the bomb. It needed reinitialization apparently
			if(!Globals.throw_from_hand)
			{
				bomb_script.transform.position = new Vector3(transform.position.x, transform.position.y + 2, transform.position.z);
			}
			else
			{	
				bomb_script.transform.position = hand.position;
			}
			bomb_script.gameObject.layer = 12;
		
			if(!Globals.show_bomb)
			{
				bomb_script.transform.FindChild("bomb").renderer.enabled = false;
			}
			else
			{
				bomb_script.transform.FindChild("bomb").renderer.enabled = true;
			}
		}
		
		game_enabled = true;
	}
	
	
	public void OnHit(GameObject _enemy, int _id, string _type)
	{
		kill_timer_elapsed = 0;
		last_hit_by = _enemy;
		// Attacker ids start at 1, so store them zero-based here; Reset indexes
		// Globals.player_stats with this value.
		last_hit_id = _id-1;
		last_hit_type = _type;
		// Opens the kill-credit window. Update closes it after Globals.kill_time, and so does
		// landing on a tile while unstunned and not rising. A death with the window closed counts
		// as a suicide.
		kill_timer = true;
		
		if(power.GetPoweredUp())
		{
			ScaleSmooth("Shrink");
			// Checks if the bunny has shrunk to normal size
			if(gameObject.transform.localScale.x <= properties.scaleFactorWhenPowerUpReady - properties.shrinkWhenScaleIs)
			{
				Globals.DeletePowerScript();
			}
		}
	}
	
	void InitAnimationSettings()
	{
		anim.SetPath(type);
		// Sets animation priorities
		anim.SetAnimationLayer("throw",1);
		anim.SetAnimationLayer("holdbomb",1);
		anim.SetAnimationLayer("grab",1);
		
		// Sets animations to a mixing transform
		anim.SetMixingTransform("throw",type+"/root/pelvis_controller/center/abdomen");
		anim.SetMixingTransform("grab",type+"/root/pelvis_controller/center/abdomen");
		if(type == "Louis" || type == "Nikolai")
		{
			anim.SetMixingTransform("holdbomb",type+"/root/pelvis_controller/center/abdomen/chest/leftShoulder");
		}
		else
		{
			anim.SetMixingTransform("holdbomb",type+"/root/pelvis_controller/center/abdomen/chest/rightShoulder");
		}
	}
	
	public CharacterInput GetInput()
	{
		return input;
	}
	public CharacterAnimation GetAnimation()
	{
		return anim;
	}
	public CreateGUI GetGUI()
	{
		return gui;
	}
	public CursorScript GetCursor()
	{
		return cursor;
	}
	
	
	
	/// <summary>
	/// Returns a rotation that faces from this player toward the world Y axis at the player's own
	/// height. At the exact centre the direction is zero.
	/// </summary>
	public Quaternion GetWorldDirection()
	{
		Vector3 targetDir = new Vector3(0,transform.position.y,0) - new Vector3(transform.position.x, transform.position.y , transform.position.z);
		
		return Quaternion.LookRotation(targetDir);
	}
	
	/// <summary>
	/// _audio holds one clip per character type, in the order Sherman, Helmut, Nikolai, Louis. A
	/// type not listed plays nothing. A clip that is already playing is stopped first so it
	/// restarts from the beginning.
	/// </summary>
	public void PlaySoundByType(string _type,GameObject[] _audio)
	{
		switch (_type)
        {
            case "Sherman":
                if(AudioManager.IsAudioPlaying(_audio[0]))
				{
					AudioManager.StopSound(_audio[0],"2D");
				}
				AudioManager.Set2DSound(_audio[0]);
                break;
            case "Helmut":
                if(AudioManager.IsAudioPlaying(_audio[1]))
				{
					AudioManager.StopSound(_audio[1],"2D");
				}
				AudioManager.Set2DSound(_audio[1]);
                break;
            case "Nikolai":
                if(AudioManager.IsAudioPlaying(_audio[2]))
				{
					AudioManager.StopSound(_audio[2],"2D");
				}
				AudioManager.Set2DSound(_audio[2]);
                break;
            case "Louis":
                if(AudioManager.IsAudioPlaying(_audio[3]))
				{
					AudioManager.StopSound(_audio[3],"2D");
				}
				AudioManager.Set2DSound(_audio[3]);
                break;
        }
	}
	
	public void StopSoundByType(string _type,GameObject[] _audio)
	{
		switch (_type)
        {
            case "Sherman":
                if(AudioManager.IsAudioPlaying(_audio[0]))
				{
					AudioManager.StopSound(_audio[0],"2D");
				}
                break;
            case "Helmut":
                if(AudioManager.IsAudioPlaying(_audio[1]))
				{
					AudioManager.StopSound(_audio[1],"2D");
				}
                break;
            case "Nikolai":
                if(AudioManager.IsAudioPlaying(_audio[2]))
				{
					AudioManager.StopSound(_audio[2],"2D");
				}
                break;
            case "Louis":
                if(AudioManager.IsAudioPlaying(_audio[3]))
				{
					AudioManager.StopSound(_audio[3],"2D");
				}
                break;
        }
	}
	
	/// <summary>
	/// Handles one death: deaths stat, kill or suicide credit, kill feed, then either a respawn
	/// hold below the map or, on the last life, removal of this object.
	/// </summary>
	void Reset()
	{
		stats.SetDeaths();
		
		if(ass_particle != null)
		{
			Destroy(ass_particle);
		}
		
		if(CharacterAssets.two_versus_two)
		{
			if(buddy != null)
			{
				buddy.GetGUI().health.Died();
			}
		}
		
		gui.health.Died();
		gui.bombs.Died();
		has_bomb = false;
		// If the kill window is still open, the last hitter gets the credit. Otherwise the death
		// counts as a suicide.
		if(kill_timer)
		{
			// sets teamkill to false initially
			bool is_teamkill = false;
			CharacterScript enemy_script;
			// Checks of the last_hit var has been set
			if(last_hit_by!=null)
			{
				// checks if versus is true
				if(CharacterAssets.two_versus_two)
				{
					// Checks if last hit was the left team, to determine if it was a teamkill
					if(last_hit_id == 0 || last_hit_id == 1)
					{
						// checks is the player is on the left team
						if((id == 1 || id == 2))
						{
							is_teamkill = true;
						}
					}
					// The player was on the right team, so if the last hit came from the right team, it is a teamkill
					else if((id == 3 || id == 4))
					{
						is_teamkill = true;
					}
				}
				// gets enemy script
				enemy_script = last_hit_by.GetComponent<CharacterScript>();
				// checks if the script is a teamkill or not
				if(!is_teamkill)
				{
					// it is not a teamkill, so the enemy script gets a kill stat
					enemy_script.stats.SetKills();
					// plays an enemy death sound
					PlaySoundByType(last_hit_type,AudioManager.kill_sounds);
				}
				else
				{
					// the enemy script gets a teamkill stat
					enemy_script.stats.SetTeamkills();
				}
			}
			// The bomb was destroyed before the player
			else
			{	
				// sets teamkill to false initially
				is_teamkill = false;
				// checks if versus is true
				if(CharacterAssets.two_versus_two)
				{
					// Checks if last hit was the left team, to determine if it was a teamkill
					if(last_hit_id == 0 || last_hit_id == 1)
					{
						// checks is the player is on the left team
						if((id == 1 || id == 2))
						{
							is_teamkill = true;
						}
					}
					// The player was on the right team, so if the last hit came from the right team, it is a teamkill
					else if((id == 3 || id == 4))
					{
						is_teamkill = true;
					}
				}
				// checks if the script is a teamkill or not
				if(!is_teamkill)
				{
					// it is not a teamkill, so the enemy gets a kill stat
					Globals.player_stats[last_hit_id,0]++;
					// plays an enemy death sound
					PlaySoundByType(last_hit_type,AudioManager.kill_sounds);
				}
				else
				{
					// the enemy gets a teamkill stat
					Globals.player_stats[last_hit_id,4]++;
				}
			}
			kill_timer = false;
			kill_timer_elapsed = 0;
			GameObject new_kill_message = Instantiate(Globals.kill_message) as GameObject;
			KillMessage kill_message = new_kill_message.GetComponent<KillMessage>();
			kill_message.InitKillMessage(last_hit_type, last_hit_id, type, id, is_teamkill);
			// Shifts every kill message already on screen before the new one is added, so they
			// don't overlap.
			for(int i = 0;i<Globals.kill_msg_active.Count;i++)
			{
				KillMessage update_kill_message = Globals.kill_msg_active[i].GetComponent<KillMessage>();
				update_kill_message.UpdateLocation();
			}
			Globals.kill_msg_active.Add(new_kill_message);
		}
		else
		{
			stats.SetSuicides();
			GameObject new_kill_message = Instantiate(Globals.kill_message) as GameObject;
			KillMessage kill_message = new_kill_message.GetComponent<KillMessage>();
			kill_message.InitSuicideMessage(type, id);
			for(int i = 0;i<Globals.kill_msg_active.Count;i++)
			{
				KillMessage update_kill_message = Globals.kill_msg_active[i].GetComponent<KillMessage>();
				update_kill_message.UpdateLocation();
			}
			Globals.kill_msg_active.Add(new_kill_message);
		}
		// If lives remain, park the player at y = -20 with physics off until the spawn timer
		// brings them back.
		if(gui.health.GetHealth() > 0)
		{
			show_died_message = true;
			message_timer_elapsed = 0;
			gui.ShakePortrait();
			gui.stun.ResetStun();
			alive = false;
			
			double_jump_ready = false;
			transform.position = new Vector3(0, -20, 0);
			rigidbody.useGravity = false;
			rigidbody.isKinematic = true;
		}
		else if(gui.health.GetHealth() <=0)
		{
			StopSoundByType(type,AudioManager.taunts);
			Globals.RefreshCharacters(gameObject.name);
			// Destroy takes effect at the end of the frame, so the bombs below can still be
			// flagged as destroyed.
			Destroy(gameObject);
			for(int i = 0;i<bombs_active.Count;i++)
			{
				if(bombs_active!=null)
				{
					bombs_active[i].destroyed.Set(true);
				}
			}
			bombs_active = new List<Bomb>();
		}
		// If the player was not powered up, any collected pieces go back onto the map at random.
		// If they were powered up, the power script is removed instead.
		if(!power.GetPoweredUp())
		{
			for(int i = 0; i< power.GetPowers();i++)
			{
				// SPAWNS A PIECE 
				Globals.SpawnPieceAtRandom();
			}
			power.ResetPowers();
		}
		else
		{
			Globals.DeletePowerScript();
		}
		// Refreshes all noises if not versus
		if(!CharacterAssets.two_versus_two)
		{
			AudioManager.UpdateAudio();
		}			
	}
	
	public void Died()
	{
		Globals.RefreshCharacters(gameObject.name);
		Destroy(gameObject);
		if(bomb_script!=null)
		{
			Destroy(bomb_script.gameObject);
		}
	}
	
	public void LaunchPlayerFromWall()
	{
		rigidbody.isKinematic = false;
		button_bash = false;
		col_wall = false;
		
	}
	
	/// <summary>
	/// Reads the throw and drop buttons for the held bomb. check_buttons stores "already pressed"
	/// latches, so each press fires only once.
	/// </summary>
	void UpdateBomb()
	{
		// Throws a custom controlled bomb in a forward motion
		if(!bomb_script.thrown.Get()){
			if(bomb_script.throw_ready)
				{
					// Release mode: the throw fires on the frame the button is no longer held
					// after a press was latched. While the button is held, an aim timer runs
					// before the bomb's renderer is shown.
					if(Globals.throw_on_release){
						// Forward Motion
						// throws when the held button is released
						if(input.check_buttons[input.GetButtonValue(input.throwObject)])
						{
							if(!input.GetButton(input.throwObject))
							{
								bomb_script.StopTimer();
								
								bomb_aim_timer = false;
								
								bomb_script.SetRenderer(false);
								
								// Checks if bomb is shown or hidden
								if(!Globals.show_bomb)
								{
									bomb_script.transform.FindChild("bomb").renderer.enabled = true;
								}
								// shows trail
								TrailRenderer new_trail = bomb_script.GetComponent<TrailRenderer>();
								new_trail.enabled = true;
								
								AudioManager.Set3DSound(AudioManager.throw_bomb, transform.position);
								
								if(Globals.throw_from_hand)
								{
									bomb_script.gameObject.layer = 9;
								}
								// animation
								anim.StopAnimation("holdbomb");
								anim.SetAnimation("throw",1f);
								
								// bomb has been thrown, so update the properties
								bomb_script.thrown.Set(true);
								
								// turn off the ignore colliders bool
								
								bomb_script.SetIgnore(false);
								// updates bombs
								
								bomb_script.update_bombs.Set(true);
								
								// need this in whatever cases... right now works!
								bomb_script.rigidbody.isKinematic = false;
								
								bomb_script.rigidbody.useGravity = true;
								
								// Adds forces
								bomb_script.rigidbody.AddForce(transform.up * ((110f * Globals.throw_bomb_height)));
								bomb_script.rigidbody.AddForce(transform.forward * ((110f * Globals.throw_bomb_dis)));
								
								stats.SetBombsThrown();
								
								// Shows projector
								bomb_script.ShowProjector(true);
								
								if(Globals.timed_bombs)
								{
									has_bomb = false;
									next_bomb_elapsed = 0;
									next_bomb_timer = true;
								}
								
								// Sets bool to false to reset it
								input.check_buttons[input.GetButtonValue(input.throwObject)] = false;
							
							}
							else
							{
								// Is aiming
								if(!bomb_aim_timer && !bomb_script.GetRenderer())
								{
									bomb_aim_elapsed = 0;
									bomb_aim_timer = true;
								}
								
								if(Globals.throw_from_hand)
								{
									bomb_script.gameObject.layer = 12;
								}
							}
						}
						else if(input.GetButton(input.throwObject))
						{
							
						}
					}
					else{
						// Forward Motion
						// FAST RELEASE
						if(!input.check_buttons[input.GetButtonValue(input.throwObject)])
						{
							// if release the button... throw
							if(input.GetButton(input.throwObject))
							{
								bomb_script.StopTimer();
								
								// Checks if bomb is shown or hidden
								if(!Globals.show_bomb)
								{
									bomb_script.transform.FindChild("bomb").renderer.enabled = true;
								}
								// shows trail
								TrailRenderer new_trail = bomb_script.GetComponent<TrailRenderer>();
								new_trail.enabled = true;
								
								AudioManager.Set3DSound(AudioManager.throw_bomb, transform.position);
								// changes layer to fall off the player
								bomb_script.gameObject.layer = 9;
								
								if(Globals.throw_from_hand)
								{
									bomb_script.gameObject.layer = 9;
								}
								// animation
								anim.StopAnimation("holdbomb");
								anim.StopAnimation("throw");
								anim.StopAnimation("grab");
								anim.SetAnimation("throw",1f);
								
								// bomb has been thrown, so update the properties
								bomb_script.thrown.Set(true);
								// turn off the ignore colliders
								bomb_script.SetIgnore(false);
								// updates bombs
								
								bomb_script.update_bombs.Set(true);
								
								// need this in whatever cases... right now works!
								bomb_script.rigidbody.isKinematic = false;
								
								bomb_script.rigidbody.useGravity = true;
								
								// add forces
								bomb_script.rigidbody.AddForce(transform.up * ((110f * Globals.throw_bomb_height)));
								bomb_script.rigidbody.AddForce(transform.forward * ((110f * Globals.throw_bomb_dis)));
								
								stats.SetBombsThrown();
								
								// Shows projector
								bomb_script.ShowProjector(true);
								
								// With timed bombs, the next bomb arrives after
								// Globals.time_between_bombs instead of as soon as this one is
								// destroyed.
								if(Globals.timed_bombs)
								{
									has_bomb = false;
									next_bomb_elapsed = 0;
									next_bomb_timer = true;
								}
							}
						}
						else if(input.GetButton(input.throwObject))
						{
							
						}
					}
				}
		}
		else
		{
			input.GetButton(input.throwObject);
		}
		
		// Check for the drop bomb button
		if(!bomb_script.thrown.Get())
		{
			if(bomb_script.throw_ready)
			{
				// Forward Motion
				// FAST RELEASE
				if(!input.check_buttons[input.GetButtonValue(input.dropObject)])
				{
					// if release the button... throw
					if(input.GetButton(input.dropObject))
					{
						bomb_script.StopTimer();
						
						// Checks if bomb is shown or hidden
						if(!Globals.show_bomb)
						{
							bomb_script.transform.FindChild("bomb").renderer.enabled = true;
						}
						
						AudioManager.Set2DSound(AudioManager.drop_bomb);
						
						// bomb has been dropped, so update the properties
						bomb_script.thrown.Set(true);
						
						// Checks if a script collider can be hit
						// toggles the ignore colliders bool
						if(double_jumped)
						{
							bomb_script.SetIgnore(false);
						}
						else
						{
							bomb_script.SetIgnore(true);
						}
						// updates bombs
						
						bomb_script.update_bombs.Set(true);
						
						// need this in whatever cases... right now works!
						bomb_script.rigidbody.useGravity = true;
						bomb_script.rigidbody.isKinematic = false;
						
						// Was having velocity problems, reset the velocity to zero
						// Sometimes it worked... sometimes it didn't. now works.
						// Only when the player is falling: the bomb's velocity is set to the
						// player's vertical speed so it falls with them instead of keeping its old
						// motion.
						if(rigidbody.velocity.y<0)
						{
							bomb_script.rigidbody.velocity = new Vector3(0,rigidbody.velocity.y,0);
						}
						
						// Check if drops from players location
						if(Globals.drop_at_feet)
						{
							bomb_script.gameObject.layer = 12;
							bomb_script.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
						}
						else
						{
							// if there isn't a collider in the way, add forces to the bomb!
							bomb_script.rigidbody.AddForce(transform.up * ((110f * Globals.drop_bomb_height)));
							// The negative forward force tosses the dropped bomb behind the
							// player.
							bomb_script.rigidbody.AddForce(transform.forward * ( -(110f * Globals.drop_bomb_dis)));
						}
						
						if(Globals.timed_bombs)
						{
							has_bomb = false;
							next_bomb_elapsed = 0;
							next_bomb_timer = true;
						}
						
						stats.SetBombsThrown();
					}
				}
				else if(input.GetButton(input.dropObject))
				{
					
				}
			}
		}
	}
	
	/// <summary>
	/// Clears all match-wide globals and audio, then reloads the scene. rematch is false here, so
	/// the scene starts fresh rather than as a rematch.
	/// </summary>
	public void StopGame()
	{
		
		Globals.kill_msg_active = new List<GameObject>();
		Globals.ResetCountDownTimer();
		CharacterAssets.rematch = false;
		Globals.DeletePowerScript();
		Globals.power_up_tiles = new List<GameObject>();
		Globals.DeletePieces();
		Globals.power_up_activated = false;
		Globals.bombs_spawned = 0;
		Globals.players_left = 0;
		Globals.spawned_chars = false;
		Globals.spawn = false;
		Globals.characters = new GameObject[4];
		// sets all player locations to false
		Globals.characters_spawned = new bool[4];
		Globals.sudden_death = false;
		Globals.player_stats = new int[4,8];
		
		StopSoundByType(type,AudioManager.kill_sounds);
		AudioManager.StopSound(AudioManager.start_of_level,"2D");
		AudioManager.StopSound(AudioManager.ingame_music,"2D");
		AudioManager.StopSound(AudioManager.endgame_music,"2D");
		
		AudioManager.StopSound(AudioManager.victory_voice[player_id],"2D");
		AudioManager.StopSound(AudioManager.victory_tunes[player_id],"2D");
		AudioManager.StopSound(AudioManager.victory_tunes_two[player_id],"2D");
		AudioManager.StopSound(AudioManager.team_victory,"2D");
		
		Application.LoadLevel(Application.loadedLevel);
	}
	
	
	public void InitAssParticle()
	{
		if(ass_particle == null)
		{
			ass_particle = Instantiate(pre_ass_particle) as GameObject;
			ass_particle.transform.parent = transform.Find(type+"/root/pelvis_controller");
			ass_particle.transform.localPosition = new Vector3(0,0,0);
			ass_particle_active = true;
		}
	}
	/// <summary>
	/// Removes bombs flagged as destroyed. A bomb that landed in water splashes only if it was
	/// thrown; any other destroyed bomb explodes 0.5 below its position.
	/// </summary>
	void DeleteBomb()
	{
		for(int i = 0; i < bombs_active.Count; i++)
		{
			if(bombs_active[i] != null)
			{
				if(bombs_active[i].destroyed.Get())
				{
					// checks if the water touched the bomb
					if(bombs_active[i].destroyed.GetWater())
					{
						// checks if it was a thrown bomb... don't want it to happen if its not thrown.
						if(bombs_active[i].thrown.Get())
						{
							AudioManager.PlayRandomSplash(new Vector3(0,0,0));
						}
					}
					else
					{
						// checks why the destruction happened
						explosion = Instantiate(pre_explosion) as GameObject;
						
						explosion.transform.position = new Vector3(bombs_active[i].gameObject.transform.position.x,bombs_active[i].gameObject.transform.position.y-0.5f,bombs_active[i].gameObject.transform.position.z);
						AudioManager.PlayRandomBomb(explosion.transform.position);
					}
					Destroy(bombs_active[i].gameObject);
					if(!Globals.timed_bombs)
					{
						has_bomb = false;
					}
					if(gui.bombs.GetBombs() > 0)
					{
						// timed bombs are spawned by the timer
						if(!Globals.timed_bombs)
						{
							SpawnBomb();
						}
					}
					// RemoveAt inside a forward loop skips the item that moves into slot i. It is
					// picked up on a later frame.
					bombs_active.RemoveAt(i);
				}
			}
		}
	}
	
	void Update()
	{	
		transform.position = transform.position;
		if(game_enabled)
		{
			// Plays the drown sound once while the player is between y = -3 and y = -2.
			// player_drown is indexed by id-1.
			if(transform.position.y > -3)
			{
				if(transform.position.y < -2)
				{
					// last dead sound
					if(!AudioManager.IsAudioPlaying(AudioManager.player_drown[id-1]))
					{
						AudioManager.Set2DSound(AudioManager.player_drown[id-1]);
					}
				}
			}
			if(next_bomb_timer)
			{
				next_bomb_elapsed += Time.deltaTime;
				if(next_bomb_elapsed > Globals.time_between_bombs)
				{
					if(gui.bombs.GetBombs() > 0)
					{
						SpawnBomb();
					}
					next_bomb_timer = false;
					next_bomb_elapsed = 0;
				}
			}
			if(kill_timer)
			{
				kill_timer_elapsed += Time.deltaTime;
				if(kill_timer_elapsed > Globals.kill_time)
				{
					kill_timer_elapsed = 0;
					kill_timer = false;
				}
			}
			
			// Keeps reading the input while the game is paused
			if(game_paused)
			{
				input.SetState();
			}
			
			if(!input.check_buttons[input.GetButtonValue(input.restart)])
			{
				// player_voice first: at the end of a match restart is left for the rematch check below
				if(!player_voice && input.GetButton(input.restart))
				{
					if(!PauseMenu.GetPaused())
					{
						PauseMenu.PauseGame(type,id);
						game_paused = true;
					}
					else if(PauseMenu.id == id)
					{
						game_paused = false;
						PauseMenu.UnPauseGame();
					}
				}
			}
			else if(input.GetButton(input.restart))
			{
				
			}
			if(show_died_message)
			{
				message_timer_elapsed += Time.deltaTime;
				// When one player is left, the death message ends at once and any bombs left
				// behind are cleared.
				if(Globals.players_left == 1)
				{
					alive = false;
					gui.SetSpawnTimer();
					cursor.InitSettings(bomb_color, false);
					message_timer_elapsed = 0;
					show_died_message = false;
					// destroy all bombs
					if(bombs_active.Count!=0)
					{
						for(int i = 0;i<bombs_active.Count;i++)
						{
							if(bombs_active[i] != null)
							{
								Destroy(bombs_active[i].gameObject);
							}
						}
					}
					bombs_active = new List<Bomb>();
				}
				if(message_timer_elapsed > Globals.died_message_time)
				{
					gui.SetSpawnTimer();
					cursor.InitSettings(bomb_color, false);
					message_timer_elapsed = 0;
					show_died_message = false;
					// destroy all bombs
					if(bombs_active.Count!=0)
					{
						for(int i = 0;i<bombs_active.Count;i++)
						{
							if(bombs_active[i] != null)
							{
								Destroy(bombs_active[i].gameObject);
							}
						}
					}
					bombs_active = new List<Bomb>();
				}
			}
			
			DeleteBomb();
			
			if(alive)
			{	
				
				
				// Bomb input is handled only after the first ground or wall contact, and not while
				// taunting or holding onto a wall.
				if(bomb_script != null && !taunt_ready && !button_bash && col_first)
				{
					// Updates the bomb
					UpdateBomb();
				}
								
				if(is_waiting)
				{
					elapsed = Time.time - current_time;
					if(elapsed >= Globals.pickup_time)
					{
						AddBomb();
						if(_pickup!=null)
						{	
							_pickup.num_bombs.PickedUpBomb();
							_pickup.UpdateMesh();
							_pickup.ResetTimer();
						}
						AudioManager.SetPickUpSound(type,gui.bombs.GetBombs()-1);
						is_waiting = false;
						elapsed = 0;
					}
				}
				
				if(bomb_aim_timer)
				{
					bomb_aim_elapsed += Time.deltaTime;
					if(bomb_aim_elapsed > Globals.time_aim)
					{
						bomb_script.SetRenderer(true);
						bomb_aim_timer = false;
						bomb_aim_elapsed = 0;
					}
				}
				// Timer for taunt
				if(taunt_ready)
				{
					elapsed += Time.deltaTime;
					if(elapsed >= taunt_time)
					{
						taunt_ready = false;
						input.check_buttons[input.GetButtonValue(input.taunt)] = false;
					}
				}
				
				if(!is_waiting && !taunt_ready)
				{	
					input.SetState();
					// Checks if the player ins't waiting to pick up bombs
					if(is_picking_up_bomb)
					{
						// when picking up bombs this stops the idle animations
						if(anim.IsAnimationPlaying("walk") && input.GetLeftDirection() == Vector3.zero)
						{
							anim.StopAnimation("walk");
							anim.SetAnimation("idle",1f);
						}
						elapsed = Time.time - current_time;
						if(elapsed >= Globals.pickup_time)
						{
							AddBomb();
							if(_pickup!=null)
							{
								_pickup.num_bombs.PickedUpBomb();
								_pickup.UpdateMesh();
								_pickup.ResetTimer();
							}
							AudioManager.SetPickUpSound(type,gui.bombs.GetBombs()-1);
							is_picking_up_bomb = false;
							gui.PickedUpBomb();
							elapsed = 0;
						}
					}
					
					// Updates the grab power if powered up 
					if(power.GetPoweredUp())
					{
						if(grab_animation)
						{
							grab_animation_elapsed += Time.deltaTime;
							// The grab state ends at two thirds of the clip length, since the clip
							// was started at speed 1.5.
							if(grab_animation_elapsed > max_grab_length/1.5f)
							{
								grab_animation = false;
								grab_animation_elapsed = 0;
							}
						}
						if(player_grabbed != null)
						{
							// Keeps the player above the bunny
							player_grabbed.transform.position = new Vector3(transform.position.x,transform.position.y+(2f*transform.localScale.x),transform.position.z);
							// matches rotation with thrower
							player_grabbed.transform.rotation = transform.rotation;
							// Player throwing the grabbed player
							if(!input.check_buttons[input.GetButtonValue(input.throwObject)])
							{
								if(input.GetButton(input.throwObject))
								{
									// sets the alive bool to true...
									CharacterScript grabbed_script = player_grabbed.GetComponent<CharacterScript>();
									grabbed_script.alive = true;
									player_grabbed.rigidbody.isKinematic = false;
									player_grabbed.gameObject.layer = 8;
									
									// Adds forces
									player_grabbed.rigidbody.AddForce(transform.up * ((400 * Globals.throw_bomb_height)));
									player_grabbed.rigidbody.AddForce(transform.forward * ((600 * Globals.throw_bomb_dis)));
									// This velocity is set after the forces are added, but
									// AddForce is applied during the next physics step, so both
									// take effect.
									player_grabbed.rigidbody.velocity = new Vector3(0,-4,0);
									grabbed_script.OnHit(this.gameObject, id, type);
									
									// sets a stun for the player
									grabbed_script.GetGUI().stun.SetStun(3);
									
									player_grabbed = null;
								
									// Sets bool to false to reset it
									input.check_buttons[input.GetButtonValue(input.throwObject)] = false;
								
								}
							}
							else if(input.GetButton(input.throwObject))
							{
								
							}
						}
						
						// Updates the grabbing animation when powered up, but not while grabbing an objcet
						if(!grab_animation && col && player_grabbed == null)
						{
							// Checks for the action button
							if(!input.check_buttons[input.GetButtonValue(input.action)])
							{
								if(input.GetButton(input.action))
								{
									// Switch bool
									bool grab_has_happened = false;
									// Plays Animation
									anim.SetAnimation("grab",1.5f);
									max_grab_length = anim.GetAnimationLength("grab");
									
									grab_animation = true;
									grab_animation_elapsed = 0;
									// Loops all the players
									for(int i = 0; i < Globals.characters.Length; i++)
									{
										if(Globals.characters[i] != null)
										{
											if(Globals.characters[i].name != player_name)
											{
												// Checks grab distance *3 since the capsule is very small
												float grab_distance = GetComponent<CapsuleCollider>().radius * transform.localScale.x * 3;
												if(Vector3.Distance(transform.position, Globals.characters[i].transform.position) < grab_distance)
												{
													// Gets the direction of the player and compares them to see what the angle is
													Vector3 targetDir = Globals.characters[i].transform.position - transform.position;
													Quaternion player_to_char_angle = Quaternion.LookRotation(targetDir);
													// grabs angle from bunny
													float bunny_angle = Mathf.DeltaAngle(player_to_char_angle.eulerAngles.y, transform.rotation.eulerAngles.y);
													// Checks if the character is in the frotn
													if(bunny_angle > -45 && bunny_angle < 45 && !grab_has_happened)
													{
														// Sets the alive state to false as well so they don't get control
														Globals.characters[i].GetComponent<CharacterScript>().alive = false;
														// sets the rigidbody to iskinematic so the bunny can carry it
														Globals.characters[i].rigidbody.isKinematic = true;
														// Sets a layer so it doesn't collide with the Bunny
														Globals.characters[i].gameObject.layer = 12;
														// Sets the player as being grabbed
														player_grabbed = Globals.characters[i];
														grab_has_happened = true;
													}
												}
											}
										}
									}
								}
							}
							else if(input.GetButton(input.action))
							{
								
							}
						}
					}
					// no longer powered up, so reset enemy if carried
					else if(player_grabbed != null)
					{
						player_grabbed.GetComponent<CharacterScript>().alive = true;
						player_grabbed.rigidbody.isKinematic = false;
						player_grabbed.gameObject.layer = 8;
						player_grabbed = null;
						// Sets bool to false to reset it
						input.check_buttons[input.GetButtonValue(input.throwObject)] = false;
					}
					// Moves the player using the Left Thumbstick
					
					Vector3 direction = input.GetLeftDirection();
					
					// Stops the bunny from walking as she is grabbing an object
					if(grab_animation)
					{
						direction = Vector3.zero;
					}
					
					// Speed order: base speed, then slow speed while stunned, and powered-up speed
					// overrides both.
					run_speed = properties.speed;
					
					// Checks if the character is stunned, applies a slow down in speed
					if(!gui.stun.GetStunReady())
					{
						if(run_speed != properties.speed)
						{
							run_speed = properties.speed;
						}
					}
					else
					{
						if(run_speed != properties.slowSpeed)
						{
							run_speed = properties.slowSpeed;
						}
					}
					// Checks if the character is powered up, applies a change in speed
					if(power.GetPoweredUp())
					{
						run_speed = properties.poweredUpSpeed;
					}
					
					
					
					// Checks about wall casting
					RaycastHit hit;
					RaycastHit ground_hit;
					RaycastHit sphere_hit;
					RaycastHit wall_cast_hit;
					Vector3 old_rot;
					Vector3 new_rot;
					{
					// These ones will disable the wall horseback
					// Checks for a wall in front of the character
					if(Physics.Raycast(new Vector3(transform.position.x ,transform.position.y + 0.8f, transform.position.z ), transform.forward, out hit,0.7f,mask))
					{
						// Checks if the thing the bunny is hitting is a wall
						if(hit.collider.gameObject.tag == "wall" || hit.collider.gameObject.tag == "tile")
						{
							
							// Does shpere cast for death
							if(Physics.Raycast(new Vector3(transform.position.x,transform.position.y+0.5f,transform.position.z),Vector3.down ,out ground_hit,50,mask))
							{
								// Dont end wall horseback over a kill tag, since you are going to fall off
								if(ground_hit.collider.gameObject.tag != "kill")
								{
									rigidbody.isKinematic = false;
									button_bash = false;
								}
							}
						}
						// Its not a wall, and not a tile.
						else
						{
							rigidbody.isKinematic = false;
							button_bash = false;
						}
					}
					else
					{
						// Checks if the player is too far below the water
						if(Physics.Raycast(new Vector3(transform.position.x ,transform.position.y + 0.5f, transform.position.z ), transform.up, out sphere_hit,50) == true)
						{
							// Checks what the spherecast hit
							if(sphere_hit.collider.gameObject.tag == "water")
							{
								// checks if someone stepped off a ledge and into the water
								if(sphere_hit.collider.gameObject.transform.position.y - transform.position.y > 1.3f)
								{
									rigidbody.isKinematic = false;
									button_bash = false;
									col_wall = false;
								}
							}
						}
						
						if( Physics.Raycast(new Vector3(transform.position.x ,transform.position.y + 0.5f, transform.position.z ), Vector3.down, out sphere_hit,50) == true)
						{
							// Checks what the spherecast hit
							if(sphere_hit.collider.gameObject.tag == "water")
							{
								// checks if someone stepped off a ledge and over the water
								if(transform.position.y - sphere_hit.collider.gameObject.transform.position.y > 0.5f)
								{
									rigidbody.isKinematic = false;
									button_bash = false;
								}
							}
						}
					}
					// Checks if a wall is above the player, and the character is on a wall
					if(Physics.Raycast(new Vector3(transform.position.x ,transform.position.y + 0.4f, transform.position.z ), transform.up, out wall_cast_hit,20,mask))
					{
						// Checks if the thing the bunny is hitting is a wall
						if(wall_cast_hit.collider.gameObject.tag == "wall" || wall_cast_hit.collider.gameObject.tag == "tile")
						{
							// Does shpere cast for death
							if(Physics.Raycast(new Vector3(transform.position.x,transform.position.y+0.5f,transform.position.z),Vector3.down ,out ground_hit,50,mask))
							{
								if(ground_hit.collider.gameObject.tag == "kill")
								{
									// Makes sure parameters are set well
									direction = Vector3.zero;
									alive = false;
									button_bash = false;
									rigidbody.isKinematic = false;
									inAir = true;
									double_jump_ready = false;
									if(bomb_script!=null)
									{
										Destroy(bomb_script.gameObject);
									}
									return;
								}
							}
						}
					}
					// These ones will initiate the wall horseback
					if(col_wall)
					{
						// Does shpere cast for death
						if(Physics.Raycast(new Vector3(transform.position.x,transform.position.y+0.5f,transform.position.z),Vector3.down ,out ground_hit,50,mask))
						{
							// Checks if under th hit is death
							if(ground_hit.collider.gameObject.tag == "kill")
							{
								if(!button_bash)
								{
									// Initiating wall horseback modifier
									// Makes it smart enough to know it's height without hitting the wall when horseback landing
									float _wall_height = (last_wall_position.y - transform.position.y) + 0.05f;
									// So the boost will stay in a threshold
									// Caps a treshold at 0.4f
									if(_wall_height < 0.4f)
									{
										_wall_height = 0.4f;
									}
									
									// checks in front of the player to see if a wall is there
									if(Physics.Raycast(new Vector3(transform.position.x,transform.position.y+_wall_height,transform.position.z), transform.forward, out hit,0.7f,mask))
									{
										
										// Checks if the raycast hits something tagged wall
										if(hit.collider.gameObject.tag == "wall" && !gui.stun.GetStunReady() && !power.GetPoweredUp())
										{
											// Rotates the player so their forward position is towards the wall
											Vector3 targetDir = -transform.position + hit.collider.gameObject.transform.position;
											old_rot = transform.eulerAngles;
											
											transform.rotation = Quaternion.LookRotation(targetDir);
											
											// sets the rotation againt in euler angles
											new_rot = transform.eulerAngles;
											transform.eulerAngles = new Vector3(old_rot.x, new_rot.y, old_rot.z);
											
											// DESTROY ASS PARTICLE
											if(ass_particle != null)
											{
												// destroys it after time elpased
												ass_particle.transform.parent = null;
												ass_particle.GetComponent<ParticleAnimator>().autodestruct = true;
												ass_particle.GetComponent<ParticleEmitter>().emit = false;
												// destroys the fade smoke if childcount is not 0
												if(ass_particle.transform.childCount != 0)
												{
													Destroy(ass_particle.transform.GetChild(0).gameObject);
												}
												ass_particle = null;
											}
											
											// Scrabble the fuck out of that wall
											scrabble = true;
											
											// Sets scrabble toggle to true
											button_bash= true;
											// Make the player not be affected by the physics system to initiate the player on the wall
											rigidbody.isKinematic = true;
										}
									}
								}
							}
							else
							{
								RaycastHit ledge_hit;
								if(Physics.Raycast(new Vector3(transform.position.x, transform.position.y+0.1f,transform.position.z),transform.forward ,out ledge_hit,0.5f,mask))
								{
									// With walk_up_ledge on, walking into a low wall steps the
									// player up 0.5. This happens only for the top tile of a stack
									// or for a prop.
									if(ledge_hit.collider.gameObject.tag == "wall"&&Globals.walk_up_ledge && input.GetLeftDirection() != Vector3.zero)
									{
										if(ledge_hit.collider.gameObject.transform.parent.GetComponent<Tile_Script>() != null)
										{
											if(ledge_hit.collider.gameObject.transform.parent.GetComponent<Tile_Script>().neighbours.Is_Top())
											{
												transform.position += new Vector3(0,0.5f,0);
											}
										}
										else if(ledge_hit.collider.gameObject.transform.parent.gameObject.tag=="prop")
										{
											transform.position += new Vector3(0,0.5f,0);
										}
									}
								}
							}
						}
					}
					
					
					// Wall hold: jump presses climb 0.3 each, and the player slides down 0.017
					// every frame. Nothing later in this frame runs.
					if(button_bash)
					{
						// checks if the scrabble animation is playing... mainly to prevent a taunt while horseback.
						if(!anim.IsAnimationPlaying("scrabble"))
						{
							anim.SetAnimation("scrabble",1f);
						}
						// No player movement, in this state
						direction = Vector3.zero;
						// Sets kinematic so player can move along the wall, without the physics system getting in the way
						rigidbody.isKinematic = true;
						
						// Checks what the player is doing on the wall
						if(col_wall)
						{	
							// Up
							if(!input.check_buttons[input.GetButtonValue(input.jump)])
							{
								if(input.GetButton(input.jump))
								{
									transform.position += new Vector3(0,0.3f,0);
								}
							}
							else if(input.GetButton(input.jump))
							{
								
							}
							// Down
							transform.position -= new Vector3(0,0.017f,0);
							// Check for the existence of the bomb		
							if(bomb_script != null && has_bomb && !bomb_script.thrown.Get())
							{
								if(!Globals.throw_from_hand)
								{
									bomb_script.transform.position = new Vector3(transform.position.x, transform.position.y + 2, transform.position.z);
								}
								else
								{
									// Handles bombs well when on the wall, hello!
									bomb_script.transform.position = hand.position;
								}
							}
						}
						// Player has moved off the wall, so allows the physics system to do it's job
						else
						{
							button_bash = false;
							rigidbody.isKinematic = false;
						}
						
						// IMportant to have wall up here, so that the bomb destorys before the horseback code finished executing
						DeleteBomb();
						return;
					}
					if(col)
					{
						// Checks if rigidbody y velocity is 0. This fixes a bug where the character played idle animations while falling
						if(rigidbody.velocity.y <= 0)
						{
							// Stops the jump animations when landed
							if(anim.IsAnimationPlaying("jump"))
							{
								anim.StopAnimation("jump");
							}
							if(anim.IsAnimationPlaying("doublejump"))
							{
								anim.StopAnimation("doublejump");
							}
							// Checks if the player is moving
							if(direction != Vector3.zero){
								// walk animation "blend in"
								if(!anim.IsAnimationPlaying("walk") && !anim.IsAnimationPlaying("jump"))
								{	
									anim.SetAnimation("walk",1f);
									// cannot rock if the bunny isn't moving
									gui.stun.SetRocketReady(false);
									ass_particle_active = false;
									if(ass_particle != null)
									{
										// destroys it after time elpased
										ass_particle.transform.parent = null;
										ass_particle.GetComponent<ParticleAnimator>().autodestruct = true;
										ass_particle.GetComponent<ParticleEmitter>().emit = false;
										// destroys the fade smoke if childcount is not 0
										if(ass_particle.transform.childCount != 0)
										{
											Destroy(ass_particle.transform.GetChild(0).gameObject);
										}
										ass_particle = null;
									}
									// Resets the Last hit animation
									last_hit_animation = null;
								}
								else if(anim.IsAnimationPlaying("walk") && anim.GetSpeed("walk")!= 0.33f*run_speed)
								{
									anim.SetSpeed("walk",0.33f*run_speed);
									// cannot rock if the bunny isn't moving
									gui.stun.SetRocketReady(false);
									ass_particle_active = false;
									if(ass_particle != null)
									{
										// destroys it after time elpased
										ass_particle.transform.parent = null;
										ass_particle.GetComponent<ParticleAnimator>().autodestruct = true;
										ass_particle.GetComponent<ParticleEmitter>().emit = false;
										// destroys the fade smoke if childcount is not 0
										if(ass_particle.transform.childCount != 0)
										{
											Destroy(ass_particle.transform.GetChild(0).gameObject);
										}
										ass_particle = null;
									}
									// Resets the Last hit animation
									last_hit_animation = null;
								}
							}
							else
							{
								// idle animtion "blend in"
								if(!anim.IsAnimationPlaying("idle") && !anim.IsAnimationPlaying("grab") && !anim.IsAnimationPlaying("jump"))
								{
									anim.SetAnimation("idle",1f);
									// cannot rock if the bunny isn't moving
									gui.stun.SetRocketReady(false);
									if(ass_particle != null)
									{
										// destroys it after time elpased
										ass_particle.transform.parent = null;
										ass_particle.GetComponent<ParticleAnimator>().autodestruct = true;
										ass_particle.GetComponent<ParticleEmitter>().emit = false;
										// destroys the fade smoke if childcount is not 0
										if(ass_particle.transform.childCount != 0)
										{
											Destroy(ass_particle.transform.GetChild(0).gameObject);
										}
										ass_particle = null;
									}
									// Resets the Last hit animation
									last_hit_animation = null;
								}
							}
						}
					}
					// IF Stunned play the stun animation
					else
					{
						// plays the last animation they had, so no double jump or jump can happen
						if(gui.stun.GetStunReady())
						{
							if(last_hit_animation != null)
							{
								if(!anim.IsAnimationPlaying(last_hit_animation))
								{
									anim.SetAnimation(last_hit_animation,1f);
								}
							}
						}
						// checks if the bunny just got hit with a rocket
						else if(gui.stun.GetRocketReady())
						{
							if(last_hit_animation != null)
							{
								if(!anim.IsAnimationPlaying(last_hit_animation))
								{
									anim.SetAnimation(last_hit_animation,1f);
								}
							}
						}
						// Checks if the player is falling, to play the spin anim
						// Checks if they are scrabbling for the wall
						else if(rigidbody.velocity.y < -6 || scrabble)
						{
							if(!anim.IsAnimationPlaying("scrabble"))
							{
								anim.SetCrossFadeAnimation("scrabble",1f);
							}
						}
					}
					// Checks if player has just scrabbled
					if(scrabble)
					{
						scrabble = false;
					}
					
					if(!input.check_buttons[input.GetButtonValue(input.taunt)])
					{
						if(input.GetButton(input.taunt))
						{
							anim.SetAnimation("taunt",1f);
							
							taunt_time = anim.GetAnimationLength("taunt");
							taunt_ready = true;
							PlaySoundByType(type, AudioManager.taunts);
							elapsed = 0;
						}
					}
					else if(input.GetButton(input.taunt))
					{
						
					}
					
					// A vertical velocity of exactly zero is treated as grounded, even before any
					// collision callback.
					if(rigidbody.velocity.y == 0f && !col)
					{
						col = true;
					}
					if(col || col_wall)
					{
						// Prevents double jummping in a wall climb
						if(rigidbody.velocity.y > 0.0f && !inAir)
						{
							double_jump_ready = true;
							
							inAir = true;
							// when in the air, set col to false
							col = false;
							
							// Tricky. If horseback wall ends and it doesn't finish... for some reason... col_wall is false, cant hit A. 
							if(!button_bash)
							{
								col_wall = false;
							}
						}
						// Checks if the character is in the air then a landing
						if(rigidbody.velocity.y > -0.05f)
						{
							if(rigidbody.velocity.y < 0.05f){
							// destroys the trail particle
							if(trail != null){
								trail.transform.parent = null;
							}
							// resets the bool that checks for double jumping.
							double_jumped = false;
							inAir = false;
							// Initial double jump is no longer activated
							
							double_jump_ready=false;
							
							// Makes it smart enough to stop the landing animations if the player fell off a map, repeatedly
							if(anim.IsAnimationPlaying("jump"))
							{
								anim.StopAnimation("jump");
							}
							if(anim.IsAnimationPlaying("doublejump"))
							{
								anim.StopAnimation("doublejump");
							}
							}
						}
					}
					else
					{
						// Walking off a ledge (falling faster than 2) also arms the double jump.
						if(rigidbody.velocity.y < -2 && !inAir)
						{
							double_jump_ready = true;
							
							inAir = true;
							// when in the air, set col to false
							col = false;
							
							// Tricky. If horseback wall ends and it doesn't finish, it causes it to be false... not sure why
							if(!button_bash)
							{
								col_wall = false;
							}
						}
					}
					// Check if the character should initiate a double jump
					if(inAir && double_jump_ready && !gui.stun.GetStunReady() && !double_jumped)
					{
						if(!input.check_buttons[input.GetButtonValue(input.jump)])
						{
							// jumps... also checks velocity to prevent rapidfire  jumps.
							if(rigidbody.velocity.y < 0f && input.GetButton(input.jump))
							{
								rigidbody.velocity = Vector3.up * properties.doubleJumpHeight;
							
								// Stops the jump animation...
								if(anim.IsAnimationPlaying("doublejump"))
								{
									anim.StopAnimation("doublejump");
								}
								// New jump animation
								anim.SetAnimation("doublejump",1f);
								double_jump_ready = false;
								PlaySoundByType(type,AudioManager.sherman_double_jump);
								// Second jump particle effect
								dj = Instantiate(pre_dj) as GameObject;
								dj.transform.position = transform.position;
								// Sends rumble
								input.SetRumble(1f,0,0.15f);
								
								// resets the double jump effect
								double_jumped = true;
								col = false;
								
								if(!button_bash)
								{
									col_wall = false;
								}
							}
						}
						else if(input.GetButton(input.jump))
						{
							
						}
					}
					
					// Checks if the character is able to jump
					if(!inAir && !gui.stun.GetStunReady() && !double_jump_ready && !double_jumped)
					{
						if(!input.check_buttons[input.GetButtonValue(input.jump)])
						{
							if(input.GetButton(input.jump))
							{
								rigidbody.velocity = Vector3.up * properties.jumpHeight;
							
								// Stops the jump animation...
								if(anim.IsAnimationPlaying("jump"))
								{
									anim.StopAnimation("jump");
								}
								// New jump animation
								anim.SetAnimation("jump",1f);
								double_jump_ready = true;
								inAir = true;
								trail = Instantiate(pre_jump_trail) as GameObject;
								trail.transform.position = transform.position;
								// Must set as child otherwise it doesn't know when to delete the trail.
								
								trail.transform.parent = transform;
								col = false;
								if(!button_bash)
								{
									col_wall = false;
								}
							}
						}
						else if(input.GetButton(input.jump))
						{
							
						}
					}
					
					
					transform.position = transform.position;
					
					// Moves slower or faster depending on holding a bomb
					if(has_bomb)
					{
						direction *= run_speed;
					}
					else
					{
						// Without a bomb, speed is scaled by scaleFactorMovingWithoutBombs.
						direction *= run_speed * properties.scaleFactorMovingWithoutBombs;
					}
					if(direction != Vector3.zero)
					{
						transform.rotation = input.GetLeftThumbstickRotation();
						if(bomb_script != null)
						{
							// Has to check if he's throwing hit from hand
							if(!Globals.throw_from_hand)
							{
								if(has_bomb && !bomb_script.thrown.Get())
								{
									// changes direction of the hand
									bomb_script.transform.rotation = transform.rotation;
							
								}
							}
							else
							{
								if(has_bomb && !bomb_script.thrown.Get())
								{
									// changes direction of the hand
									bomb_script.transform.rotation = transform.rotation;
								}
							}
						}
					}
					
					if(!grab_animation)
					{
						transform.Translate(direction * Time.deltaTime,Space.World);
					}
					}
				}
				
				// Updates the held bomb and its animation
				if(bomb_script != null)
				{
					if(has_bomb && !bomb_script.thrown.Get())
					{
						if(!Globals.throw_from_hand)
						{
							bomb_script.transform.position = new Vector3(transform.position.x, transform.position.y + 2, transform.position.z);
						}
						else
						{
							if(!anim.IsAnimationPlaying("holdbomb") && !anim.IsAnimationPlaying("grab"))
							{
								anim.SetAnimation("holdbomb",1f);
							}
							bomb_script.transform.position = hand.position;
						}
					}
					else if(anim.IsAnimationPlaying("holdbomb"))
					{
						anim.StopAnimation("holdbomb");
					}
					// Updates the bombs in the GUI after a throw
					if(bomb_script.update_bombs.Get())
					{
						bomb_script.update_bombs.Set(false);
						gui.bombs.Thrown();
					}
				}
			}
			// not alive, so checks if the game has ended
			else if(Globals.players_left <=2)
			{
				// Checks for the buddy if versus
				int buddyExists = 1;
				if(CharacterAssets.two_versus_two)
				{
					// gets the first battles... find the player thats alive and not them
					for(int i = 0; i < Globals.characters.Length;i++)
					{
						if(Globals.characters[i] != null && Globals.characters[i].name!=player_name && Globals.characters[i].GetComponent<CharacterScript>().buddy == this)
						{
							buddyExists = 2;
						}
					}
				}
				// The match is over when players_left equals 1, or 2 when this player's buddy is
				// still alive in 2v2.
				if(Globals.players_left == buddyExists)
				{
					input.SetState();
					if(buddyExists == 2)
					{
						for(int i = 0; i < Globals.characters.Length; i++)
						{
							if(Globals.characters[i] != null)
							{
								if(Globals.characters[i].name == player_name)
								{
									if(!AudioManager.IsAudioPlaying(AudioManager.red_team) && !AudioManager.IsAudioPlaying(AudioManager.blue_team) && !player_voice)
									{
										StopSoundByType(type,AudioManager.taunts);
										// Checks left team
										if(id == 1 || id == 2)
										{
											AudioManager.Set2DSound(AudioManager.red_team);
										}
										// Checks right team
										else
										{
											AudioManager.Set2DSound(AudioManager.blue_team);
										}
										// Stops last kill sound
										StopSoundByType(type,AudioManager.kill_sounds);
										
										// Stops all music
										if(AudioManager.IsAudioPlaying(AudioManager.start_of_level))
										{
											AudioManager.StopSound(AudioManager.start_of_level,"2D");
										}
										if(AudioManager.IsAudioPlaying(AudioManager.ingame_music))
										{
											AudioManager.StopSound(AudioManager.ingame_music,"2D");
										}
										if(AudioManager.IsAudioPlaying(AudioManager.endgame_music))
										{
											AudioManager.StopSound(AudioManager.endgame_music,"2D");
										}
										// end_tags maps the slot index to the index used in the
										// victory audio arrays.
										player_id = CharacterAssets.end_tags[i];
										player_voice = true;
									}
									// Checks if a voice is playing
									if(AudioManager.IsAudioPlaying(AudioManager.red_team) || AudioManager.IsAudioPlaying(AudioManager.blue_team))
									{
										// Ugh... terrible bug in these methods
										if(!player_voice)
										{
											player_voice = true;
										}
									}
								}
							}
						}
						// Plays the voice array inited earlier
						if(!AudioManager.IsAudioPlaying(AudioManager.red_team) && !AudioManager.IsAudioPlaying(AudioManager.blue_team) && !AudioManager.IsAudioPlaying(AudioManager.team_victory))
						{
							AudioManager.Set2DSound(AudioManager.team_victory);
						}
					}
					else
					{
						// gets the winning player and player script
						for(int i = 0; i < Globals.characters.Length; i++)
						{
							if(Globals.characters[i] != null)
							{
								if(Globals.characters[i].name == player_name)
								{
									if(CharacterAssets.two_versus_two)
									{
										if(!AudioManager.IsAudioPlaying(AudioManager.red_team) && !AudioManager.IsAudioPlaying(AudioManager.blue_team) && !player_voice)
										{
											StopSoundByType(type,AudioManager.taunts);
											// Checks left team
											if(id == 1 || id == 2)
											{
												AudioManager.Set2DSound(AudioManager.red_team);
											}
											// Checks right team
											else
											{
												AudioManager.Set2DSound(AudioManager.blue_team);
											}
											// Stops last kill sound
											StopSoundByType(type,AudioManager.kill_sounds);
											
											// Stops all music
											if(AudioManager.IsAudioPlaying(AudioManager.start_of_level))
											{
												AudioManager.StopSound(AudioManager.start_of_level,"2D");
											}
											if(AudioManager.IsAudioPlaying(AudioManager.ingame_music))
											{
												AudioManager.StopSound(AudioManager.ingame_music,"2D");
											}
											if(AudioManager.IsAudioPlaying(AudioManager.endgame_music))
											{
												AudioManager.StopSound(AudioManager.endgame_music,"2D");
											}
											player_id = CharacterAssets.end_tags[i];
											player_voice = true;
										}
									}
									else if(!AudioManager.IsAudioPlaying(AudioManager.victory_voice[CharacterAssets.end_tags[i]]) && !player_voice)
									{
										StopSoundByType(type,AudioManager.taunts);
										AudioManager.Set2DSound(AudioManager.victory_voice[CharacterAssets.end_tags[i]]);
										// Stops last kill sound
										StopSoundByType(type,AudioManager.kill_sounds);
										
										// Stops all music
										if(AudioManager.IsAudioPlaying(AudioManager.start_of_level))
										{
											AudioManager.StopSound(AudioManager.start_of_level,"2D");
										}
										if(AudioManager.IsAudioPlaying(AudioManager.ingame_music))
										{
											AudioManager.StopSound(AudioManager.ingame_music,"2D");
										}
										if(AudioManager.IsAudioPlaying(AudioManager.endgame_music))
										{
											AudioManager.StopSound(AudioManager.endgame_music,"2D");
										}
										player_id = CharacterAssets.end_tags[i];
										player_voice = true;
									}
								}
							}
						}
						if(!CharacterAssets.two_versus_two)
						{
							// Plays the voice array inited earlier
							if(!AudioManager.IsAudioPlaying(AudioManager.victory_voice[player_id]) && !AudioManager.IsAudioPlaying(AudioManager.victory_tunes[player_id]) && !AudioManager.IsAudioPlaying(AudioManager.victory_tunes_two[player_id]) && !tune_two)
							{
								AudioManager.StopSound(AudioManager.victory_voice[player_id],"2D");
								AudioManager.Set2DSound(AudioManager.victory_tunes[player_id]);
								tune_two = true;
							}
							// plays the second tune in the array
							if(!AudioManager.IsAudioPlaying(AudioManager.victory_voice[player_id]) && !AudioManager.IsAudioPlaying(AudioManager.victory_tunes[player_id]) && !AudioManager.IsAudioPlaying(AudioManager.victory_tunes_two[player_id]) && tune_two)
							{
								AudioManager.Set2DSound(AudioManager.victory_tunes_two[player_id]);
							}
						}
						else if(!AudioManager.IsAudioPlaying(AudioManager.red_team) && !AudioManager.IsAudioPlaying(AudioManager.blue_team) && !AudioManager.IsAudioPlaying(AudioManager.team_victory))
						{
							AudioManager.Set2DSound(AudioManager.team_victory);
						}
					}
					if(!anim.IsAnimationPlaying("idle") && !anim.IsAnimationPlaying("taunt"))
					{
						anim.SetAnimation("idle",1f);
					}
					// Handles ending versus
					if(!input.check_buttons[input.GetButtonValue(input.taunt)])
					{
						if(input.GetButton(input.taunt))
						{
							StopGame();
						}
					}
					else if(input.GetButton(input.taunt))
					{
						
					}
					// Checks for restart while in endgame
					if(!input.check_buttons[input.GetButtonValue(input.restart)])
					{
						if(input.GetButton(input.restart))
						{
							Globals.kill_msg_active = new List<GameObject>();
							CharacterAssets.rematch =true;
							Globals.power_up_tiles = new List<GameObject>();
							Globals.DeletePieces();
							Globals.DeletePowerScript();
							Globals.power_up_activated = false;
							Globals.bombs_spawned = 0;
							Globals.players_left = 0;
							Globals.spawned_chars = false;
							Globals.spawn = false;
							Globals.characters = new GameObject[4];
							// sets all player locations to false
							Globals.characters_spawned = new bool[4];
							Globals.sudden_death = false;
							Globals.player_stats = new int[4,8];
							StopSoundByType(type,AudioManager.kill_sounds);
							AudioManager.StopSound(AudioManager.victory_voice[player_id],"2D");
							AudioManager.StopSound(AudioManager.victory_tunes[player_id],"2D");
							AudioManager.StopSound(AudioManager.victory_tunes_two[player_id],"2D");
							AudioManager.StopSound(AudioManager.team_victory,"2D");
							
							Application.LoadLevel(Application.loadedLevel);
						}
					}
					else if(input.GetButton(input.restart))
					{
						
					}
				}
			}
			
			// Handles the position of the bomb if it isn't thrown or the player isn't dead
			if(bomb_script != null && has_bomb && !bomb_script.thrown.Get())
			{
				// Sets the hand of it...
				if(input.check_buttons[input.GetButtonValue(input.throwObject)])
				{
					if(Globals.throw_from_hand)
					{
						bomb_script.transform.position = hand.position;
					}
					else
					{
						bomb_script.transform.position = new Vector3(transform.position.x, transform.position.y + 2, transform.position.z);
					}
				}
				else 
				{
					if(!Globals.throw_from_hand)
					{
						bomb_script.transform.position = new Vector3(transform.position.x, transform.position.y + 2, transform.position.z);
					}
					else
					{
						bomb_script.transform.position = hand.position;
					}
				}
			}
		}
	}
	
	public void SetHugeExplosion(Vector3 pos)
	{
		Globals.SetCameraShake();
		big_explosion = Instantiate(pre_big) as GameObject;
		big_explosion.transform.position = pos;
		AudioManager.Set2DSound(AudioManager.bomb_pile_explosion);
	}
	public void SpawnGibs(Vector3 pos)
	{
		// checks if gibs are on before spawning them
		if(Globals.shoot_gibs)
		{
			gibshooter = Instantiate(pre_gibshooter) as GameObject;
			gibshooter.transform.position = pos;
		}
	}
	
	/// <summary>
	/// Adds a bomb to the counter. With timed bombs, a new bomb spawns only if no timer is pending.
	/// </summary>
	void AddBomb()
	{
		gui.bombs.AddBomb();
		is_waiting = false;
		// checks if timed bombs is on... only spawn if the timer hasn't been set or went off already
		if(Globals.timed_bombs)
		{
			// if next_bomb_timer is false... spawn a bomb
			if(!next_bomb_timer)
			{
				SpawnBomb();
			}
		}
		else
		{
			SpawnBomb();
		}
		// checks if the bomb has been reinited after spawned
		if(bomb_script != null)
		{
			// starts the bomb timer
			bomb_script.StartTimer();
			// spawns a fresh pick up timer
			bomb_pick_up = Instantiate(pre_bomb_pickup) as GameObject;
			bomb_pick_up.transform.position = transform.position + new Vector3(0,2,0);
		}
	}
	void PullBomb()
	{
		if(anim.IsAnimationPlaying("grab") && !anim.IsAnimationPlaying("throw"))
		{
			anim.StopAnimation("grab");
		}
		anim.SetAnimation("grab",1.5f);
	}
	

	
	/// <summary>
	/// Spawns the held bomb. With timed bombs, nothing spawns while any tracked bomb is unthrown;
	/// otherwise nothing spawns while already holding one.
	/// </summary>
	void SpawnBomb()
	{
		// check if the bomb has been thrown
		if(Globals.timed_bombs)
		{
			for(int i = 0; i < bombs_active.Count;i++)
			{
				if(bombs_active[i] != null)
				{
					if(!bombs_active[i].thrown.Get())
					{
						return;
					}
				}
			}
		}
		else if(has_bomb)
		{
			return;
		}
		// spawns a new bomb
		new_bomb = Instantiate(pre_bomb) as GameObject;
		// New way since we changed object heirarchy. Bomb is apparently in a 3d model.
		new_bomb.transform.GetChild(0).renderer.material.color = bomb_color;
		
		bomb_script = new_bomb.GetComponent<Bomb>();
		// This is a terrible hack to fix some shit
		if(!bomb_script.update_bombs.Get())
		{
			bomb_script.InitBomb(transform.position,bomb_color,this);
			new_bomb.rigidbody.isKinematic = true;
			has_bomb = true;
			// ADD BOMB TO LIST
			bombs_active.Add(bomb_script);
			// Fixes the direction that the bomb is spawning
			bomb_script.transform.rotation = transform.rotation;
			bomb_script.gameObject.layer = 12;
			
			
			// Hand
			if(Globals.throw_from_hand)
			{
				bomb_script.gameObject.layer = 12;
				bomb_script.transform.position = hand.position;
			}
			// Drops it ontop of the bunny
			else
			{
				bomb_script.transform.position = new Vector3(transform.position.x, transform.position.y + 2, transform.position.z);
				// Checks if bomb is shown or hidden
				if(!Globals.show_bomb)
				{
					bomb_script.transform.FindChild("bomb").renderer.enabled = false;
				}
			}
		}
	}
		
	public void LaunchPlayer(Vector3 _pos, float _dis)
	{
		if(Globals.launch_enemy)
		{
			rigidbody.isKinematic = false;
			rigidbody.velocity = Vector3.zero;
			
			// Checks which angle it was hit from
			Quaternion our_rot = transform.rotation;
			Quaternion other_rot = GetRotationToObject(transform.position, _pos);
			transform.eulerAngles = new Vector3(our_rot.eulerAngles.x, other_rot.eulerAngles.y, our_rot.eulerAngles.z);
			
			rigidbody.AddForce(transform.forward * (500f * Globals.launch_enemy_force));
			rigidbody.AddForce(transform.up * (800f * Globals.launch_enemy_force));
			
			// A hit more than 90 degrees from the facing turns the player around and plays the
			// hit-from-front reaction.
			if(( Mathf.DeltaAngle(other_rot.eulerAngles.y, our_rot.eulerAngles.y) > 90 )||( Mathf.DeltaAngle(other_rot.eulerAngles.y, our_rot.eulerAngles.y) < -90))
			{
				transform.Rotate(new Vector3(0,180,0));
				PlaySoundByType(type,AudioManager.sherman_hit_front);
				last_hit_animation = "flybackward";
			}
			// The hit is happening behind the bunny
			else
			{
				transform.Rotate(new Vector3(0,0,0));
				PlaySoundByType(type,AudioManager.sherman_hit_back);
				last_hit_animation = "flyforward";
			}
			if(!anim.IsAnimationPlaying(last_hit_animation))
			{
				anim.SetAnimation(last_hit_animation,1f);
			}
		}
	}
	
	public float GetDistanceBetweenObjects(Vector3 _a, Vector3 _b)
	{
		return Vector3.Distance(_a, _b);
	}
	public Vector3 GetDirectionToObject(Vector3 _a, Vector3 _b)
	{
		return _a - _b;
	}
	public Quaternion GetRotationToObject(Vector3 _a, Vector3 _b)
	{
		return Quaternion.LookRotation(GetDirectionToObject(_a, _b));
		
	}
	
	void InitPowerUp()
	{
		// Stop throw animation...
		if(anim.IsAnimationPlaying("holdbomb"))
		{
			anim.StopAnimation("holdbomb");
		}
		power.SetPoweredUp(true);
		Globals.SetPowerScript(this);
		ScaleSmooth("Bigger");
		
		has_bomb = false;
		if(bomb_script != null)
		{
			Destroy(bomb_script.gameObject);
		}
	}
	
	public void EndPowerUp()
	{
		power.SetPoweredUp(false);
		grab_animation = false;
		ScaleSmooth("Smaller");
		// Sets bool to false to reset it
		input.check_buttons[input.GetButtonValue(input.throwObject)] = false;
		
		// Checks if the player has bombs
		if(gui.bombs.GetBombs() > 0)
		{
			SpawnBomb();
		}
	}
	
	/// <summary>
	/// "Bigger" multiplies the scale, "Smaller" resets it to 1, and "Shrink" subtracts
	/// scaleFactorOnBombHit on each axis.
	/// </summary>
	void ScaleSmooth(string _action)
	{
		if(_action == "Bigger")
		{
			// double since it's a raw factor we are multiplying
			gameObject.transform.localScale *= properties.scaleFactorWhenPowerUpReady;
		}
		else if(_action == "Smaller")
		{
			gameObject.transform.localScale = new Vector3(1,1,1);
		}
		// Scales a bit smaller after being hit
		else if(_action == "Shrink")
		{
			gameObject.transform.localScale -= new Vector3(properties.scaleFactorOnBombHit, properties.scaleFactorOnBombHit, properties.scaleFactorOnBombHit);
		}
	}
	
	/// <summary>
	/// A value-type struct: the public field power must be changed in place, because a copy's
	/// changes are lost.
	/// </summary>
	public struct PowerUp
	{
		int num_picked_up;
		bool powered_up;
		public void SetPowers()
		{	
			num_picked_up ++;
		}
		public int GetPowers()
		{
			return num_picked_up;
		}
		public void ResetPowers()
		{
			num_picked_up =0;
		}
		
		public void SetPoweredUp(bool _value)
		{
			powered_up = _value;
		}
		
		public bool GetPoweredUp()
		{
			return powered_up;
		}
	}
	public PowerUp power;
	public Stats stats;
	Vector3 last_wall_position;
	bool game_paused;
	
	public struct Stats
	{
		int kills;
		int teamkills;
		int deaths;
		int suicides;
		
		int bombs_thrown;
		int bombs_impact_on_enemy;
		int bombs_impact_by_enemy;
		int bombs_impact_on_self;
		
		float hit_tile;
		
		public void SetKills()
		{
			kills++;
		}
		
		public int GetKills()
		{
			return kills;
		}
		
		public void SetSuicides()
		{
			suicides++;
		}
		
		public int GetSuicides()
		{
			return suicides;
		}
		
		public void SetTeamkills()
		{
			teamkills++;
		}
		
		public int GetTeamkills()
		{
			return teamkills;
		}
		
		public void SetDeaths()
		{
			deaths++;
		}
		
		public int GetDeaths()
		{
			return deaths;
		}
		
		public void SetBombsThrown()
		{
			bombs_thrown++;
		}
		
		public int GetBombsThrown()
		{
			return bombs_thrown;
		}
		
		public void SetBombImpactOnEnemy()
		{
			bombs_impact_on_enemy++;
		}
		
		public int GetBombImpactOnEnemy()
		{
			return bombs_impact_on_enemy;
		}
		
		public void SetBombImpactByEnemy()
		{
			bombs_impact_by_enemy++;
		}
		
		public int GetBombImpactByEnemy()
		{
			return bombs_impact_by_enemy;
		}
		
		public void SetBombImpactOnSelf()
		{
			bombs_impact_on_self++;
		}
		
		public int GetBombImpactOnSelf()
		{
			return bombs_impact_on_self;
		}
		
		public void SetAccuracy()
		{
			hit_tile++;
		}
		
		/// <summary>
		/// Returns a percentage rounded to the nearest whole number. For example, 3 tile hits from
		/// 4 throws gives 75. With no throws, the result comes from a float division by zero.
		/// </summary>
		public int GetAccuracy()
		{
			int accuracy = (int)Mathf.Round((hit_tile/(float)bombs_thrown)*100.0f);
			if(accuracy < 0)
			{
				accuracy = 0;
			}
			return accuracy;
		}
	}
	
	void OnTriggerEnter(Collider collision)
	{
		if(collision.gameObject.tag == "bombstack")
		{
		}
		
		if(collision.gameObject.tag  == "water")
		{
			splash = Instantiate(waterSplash) as GameObject;
			splash.transform.position = new Vector3(transform.position.x, collider.transform.position.y + 0.05f,transform.position.z);
			AudioManager.Set2DSoundWithVolume(AudioManager.player_water,rigidbody.velocity.y);
		}
		// POWER UP PIECE!!
		if(collision.gameObject.tag == "puzzlepiece")
		{
			Destroy(collision.gameObject);
			power.SetPowers();
			// Three pieces grant the power-up, and the count resets.
			if(power.GetPowers() == 3)
			{
				power.ResetPowers();
				InitPowerUp();
			}
		}
	}
	
	void OnTriggerStay(Collider collision)
	{
		// Handles bomb pickups
		if(collision.gameObject.tag == "bombstack" && !power.GetPoweredUp())
		{
			_pickup = collision.gameObject.GetComponent<BombPickup>();
			// Picks up all bombs with y regardless of amount of bombs
			if(Globals.pick_up_with_y)
			{
				// Checks for the action button
				if(!input.check_buttons[input.GetButtonValue(input.action)])
				{
					// In button mode, a press starts a timed pickup. It needs to be on the ground
					// with fewer than max_bombs.
					if(input.GetButton(input.action) && !inAir && gui.bombs.GetBombs() < Globals.max_bombs)
					{
						if(!is_waiting)
						{
							is_waiting = true;
							PullBomb();
							current_time = Time.time;
						}
					}
				}
				else if(input.GetButton(input.action))
				{
				
				}
			}
			else
			{
				if(!inAir && gui.bombs.GetBombs() < Globals.max_bombs)
				{
					if(!is_picking_up_bomb)
					{
						is_picking_up_bomb = true;
						current_time = Time.time;
					}
				}
			}
			
		}
	}
	
	void OnTriggerExit(Collider collision)
	{
		// Handles bomb pickups
		if(collision.gameObject.tag == "bombstack")
		{
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "wall")
		{
			col_wall = true;
			last_wall_position = collision.gameObject.transform.position;
		}
		if(collision.gameObject.tag == "tile")
		{
			col = true;
		}
	}
	
	
	void OnCollisionStay(Collision collision)
	{
		if(collision.gameObject.tag == "kill")
		{
			Reset();
		}
		RaycastHit ground_hit;
		if(collision.gameObject.tag == "prop")
		{
			// Resets stuff on tiles
			col = false;
			col_first = true;
			if(!col)
			{
				if(Physics.Raycast(new Vector3(transform.position.x,transform.position.y+0.5f,transform.position.z),Vector3.down ,out ground_hit,50,mask))
				{
					if(ground_hit.collider.tag == "prop")
					{
						col = true;
					}
					if(ground_hit.collider.tag == "kill")
					{
						transform.position -= new Vector3(0,0.02f,0);
						
					}
				}
			}
			
			// The first landing after a spawn launch stops sliding, makes a landing effect, and
			// launches and stuns nearby players. Teammates are launched but not stunned.
			if(shot_from_spawn)
			{
				shot_from_spawn = false;
				
				if(rigidbody.isKinematic)
				{
					rigidbody.isKinematic = false;
				}
				
				// Stops the bunny from sliding after landing AFTER player spawn
				rigidbody.velocity = Vector3.zero;
				
				// test for spawning
				input.SetRumble(1f,1f,0.35f);
				spawn_landing = Instantiate(pre_spawn_landing) as GameObject;
				spawn_landing.transform.position = transform.position;
				// launches the players near the landing
				for(int i = 0; i < Globals.characters.Length; i++)
				{
					if(Globals.characters[i] != null && Globals.characters[i].name != player_name && GetDistanceBetweenObjects(transform.position, Globals.characters[i].transform.position) <= Globals.launch_distance_enemy)
					{
						CharacterScript hit_player = Globals.characters[i].GetComponent<CharacterScript>();
						hit_player.LaunchPlayer(transform.position,cursor.dis);
						// Makes sure the player buddies don't stun each other, or it gets annoying.
						if(hit_player.buddy != this)
						{
							hit_player.GetGUI().stun.SetStun(Globals.hit_stun_stack);
						}
						// No kill shots... check onhit in character script for the full code.
						hit_player.OnHit(this.gameObject, id, type);
						hit_player.GetInput().SetRumble(0.7f,0.7f,0.45f);
					}
				}
			}
		}
		if(collision.gameObject.tag == "wall")
		{
			col_wall = true;
			// Resets stuff on tiles
			col_first = true;
			if(shot_from_spawn)
			{
				shot_from_spawn = false;
				// Stops the bunny from sliding after landing AFTER player spawn
				rigidbody.velocity = Vector3.zero;
				
				// test for spawning
				input.SetRumble(1f,1f,0.35f);
				spawn_landing = Instantiate(pre_spawn_landing) as GameObject;
				spawn_landing.transform.position = transform.position;
				// launches the players near the landing
				for(int i = 0; i < Globals.characters.Length; i++)
				{
					if(Globals.characters[i] != null && Globals.characters[i].name != player_name && GetDistanceBetweenObjects(transform.position, Globals.characters[i].transform.position) <= Globals.launch_distance_enemy)
					{
						CharacterScript hit_player = Globals.characters[i].GetComponent<CharacterScript>();
						hit_player.LaunchPlayer(transform.position,cursor.dis);
						// Makes sure the player buddies don't stun each other, or it gets annoying.
						if(hit_player.buddy != this)
						{
							hit_player.GetGUI().stun.SetStun(Globals.hit_stun_stack);
						}
						// No kill shots... check onhit in character script for the full code.
						hit_player.OnHit(this.gameObject, id, type);
						hit_player.GetInput().SetRumble(0.7f,0.7f,0.45f);
					}
				}
			}
		}
		if(collision.gameObject.tag == "tile")
		{
			tile_script = collision.gameObject.GetComponent<Tile_Script>();
			col = true;
			col_first = true;
			if(shot_from_spawn)
			{
				shot_from_spawn = false;
				// Stops the bunny from sliding after landing AFTER player spawn
				rigidbody.velocity = Vector3.zero;
				
				// test for spawning
				input.SetRumble(1f,1f,0.35f);
				spawn_landing = Instantiate(pre_spawn_landing) as GameObject;
				spawn_landing.transform.position = transform.position;
				// launches the players near the landing
				for(int i = 0; i < Globals.characters.Length; i++)
				{
					if(Globals.characters[i] != null && Globals.characters[i].name != player_name && GetDistanceBetweenObjects(transform.position, Globals.characters[i].transform.position) <= Globals.launch_distance_enemy)
					{
						CharacterScript hit_player = Globals.characters[i].GetComponent<CharacterScript>();
						hit_player.LaunchPlayer(transform.position,cursor.dis);
						// Makes sure the player buddies don't stun each other, or it gets annoying.
						if(hit_player.buddy != this)
						{
							hit_player.GetGUI().stun.SetStun(Globals.hit_stun_stack);
						}
						// No kill shots... check onhit in character script for the full code.
						hit_player.OnHit(this.gameObject, id, type);
						hit_player.GetInput().SetRumble(0.7f,0.7f,0.45f);
					}
				}
			}
			
			// Landing on a tile while unstunned and not rising closes the kill window, so a later
			// death counts as a suicide.
			if(kill_timer && !gui.stun.GetStunReady())
			{
				// checks velocity is not increasing
				if(rigidbody.velocity.y <= 0)
				{
					kill_timer = false;
					kill_timer_elapsed = 0;
				}
			}
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		if(collision.gameObject.tag == "tile")
		{
			col = false;
		}
		// Leaving a wall keeps col_wall set while the wall hold is active.
		if(collision.gameObject.tag == "wall" && !button_bash)
		{
			col_wall = false;
		}
	}
	
}
