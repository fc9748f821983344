/*
 * Draws one player's on-screen HUD and, when the match has narrowed to its last player or team,
 * one of three end-of-match scoreboards, while also ticking that player's slow/confusion timer.
 * Other scripts call InitGUI first, which sets the player's name, 1-based index, stun settings and
 * team textures and turns on game_enabled; until then OnGUI and Update do nothing. After that,
 * other code changes the public Stun, Bombs and Health struct fields in place and calls
 * PickedUpBomb or ShakePortrait to start short animations. Update advances those animation timers
 * and the stun each frame, and OnGUI reads them to size and offset what it draws. Stun writes its
 * active state into Globals.confused at its own slot.
 */
using UnityEngine;
using XInputDotNetPure;

#pragma warning disable 0219
/// <summary>
/// Unity can call OnGUI more than once per frame, once per GUI event, so everything OnGUI computes,
/// including the end-of-match checks, repeats on every call.
/// </summary>
public class CreateGUI : MonoBehaviour {
	
	[HideInInspector]
	public Vector2 pos = Vector2.zero;
	
	/// <summary>
	/// Compared against the literal names Character_1 through Character_4 in OnGUI to choose a HUD
	/// slot. Any other value matches no case and leaves the tag rect at the origin.
	/// </summary>
	string player_name;
	/// <summary>
	/// 1-based. It chooses the team colours in two-versus-two, decides which portraits are mirrored
	/// on the versus end screen, and minus one gives the stun's slot in Globals.confused.
	/// </summary>
	int player_index;

	public Texture playerTag;
	public Texture playerTagRed;
	public Texture playerTagBlue;
	/// <summary>
	/// Indexed by the bomb count minus one and also read at index 0 for sizes. That is why OnGUI
	/// draws bombs only for counts 1 to 4, matching these four entries.
	/// </summary>
	public Texture2D[] bombTextures = new Texture2D[4];
	public Texture2D[] bombTexturesRed = new Texture2D[4];
	public Texture2D[] bombTexturesBlue = new Texture2D[4];
	/// <summary>
	/// Indexed by health minus one, so OnGUI can use it for health values from 1 to 5. At health 0
	/// or below nothing is drawn.
	/// </summary>
	public Texture2D[] lifeTextures = new Texture2D[5];
	public Texture bomb;
	public Texture life;
	
	public Texture gameOverBackground;
	
	/// <summary>
	/// The current shake amplitude. Update shrinks it during a shake and sets it back to this same
	/// product once the shake ends.
	/// </summary>
	float max_range = Globals.portrait_shake_range * Globals.portrait_shake_max;
	/// <summary>
	/// Only x is used. Update sets it each shaking frame and OnGUI adds it to the tag rect alone,
	/// so the bombs and life icon do not shake.
	/// </summary>
	Rect diff_rect = new Rect(0f, 0f, 0f, 0f);
	/// <summary>
	/// Holds the sign of the last swing. Update flips it each frame so the tag moves back and
	/// forth.
	/// </summary>
	Vector3 shake_swing = Vector3.zero;
	
	float factor, width_factor, scale_factor;
	
	/// <summary>
	/// Set only in InitGUI. It gates both OnGUI and Update, so nothing draws or ticks before
	/// InitGUI runs.
	/// </summary>
	bool game_enabled;
	
	/// <summary>
	/// Started by PickedUpBomb. Update clears it once bomb_grow_elapsed passes Globals.pickup_time,
	/// and OnGUI uses it to enlarge the newest bomb icon.
	/// </summary>
	bool bomb_grow_timer;
	float bomb_grow_elapsed;
	
	/// <summary>
	/// Started by ShakePortrait and cleared by Update after Globals.portrait_shake_max seconds.
	/// </summary>
	bool portrait_timer;
	float portrait_elapsed;
	
	/// <summary>
	/// Makes the first shaking frame move twice as far. It is cleared when the shake ends.
	/// </summary>
	bool first_shake;
	
	/// <summary>
	/// The CharacterScript on the same object. Its player_name is used to skip this character when
	/// searching for a teammate, and its buddy links are compared against it.
	/// </summary>
	CharacterScript script;
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Must run before any drawing or ticking. The stun setters come before anything that reaches
	/// SetTimer, because SetTimer writes Globals.confused at the stored index.
	/// </summary>
	public void InitGUI(string _name, int _index) {
		player_name = _name;
		player_index = _index;
		
		stun.SetFactor(Globals.slow_factor);
		stun.SetMinimumDuration(Globals.min_slow_dur);
		
		// Globals.confused is zero-based, so player 1 writes slot 0 and player 4 writes slot 3.
		stun.SetIndex(player_index-1);
		
		script = GetComponent<CharacterScript>();
		
		game_enabled = true;
		
		// Players 1 and 2 get the red set and players 3 and 4 the blue set. The assignment points
		// bombTextures at the team array itself, so later reads of bombTextures use the team
		// images.
		if (CharacterAssets.two_versus_two) {
			if (player_index == 1 || player_index == 2) {
				playerTag = playerTagRed;
				bombTextures = bombTexturesRed;
			}
			else {
				playerTag = playerTagBlue;
				bombTextures = bombTexturesBlue;
			}
		}
	}
	
	/// <summary>
	/// Calling this again while the animation runs restarts it from full size.
	/// </summary>
	public void PickedUpBomb() {
		bomb_grow_timer = true;
		bomb_grow_elapsed = 0f;
	}
	
	/// <summary>
	/// Only the elapsed time is reset. max_range and first_shake are left as they are, so a call
	/// during a running shake continues from the amplitude that has already shrunk.
	/// </summary>
	public void ShakePortrait() {
		portrait_timer = true;
		portrait_elapsed = 0f;
	}
	
	public void SetSpawnTimer() {
	}
	
	/// <summary>
	/// A plain holder for one Color behind Set and Get. It is stored in the public color field.
	/// </summary>
	public struct HudColor {
		Color color;
		
		public void Set(Color _color) {
			color = _color;
		}
		
		public Color Get() {
			return color;
		}
	}
	
	/// <summary>
	/// A value type held in the stun field. Calls made directly on that field change it in place,
	/// but a copy taken into a local variable would not pass its changes back. It counts stacks
	/// from hits, keeps an active flag while the stun lasts, and lets the stacks decay afterwards.
	/// </summary>
	public struct Stun {
		/// <summary>
		/// Stack count. Hit and Delete keep it between 0 and 5, but SetStun stores any value.
		/// </summary>
		int stun;
		/// <summary>
		/// factor is extra seconds per stack, min_dur is the base duration, current_time is the
		/// Time.time the current period began, and elapsed is the time measured from it.
		/// </summary>
		float factor, min_dur, current_time, elapsed;
		/// <summary>
		/// ready is true from SetTimer until Update sees the duration pass. rocket_ready is only
		/// stored and returned here.
		/// </summary>
		bool ready, rocket_ready;
		int index;
		
		public void SetIndex(int _index) {
			index = _index;
		}
		
