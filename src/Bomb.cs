/*
 * Drives one thrown bomb. InitBomb attaches a trail, tints the bomb model and records the throwing
 * character. Update then grows the bomb from 0.2 to full scale and runs a flight timer and an
 * ignore-collision timer. OnTriggerEnter and OnCollisionStay decide when it ends: explosions push,
 * turn, stun and score every character within Globals.bomb_radius, then break the prop, tile or
 * wall that was struck. Outcome flags sit in the public Destroyed, Thrown and UpdateBombs structs,
 * which code outside this class can read and set; every explosion path requires destroyed to be
 * false, so setting it ends further blasts.
 */
using UnityEngine;

public class Bomb : MonoBehaviour 
{	
	[HideInInspector]
	public bool throw_ready;
	
	/// <summary>
	/// Prefab cloned by InitBomb into trail; SetRenderer and GetRenderer toggle and read the
	/// clone's renderer.
	/// </summary>
	public GameObject pre_trail;	
	private GameObject trail; // Instantiated prefab
	
	// Projector stuff
	private GameObject pre_projector;
	/// <summary>
	/// Found on the first child of the "bomb" child during InitBomb, so ShowProjector must not be
	/// called before InitBomb.
	/// </summary>
	private Projector projector;
	
	/// <summary>
	/// Shared by two timers in Update: the flight timeout while collisions are active and the drop
	/// timer while they are ignored. Only one of them runs in a given frame, and each resets it to
	/// 0 when it fires.
	/// </summary>
	private float elapsed; // For exploding after a certain amount of time
	
	// For scaling the bomb up
	private bool scale_timer;
	private float scale_timer_elapsed;
	/// <summary>
	/// Growth lasts just over this many seconds; at 0.5 the 0.2 + t * 1.6 formula reaches exactly
	/// 1.0.
	/// </summary>
	private float scale_time_max = 0.5f;
	
	/// <summary>
	/// Starts as the thrower and is reassigned to each character an explosion reaches, so after a
	/// blast loop it holds the last one processed.
	/// </summary>
	private CharacterScript _script;
	/// <summary>
	/// The throwing character, fixed by InitBomb; used to tell self-hits from hits on others and to
	/// credit stats.
	/// </summary>
	private CharacterScript _self;
	
	// For checking if a bomb will ignore a player or not
	private bool ignore_bomb_col;
	
	public GameObject waterSplash; // prefab for splashing effect
	private GameObject splash;
	
	// Stop timer to scale up bomb
	// Useful if a player gets hit
	public void StopTimer()
	{
		// Snaps straight to full size so a bomb caught mid-growth is not left small.
		scale_timer = false;
		scale_timer_elapsed = 0;
		transform.localScale = new Vector3 (1, 1, 1);
	}
	
	// Starts the timer to scale up bomb
	public void StartTimer()
	{
		// The growth itself happens in Update, which sets the scale to 0.2 plus the elapsed time
		// on the next frame.
		scale_timer = true;
		scale_timer_elapsed = 0;
	}
	
	////////////////////////////////
	// Struct
	////////////////////////////////
	public struct Destroyed
	{
		/// <summary>
		/// Read back through GetParticlePosition; nothing in this class sets it.
		/// </summary>
		private Vector3 pos; // Position of where to play the particle
		/// <summary>
		/// The prop and tile branches of OnCollisionStay and the flight timeout in Update all
		/// require this to be false, so once set the bomb cannot explode again.
		/// </summary>
		private bool destroyed;
		
		// Determines what happens after a bomb drops into the water
		private bool below_water;
		 
		// Set if this specific bomb is destroyed
		public void Set(bool _destroyed)
		{
			destroyed = _destroyed;
		}
		
		/// <summary>
		/// Set true only by OnTriggerEnter on entering water, together with Set(true).
		/// </summary>
		public void SetWater(bool _water)
		{
			below_water = _water;
		}
		
		// Set / Get the particle pos where the bomb was destroyed
		public void SetParticlePosition(Vector3 _pos)
		{
			pos = _pos;
		}
		
		public Vector3 GetParticlePosition()
		{
			return pos;
		}
		
		public bool Get()
		{
			return destroyed;
		}
		
		public bool GetWater()
		{
			return below_water;
		}
	}   
	
	/// <summary>
	/// Set from outside this class; while it is false, Update runs no flight timer and
	/// OnCollisionStay ignores props, tiles, walls and characters.
	/// </summary>
	public struct Thrown
	{
		private bool thrown;
		
