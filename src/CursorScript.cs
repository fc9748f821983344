/*
 * Lets a knocked-out player pick where to come back with an on-screen cursor, then puts the player
 * back on the map. While the player is not alive, Update counts elapsed time and moves the cursor
 * from the left stick. On the throw button, or when time runs out, it calls RayCastAtPosition,
 * which picks a prop, tile or wall under the cursor, or else the nearest free top tile or a random
 * one. The chosen point goes to one of two Spawn overloads: one drops the player just above it,
 * the other starts a timed lerp that Update finishes. InitCursorSettings must run first, since it
 * fetches the sibling components and sets game_enabled, which Update and OnGUI both require.
 */
using UnityEngine;

public class CursorScript : MonoBehaviour {
    private int						player_index;
    private CharacterScript 		script;
    private CreateGUI				gui;
    private CharacterInput			input;
    private Color 					color;
    private bool					cursor_alive;
    private Vector2					cursor_pos;
    private bool					alive = true;
    private Rect 					rect;
    private Vector3 				spawn_pos;
    private float					elapsed;
    private bool					first_spawn = true;
    /// <summary>
    /// Starting speed for stick movement of the cursor; the first OnGUI pass of each cursor
    /// overwrites it from the map width.
    /// </summary>
    public 	  float					MoveSpeedMod = 0.4f;
    
    [HideInInspector]
	public  float 					dis;

    [HideInInspector]
	public  bool					ready_to_spawn;
    private float 					duration;
    private float 					startTime;
    private Vector3 				current_pos;
    private Vector3 				target_pos;

    private bool                    game_enabled;

	void Start () {
	}

    /// <summary>
    /// _id is 1-based; player_index is 0-based so it can index Globals.player_numbers and match
    /// cases 0 to 3 in OnGUI.
    /// </summary>
    public void InitCursorSettings(int _id) {
        script              = gameObject.GetComponent<CharacterScript>();
        gui                 = gameObject.GetComponent<CreateGUI>();
        input 	            = gameObject.GetComponent<CharacterInput>();
        player_index        = _id - 1;
        game_enabled        = true;
        first_spawn         = true;
        elapsed             = 0;
    }