		public void SetFactor(float _factor) {
			factor = _factor;
		}
		
		public void SetMinimumDuration(float _dur) {
			min_dur = _dur;
		}
		
		/// <summary>
		/// Adds one stack up to a cap of 5, so a sixth hit leaves 5. Each hit then restarts the
		/// timer, so the stun runs its full length again from this moment.
		/// </summary>
		public void Hit() {
			if (stun < 5) {
				stun++;
			}
			else {
				stun = 5;
			}
			
			SetTimer();
		}
		
		/// <summary>
		/// Removes one stack and stops at 0, so calling it at 0 leaves 0.
		/// </summary>
		public void Delete() {
			if (stun > 0) {
				stun--;
			}
			else {
				stun = 0;
			}
		}
		
		/// <summary>
		/// Stores the count exactly as given, without clamping, and restarts the timer. A value
		/// above 5 would lengthen GetDuration beyond what Hit can produce.
		/// </summary>
		public void SetStun(int _stun) {
			stun = _stun;
			SetTimer();
		}
		
		/// <summary>
		/// Clears only the count. ready and the Globals.confused slot are untouched, so an active
		/// stun keeps going until Update finds min_dur elapsed, since GetDuration with 0 stacks is
		/// min_dur.
		/// </summary>
		public void ResetStun() {
			stun = 0;
		}
		
		/// <summary>
		/// Starts or restarts the active period and raises this player's confused flag. The index
		/// must already be set, which InitGUI does.
		/// </summary>
		public void SetTimer() {
			elapsed = 0f;
			current_time = Time.time;
			ready = true;
			Globals.confused[index] = true;
		}
		
		public bool GetStunReady() {
			return ready;
		}
		
		public void SetRocketReady(bool _ready) {
			rocket_ready = _ready;
		}
		
		public bool GetRocketReady() {
			return rocket_ready;
		}
		
		public int GetStunCount() {
			return stun;
		}
		
		/// <summary>
		/// Ends the stun once GetDuration seconds have passed since the last SetTimer. Because
		/// GetDuration reads the current stack count, a stack change during a stun changes when it
		/// ends. For example, with min_dur 1, factor 0.5 and 2 stacks, the stun ends after 2
		/// seconds.
		/// </summary>
		public void Update() {
			elapsed = Time.time - current_time;
			if (elapsed >= GetDuration()) {
				ready = false;
				Globals.confused[index] = false;
				elapsed = 0f;
				// Restarting the clock here means the first stack decay in DeleteStun is measured
				// from the moment the stun ended.
				current_time = Time.time;
			}
		}
		
		/// <summary>
		/// Called while the stun is inactive and stacks remain. It removes one stack each time
		/// Globals.time_per_slow_stack seconds have passed, then restarts the clock. Only one stack
		/// goes per call, and time beyond the threshold is dropped. For example, with 2 seconds per
		/// stack, 3 stacks reach 0 about 6 seconds after the stun ends.
		/// </summary>
		public void DeleteStun() {
			elapsed = Time.time - current_time;
			if (elapsed >= Globals.time_per_slow_stack) {
				Delete();
				
				elapsed = 0f;
				current_time = Time.time;
			}
		}
		
		/// <summary>
		/// Outside sudden death the length grows with the stacks, as min_dur plus stacks times
		/// factor. In sudden death it is the fixed Globals.slow_dur_sudden_death, whatever the
		/// stack count.
		/// </summary>
		public float GetDuration() {
			if (!Globals.sudden_death) {
				return min_dur + (stun * factor);
			}
			else {
				return Globals.slow_dur_sudden_death;
			}
		}
	}
	
	/// <summary>
	/// Bomb count with a matching texture chosen from five set by SetOnce. OnGUI reads only the
	/// count and draws from bombTextures, not from GetTexture.
	/// </summary>
	public struct Bombs {
		Texture full;
		Texture min1;
		Texture min2;
		Texture min3;
		Texture empty;
		Texture texture;
		
		/// <summary>
		/// Not clamped. AddBomb can go past 4 and Thrown below 0, and both map to the empty
		/// texture. OnGUI draws no bombs for counts outside 1 to 4.
		/// </summary>
		int bombs;
		
		/// <summary>
		/// Until this is called, every texture field is null, so SetTexture and GetTexture yield
		/// null.
		/// </summary>
		public void SetOnce(Texture _full, Texture _min1, Texture _min2, Texture _min3, Texture _empty) {
			full = _full;
			min1 = _min1;
			min2 = _min2;
			min3 = _min3;
			empty = _empty;
		}
		
		/// <summary>
		/// Maps 4 to full, 3 to min1, 2 to min2 and 1 to min3. Every other value, including 0,
		/// negatives and anything above 4, selects empty. For example, 2 bombs select min2.
		/// </summary>
		public void SetTexture(int _n) {
			switch (_n) {
			case 1:
				texture = min3;
				break;
			case 2:
				texture = min2;
				break;
			case 3:
				texture = min1;
				break;
			case 4:
				texture = full;
				break;
			default:
				texture = empty;
				break;
			}
		}
		
		public void Died() {
			bombs = 0;
			SetTexture(bombs);
		}
		
		public Texture GetTexture() {
			return texture;
		}
		
		public void SetBombs(int _bombs) {
			bombs = _bombs;
			SetTexture(bombs);
		}
		
		public void AddBomb() {
			bombs++;
			SetTexture(bombs);
		}
		
		public void Thrown() {
			bombs -= 1;
			SetTexture(bombs);
		}
		
		public int GetBombs() {
			return bombs;
		}
	}
	
	/// <summary>
	/// Same count-to-texture scheme as Bombs. OnGUI reads only GetHealth and draws from
	/// lifeTextures.
	/// </summary>
	public struct Health {
		Texture full;
		Texture min1;
		Texture min2;
		Texture min3;
		Texture empty;
		Texture texture;
		
		int health;
		
		/// <summary>
		/// Like Bombs.SetOnce, the textures stay null until this runs.
		/// </summary>
		public void SetOnce(Texture _full, Texture _min1, Texture _min2, Texture _min3, Texture _empty) {
			full = _full;
			min1 = _min1;
			min2 = _min2;
			min3 = _min3;
			empty = _empty;
		}
		
		/// <summary>
		/// Same mapping as Bombs.SetTexture: 4 to full down to 1 to min3, and everything else to
		/// empty.
		/// </summary>
		public void SetTexture(int _n) {
			switch (_n) {
			case 1:
				texture = min3;
				break;
			case 2:
				texture = min2;
				break;
			case 3:
				texture = min1;
				break;
			case 4:
				texture = full;
				break;
			default:
				texture = empty;
				break;
			}
		}
		
		public Texture GetTexture() {
			return texture;
		}
		
		public void SetHealth(int _health) {
			health = _health;
			SetTexture(health);
		}
		
		/// <summary>
		/// Removes one life with no lower bound, so repeated calls can go negative. That selects
		/// the empty texture and hides the life icon in OnGUI.
		/// </summary>
		public void Died() {
			health--;
			SetTexture(health);
		}
		