		public void Set(bool _thrown)
		{
			thrown = _thrown;
		}
		
		public bool Get()
		{
			return thrown;
		}
	}
	
	/// <summary>
	/// A plain flag holder that this class neither sets nor reads.
	/// </summary>
	public struct UpdateBombs
	{
		private bool update_ready;
		
		public void Set(bool _update)
		{
			update_ready = _update;
		}
		
		public bool Get()
		{
			return update_ready;
		}
	}
	
	public Destroyed destroyed;
	public Thrown thrown;
	public UpdateBombs update_bombs;
	
	public void ShowProjector(bool _show)
	{
		// Enables the projector found by InitBomb exactly when _show is true.
		if(!_show)
		{
			projector.enabled = false;
		}
		else
		{
			projector.enabled = true;
		}
	}

	private void Update() 
	{
		// Worked example: 0.25 s after StartTimer the scale is 0.2 + 0.25 * 1.6 = 0.6 on each
		// axis; the first frame past 0.5 s snaps it to exactly 1.
		if(scale_timer)
		{
			scale_timer_elapsed += Time.deltaTime;
			transform.localScale = new Vector3 (0.2f + scale_timer_elapsed * 1.6f, 0.2f + scale_timer_elapsed * 1.6f, 0.2f + scale_timer_elapsed * 1.6f);
			if(scale_timer_elapsed > scale_time_max)
			{
				scale_timer = false;
				scale_timer_elapsed = 0;
				transform.localScale = new Vector3 (1, 1, 1);
			}
		}
		
		// A thrown bomb always flies at full size, so any growth still in progress is cut short
		// here.
		if(thrown.Get() && transform.localScale != new Vector3 (1, 1, 1))
		{
			scale_timer = false;
			scale_timer_elapsed = 0;
			transform.localScale = new Vector3 (1, 1, 1);
		}	
		
		// Flight timeout: counts only while thrown, not yet destroyed and not ignoring collisions,
		// and marks the bomb destroyed after Globals.bomb_max_dur seconds with no hit.
		if(thrown.Get() && !destroyed.Get() && !ignore_bomb_col) 
		{
			elapsed += Time.deltaTime;
			
			// Destroy the bomb after a certain amount of seconds
			// ONLY if the bomb completely misses a prop!
			if(elapsed >= Globals.bomb_max_dur) 
			{
				ignore_bomb_col = false;
				transform.position += new Vector3 (0, 0.001f, 0);
				destroyed.Set(true);
				elapsed = 0;
			}
		}
		
		// Drop timer: while SetIgnore(true) is in effect, collisions are skipped for
		// Globals.bomb_drop_time seconds; then the flag clears and elapsed restarts, so the flight
		// timeout counts from zero.
		if(ignore_bomb_col)
		{
			elapsed += Time.deltaTime;
			
			if(elapsed >= Globals.bomb_drop_time) 
			{
				ignore_bomb_col = false;
				transform.position += new Vector3 (0, 0.001f, 0);
				elapsed = 0;
			}
		}
	}

	public void SetRenderer(bool _enabled)
	{
		// trail exists only after InitBomb, which also hides it by calling this with false.
		trail.renderer.enabled = _enabled; 
	}
	
	public bool GetRenderer()
	{
		return trail.renderer.enabled;
	}
	
	public void InitBomb(Vector3 pos, Color _color, CharacterScript _player)
	{
		// The trail's yaw is the bomb's plus 180, so it points backward from the bomb, and
		// parenting it makes it follow the bomb.
		trail = Instantiate(pre_trail) as GameObject;
		trail.transform.position = transform.position;
		trail.transform.eulerAngles = new Vector3(trail.transform.eulerAngles.x, transform.eulerAngles.y + 180, trail.transform.eulerAngles.z);
		
		// Set trail to be a child of the bomb
		trail.transform.parent = this.transform;

		// Enable or Disable it!
		SetRenderer(false);
		
		gameObject.name = "Bomb";
		// Tints the child named "bomb"; InitBomb relies on that child existing and on its first
		// child holding the Projector.
		transform.Find("bomb").renderer.material.color = _color;
		
		// Throw is ready to start
		throw_ready = true;
		
		// Projector stuff
		projector = transform.Find("bomb").GetChild(0).GetComponent<Projector>();
		// The projector starts hidden until ShowProjector(true) is called.
		ShowProjector(false);
		
		// The character GameObject to check on throwing stuff
		_script = _self = _player;
	}
	