    /// <summary>
    /// Casts from the bottom screen edge at horizontal pixel _x and, only if it hits water, moves
    /// the player to a point built from the hit: x scaled by 0.48, height from the map's z
    /// dimension plus 4, and z 8 less than the hit.
    /// </summary>
    public  void    InitPlayerPlacement(float _x) {
        Generate gen = GameObject.Find("Grid_Creator").GetComponent<Generate>();
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(_x, 0, 0));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity)) {
            if (hit.collider.tag == "water") {
                script.transform.position = new Vector3(hit.point.x * 0.48f, gen.Get_Map_Dimensions().z + 4f, hit.point.z - 8f);
            }
        }
    }

    /// <summary>
    /// Turns the cursor's screen point into a respawn target and calls Spawn. When automatic is
    /// true, success starts false, so the fallback search at the end runs unless a launch branch
    /// sets success to true.
    /// </summary>
    void    RayCastAtPosition(bool automatic) {
        bool success = true;
        if (automatic) {
            success = false;
        }
        // Get_Pos also applies the pending stick adjustment to the stored cursor position before
        // returning it.
        Vector2 pos = cursor.Get_Pos();
        // The cursor is kept in GUI coordinates with y growing downward, so y is flipped for
        // ScreenPointToRay; for example y 100 on a 1080 screen becomes 980.
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(pos.x, Screen.height - pos.y, 0));
        RaycastHit hit;
        GameObject temp_tile;
        Tile_Script current_tile = null;
        
        // Calculate layer mask of objects that we can hit
        int mask = (1 << 8 | 1 << 15);
        // After inverting, the ray can hit every layer except 8 and 15.
        mask = ~mask;
        
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, mask)) {
            if (hit.collider.gameObject.tag == "prop") {
                // A prop whose parent is named tree is only accepted through its canopy child
                // below; any other prop under a tree parent leaves success false.
                if (hit.collider.gameObject.transform.parent.name != "tree") {
                    Vector3 val = hit.collider.gameObject.transform.position;
                    // x snaps to the target first, so the look direction below has no x part. Only
                    // the yaw of that rotation is kept, with pitch and roll restored from before,
                    // so the player turns without tilting.
                    transform.position  = new Vector3(val.x, transform.position.y, transform.position.z);
                    if (Globals.launch_player) {
                        input.SetRumble(1.0f, 0.0f, .25f);
                        Quaternion rotation = transform.rotation;
                        transform.rotation 			    =  Quaternion.LookRotation(-transform.position + val);
                        transform.eulerAngles           =  new Vector3(rotation.eulerAngles.x, transform.eulerAngles.y, rotation.eulerAngles.z);
	                    // Launch path: the player's distance to the target sets the lerp duration
	                    // in Spawn.
	                    Spawn(Vector3.Distance(script.transform.position, val), val, true);
                        success = true;
                    }
                    else {
                        // Drop path: the player is placed 3.5 units above the target and falls.
                        Spawn(val, true);
                    }
                }
                else if (hit.collider.gameObject.name == "canopy") {
                    Vector3 val = hit.collider.gameObject.transform.position;
                    transform.position  = new Vector3(val.x, transform.position.y, transform.position.z);
                    if (Globals.launch_player) {
                        input.SetRumble(1.0f, 0.0f, .25f);
                        Quaternion rotation = transform.rotation;
                        transform.rotation = Quaternion.LookRotation(-transform.position + val);
                        transform.eulerAngles = new Vector3(rotation.eulerAngles.x, transform.eulerAngles.y, rotation.eulerAngles.z);
	                    Spawn(Vector3.Distance(script.transform.position, val), val, true);
                        success = true;
                    }
                    else {
                        Spawn(val, true);
                    }
                }
                else {
                    success = false;
                }
            }
            if (hit.collider.gameObject.tag == "tile") {
                temp_tile = hit.collider.gameObject;
                current_tile = temp_tile.GetComponent<Tile_Script>();
                // A tile is only used if its neighbours pass Check_Dynamic_Top and no prop sits on
                // it; otherwise success is false and the fallback runs.
                if (current_tile.neighbours.Check_Dynamic_Top() && 
                    current_tile.Prop_Above() == null) {
                    Vector3 val = temp_tile.transform.position;
                    transform.position  = new Vector3(val.x, transform.position.y, transform.position.z);
                    if (Globals.launch_player) {
                        input.SetRumble(1.0f, 0.0f, .25f);
                        Quaternion rotation = transform.rotation;
                        transform.rotation 			    =  Quaternion.LookRotation(-transform.position + val);
                        transform.eulerAngles           =  new Vector3(rotation.eulerAngles.x, transform.eulerAngles.y, rotation.eulerAngles.z);
	                    Spawn(Vector3.Distance(script.transform.position, val), val, true);
                        success = true;
                    }
                    else {
                        Spawn(val, true);
                    }
                }
                else {
                    success = false;
                }
				// Clears the stored state of the throw button, as Spawn does, whether or not this
				// tile was taken.
				input.check_buttons[input.GetButtonValue(input.throwObject)] = false;
            }
            else if (hit.collider.gameObject.tag == "wall" &&
                hit.collider.gameObject.transform.parent.gameObject.tag != "prop") {
                temp_tile = hit.collider.gameObject.transform.parent.gameObject;
                current_tile = temp_tile.GetComponent<Tile_Script>();
                if (current_tile.neighbours.Check_Dynamic_Top() && 
                    current_tile.Prop_Above() == null) {
                    Vector3 val = temp_tile.transform.position;
                    transform.position  = new Vector3(val.x, transform.position.y, transform.position.z);
                    if (Globals.launch_player) {
                        input.SetRumble(1.0f, 0.0f, .25f);
                        Quaternion rotation = transform.rotation;
                        transform.rotation 			    =  Quaternion.LookRotation(-transform.position + val);
                        transform.eulerAngles           =  new Vector3(rotation.eulerAngles.x, transform.eulerAngles.y, rotation.eulerAngles.z);
	                    Spawn(Vector3.Distance(script.transform.position, val), val, true);
                        success = true;
                    }
                    else {
                        Spawn(val, true);
                    }
                }
            }
        }
        // If the ray missed entirely, hit is left unset and hit.collider is null, so the spawn
        // falls back to a random top tile below.
        if (!success) {
            // When the first ray hit water, a prop, a tile or a child of a prop, the spawn goes to
            // the free top tile nearest the hit; any other hit, or no hit, gets a random top tile.
            if (hit.collider != null && (hit.collider.gameObject.tag == "water" ||
                hit.collider.gameObject.tag == "prop" ||
                hit.collider.gameObject.tag == "tile" ||
                hit.collider.gameObject.transform.parent.gameObject.tag == "prop")) {
                // Cast again without the layer mask, so layers 8 and 15 can now give the hit
                // point.
                if (Physics.Raycast(ray, out hit, float.PositiveInfinity)) {
                    Generate gen = GameObject.Find("Grid_Creator").GetComponent<Generate>();
                    Vector3 hit_spot = new Vector3(hit.point.x, 4.0f, hit.point.z);
                    GameObject temp_hit = null;
                    float hit_dist = 0.0f;
                    // Keeps the closest top tile with no prop above it. Example: distances 3 (prop
                    // above), 5 and 2 skip the first, take 5, then replace it with 2. If every top
                    // tile has a prop, temp_hit stays null.
                    for (int i = 0; i < gen.Get_Top_Tiles().Length; i ++) {
                        float check_dist = Vector3.Distance(hit_spot, gen.Get_Top_Tiles()[i].transform.position);
                        if (temp_hit == null) {
                            if (gen.Get_Top_Tiles()[i].GetComponent<Tile_Script>().Prop_Above() == null) {
                                temp_hit = gen.Get_Top_Tiles()[i];
                                hit_dist = check_dist;
                            }
                        }
                        else if (gen.Get_Top_Tiles()[i].GetComponent<Tile_Script>().Prop_Above() == null &&
                                hit_dist > check_dist) {
                            temp_hit = gen.Get_Top_Tiles()[i];
                            hit_dist = check_dist;
                        }
                    }
                    Vector3 val = temp_hit.transform.position;
                    transform.position  = new Vector3(val.x, transform.position.y, transform.position.z);
                    if (Globals.launch_player) {
                        input.SetRumble(1.0f, 0.0f, .25f);
                        Quaternion rotation 			= transform.rotation;    
                        transform.rotation              = Quaternion.LookRotation(-transform.position + val);
                        transform.eulerAngles           =  new Vector3(rotation.eulerAngles.x, transform.eulerAngles.y, rotation.eulerAngles.z);
	                    Spawn(Vector3.Distance(script.transform.position, val), val, true);
                        success = true;
                    }
                    else {
                        Spawn(val, true);
                    }
                }
            }
            else {
                Generate gen = GameObject.Find("Grid_Creator").GetComponent<Generate>();
                Vector3 val = gen.Get_Random_Top_Tile().transform.position;
                // This branch only drops the player; it always uses the drop overload.
                Spawn(val, true);
            }
        }
    }

    /// <summary>
    /// Forces one automatic respawn, but only while first_spawn is still set; later calls do
    /// nothing.
    /// </summary>
    public void ShootPlayer() {
        if (first_spawn) {
            RayCastAtPosition(true);
            first_spawn = false;
        }
    }

	// Update is called once per frame
	void Update () {	
        // Input state is refreshed every frame, even while paused or before the game is enabled.
        input.SetState();
        if (!PauseMenu.GetPaused() && game_enabled) {
            if (!alive) {
                elapsed += Time.deltaTime;
			    
                // With one player left there is no waiting: an automatic respawn is tried on every
                // frame the player is not alive.
                if (Globals.players_left == 1) {
                    if (first_spawn) {
                        first_spawn = false;
                    }
                    RayCastAtPosition(true);
                }
                else if (elapsed < Globals.respawn_time) {
                    Move_Cursor();
		            // Throw only counts after half a second of downtime and once first_spawn has
		            // been cleared, so the first respawn is always automatic.
		            if (input.GetButton(input.throwObject) && elapsed > 0.5f && !first_spawn) {
                        RayCastAtPosition(false);
		            }
                }
                else {
                    RayCastAtPosition(true);
                    if (first_spawn) {
                        first_spawn = false;
                    }
                }
            }
            if (ready_to_spawn) {
                // The lerp runs until the player is within about 0.71 units of the target (squared
                // distance 0.5). Vector3.Lerp clamps t at 1, so a late frame lands on the target
                // rather than past it.
                if ((target_pos -transform.position).sqrMagnitude > 0.5f) {
                    transform.position = Vector3.Lerp(current_pos, target_pos, (Time.time - startTime) /duration);
                }
                else {
                    ready_to_spawn = false;
                    script.alive = true;
                    // Physics comes back only at the end of the flight, so gravity does not bend
                    // the lerp.
                    gameObject.rigidbody.useGravity = true;
                    gameObject.rigidbody.isKinematic = false;
                }
            }
        }
    }

    /// <summary>
    /// Screen cursor held by value in the cursor field; its methods change that field in place.
    /// </summary>
    public struct Cursor {
        private bool    cursor_alive;
        private Vector2 cursor_pos;
        private Vector2 cursor_adjust;
        private Rect    rect;
        private Texture2D texture;
        private bool first;

        public void Initate(Texture2D _texture)
        {
            rect = new Rect((Screen.width / 2), (Screen.height / 2), 32, 32);
            texture = _texture;
            cursor_adjust = Vector2.zero;
            cursor_pos = new Vector2((Screen.width / 2), (Screen.height / 2));
        }
        /// <summary>
        /// X and Y call Get_Pos, so each read also moves the cursor by cursor_adjust.
        /// </summary>
        public float X() { Get_Pos(); return cursor_pos.x; }
        public void Set_X(float _x) { cursor_pos.x = _x; }
        public float Y() { Get_Pos(); return cursor_pos.y; }
        public void Set_Y(float _y) { cursor_pos.y = _y; }
        public Rect Get_Rect() { return rect; }
        public float Width() { return texture.width; }
        public float Height() { return texture.height; }
        public Texture2D Get_Texture() { return texture; }
        /// <summary>
        /// Each call adds the last Move value once. Example: at (400, 300) with adjust (2, -1),
        /// three reads give (406, 297).
        /// </summary>
        public Vector2  Get_Pos() {
            cursor_pos.x += cursor_adjust.x;
            cursor_pos.y += cursor_adjust.y;
            return cursor_pos; 
        }
        public void    Set_Pos(Vector2 _pos) { cursor_pos = _pos; }
        public void    Set_Pos(float _x, float _y) { 
            cursor_pos.x = _x; 
            cursor_pos.y = _y; 
        }
        /// <summary>
        /// Stores the movement applied on each later read; it does not move the cursor by itself.
        /// </summary>
        public void     Move(Vector2 _move) { 
            cursor_adjust.x = _move.x;
            cursor_adjust.y = _move.y;
        }
        public void     Move(float _x, float _y) { 
            cursor_adjust.x = _x;
            cursor_adjust.y = _y; 
        }
        public void    Set_Alive(bool _alive) { cursor_alive = _alive; }
        public bool    Alive() { return cursor_alive; }
        public void    Set_First(bool _first) { first = _first; }
        public bool    First() { return first; }
    };

    private Generate gen;
    public Cursor cursor;
    void OnGUI() {
        if (!PauseMenu.GetPaused() && game_enabled) {
            if (cursor.Alive()) {
                GUIStyle tempStyle = new  GUIStyle();
                if (cursor.First()) {
                    gen = GameObject.Find("Grid_Creator").GetComponent<Generate>();
                    // Cursor speed grows with map width: width 8 gives 0.4 and width 16 gives 0.6.
                    MoveSpeedMod = 0.2f + (0.2f * (gen.Get_Map_Dimensions().x / 8));
                    if (Globals.spawn_at_portrait) {
                    }
                    else {
                        rect = new Rect(0, 0, 0, 0);
                        // Slots sit 3.5 and 1.5 cursor widths left of centre and 0.5 and 2.5 right
                        // of it. With one cursor width each, the four cursors sit side by side,
                        // one width apart, around the screen centre.
                        switch (player_index) {
                            case 0:
                                rect = new Rect((Screen.width * 0.5f) - Globals.cursor_tex.width * Globals.scale_factor * (3.5f), (Screen.height * .5f), Globals.cursor_tex.width * Globals.scale_factor, Globals.cursor_tex.height * Globals.scale_factor);
                                break;
                            case 1:
                                rect = new Rect((Screen.width * 0.5f) - Globals.cursor_tex.width * Globals.scale_factor * (1.5f), (Screen.height * .5f), Globals.cursor_tex.width * Globals.scale_factor, Globals.cursor_tex.height * Globals.scale_factor);
                                break;
                            case 2:
                                rect = new Rect((Screen.width * 0.5f) + Globals.cursor_tex.width * Globals.scale_factor * (0.5f), (Screen.height * .5f), Globals.cursor_tex.width * Globals.scale_factor, Globals.cursor_tex.height * Globals.scale_factor);
                                break;
                            case 3:
                                rect = new Rect((Screen.width * 0.5f) + Globals.cursor_tex.width * Globals.scale_factor * (2.5f), (Screen.height * .5f), Globals.cursor_tex.width * Globals.scale_factor, Globals.cursor_tex.height * Globals.scale_factor);
                                break;
                        }
                        // The cursor point is the horizontal centre and bottom edge of its slot
                        // rect.
                        cursor.Set_Pos(rect.x + Globals.cursor_tex.width * Globals.scale_factor * 0.5f, rect.y + Globals.cursor_tex.height * Globals.scale_factor);
                    }
                    cursor.Set_First(false);
                    if (Globals.launch_player) {
                        // In launch mode the player is also placed from the CreateGUI component's
                        // pos.x.
                        InitPlayerPlacement(gui.pos.x);
                    }
                }
                else {
                    // Keeps the cursor a quarter texture width from the left and right edges, a
                    // quarter height from the bottom and a full height from the top. Each X or Y
                    // read here also applies the stick adjustment again.
                    if (cursor.X() >= Screen.width - (cursor.Width() * (0.25f * Globals.scale_factor))) {
                        cursor.Set_X(Screen.width - (cursor.Width() * (0.25f * Globals.scale_factor)));
                    }
                    if (cursor.X() <= 0 + (cursor.Width() * (0.25f * Globals.scale_factor))) {
                        cursor.Set_X(0 + (cursor.Width() * (0.25f * Globals.scale_factor)));
                    }
                    if (cursor.Y() >= (Screen.height - (cursor.Height() * (0.25f * Globals.scale_factor)))) {
                        cursor.Set_Y((Screen.height -(cursor.Height() * (0.25f * Globals.scale_factor))));
                    }
                    if (cursor.Y() <= (0 + (cursor.Height() * (1 * Globals.scale_factor)))) {
                        cursor.Set_Y((0 + (cursor.Height() * (1 * Globals.scale_factor))));
                    }
                    GUI.color = gui.color.Get();
                    // The ring is centred on the cursor texture horizontally and drawn a quarter
                    // of the cursor height lower.
                    GUI.DrawTexture(new Rect(cursor.X() - (Globals.cursor_tex.width * Globals.scale_factor *0.5f) - (((Globals.cursor_ring.width * Globals.scale_factor) - (Globals.cursor_tex.width * Globals.scale_factor)) * 0.5f), cursor.Y() - (Globals.cursor_tex.height * Globals.scale_factor) + (Globals.cursor_tex.height * Globals.scale_factor) * 0.75f, (Globals.cursor_ring.width* Globals.scale_factor), (Globals.cursor_ring.height* Globals.scale_factor)), Globals.cursor_ring);   
                    GUI.DrawTexture(new Rect(cursor.X() - (Globals.cursor_tex.width* Globals.scale_factor *0.5f), cursor.Y() - (Globals.cursor_tex.height* Globals.scale_factor), (Globals.cursor_tex.width* Globals.scale_factor),(Globals.cursor_tex.height* Globals.scale_factor)), Globals.cursor_tex);
                    GUI.color = Color.white;
	                GUI.DrawTexture(new Rect(cursor.X() - (Globals.cursor_tex.width* Globals.scale_factor *0.5f), cursor.Y() - (Globals.player_numbers[player_index].height* Globals.scale_factor), (Globals.player_numbers[player_index].width* Globals.scale_factor), (Globals.player_numbers[player_index].height* Globals.scale_factor)), Globals.player_numbers[player_index]);
                    if (!Globals.count_down) {
                        // Within each whole second, alpha falls from 1 to 0. For example, elapsed
                        // 2.3 gives alpha 0.7 and draws time_indicator[2]. An exact whole number
                        // matches no branch and keeps the previous GUI.color.
                        if (elapsed < 1) {
                            GUI.color = new Color(1, 1, 1, 1.0f- elapsed);
                        }
                        else if (elapsed > 1 && elapsed < 2) {
                            GUI.color = new Color(1, 1, 1, 2.0f - elapsed);
                        }
                        else if (elapsed > 2 && elapsed < 3) {
                            GUI.color = new Color(1, 1, 1, 3.0f - elapsed);
                        }
                        else if (elapsed > 3 && elapsed < 4) {
                            GUI.color = new Color(1, 1, 1, 4.0f - elapsed);
                        }
                        else if (elapsed > 4 && elapsed < 5) {
                            GUI.color = new Color(1, 1, 1, 5.0f - elapsed);
                        }
                        if (elapsed < 5f) {
                            // Needs time_indicator to hold at least five entries, since elapsed
                            // just under 5 selects index 4.
                            GUI.DrawTexture(new Rect(cursor.X() - (Globals.cursor_tex.width* Globals.scale_factor * 0.5f), cursor.Y()- (Globals.cursor_tex.height* Globals.scale_factor), (Globals.cursor_tex.width* Globals.scale_factor), (Globals.cursor_tex.height* Globals.scale_factor)), Globals.time_indicator[(int)Mathf.Floor(elapsed)]);
                        }
                        GUI.color = Color.white;

                        // Every indicator with an index above elapsed is drawn at full opacity. At
                        // elapsed 2.3 that is index 3 and up.
                        for (int i = 0; i < Globals.time_indicator.Length; i ++) {
                            if (elapsed < i) {
                                GUI.DrawTexture(new Rect(cursor.X() - (Globals.cursor_tex.width* Globals.scale_factor *0.5f), cursor.Y()- (Globals.cursor_tex.height* Globals.scale_factor), (Globals.cursor_tex.width* Globals.scale_factor), (Globals.cursor_tex.height* Globals.scale_factor)), Globals.time_indicator[i]);
                            }
                        }
                        GUI.DrawTexture(new Rect(cursor.X() - (Globals.cursor_tex.width* Globals.scale_factor * 0.5f), cursor.Y()- (Globals.cursor_tex.height* Globals.scale_factor), (Globals.cursor_tex.width* Globals.scale_factor), (Globals.cursor_tex.height* Globals.scale_factor)), Globals.button_x);
                    }
                    // Writes back the position after this last pair of reads, which also applies
                    // the adjustment once more.
                    cursor.Set_Pos(cursor.X(), cursor.Y());
                }
            }
        }
    }

    /// <summary>
    /// Drops the player straight onto a random top tile with no cursor choice.
    /// </summary>
    public void RandomSpawn() {

        Generate gen = GameObject.Find("Grid_Creator").GetComponent<Generate>();        
        Vector3 val = gen.Get_Random_Top_Tile().transform.position;
        Spawn(val, true);
    }

    /// <summary>
    /// Puts the cursor at screen centre, hidden, and sets its first flag so the next visible OnGUI
    /// pass rebuilds its slot position.
    /// </summary>
    public void InitSettings(Color _color, bool _alive) {
        alive = _alive;
        color = _color;
        cursor.Initate(Globals.cursor_tex);
        cursor.Set_Alive(false);
        cursor.Set_First(true);
    }

	/// <summary>
	/// Stick y is negated because GUI y grows downward. The cursor stays visible only until a Spawn
	/// hides it again.
	/// </summary>
	public void    Move_Cursor() {
		cursor.Set_Alive(true);
		cursor.Move(input.GetLeftDirection().x *MoveSpeedMod, (-1.0f *input.GetLeftDirection().z) *MoveSpeedMod);
	}


    private int numberOfCalls = 0;

    /// <summary>
    /// Launch spawn: the player flies by lerp to 0.5 units beyond pos in z. The flight lasts 0.05
    /// seconds per unit of distance, so a distance of 20 gives one second. script.alive is only set
    /// when Update ends the flight.
    /// </summary>
    public  void Spawn(float _dis, Vector3 pos , bool _spawn) {
        numberOfCalls = 0;
        bool old_spawn = false;
        
        if (old_spawn) {
            gameObject.rigidbody.useGravity = true;
            gameObject.rigidbody.isKinematic = false;
	        gameObject.rigidbody.AddForce(transform.forward * 220.0f * _dis);
	        gameObject.rigidbody.AddForce(transform.up * 110.0f * _dis);
        }
        else {
            ready_to_spawn = true;
            current_pos = transform.position;
            startTime = Time.time;
            duration = 0.05f * _dis;
            target_pos = new Vector3(pos.x, pos.y, pos.z + .5f);
            
            script.last_hit_animation = "flyforward";
            script.InitAssParticle();
            if (!script.GetAnimation().IsAnimationPlaying(script.last_hit_animation)) {
                script.GetAnimation().SetAnimation(
                    script.last_hit_animation, 
                    1);
            }
            dis = _dis;
            
		    input.check_buttons[input.GetButtonValue(input.throwObject)] = false;
        }

                // Resets downtime and hides the cursor with its first flag set, so the next death
                // starts a fresh countdown and cursor placement.
                alive = true;
        elapsed = 0;
        script.shot_from_spawn = true;
        cursor.Set_Alive(false);
        cursor.Set_First(true);
		AudioManager.Set2DSound(AudioManager.launch_player);
    }

    /// <summary>
    /// Drop spawn: with _spawn true, the player is moved 3.5 units above _pos and falls at 3 units
    /// per second. With false, only physics and the alive flags are reset and the position stays.
    /// </summary>
    public  void Spawn(Vector3 _pos , bool _spawn) {
        gameObject.rigidbody.useGravity = true;
        gameObject.rigidbody.isKinematic = false;
        if (_spawn) {
            _pos.y = _pos.y + 3.5f;
            gameObject.transform.position = _pos;
        	gameObject.rigidbody.velocity = Vector3.down * 3;
            
        }
        // Stores the raised position when _spawn is true.
        spawn_pos = _pos;
        alive = true;
        elapsed = 0;
		script.alive = true;
        cursor.Set_Alive(false);
        cursor.Set_First(true);
    }

    /// <summary>
    /// Last position given to the drop Spawn, including the 3.5 lift.
    /// </summary>
    public Vector3  Get_Spawn_Pos() { return spawn_pos; }

}