		public int GetHealth() {
			return health;
		}
	}
	
	/// <summary>
	/// These struct fields are public so other scripts holding this component can change them in
	/// place, for example by calling stun.Hit() or bombs.AddBomb().
	/// </summary>
	public HudColor color;
	public Stun stun;
	public Bombs bombs;
	public Health health;
	
	/// <summary>
	/// Draws the HUD unless Globals.no_hud is set, then checks whether this player's side is the
	/// last one left and draws an end screen if so. The end check runs even when the HUD is hidden.
	/// </summary>
	void OnGUI() {
		if (game_enabled) {
			
			// Local HUD scale, proportional to screen height: on a 1080-pixel screen it is
			// 0.756. The new scoreboards and the bomb grow offset use Globals.scale_factor
			// instead, so they scale separately; the old scoreboard's logo, buttons and slots use
			// this one, so it is set with the HUD off as well.
			scale_factor = (Screen.height * 0.0007f);
			
			if (!Globals.no_hud) {
				
				// Stays a zero rect if player_name matches none of the four cases, so the tag and
				// bombs would then be placed from the top-left corner.
				Rect tag_position = new Rect(0f, 0f, 0f, 0f);
				
				if (CharacterAssets.two_versus_two) {
					// Drawn by every component that reaches this point. Each one uses the same
					// rect, so the images land in one spot.
					GUI.DrawTexture(new Rect(Screen.width * 0.5f - CharacterAssets.vs_texture.width * 0.5f * Globals.scale_factor, Screen.height * 0.9f, CharacterAssets.vs_texture.width * Globals.scale_factor * 0.65f, CharacterAssets.vs_texture.height * Globals.scale_factor * 0.65f), CharacterAssets.vs_texture);
				}
				
				// The horizontal scale used to mirror the tag. It stays (1,1) except for
				// Character_3 and Character_4 in two-versus-two, where it becomes (-1,1).
				Vector2 v = new Vector2(1f, 1f);
				
				// Each slot sits a set number of tag widths from the screen centre, with 1 and 4
				// outermost and 2 and 3 inner, and all slots sit 30 scaled pixels plus a tag
				// height above the bottom. For example, on a 1920 by 1080 screen (local scale
				// 0.756) with a 200 by 100 tag, Character_1 in free-for-all has x = 960 − 607.8 −
				// 75.6 ≈ 276.6 and y = 1080 − 130 × 0.756 ≈ 981.7.
				switch(player_name) {
				case "Character_1":
					if (CharacterAssets.two_versus_two) {
						tag_position = new Rect((Screen.width * 0.5f) - playerTag.width * 3.35f * scale_factor - playerTag.width * 0.5f * scale_factor, 
							Screen.height - (playerTag.height + 30) * scale_factor, playerTag.width * scale_factor, playerTag.height * scale_factor);
					}
					else {
						tag_position = new Rect((Screen.width * 0.5f) - playerTag.width * 4.02f * scale_factor - playerTag.width * 0.5f * scale_factor, 
							Screen.height - (playerTag.height + 30) * scale_factor, playerTag.width * scale_factor, playerTag.height * scale_factor);
					}
					break;
				case "Character_2":
					if (CharacterAssets.two_versus_two) {
						// In two-versus-two the inner slots also move outward by 1.3 bomb widths,
						// scaled with Globals.scale_factor, so there is room for bombs drawn on
						// the tag's inner side.
						tag_position = new Rect((Screen.width * 0.5f) - playerTag.width * 2.01f * scale_factor - playerTag.width * 0.5f * scale_factor - bombTextures[0].width * 1.3f * Globals.scale_factor, 
							Screen.height - (playerTag.height + 30) * scale_factor, playerTag.width * scale_factor, playerTag.height * scale_factor);
					}
					else {
						tag_position = new Rect((Screen.width * 0.5f) - playerTag.width * 1.34f * scale_factor - playerTag.width * 0.5f * scale_factor, 
							Screen.height - (playerTag.height + 30) * scale_factor, playerTag.width * scale_factor, playerTag.height * scale_factor);
					}
					break;
				case "Character_3":
					if (CharacterAssets.two_versus_two) {
						tag_position = new Rect((Screen.width * 0.5f) + playerTag.width * 2.01f * scale_factor - playerTag.width * 0.5f * scale_factor + bombTextures[0].width * 1.3f * Globals.scale_factor, 
							Screen.height - (playerTag.height + 30) * scale_factor, playerTag.width * scale_factor, playerTag.height * scale_factor);
					
						// Mirrors later GUI drawing horizontally around the tag's centre x. The
						// matching call after the tag is drawn uses the same v and the same pivot,
						// which undoes the mirror, so only the tag image appears flipped.
						v = new Vector2(-1f, 1f);
						Vector2 p = new Vector2(tag_position.x + playerTag.width * 0.5f * scale_factor, tag_position.y);
						GUIUtility.ScaleAroundPivot(v, p);
					}
					else {
						tag_position = new Rect((Screen.width * 0.5f) + playerTag.width * 1.34f * scale_factor - playerTag.width * 0.5f * scale_factor, 
							Screen.height - (playerTag.height + 30) * scale_factor, playerTag.width * scale_factor, playerTag.height * scale_factor);
					}
					break;
				case "Character_4":
					if (CharacterAssets.two_versus_two) {
						tag_position = new Rect((Screen.width * 0.5f) + playerTag.width * 3.35f * scale_factor - playerTag.width * 0.5f * scale_factor, 
							Screen.height - (playerTag.height + 30) * scale_factor, playerTag.width * scale_factor, playerTag.height * scale_factor);
					
						v = new Vector2(-1f, 1f);
						Vector2 p = new Vector2(tag_position.x + playerTag.width * 0.5f * scale_factor, tag_position.y);
						GUIUtility.ScaleAroundPivot(v, p);
					}
					else {
						tag_position = new Rect((Screen.width * 0.5f) + playerTag.width * 4.02f * scale_factor - playerTag.width * 0.5f * scale_factor, 
							Screen.height - (playerTag.height + 30) * scale_factor, playerTag.width * scale_factor, playerTag.height * scale_factor);
					}
					break;
				}
				
				// Records the tag's unshaken x, before the shake offset is added.
				pos.x = tag_position.x;
				pos.y = Screen.height;
				
				// The shake offset is applied to a copy, so the bomb and life positions below are
				// built from the still tag_position.
				Rect r = tag_position;
				r.x += diff_rect.x;
				
				if (playerTag != null) {
					GUI.DrawTexture(r, playerTag);
				}
				
				// Uses the same pivot and v as the earlier flip for Character_3 and Character_4.
				// Scaling by -1 twice about one point cancels out. For every other slot v is
				// (1,1), so this call does nothing.
				Vector2 p2 = new Vector2(tag_position.x + playerTag.width * 0.5f * scale_factor, tag_position.y);
				GUIUtility.ScaleAroundPivot(v, p2);
				
				// Bombs are drawn only for counts 1 to 4, which keeps the bombTextures indices
				// count − 1 − x inside the four-entry array.
				if (bombs.GetBombs() > 0 && bombs.GetBombs() < 5) {
					// Icon x uses texture index count − 1 − x and sits 0.75 icon heights higher
					// per step. For example, with 3 bombs, index 2 sits at the base, index 1 is
					// raised 0.75 heights and index 0 is raised 1.5 heights.
					for (int x = 0; x < bombs.GetBombs(); x++) {
						if (bombTextures[bombs.GetBombs() - 1 - x] != null) {
							
							float size = 1f;
							float size2 = 1f;
							float diff = 0f;
							
							// Only the topmost, newest icon grows. Its size starts at 1 + 3 ×
							// pickup_time and shrinks linearly to 1 as bomb_grow_elapsed reaches
							// pickup_time. For example, with pickup_time 0.5 it goes 2.5, then
							// 1.75 at 0.25 s, then 1. size2 halves the sideways shift, and diff
							// pulls the icon left and upward, with the upward part shrinking as
							// the time left runs down.
							if (bomb_grow_timer && x == bombs.GetBombs() - 1) {
								size = 1f + ((Globals.pickup_time * 3f) - (bomb_grow_elapsed * 3f));
								size2 = 0.5f;
								diff = bombTextures[0].width * 0.5f * Globals.scale_factor;
							}
						
							// In two-versus-two, Character_2 and Character_4 stack their bombs
							// from the tag's right edge. All other slots, and every slot in
							// free-for-all, stack them to the left of the tag.
							if (CharacterAssets.two_versus_two) {
								if (player_name == "Character_2") {
									GUI.DrawTexture(new Rect(	tag_position.x + (playerTag.width * Globals.scale_factor) - 
																	(bombTextures[bombs.GetBombs() - 1 - x].width * 1.3f * scale_factor) * (size * size2) - diff, 
																tag_position.y + (playerTag.height * 0.7f * scale_factor) - 
																	(bombTextures[bombs.GetBombs() - 1 - x].height * 0.75f * x * scale_factor) - diff * (Globals.pickup_time - bomb_grow_elapsed), 
																	bombTextures[bombs.GetBombs() - 1 - x].width * scale_factor * size,
																	bombTextures[bombs.GetBombs() - 1 - x].height * scale_factor * size),
									bombTextures[bombs.GetBombs() - 1 - x]);
								}
								else if (player_name == "Character_4") {
									GUI.DrawTexture(new Rect(	tag_position.x + (playerTag.width * Globals.scale_factor) - 
																(bombTextures[bombs.GetBombs() - 1 - x].width * 1.3f * scale_factor) * (size * size2) - diff, 
																tag_position.y + (playerTag.height * 0.7f * scale_factor) - 
																	(bombTextures[bombs.GetBombs() - 1 - x].height * 0.75f * x * scale_factor) - diff * (Globals.pickup_time - bomb_grow_elapsed),
																bombTextures[bombs.GetBombs() - 1 - x].width * scale_factor * size, 
																bombTextures[bombs.GetBombs() - 1 - x].height * scale_factor * size),
									bombTextures[bombs.GetBombs() - 1 - x]);
								}
								else {
									GUI.DrawTexture(new Rect(	tag_position.x - 
																(bombTextures[bombs.GetBombs() - 1 - x].width * 1.3f * scale_factor) * (size * size2) - diff, 
																tag_position.y + (playerTag.height * 0.7f * scale_factor) - 
																	(bombTextures[bombs.GetBombs() - 1 - x].height * 0.75f * x * scale_factor) - diff * (Globals.pickup_time - bomb_grow_elapsed),
																bombTextures[bombs.GetBombs() - 1 - x].width * scale_factor * size, 
																bombTextures[bombs.GetBombs() - 1 - x].height * scale_factor * size),
									bombTextures[bombs.GetBombs() - 1 - x]);
								}
							}
							else {
								GUI.DrawTexture(new Rect(	tag_position.x - 
															(bombTextures[bombs.GetBombs() - 1 - x].width * 1.3f * scale_factor) * (size * size2) - diff, 
															tag_position.y + (playerTag.height * 0.7f * scale_factor) - 
																(bombTextures[bombs.GetBombs() - 1 - x].height * 0.75f * x * scale_factor) - diff * (Globals.pickup_time - bomb_grow_elapsed),
															bombTextures[bombs.GetBombs() - 1 - x].width * scale_factor * size, 
															bombTextures[bombs.GetBombs() - 1 - x].height * scale_factor * size),
								bombTextures[bombs.GetBombs() - 1 - x]);
							}
						}
					}
				}
			
				// The life icon needs health of at least 1. In two-versus-two only Character_1 and
				// Character_3 show it, overlapping the tag's right edge by half the icon width. In
				// free-for-all every player shows it fully inside the tag's bottom-right corner.
				if (health.GetHealth() - 1 >= 0) {
					if (CharacterAssets.two_versus_two) {
						if (player_name == "Character_1" || player_name == "Character_3") {
							if (lifeTextures[health.GetHealth() - 1] != null) {
								GUI.DrawTexture(new Rect(tag_position.x + (playerTag.width * scale_factor) - lifeTextures[health.GetHealth() - 1].width * scale_factor * 0.5f, 
									tag_position.y + (playerTag.height * scale_factor) - lifeTextures[health.GetHealth() - 1].height * scale_factor, 
									lifeTextures[health.GetHealth() - 1].width * scale_factor, lifeTextures[health.GetHealth() - 1].height * scale_factor),
								lifeTextures[health.GetHealth() - 1]);
							}
						}
					}
					else {
						if (lifeTextures[health.GetHealth() - 1] != null) {
							GUI.DrawTexture(new Rect(tag_position.x + (playerTag.width * scale_factor) - lifeTextures[health.GetHealth() - 1].width * scale_factor, 
								tag_position.y + (playerTag.height * scale_factor) - lifeTextures[health.GetHealth() - 1].height * scale_factor, 
								lifeTextures[health.GetHealth() - 1].width * scale_factor, lifeTextures[health.GetHealth() - 1].height * scale_factor),
							lifeTextures[health.GetHealth() - 1]);
						}
					}
				}
			}
			
			// Finds whether this side is the last one standing. max is 1 unless, in
			// two-versus-two, some other character names this one as its buddy, in which case the
			// end screen waits for 2 players left. For example, with two teammates left and buddy
			// links in place, max is 2 and both trigger the screen.
			if (Globals.players_left <= 2) {
				int max = 1;
				
				if (CharacterAssets.two_versus_two) {
					for (int x = 0; x < Globals.characters.Length; x++) {
						// Skips empty entries and this character itself, matched by name, before
						// reading the other character's buddy.
						if (Globals.characters[x] != null && Globals.characters[x].name != script.player_name) {
							if (Globals.characters[x].GetComponent<CharacterScript>().buddy == script) {
								max = 2;
							}
						}
					}
				}
				
				if (Globals.players_left == max) {
					// Making the body kinematic also works as a once-only latch. SetWinnerStats
					// runs on the first GUI call that sees the match end, and later calls find
					// isKinematic already set and skip it.
					if (!rigidbody.isKinematic) {
						rigidbody.isKinematic = true;
						
						Globals.SetWinnerStats(gameObject.name);
					}
					
					// In the two-player team case with the old layout, only Character_2 or
					// Character_4 draws the screen, so it is drawn once per team. The new versus
					// layout is drawn by both teammates in the same place.
					if (max == 2) {
						if (Globals.use_old_gui) {
							if (player_name == "Character_2" || player_name == "Character_4") {
								DrawOldGUI();
							}
						}
						else {
							DrawNewGUIVersus();
						}
					}
					else {
						if (Globals.use_old_gui) {
							DrawOldGUI();
						}
						else if (CharacterAssets.two_versus_two) {
							DrawNewGUIVersus();
						}
						else {
							DrawNewGUI();
						}
					}
					
					// Set on every GUI call while the end condition holds, not just the first.
					CharacterScript s = GetComponent<CharacterScript>();
					s.alive = false;
				}
			}
		}
	}
	