	public void SetIgnore(bool _ignore)
	{
		// True pauses both collision handling and the flight timeout until Update's drop timer
		// clears it.
		ignore_bomb_col = _ignore;
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		// Water ends the bomb without an explosion: the splash goes at the bomb's x and z, 0.05
		// above the water object's y, and both destroyed flags are set.
		if(collider.gameObject.tag == "water")
		{
			splash = Instantiate(waterSplash) as GameObject;
			splash.transform.position = new Vector3(transform.position.x, collider.transform.position.y + 0.05f, transform.position.z);
			
			destroyed.SetWater(true);
			destroyed.Set(true);
		}
	}
	
	private void OnCollisionStay(Collision collision) 
	{
		// A "kill" collider destroys the bomb regardless of its thrown or ignore state.
		if (collision.gameObject.tag == "kill")
		{
			destroyed.Set(true);
		}
		
		// Prop hit: every non-null character within Globals.bomb_radius is pushed, turned and
		// scored, then the prop is handed to Generate.Hit_Prop and the bomb is marked destroyed.
		if(collision.gameObject.tag == "prop" && thrown.Get() && !destroyed.Get() && !ignore_bomb_col)
		{	
			bool hit_enemy = false;
		
			for(int i = 0; i < Globals.characters.Length; i++)
			{
				if(Globals.characters[i] != null)
				{
					float dist = Vector3.Distance(transform.position, Globals.characters[i].transform.position);
						
					if(dist < Globals.bomb_radius)
					{					
						// dir1 runs from the bomb to the character and its length equals dist, so
						// dir1 * (750 / dist) always has magnitude 750 before the multiplier; only
						// the direction depends on distance.
						Vector3 dir1 = -transform.position + Globals.characters[i].transform.position;
						Quaternion rot1 = Quaternion.LookRotation(dir1);	
						
						// Lowers the bomb 0.2 for each character inside the radius, so distances
						// for characters later in the array are measured from the lowered
						// position.
						transform.position -= new Vector3(0, 0.2f, 0);
						
						// Powered-up characters get no knockback but are still turned, rumbled and
						// scored below.
						if (!Globals.characters[i].GetComponent<CharacterScript>().power.GetPoweredUp())
						{
							if (Globals.characters[i].rigidbody.isKinematic)
								Globals.characters[i].GetComponent<CharacterScript>().LaunchPlayerFromWall();
							
							if(Globals.sudden_death)
							{
								Globals.characters[i].rigidbody.AddForce(dir1 * (750 / dist) * Globals.force_multiplier_sudden_death);
								Globals.characters[i].rigidbody.AddForce(Vector3.up * (1000) * Globals.force_multiplier_sudden_death);
							}
							else
							{
								Globals.characters[i].rigidbody.AddForce(dir1 * (750 / dist) * Globals.force_multiplier);
								Globals.characters[i].rigidbody.AddForce(Vector3.up * (1000) * Globals.force_multiplier);
							}
						}
						
						_script = Globals.characters[i].GetComponent<CharacterScript>();
						// Rumble weakens with distance: at dist 1 the first two arguments are 0.7
						// and 0.5.
						_script.GetInput().SetRumble(1 - 0.3f * dist, 1 - 0.5f * dist, 0.5f);						
						
						// start1 keeps the character's orientation from before the blast so its
						// pitch and roll can be restored afterwards.
						Vector3 start1 = Globals.characters[i].transform.eulerAngles;	
						start1 = new Vector3(start1.x, Globals.characters[i].transform.eulerAngles.y, Globals.characters[i].transform.eulerAngles.z);
						
						rot1 = Quaternion.LookRotation(dir1);
						// Turns the character to face directly away from the bomb.
						Globals.characters[i].transform.rotation = rot1;
						
						Vector3 beginning1 = Globals.characters[i].transform.eulerAngles;
						Vector3 end1 = new Vector3(beginning1.x, Globals.characters[i].transform.eulerAngles.y, Globals.characters[i].transform.eulerAngles.z);
						
						// If that turn exceeds 90 degrees either way, the character is spun 180 to
						// face the bomb and flies backward; otherwise it keeps facing away and
						// flies forward. Example: start yaw 0 and away yaw 150 give DeltaAngle
						// -150, so the final yaw is 330.
						if(Mathf.DeltaAngle(end1.y, start1.y) > 90 || Mathf.DeltaAngle(end1.y, start1.y) < -90)
						{
							Globals.characters[i].transform.Rotate(new Vector3(0, 180, 0));
							
							_script.PlaySoundByType(_script.type, AudioManager.sherman_hit_front);
							
							_script.last_hit_animation = "flybackward";
						}
						else
						{
							Globals.characters[i].transform.Rotate(new Vector3(0, 0, 0));
						
							_script.PlaySoundByType(_script.type, AudioManager.sherman_hit_back);
							
							_script.last_hit_animation = "flyforward";
						}
						
						Vector3 turned1 = Globals.characters[i].transform.eulerAngles;
						end1 = new Vector3(turned1.x, Globals.characters[i].transform.eulerAngles.y, Globals.characters[i].transform.eulerAngles.z);
						
						// In two-versus-two, the thrower's teammate gets OnHit, a rocket-ready
						// stun GUI and a self-impact stat but no stun and no enemy credit; anyone
						// else is stunned unless powered up and counts toward hit_enemy. The
						// thrower caught in its own blast only gets rocket-ready and a self-impact
						// stat.
						if(Globals.characters[i] != this._self.gameObject) 
						{
							if(CharacterAssets.two_versus_two) 
							{
								
								if(Globals.characters[i].GetComponent<CharacterScript>().buddy == _self.GetComponent<CharacterScript>())
								{
									_script.OnHit(_self.gameObject, _self.id, _self.type);
									_script.GetGUI().stun.SetRocketReady(true);
									
									_script.stats.SetBombImpactOnSelf();
									
									_script.InitAssParticle();
								}
								else
								{
									if (!_script.power.GetPoweredUp())
										_script.GetGUI().stun.Hit();
									
									_script.OnHit(_self.gameObject, _self.id, _self.type);
									
									_script.InitAssParticle();
									
									_self.stats.SetBombImpactOnEnemy();
									
									hit_enemy = true;
								}
							} 
							else 
							{
								if (!_script.power.GetPoweredUp())
									_script.GetGUI().stun.Hit();
								
								_script.OnHit(_self.gameObject, _self.id, _self.type);
								_script.InitAssParticle();
								
								_self.stats.SetBombImpactOnEnemy();
								
								hit_enemy = true;
							}	
						} 
						else 
						{
							_self.GetGUI().stun.SetRocketReady(true);
							
							_self.stats.SetBombImpactOnSelf();
							
							_self.InitAssParticle();
						}
						
						// Keeps the blast yaw but restores the pitch and roll the character had
						// before.
						Globals.characters[i].transform.eulerAngles = new Vector3(start1.x, end1.y, start1.z);
						
					}	
				}		
			}
			
			// Runs once per prop collision after all characters are handled; Generate is looked up
			// on the object named Grid_Creator each time.
			GameObject.Find("Grid_Creator").GetComponent<Generate>().Hit_Prop(collision.gameObject);
			destroyed.Set(true);
			
			if(hit_enemy)
			{
				// Accuracy is credited once per explosion, however many enemies were caught.
				_self.stats.SetAccuracy();
			}
		}
		
		// Tile, wall and character hits share one blast routine; unlike the prop branch, the bomb
		// is lowered 0.2 only once here.
		if(collision.gameObject.tag == "tile" || // hit a tile
			collision.gameObject.tag == "wall" || 
			collision.gameObject.tag == "character")
		{
			if(thrown.Get() && !destroyed.Get() && !ignore_bomb_col) 
			{
				transform.position -= new Vector3(0, 0.2f, 0);
				
				bool hit_enemy = false;
				bool huge = false;
				
				// Walls take their Tile_Script from the parent; characters leave it null, which
				// skips the pile check and the power-up spawn.
				Tile_Script temp_script = null;
				
				if(collision.gameObject.tag == "tile")
				{
					temp_script = collision.gameObject.GetComponent<Tile_Script>();
				}
				else if(collision.gameObject.tag == "wall")
				{
					temp_script = collision.gameObject.transform.parent.GetComponent<Tile_Script>();
				}
				
				// A bomb landing on a tile that holds a bomb pile empties that pile first:
				// DeleteAll sets its count to 0, then UpdateMesh destroys it and removes it from
				// Globals.bomb_tiles and bomb_scripts. The thrower then triggers a huge explosion,
				// and knockback uses force_multiplier_pile.
				if(temp_script != null && (Globals.bomb_tiles.Contains(temp_script.gameObject)))
				{
					Globals.bomb_scripts[Globals.bomb_tiles.IndexOf(temp_script.gameObject)].num_bombs.DeleteAll();
					Globals.bomb_scripts[Globals.bomb_tiles.IndexOf(temp_script.gameObject)].UpdateMesh();
					
					_self.SetHugeExplosion(collision.gameObject.transform.position);
					
					huge = true;
				}
				
				for(int i = 0; i < Globals.characters.Length; i++)
				{
					if(Globals.characters[i] != null)
					{
						float dist = Vector3.Distance(transform.position, Globals.characters[i].transform.position);
						
						if(dist < Globals.bomb_radius)
						{					
							Vector3 dir1 = -transform.position + Globals.characters[i].transform.position;
							Quaternion rot1 = Quaternion.LookRotation(dir1);	
							
							// Direct character hits use the base force, with no multiplier and no
							// power-up check, and only when Globals.push_player is set; otherwise
							// the return leaves OnCollisionStay at once, so the bomb is not
							// destroyed and later characters are not processed.
							if(collision.gameObject.tag == "character")
							{
								if(Globals.push_player)
								{
									Globals.characters[i].rigidbody.AddForce(dir1 * (750 / dist));
									Globals.characters[i].rigidbody.AddForce(Vector3.up * (1000));
								}
								else
								{
									return;
								}
							}
							else
							{
								if (!Globals.characters[i].GetComponent<CharacterScript>().power.GetPoweredUp())
								{
									if (Globals.characters[i].rigidbody.isKinematic)
										Globals.characters[i].GetComponent<CharacterScript>().LaunchPlayerFromWall();
									
									// Multiplier priority: pile explosion first, then sudden
									// death, then the normal multiplier.
									if(huge)
									{
										Globals.characters[i].rigidbody.AddForce(dir1 * (750 / dist) * Globals.force_multiplier_pile);
										Globals.characters[i].rigidbody.AddForce(Vector3.up * (1000) * Globals.force_multiplier_pile);
									}
									else if(Globals.sudden_death)
									{
										Globals.characters[i].rigidbody.AddForce(dir1 * (750 / dist) * Globals.force_multiplier_sudden_death);
										Globals.characters[i].rigidbody.AddForce(Vector3.up * (1000) * Globals.force_multiplier_sudden_death);
									}
									else
									{
										Globals.characters[i].rigidbody.AddForce(dir1 * (750 / dist) * Globals.force_multiplier);
										Globals.characters[i].rigidbody.AddForce(Vector3.up * (1000) * Globals.force_multiplier);
									}
								}
							}
							
							// _script ends up as the last character reached here; SpawnGibs
							// further down uses it, or the thrower if nobody was in range.
							_script = Globals.characters[i].GetComponent<CharacterScript>();
							_script.GetInput().SetRumble(1 - 0.3f * dist, 1 - 0.5f * dist, 0.5f);
							
							Vector3 start1 = Globals.characters[i].transform.eulerAngles;	
							start1 = new Vector3(start1.x, Globals.characters[i].transform.eulerAngles.y, Globals.characters[i].transform.eulerAngles.z);
							
							dir1 = -transform.position + Globals.characters[i].transform.position;
							rot1 = Quaternion.LookRotation(dir1);
							Globals.characters[i].transform.rotation = rot1;
							
							Vector3 beginning1 = Globals.characters[i].transform.eulerAngles;
							Vector3 end1 = new Vector3(beginning1.x, Globals.characters[i].transform.eulerAngles.y, Globals.characters[i].transform.eulerAngles.z);
							
							if(Mathf.DeltaAngle(end1.y, start1.y) > 90 || Mathf.DeltaAngle(end1.y, start1.y) < -90)
							{
								Globals.characters[i].transform.Rotate(new Vector3(0, 180, 0));
								
								_script.PlaySoundByType(_script.type, AudioManager.sherman_hit_front);
								
								_script.last_hit_animation = "flybackward";
							}
							else
							{
								Globals.characters[i].transform.Rotate(new Vector3(0, 0, 0));
								
								_script.PlaySoundByType(_script.type, AudioManager.sherman_hit_back);
								
								_script.last_hit_animation = "flyforward";
							}
							
							Vector3 turned1 = Globals.characters[i].transform.eulerAngles;
							end1 = new Vector3(turned1.x, Globals.characters[i].transform.eulerAngles.y, Globals.characters[i].transform.eulerAngles.z);
							
							// With Globals.stun_yourself off, scoring follows the prop rules; with
							// it on, every character in range is stunned, even powered-up ones and
							// the thrower, and teams are not distinguished.
							if(!Globals.stun_yourself)
							{
								if(Globals.characters[i] != this._self.gameObject) 
								{
									if(CharacterAssets.two_versus_two) 
									{
										
										if(Globals.characters[i].GetComponent<CharacterScript>().buddy == _self.GetComponent<CharacterScript>())
										{
											_script.OnHit(_self.gameObject, _self.id, _self.type);
											
											_script.GetGUI().stun.SetRocketReady(true);
											
											_script.stats.SetBombImpactOnSelf();
											
											_script.InitAssParticle();
										}
										else
										{
											if (!_script.power.GetPoweredUp())
												_script.GetGUI().stun.Hit();
											
											_script.OnHit(_self.gameObject, _self.id, _self.type);
											
											_script.InitAssParticle();
											
											_self.stats.SetBombImpactOnEnemy();
											
											hit_enemy = true;
										}
									} 
									else 
									{
										if (!_script.power.GetPoweredUp())
										{
											_script.GetGUI().stun.Hit();
										}
										
										_script.OnHit(_self.gameObject, _self.id, _self.type);
										_script.InitAssParticle();
										
										_self.stats.SetBombImpactOnEnemy();
										
										hit_enemy = true;
									}	
								} 
								else 
								{
									_self.GetGUI().stun.SetRocketReady(true);
									
									_self.stats.SetBombImpactOnSelf();
									
									_self.InitAssParticle();
								}
							}
							else
							{
								_script.GetGUI().stun.Hit();
								
								if(Globals.characters[i] != this._self.gameObject) 
								{
									_self.stats.SetBombImpactOnEnemy();
									_script.OnHit(_self.gameObject, _self.id, _self.type);
									hit_enemy = true;
								}
								else
								{
									_self.stats.SetBombImpactOnSelf();
								}
							}
							
							Globals.characters[i].transform.eulerAngles = new Vector3(start1.x, end1.y, start1.z);
							
						}	
					}		
				}
				
				// A character hit counts as an explosion only when Globals.explode_hit_player is
				// set; otherwise the bomb keeps flying, and no tile breaks, SetSuddenDeath is not
				// called and no accuracy is credited.
				if(collision.gameObject.tag == "character") 
				{
					if(Globals.explode_hit_player)	
						destroyed.Set(true);
				}
				else
				{
					// BOOM!
					destroyed.Set(true);
					// The piece is spawned before the hit, while the tile still stands where it was.
					for(int i = 0; i < Globals.power_up_tiles.Count; i++)
					{
						// temp_script is non-null only for tile and wall hits, and a piece spawns
						// only while power-ups are enabled and none is active.
						if(Globals.enable_power_up && Globals.power_up_tiles[i] != null && temp_script != null &&
							Globals.power_up_tiles[i] == temp_script.gameObject && !Globals.power_up_activated)
						{
							Globals.SpawnPiece(Globals.power_up_tiles[i]);
						}
					}

					if(collision.gameObject.tag == "tile")
					{
						temp_script = collision.gameObject.GetComponent<Tile_Script>();
						
						// Gibs are spawned through _script, which may be a character other than
						// the thrower.
						_script.SpawnGibs(collision.gameObject.transform.position);
						
						temp_script.Hit();
					}
					else
					{
						// A wall whose parent is a prop breaks that prop; any other parent is
						// treated as a tile, so it must carry a Tile_Script.
						if(collision.gameObject.transform.parent != null)
						{
							if(collision.gameObject.transform.parent.gameObject.tag == "prop")
							{
								Generate generator = GameObject.Find("Grid_Creator").GetComponent<Generate>();
								generator.Hit_Prop(collision.gameObject.transform.parent.gameObject);
							}
							else
							{
								temp_script = collision.gameObject.transform.parent.GetComponent<Tile_Script>();
								
								_script.SpawnGibs(collision.gameObject.transform.position);
								
								temp_script.Hit();
							}
						}
					}

						
					// Called after every tile or wall explosion, whatever was hit.
					Globals.SetSuddenDeath();
					
					if(hit_enemy)
					{
						_self.stats.SetAccuracy();
					}
				}
			}		
		}
	}
}