	/// <summary>
	/// Draws the team end screen: a background centred horizontally, then a portrait and six stat
	/// rows for each spawned player. The layout depends on whether the player's placement value is
	/// 0 or 1, and on which team the drawing player belongs to.
	/// </summary>
	void DrawNewGUIVersus() {
		
		GUIStyle style = new GUIStyle();
		int myFontSize = (int)(Mathf.Round(20f * Globals.scale_factor));
		style.fontSize = myFontSize;
		style.normal.textColor = Color.white;
		
		// How much wider the scaled background is than the screen. Shifting by minus half of it
		// centres the image. For example, a 2560-wide image at scale 0.75 on a 1600-wide screen
		// gives x_diff 320, so the image starts at −160 and is cropped evenly.
		float x_diff = (Globals.end_gui_2v2.width * Globals.scale_factor) - Screen.width;
		
		float x_pos_3 = 1198f * Globals.scale_factor;
        float offset = 117f * Globals.scale_factor;
        float y_pos_3 = 251f * Globals.scale_factor;
		
		// Positions are fixed offsets in the background image's own pixel units. They are
		// multiplied by Globals.scale_factor and moved by the same centring shift, so they stay on
		// the image at any size.
		float x_s = (-x_diff * 0.5f) + (551f * Globals.scale_factor);
		float y_s = 91f * Globals.scale_factor;

		float y_d = 0f;
		float diff = 0f;
		
		// Row spacing is the font size plus 25 scaled pixels. For example, at scale 0.75 the font
		// is 15 and rows are 33.75 apart.
		float y_2 = (myFontSize + (25f * Globals.scale_factor));
		
		float size = 200f * Globals.scale_factor;
		
		Rect pos3 = new Rect(((-x_diff * 0.5f) + x_pos_3), y_pos_3, Globals.end_pos_3.width * Globals.scale_factor, Globals.end_pos_3.height * Globals.scale_factor);
        
		GUI.DrawTexture(new Rect((-x_diff * 0.5f), 0f, 
				Globals.end_gui_2v2.width * Globals.scale_factor, Globals.end_gui_2v2.height * Globals.scale_factor), Globals.end_gui_2v2);
		
		// Loops to the length of Globals.player_stats_tags while also indexing characters_spawned
		// and the first dimension of player_stats with the same x, so those must be at least that
		// long.
		for (int x = 0; x < Globals.player_stats_tags.Length; x++) {
			if (Globals.characters_spawned[x]) {
				Vector2 p = new Vector2(0f, 0f);
				float s = 1f;
				
				// Placement 0 uses the full-size slot at x_s, and placement 1 uses the 0.75-scale
				// slot at pos3. Players 1 and 3 (x 0 and 2) take the left position, and players 2
				// and 4 take one star width to the right. Any other value leaves p at the origin
				// and s at 1, and y_d and diff keep values from an earlier pass because they are
				// declared outside the loop.
				switch (Globals.player_stats[x, 7]) {
				case 0:
					if (x == 0 || x == 2) {
						s = 1f;
						p = new Vector2(x_s, y_s + (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.25f);
					
						y_d = 340f * Globals.scale_factor;
						diff = -100f * Globals.scale_factor;
					}
					else {
						s = 1f;
						p = new Vector2(x_s + (CharacterAssets.stars.width* Globals.scale_factor) * s * 0.96f, y_s + (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.25f); 
					
						y_d = 340f * Globals.scale_factor;
						diff = -90f * Globals.scale_factor;
					}
					break;
				case 1:
					if (x == 0 || x == 2) {
						s = 0.75f;
						p = new Vector2(pos3.x, pos3.y);
						
						y_d = 340f * s * Globals.scale_factor;
						diff = -100f * s * Globals.scale_factor;
						
						size = size * s;
					}
					else {
						s = 0.75f;
						p = new Vector2(pos3.x + (CharacterAssets.stars.width* Globals.scale_factor) * s, pos3.y); 
					
						y_d = 340f * s * Globals.scale_factor;
						diff = -90f * s * Globals.scale_factor;
						
						size = size * s;
					}
					break;
				}
								
				// Stacks the stars and four character layers in one rect. A mirror is applied
				// before the stars and the first three layers when the drawing player is on the
				// other team from x, and the same call again before the last layer undoes it, so
				// the last layer is never mirrored.
				switch(x) {
				case 0:
					if (player_index == 3 || player_index == 4) {
						GUIUtility.ScaleAroundPivot (new Vector2(-1f, 1f), new Vector2(p.x, p.y));
					}
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width * Globals.scale_factor) * s, (CharacterAssets.stars.height * Globals.scale_factor) * s), CharacterAssets.stars);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_one_tex[0]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_one_tex[1]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_one_tex[2]);
					
					if (player_index == 3 || player_index == 4) {
						GUIUtility.ScaleAroundPivot (new Vector2(-1f, 1f), new Vector2(p.x, p.y));
					}
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_one_tex[3]);
					break;
				case 1:
					if (player_index == 3 || player_index == 4) {
						GUIUtility.ScaleAroundPivot (new Vector2(-1f, 1f), new Vector2(p.x, p.y));
					}
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.stars);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_two_tex[0]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_two_tex[1]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_two_tex[2]);
					
					if (player_index == 3 || player_index == 4) {
						GUIUtility.ScaleAroundPivot (new Vector2(-1f, 1f), new Vector2(p.x, p.y));
					}
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_two_tex[3]);
					break;
				case 2:
					if (player_index == 1 || player_index == 2) {
						GUIUtility.ScaleAroundPivot (new Vector2(-1f, 1f), new Vector2(p.x, p.y));
					}
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.stars);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_three_tex[0]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_three_tex[1]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_three_tex[2]);
					
					if (player_index == 1 || player_index == 2) {
						GUIUtility.ScaleAroundPivot (new Vector2(-1f, 1f), new Vector2(p.x, p.y));
					}
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_three_tex[3]);
					break;
				case 3:
					if (player_index == 1 || player_index == 2) {
						GUIUtility.ScaleAroundPivot (new Vector2(-1f, 1f), new Vector2(p.x, p.y));
					}
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.stars);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_four_tex[0]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_four_tex[1]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_four_tex[2]);
					
					if (player_index == 1 || player_index == 2) {
						GUIUtility.ScaleAroundPivot (new Vector2(-1f, 1f), new Vector2(p.x, p.y));
					}
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_four_tex[3]);
					break;
				}
				
                // A scale of (1,1) about any pivot leaves the GUI matrix unchanged.
                GUIUtility.ScaleAroundPivot (new Vector2(1f, 1f), new Vector2(p.x, p.y));

                // Moves the stat text of x 3 left by 30 unscaled pixels when the drawing player is
                // on the red team, and that of x 1 when the drawing player is on the blue team.
                if (x == 3) {
					if (player_index == 1 || player_index == 2) {
						diff -= 30f;
					}
				}

                if (x == 1) {
                    if (player_index == 3 || player_index == 4) {
                        diff -= 30f;
                    }
                }

                // Labels are left-aligned in 300-wide boxes and values right-aligned in 180-wide
                // boxes starting at the same x, so each value ends 180 scaled pixels to the right
                // of its label's start.
                style.fontStyle = FontStyle.Bold;
				style.alignment = TextAnchor.UpperLeft;
				GUI.Box(new Rect(p.x + diff, p.y + y_d, 300f * Globals.scale_factor,330f* Globals.scale_factor), "KILLS ", style);
				GUI.Box(new Rect(p.x + diff, p.y + y_d + y_2, 300f* Globals.scale_factor,330f* Globals.scale_factor), "TEAM KILLS ", style);
				GUI.Box(new Rect(p.x + diff, p.y + y_d + y_2 * 2f, 300f* Globals.scale_factor,330f* Globals.scale_factor), "DEATHS ", style);
				GUI.Box(new Rect(p.x + diff, p.y + y_d + y_2 * 3f, 300f* Globals.scale_factor,330f* Globals.scale_factor), "SUICIDES ", style);
				GUI.Box(new Rect(p.x + diff, p.y + y_d + y_2 * 4f, 300f* Globals.scale_factor,330f* Globals.scale_factor), "THROWN ", style);
				GUI.Box(new Rect(p.x + diff, p.y + y_d + y_2 * 5f, 300f* Globals.scale_factor,330f* Globals.scale_factor), "ACCURACY ", style);

				style.fontStyle = FontStyle.Normal;
				style.alignment = TextAnchor.UpperRight;
                // The stat columns read here are 0 for kills, 4 for team kills, 5 for deaths, 1
                // for suicides, 2 for thrown and 6 for accuracy, with a percent sign appended.
                GUI.Box(new Rect(p.x + diff, p.y + y_d, 180f* Globals.scale_factor,330f* Globals.scale_factor), Globals.player_stats[x, 0].ToString(), style);
                GUI.Box(new Rect(p.x + diff, p.y + y_d + y_2, 180f* Globals.scale_factor,330f* Globals.scale_factor), Globals.player_stats[x, 4].ToString(), style);
				GUI.Box(new Rect(p.x + diff, p.y + y_d + y_2 * 2f, 180f* Globals.scale_factor,330f* Globals.scale_factor), Globals.player_stats[x, 5].ToString(), style);

				GUI.Box(new Rect(p.x + diff, p.y + y_d + y_2 * 3f, 180f* Globals.scale_factor,330f* Globals.scale_factor), Globals.player_stats[x, 1].ToString(), style);
				GUI.Box(new Rect(p.x + diff, p.y + y_d + y_2 * 4f, 180f* Globals.scale_factor,330f* Globals.scale_factor), Globals.player_stats[x, 2].ToString(), style);
				GUI.Box(new Rect(p.x + diff, p.y + y_d + y_2 * 5f, 180f* Globals.scale_factor,330f* Globals.scale_factor), Globals.player_stats[x, 6] + "%", style);
			}
		}
	}
	
	/// <summary>
	/// Draws the free-for-all end screen. Placement 0 gets a large portrait with stats below it,
	/// and placements 1 to 3 get 0.75-scale portraits stacked down one column with stats beside
	/// them. Extra slot art appears only when three or four players joined.
	/// </summary>
	void DrawNewGUI() {
		GUIStyle style = new GUIStyle();
		int myFontSize = (int)(Mathf.Round(20f * Globals.scale_factor));
		style.fontSize = myFontSize;
		style.normal.textColor = Color.white;
		
		float x_diff = (Globals.end_gui_ffa.width * Globals.scale_factor) - Screen.width;
		
		float x_pos_3 = 1021f * Globals.scale_factor;
        float offset = 117f * Globals.scale_factor;
        float y_pos_3 = 136f * Globals.scale_factor;
		
		float x_s = (-x_diff * 0.5f) + (614f * Globals.scale_factor);
		float y_s = 91f * Globals.scale_factor;
		float y_d = 0f;
		float diff = 0f;
		
		float y_2 = myFontSize + (25f * Globals.scale_factor);
		
		Rect pos3 = new Rect(((-x_diff * 0.5f) + x_pos_3), y_pos_3, Globals.end_pos_3.width * Globals.scale_factor, Globals.end_pos_3.height * Globals.scale_factor);
        
		GUI.DrawTexture(new Rect((-x_diff * 0.5f), 0f, 
				Globals.end_gui_ffa.width * Globals.scale_factor, Globals.end_gui_ffa.height * Globals.scale_factor), Globals.end_gui_ffa);

		// The art for the third slot goes one step below pos3, and the art for the fourth slot two
		// steps below. Each step is one scaled end_pos_3 height plus offset. For example, at scale
		// 0.75 with a 100-high image the step is 75 + 87.75 = 162.75.
		if (CharacterAssets.num_players_joined >= 3) {
			GUI.DrawTexture(new Rect(pos3.x, pos3.y + Globals.end_pos_3.height * Globals.scale_factor + offset, 
					pos3.width, pos3.height), Globals.end_pos_3);
        }
        if (CharacterAssets.num_players_joined == 4) {
			GUI.DrawTexture(new Rect(pos3.x, pos3.y + (Globals.end_pos_3.height * 2 * Globals.scale_factor) + offset * 2f, 
					pos3.width, pos3.height), Globals.end_pos_4);
        }

        for (int x = 0; x < Globals.player_stats_tags.Length; x++) {
			if (Globals.characters_spawned[x]) {
				Vector2 p = new Vector2(0f, 0f);
				float s = 1f;

				// Placements 1, 2 and 3 use pos3 moved down zero, one or two of those steps, with
				// text 130 scaled pixels to the right and near the top. Placement 0 puts text 340
				// down and 100 to the left under the large portrait. Other values leave p at the
				// origin.
				switch (Globals.player_stats[x, 7]) {
				case 0:
					s = 1f;
					p = new Vector2(x_s, y_s + (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.25f);
					
					y_d = 340f * Globals.scale_factor;
					diff = -100f * Globals.scale_factor;
					
					break;
				case 1:
					s = 0.75f;
					p = new Vector2(pos3.x, pos3.y);
					
					y_d = 16f * Globals.scale_factor;
					diff = 130f * Globals.scale_factor;
					
					break;
				case 2:
					s = 0.75f;
					p = new Vector2(pos3.x, pos3.y + (Globals.end_pos_3.height * Globals.scale_factor) + offset);
					
					y_d = 16f * Globals.scale_factor;
					diff = 130f * Globals.scale_factor;
					
					break;
				case 3:
					s = 0.75f;
					p = new Vector2(pos3.x, pos3.y + (Globals.end_pos_3.height * 2 * Globals.scale_factor) + offset * 2f);
					
					y_d = 16f * Globals.scale_factor;
					diff = 130f * Globals.scale_factor;
					
					break;
				}

				switch(x) {
				case 0:
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width * Globals.scale_factor) * s, (CharacterAssets.stars.height * Globals.scale_factor) * s), CharacterAssets.stars);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_one_tex[0]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_one_tex[1]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_one_tex[2]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_one_tex[3]);
					break;
				case 1:
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.stars);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_two_tex[0]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_two_tex[1]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_two_tex[2]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_two_tex[3]);
					break;
				case 2:
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.stars);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_three_tex[0]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_three_tex[1]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_three_tex[2]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_three_tex[3]);
					break;
				case 3:
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.stars);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_four_tex[0]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_four_tex[1]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_four_tex[2]);
					GUI.DrawTexture(new Rect(p.x - (CharacterAssets.stars.width* Globals.scale_factor) * 0.5f * s, p.y - (((CharacterAssets.stars.height* Globals.scale_factor)* s) - (pos3.height * s)) * 0.3f, (CharacterAssets.stars.width* Globals.scale_factor) * s, (CharacterAssets.stars.height* Globals.scale_factor) * s), CharacterAssets.character_four_tex[3]);
					break;
				}

				// Four rows here, not six as in the versus screen. The columns are 0 for kills, 1
				// for suicides, 2 for thrown and 6 for accuracy, and the value boxes are 200 wide.
				style.fontStyle = FontStyle.Bold;
				style.alignment = TextAnchor.UpperLeft;
				GUI.Box(new Rect(p.x + diff, p.y + y_d, 300f * Globals.scale_factor,330f* Globals.scale_factor), "KILLS ", style);
				GUI.Box(new Rect(p.x + diff, p.y + y_d + y_2, 300f* Globals.scale_factor,330f* Globals.scale_factor), "SUICIDES ", style);
				GUI.Box(new Rect(p.x + diff, p.y + y_d + y_2 * 2f, 300f* Globals.scale_factor,330f* Globals.scale_factor), "THROWN ", style);
				GUI.Box(new Rect(p.x + diff, p.y + y_d + y_2 * 3f, 300f* Globals.scale_factor,330f* Globals.scale_factor), "ACCURACY ", style);

				style.fontStyle = FontStyle.Normal;
				style.alignment = TextAnchor.UpperRight;
				GUI.Box(new Rect(p.x + diff, p.y + y_d, 200f* Globals.scale_factor,330f* Globals.scale_factor), Globals.player_stats[x, 0].ToString(), style);

				GUI.Box(new Rect(p.x + diff, p.y + y_d + y_2, 200f* Globals.scale_factor,330f* Globals.scale_factor), Globals.player_stats[x, 1].ToString(), style);
				GUI.Box(new Rect(p.x + diff, p.y + y_d + y_2 * 2f, 200f* Globals.scale_factor,330f* Globals.scale_factor), Globals.player_stats[x, 2].ToString(), style);
				GUI.Box(new Rect(p.x + diff, p.y + y_d + y_2 * 3f, 200f* Globals.scale_factor,330f* Globals.scale_factor), Globals.player_stats[x, 6] + "%", style);
			}
		}
	}

	/// <summary>
	/// Draws the full-screen layout: background, logo, two buttons and a tag with stats for each
	/// spawned player. It mixes the local scale_factor, used for the logo and buttons, with
	/// Globals.scale_factor, used for tags and text.
	/// </summary>
	void DrawOldGUI() {
		GUIStyle style = new GUIStyle();
		
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), gameOverBackground);
		GUI.DrawTexture(new Rect(Screen.width * 0.5f - CharacterAssets.logo_texture.width * scale_factor * 0.5f, Screen.height * 0.03f, 
			CharacterAssets.logo_texture.width * scale_factor, CharacterAssets.logo_texture.height * scale_factor), CharacterAssets.logo_texture);
		
		// The back button starts at the logo's left edge and the confirm button ends at its right
		// edge, both at 90% of screen height.
		GUI.DrawTexture(new Rect(Screen.width * 0.5f - CharacterAssets.logo_texture.width * scale_factor * 0.5f, Screen.height * 0.9f, 
			CharacterAssets.back_texture.width * scale_factor, CharacterAssets.back_texture.height * scale_factor), CharacterAssets.back_texture);
		GUI.DrawTexture(new Rect((Screen.width * 0.5f) + CharacterAssets.logo_texture.width * scale_factor * 0.5f - CharacterAssets.confirm_texture.width * scale_factor, 
			Screen.height * 0.9f, CharacterAssets.confirm_texture.width * scale_factor, CharacterAssets.confirm_texture.height * scale_factor), CharacterAssets.confirm_texture);
		
		for (int x = 0; x < Globals.player_stats_tags.Length; x++) {
			if (Globals.characters_spawned[x]) {
				Rect r = new Rect(0f, 0f, 0f, 0f);
				
				// Slots 0 and 3 line up with the logo's left and right edges, and slots 1 and 2
				// sit either side of the centre by 0.053 logo widths. Every tag moves down 50
				// scaled pixels per placement value. For example, placement 2 at scale 0.75 sits
				// at 20% of screen height plus 75.
				switch(x) {
				case 0:
					r = new Rect(Screen.width * 0.5f - CharacterAssets.logo_texture.width * scale_factor * 0.5f, Screen.height * 0.2f + Globals.player_stats[x, 7] * (50f * Globals.scale_factor), 
									Globals.player_stats_tags[CharacterAssets.end_tags[x]].width * Globals.scale_factor, Globals.player_stats_tags[CharacterAssets.end_tags[x]].height * Globals.scale_factor);
					break;
				case 1:
					r = new Rect((Screen.width*0.5f) - CharacterAssets.logo_texture.width * scale_factor * 0.053f - Globals.player_stats_tags[CharacterAssets.end_tags[x]].width * Globals.scale_factor, Screen.height * 0.2f + Globals.player_stats[x, 7] * (50f * Globals.scale_factor), 
							 Globals.player_stats_tags[CharacterAssets.end_tags[x]].width * Globals.scale_factor, Globals.player_stats_tags[CharacterAssets.end_tags[x]].height * Globals.scale_factor);
					break;
				case 2:
					r = new Rect(Screen.width * 0.5f + (CharacterAssets.logo_texture.width * scale_factor) * 0.053f, Screen.height * 0.2f + Globals.player_stats[x, 7] * (50f * Globals.scale_factor), 
									Globals.player_stats_tags[CharacterAssets.end_tags[x]].width * Globals.scale_factor, Globals.player_stats_tags[CharacterAssets.end_tags[x]].height * Globals.scale_factor);
					break;
				case 3:
					r = new Rect((Screen.width*0.5f) + CharacterAssets.logo_texture.width * scale_factor * 0.5f - Globals.player_stats_tags[CharacterAssets.end_tags[x]].width * Globals.scale_factor, Screen.height * 0.2f + Globals.player_stats[x, 7] * (50f * Globals.scale_factor), 
									Globals.player_stats_tags[CharacterAssets.end_tags[x]].width * Globals.scale_factor, Globals.player_stats_tags[CharacterAssets.end_tags[x]].height * Globals.scale_factor);
					break;
				}
				
				GUI.DrawTexture(r, Globals.player_stats_tags[CharacterAssets.end_tags[x]]);
				
				// The placement image, chosen by placement value, is centred over the tag and
				// raised 5 scaled pixels per placement value.
				GUI.DrawTexture(new Rect(r.x + Globals.player_stats_tags[CharacterAssets.end_tags[x]].width * 0.5f * Globals.scale_factor - 
					Globals.player_end_pos[Globals.player_stats[x, 7]].width * 0.5f * Globals.scale_factor, r.y - Globals.player_stats[x, 7] * 5 * Globals.scale_factor, 
					Globals.player_end_pos[Globals.player_stats[x, 7]].width * Globals.scale_factor, Globals.player_end_pos[Globals.player_stats[x, 7]].height * Globals.scale_factor), 
					Globals.player_end_pos[Globals.player_stats[x, 7]]);
				
				int myFontSize = (int)(Mathf.Round(20f * Globals.scale_factor));
				style.fontSize = myFontSize;
				style.normal.textColor = Color.white;
				style.alignment = TextAnchor.UpperLeft;
				
				// The four stat lines start 38% down the tag and are offset 0, 38, 74 and 108
				// scaled pixels from there, plus the same per-placement drop as the tag.
				GUI.Box(new Rect(r.x + Globals.player_stats_tags[CharacterAssets.end_tags[x]].width * 0.04f * Globals.scale_factor, 
									 Screen.height * 0.2f + (Globals.player_stats_tags[CharacterAssets.end_tags[x]].height * 0.38f) * Globals.scale_factor + (0f) * Globals.scale_factor + Globals.player_stats[x, 7] * (50f * Globals.scale_factor),
									 300f * Globals.scale_factor,330f* Globals.scale_factor), "KILLS " + Globals.player_stats[x, 0], style);
				GUI.Box(new Rect(r.x + Globals.player_stats_tags[CharacterAssets.end_tags[x]].width * 0.04f * Globals.scale_factor, 
									 Screen.height * 0.2f + (Globals.player_stats_tags[CharacterAssets.end_tags[x]].height * 0.38f) * Globals.scale_factor + (38f) * Globals.scale_factor + Globals.player_stats[x, 7] * (50f * Globals.scale_factor),
									 300f * Globals.scale_factor,330f* Globals.scale_factor), "SUICIDES " + Globals.player_stats[x, 1], style);
				GUI.Box(new Rect(r.x + Globals.player_stats_tags[CharacterAssets.end_tags[x]].width * 0.04f * Globals.scale_factor, 
									 Screen.height * 0.2f + (Globals.player_stats_tags[CharacterAssets.end_tags[x]].height * 0.38f) * Globals.scale_factor + (74f) * Globals.scale_factor + Globals.player_stats[x, 7] * (50f * Globals.scale_factor),
									 300f * Globals.scale_factor,330f* Globals.scale_factor), "THROWN " + Globals.player_stats[x, 2], style);
				GUI.Box(new Rect(r.x + Globals.player_stats_tags[CharacterAssets.end_tags[x]].width * 0.04f * Globals.scale_factor, 
									 Screen.height * 0.2f + (Globals.player_stats_tags[CharacterAssets.end_tags[x]].height * 0.38f) * Globals.scale_factor + (108f) * Globals.scale_factor + Globals.player_stats[x, 7] * (50f * Globals.scale_factor),
									 300f * Globals.scale_factor,330f* Globals.scale_factor), "ACCURACY " + Globals.player_stats[x, 6] + "%", style);
			}
		}
	}
	
	/// <summary>
	/// Advances the tag shake, the bomb-grow animation and the stun each frame. It does nothing
	/// before InitGUI.
	/// </summary>
	void Update () {
		if (game_enabled) {
			if (portrait_timer) {
				portrait_elapsed += Time.deltaTime;
				diff_rect = new Rect(0f, 0f, 0f, 0f);
				
				// The sign flips every frame. Since shake_swing starts at zero, the first swing
				// goes negative.
				if (shake_swing.x < 0f) {
					shake_swing = new Vector3(max_range, 0f, 0f);
				}
				else {
					shake_swing = new Vector3(-max_range, 0f, 0f);
				}
				
				if (!first_shake) {
					diff_rect.x += shake_swing.x * 2f;
					first_shake = true;
				}
				else {
					diff_rect.x += shake_swing.x;
				}
				
				// This reduces to portrait_shake_range × deltaTime per frame, so the amplitude
				// falls linearly from range × max to zero over max seconds. For example, with
				// range 10 and max 0.5 it starts at 5 and loses 10 per second.
				max_range -= ((Globals.portrait_shake_range / (Globals.portrait_shake_max / Time.deltaTime)) * Globals.portrait_shake_max);			
							
				// Restores every shake value, including the starting amplitude, so the next
				// ShakePortrait begins fresh.
				if (portrait_elapsed > Globals.portrait_shake_max) {
					portrait_timer = false;
					first_shake = false;
					
					portrait_elapsed = 0f;
					
					diff_rect = new Rect(0f, 0f, 0f, 0f);
				
					max_range = Globals.portrait_shake_range * Globals.portrait_shake_max;
				}
			}
			
			if (bomb_grow_timer) {
				bomb_grow_elapsed += Time.deltaTime;
				
				if (bomb_grow_elapsed > Globals.pickup_time) {
					bomb_grow_timer = false;
					bomb_grow_elapsed = 0f;
				}
			}
			
			// Outside sudden death, an active stun is checked for expiry and an inactive one with
			// stacks left decays one stack at a time. In sudden death only expiry is checked, so
			// stacks stay until something else changes them.
			if (!Globals.sudden_death) {
				if (stun.GetStunReady()) {
					stun.Update();
				}
				else if (!stun.GetStunReady() && stun.GetStunCount() > 0) {
					stun.DeleteStun();
				}
			}
			else {
				if (stun.GetStunReady()) {
					stun.Update();
				}
			}
		}
	}
}
