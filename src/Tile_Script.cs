/*
 * Runs one hexagonal tile of a generated grid. It tracks the tile's spawn and destroy status,
 * health, neighbours and wall pieces, and after destruction it can turn the tile into a floater
 * that is parked below the water and rises again from time to time. A Generate component on the
 * Grid_Creator object supplies prefabs, timings, sizes and flags, and receives hits, splashes and
 * camera updates. Hit takes health and sets the update flag, and Update_Tile turns a dead tile
 * into a floater, drops it under physics or removes it and flags its neighbours. Update runs the
 * float timers and drift animations each frame and rebuilds the object's name, while the nested
 * structs hold the per-tile data and are changed in place through their fields.
 */
using UnityEngine;

public class Tile_Script : MonoBehaviour {

	/// <summary>
	/// Sets the starting state when the object is created: one point of health, one-element prefab
	/// arrays that Set_Grass_Tiles and Set_Dirt_Tiles replace, six empty wall slots, and layer 10,
	/// which every downward raycast in this class searches. The scene must contain a Grid_Creator
	/// object with a Generate component, because gen is used throughout.
	/// </summary>
	public void Awake(){
		status.Spawned();
		damage.Set_Health(1);
		damage.Set_Damage(0);
		Grass_Tiles = new GameObject[1];
		Dirt_Tiles = new GameObject[1];
		walls = new GameObject[6];
		place_walls = false;
		advanced_edges = false;
		gameObject.layer = 10;
		gen = GameObject.Find("Grid_Creator").GetComponent<Generate>();
		collider = gameObject.GetComponent<MeshCollider>();
		// Picks a random first-rise delay and rounds it to two decimals. With
		// First_Up_Random_Offset 2, Random.Range(0, 3) might give 1.23456; times 100 is 123.456,
		// rounded 123, divided back 1.23 seconds.
		first_up_offset = Random.Range(0f, gen.First_Up_Random_Offset+1f);
		first_up_offset *= 100f;
		first_up_offset = Mathf.Round(first_up_offset);
		first_up_offset /= 100f;

		// Only a tile exactly at height 0 counts as at the water line, so it gets its rings at
		// once.
		if(gameObject.transform.position.y == 0f){
			Create_Water_Rings();
		}

		// rotated is still false for a new tile, so it gets a random turn here; Update_Tile later
		// sets it true.
		if(!rotated){
			Rotate_Tile_Random();
		}
	}

	/// <summary>
	/// These are the two values Status assigns to tile_status, and they are compared as strings in
	/// Update, Update_Tile and Is_Top.
	/// </summary>
	public const string spawned = "spawned";
	public const string destroyed = "destroyed";

	/// <summary>
	/// wall_slope and wall_straight are the values Create_Wall stores in wall_type, which
	/// Update_Tile checks to replace straight walls once the tile becomes a top.
	/// </summary>
	public const string tile_spawn = "tile_spawn";
	public const string wall_slope = "wall_slope";
	public const string wall_straight = "wall_straight";
	public const string mat_top_spawn = "top_spawn";
	public const string mat_sub_spawn = "sub_spawn";

	/// <summary>
	/// Set_Tile draws a random grass prefab for top tiles and a dirt prefab otherwise, and
	/// Prefab_Nr indexes the two arrays in that order.
	/// </summary>
	GameObject[] Grass_Tiles;
	GameObject[] Dirt_Tiles;
	/// <summary>
	/// Default_Tile gives the collider mesh in Set_Collision, the two wall prefabs feed
	/// Create_Wall, and Water_Rings and Water_Bubbles hold this tile's spawned effect children.
	/// </summary>
	GameObject Default_Tile, 
			   Wall_Slope, 
			   Wall_Straight, 
			   Water_Rings,
			   Water_Bubbles;
	string wall_type;
	bool rotated;
	/// <summary>
	/// One slot per hex side, indexed like neighbour positions 0 to 5; a null slot means that side
	/// has no wall.
	/// </summary>
	GameObject[] walls;
	bool place_walls;

	/// <summary>
	/// When true, Create_Wall names walls after the tile id and slot instead of just "wall".
	/// </summary>
	bool wall_ID_name = false;
	bool advanced_edges;

	/// <summary>
	/// Static, so one copy is shared by every tile; Place_Walls overwrites top and bottom on each
	/// call, so they hold the values from whichever tile ran it last.
	/// </summary>
	public static string up = string.Empty;
	public static string down = string.Empty;
	public static string left_up = string.Empty;
	public static string left_down = string.Empty;
	public static string right_up = string.Empty;
	public static string right_down = string.Empty;
	public static string top = string.Empty;
	public static string bottom = string.Empty;


	/// <summary>
	/// The float cycle runs only for a floater whose status is destroyed: the timed rises and falls
	/// wait for gen.end_game, and the drift animation needs gen.Drift_Up_n_Down. The height checks,
	/// the hit reset and the renaming below run for every tile.
	/// </summary>
	public void Update(){
		if(floater && status.Get() == destroyed){
			if(gen.end_game){
				// The first rise waits first_up_offset seconds so floaters don't all surface
				// together, and bubbles start gen.Bubble_Time earlier. With an offset of 1.23 and
				// Bubble_Time 0.5, bubbles show from 0.73 s and the tile rises at 1.23 s. The
				// counter != 0 test skips the frame where counter has not started.
				if(first_up){
					if(counter != 0f && counter >= (first_up_offset - gen.Bubble_Time)){
						Create_Water_Bubbles();
					}
					if(counter >= first_up_offset){
							Float_Up(); 
							first_up = false;
					}
					else{
						counter += Time.deltaTime;
					}
				}

				else {
					// After the first rise, counter times the current phase. A down_time or
					// up_time of zero stops that phase from counting, so the tile stays where it
					// is.
					if(float_tile 	&& !floating 	&& down_time != 0f){ 	counter += Time.deltaTime;	} // tile not floating, count down time
					if(float_tile 	&& floating 	&& up_time   != 0f){ 	counter += Time.deltaTime;	} // tile floating, count up time

					if(counter >= down_time - gen.Bubble_Time	&& !floating && down_time != 0f){		Create_Water_Bubbles();	}

					// When a phase runs out, the tile switches and draws a new period from
					// gen.Down_Time or gen.Up_Time plus a random extra from gen.Random_Time.
					// Float_Up and Float_Down both reset counter to 0.
					if(counter >= down_time 	&& !floating 	&& down_time != 0f){ 	Float_Up();		down_time = gen.Down_Time + Random.Range(0, 10 * gen.Random_Time) / 10;	}
					if(counter >= up_time 	&& floating 	&& up_time != 0f){ 	Float_Down(); 	up_time = gen.Up_Time + Random.Range(0, 10 * gen.Random_Time) / 10;		}
				}
			}

			if(gen.Drift_Up_n_Down){
				// A tile drifting down that is already at -0.5 or lower is sent straight to the
				// parked depth.
				if(gameObject.transform.position.y <= -0.5f && drift_down){
					Float_Down();
					drift_down = false;
					counter2 = 0f;
				}
				// Rises from -0.5 at one unit of counter2 per second, with no Drift_Time scaling.
				// Lerp clamps at 1, so y becomes exactly 0 and the surface check below ends the
				// rise.
				if(drift_up_instant){
					Vector3 pos = gameObject.transform.position;
					pos.y = Mathf.Lerp(-0.5f, 0f, counter2);
					gameObject.transform.position = pos;
					counter2 += Time.deltaTime;
				}
				// counter2 goes from 0 to 1 over gen.Drift_Time seconds. With Drift_Time 2 and
				// 0.02 s frames it grows 0.01 per frame, so the rise from -0.5 to 0 takes about
				// 100 frames. The else branch snaps y to exactly 0 because the last lerp step can
				// stop short, and the exact-zero checks elsewhere need that value.
				if(drift_up){
					if(counter2 < 1f){
						Vector3 pos = gameObject.transform.position;
						pos.y = Mathf.Lerp(-0.5f, 0f, counter2);
						gameObject.transform.position = pos;
					counter2 += Time.deltaTime / gen.Drift_Time;
					}
					else{
						gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0f, gameObject.transform.position.z);
						drift_up = false;
						counter2 = 0f;
					}
				}

				if(drift_down){
					// Before its first rise the tile is sent straight down instead of animated.
					if(first_up){
						Float_Down();
						drift_down = false;
						counter2 = 0f;
					}
					else {
						if(counter2 < 1f){
							Vector3 pos = gameObject.transform.position;
							pos.y = Mathf.Lerp(0f, -0.5f, counter2);
							gameObject.transform.position = pos;
							counter2 += Time.deltaTime / gen.Drift_Time;
						}
						else {
							Float_Down();
							drift_down = false;
							counter2 = 0f;
						}
					}
				}
			}
		}

		// Reaching exactly 0 ends any rise, resets counter2 and adds rings.
		if(gameObject.transform.position.y == 0f){
			Create_Water_Rings();
			drift_up = false;
			drift_up_instant = false;
			counter2 = 0f;
		}

		// Bubbles only show while the tile is deeper than -0.5; rings only while it is at -0.5 or
		// higher.
		if(gameObject.transform.position.y >= -0.5f){
			Destroy_Water_Bubbles();
		}

		if(gameObject.transform.position.y < -0.5f){
			Destroy_Water_Rings();
		}

		// Any tile below the water line loses edge status.
		if(gameObject.transform.position.y < 0f){
			neighbours.Set_Edge(false);
		}

		// Hit sets this flag and Update_Tile reads it, so it holds only from a hit until this
		// tile's next Update.
		Hit_This_Frame = false;

		{
			// Rebuilds the name every frame from the id and the state flags, for example "12 top
			// !edge floater UP". Place_Walls copies neighbour names, so those copies have this
			// form.
			string newName = string.Empty;
			newName += id._tile_id;
			if(neighbours.Is_Top()){		newName += " top";	}
			else {			newName += " !top";	}
			if(neighbours.Is_Edge()){		newName += " edge";	}
			else {			newName += " !edge";	}
			if(Is_Floater()){	newName += " floater";		}
			else {				newName += " !floater";		}

			if(Is_Floating()){
				if(IsUp()){	newName += " UP";	}	
				else { 		newName += " DOWN";	}
			}
			gameObject.name = newName;
		}
	}

	/*****************************************************/
	/* Prepare and setup 	*/

	public void Place_Walls_On(bool _place){
		place_walls = _place;
	}

	public void Wall_ID_Name(bool _wall_name){
		wall_ID_name = _wall_name;
	}

	public void Advanced_Edges(bool _advanced_edges){
		advanced_edges = _advanced_edges;
	}


	public void Set_Default_Tile(GameObject _tile){
		Default_Tile = _tile;
	}

	/// <summary>
	/// The index counts grass prefabs first and dirt after them. With 3 grass and 2 dirt tiles,
	/// Dirt_Tiles[1] gives 4. Returns -1 when no material matches. The material getters give
	/// copies, so the names are compared, which Set_Tile keeps equal to the prefab's.
	/// </summary>
	public int Prefab_Nr(){
		for(int i=0; i<Grass_Tiles.Length + Dirt_Tiles.Length; i++){
			if(i < Grass_Tiles.Length){
				if(gameObject.renderer.material.name == Grass_Tiles[i].renderer.material.name){
					id.Set_Prefab_Nr(i);
					return i;
				}
			}
			else if(gameObject.renderer.material.name == Dirt_Tiles[i-Grass_Tiles.Length].renderer.material.name){
				id.Set_Prefab_Nr(i);
				return i;
			}
		}

		return -1;
	}

	/*****************************************************/
	/* the following will set the tile properties */

	public void Set_Grass_Tiles(GameObject[] _top){
		// The caller's array is kept by reference, so later changes to it also show here.
		Grass_Tiles = new GameObject[_top.Length];
		Grass_Tiles = _top;
	}

	public void Set_Dirt_Tiles(GameObject[] _sub){
		Dirt_Tiles = new GameObject[_sub.Length];
		Dirt_Tiles = _sub;
	}

	public void Set_Wood_Tile(GameObject _wood){
	}

	public void Set_Wall_Slope(GameObject _wall){
		Wall_Slope = _wall;
	}

	public void Set_Wall_Straight(GameObject _wall){
		Wall_Straight = _wall;
	}

	public void Set_Up_Time(float _time){
		up_time = _time;
	}

	/// <summary>
	/// Marks a tile that is kept and floated instead of removed when it is destroyed; Update and
	/// Update_Tile read the flag.
	/// </summary>
	public void Floater(bool _floater){
		floater = _floater;
	}

	public void Set_Down_Time(float _time){
		down_time = _time;
	}

	/// <summary>
	/// Stores the grid coordinates as given but moves the object to (x, z, y), so grid y is world
	/// depth and grid z is height. Set_Position(3, 4, 0, true) places the tile at world (3, 0, 4).
	/// </summary>
	public void Set_Position(float x, float y, float z, bool move) {
		position.Set(x, y, z);
		if(move){
			gameObject.transform.position = new Vector3(x, z, y);
		}
	}

	/// <summary>
	/// The same axis swap as Set_Position. Transform.Rotate adds to the current rotation, while the
	/// stored values are replaced.
	/// </summary>
	public void Set_Rotation(float x, float y, float z) {
		rotation.Set(x, y, z);
		gameObject.transform.Rotate(x, z, y);
	}

	public void Check_Neighbours(){
		GameObject[] neighbours_array = neighbours.Get_Array();
		for(int i=0; i<7; i++){	// Remember this is a hexagon, the first 6 are edges
			if(neighbours_array[i] != null){
			}
		}
	}
		

	/*****************************************************/
	/* Hit functions */ 

	public void Hit(){
		Generate gen = GameObject.Find("Grid_Creator").GetComponent<Generate>(); 

		if(gen.Destroy_Tops_Only){
			if(neighbours.Check_Dynamic_Top()){
				damage.Hit();
	        	Hit_This_Frame = true;
	        	update = true;

	        	if(advanced_edges && neighbours.Is_Edge()){
	        		// edge piece // advanced edge action
	        	}

	        	if(neighbours.Is_Top()){
	        		// top piece // advanced top action
	        	}

				gen.Hit_This_Frame(true);
				gen.Update_Camera();
			}
		}

		if(!gen.Destroy_Tops_Only){
			damage.Hit();
	        Hit_This_Frame = true;
	        update = true;

	        if(advanced_edges && neighbours.Is_Edge()){
	        	// edge piece // advanced edge action
	        }

	        if(neighbours.Is_Top()){
	        	// top piece // advanced top action
	        }

			gen.Hit_This_Frame(true);
			gen.Update_Camera();
		}
	}

	/// <summary>
	/// Acts on the state Hit left. A tile with no health becomes destroyed and invalid. A destroyed
	/// floater is kept, given six fresh walls and the first grass mesh, and sent down or dropped.
	/// Any other destroyed tile splashes, then is either dropped under physics or removed. After
	/// that, a prop straight above is hit, and walls are rebuilt for tiles that are still alive.
	/// </summary>
	public void Update_Tile(){
		/************************************************/
		/* If this tile is destroyed, react accordingly */
		if(!damage.Alive()){
			status.Destroyed();
			status.Set_Valid(false); // So the calculation won't think there's a neighbour tile when there isn't.
		}
	   	

	   	if(status.Get() == destroyed){
			if(Is_Floater()){
				IsFloating= true;
				// Float_Down and Get_Random_Float_Pos return the tile to the cell it had when it
				// was destroyed.
				original_pos = gameObject.transform.position;
					// Create_Wall only fills empty slots, so the slots are cleared first and all
					// six sides get walls of the type chosen now.
					Destroy_Walls();
					for(int i=0; i<6; i++){
						Create_Wall(i);
				}
					gameObject.GetComponent<MeshFilter>().sharedMesh = Grass_Tiles[0].GetComponent<MeshFilter>().sharedMesh;
					
				float_tile = true;
				rotated = true;

				// Only a call in the same frame as the hit chooses the movement; later calls for a
				// destroyed floater skip this block.
				if(Hit_This_Frame){		// conditions determined when destroyed
					if(gameObject.transform.position.y == 0f && neighbours.Check_Dynamic_Top()){
						gen.Create_Splash(gameObject);
					}
					// A down_time of zero means the tile has no float cycle, so it is dropped or
					// removed like an ordinary tile.
					if(down_time != 0f){
						// A tile already drifting up under Drift_Up_Only, or already drifting
						// down, is parked at once. Otherwise Drift_Up_Only parks it, and without
						// that flag it drifts down gradually.
						if(gen.Drift_Up_n_Down){
							if(drift_up && gen.Drift_Up_Only){
								drift_up = false;
								Float_Down();
							}
							else if(drift_down){
								Float_Down();
							}
							else {
								if(gen.Drift_Up_Only){
									Float_Down();
								}
								else {
									Drift_Down();
								}
							}
						}
						else {
							Float_Down();
						}
						Update_Neighbours();
					}
					else{
						// A tile at the surface gets a non-kinematic Rigidbody, so physics moves
						// it from then on; a tile elsewhere is removed.
						if(gen.Drop_Last_Tiles && gameObject.transform.position.y == 0f){
							Rigidbody rb;
							if (gameObject.GetComponent<Rigidbody>() == null)
								rb = gameObject.AddComponent<Rigidbody>();
							else
								rb = gameObject.GetComponent<Rigidbody>();
								rb.isKinematic = false;
							MeshCollider mc;
							mc = gameObject.GetComponent<MeshCollider>();
								mc.convex = false;
						}
						else {
							Remove_Tile(true);
						}
					}
				}
			}
			
			else{ // not a floater

				if(gameObject.transform.position.y == 0f){
					gen.Create_Splash(gameObject);
				}
		
				if(gen.Drop_Last_Tiles && gameObject.transform.position.y == 0f){
					Rigidbody rb;
					if (gameObject.GetComponent<Rigidbody>() == null)
						rb = gameObject.AddComponent<Rigidbody>();
					else
						rb = gameObject.GetComponent<Rigidbody>();
						rb.isKinematic = false;
					MeshCollider mc;
					mc = gameObject.GetComponent<MeshCollider>();
					mc.convex = false;
				}
				else {
					Remove_Tile(true);
				}
			}

			/*************************/
			/* If anything Above this tile destroyed */
			if(Prop_Above() != null){
				// Props on layer 13 straight above a destroyed tile are passed to the generator as
				// hit.
				gen.Hit_Prop(Prop_Above());
			}
		}


	   	/*************************/
		/* If anything changed, change tile and neighbours accordingly */
	   	if(neighbours.Is_Top() && wall_type == wall_straight){
	   		Destroy_Walls();
	   		Place_Walls();
	   	}
		if(place_walls && status.Get() != destroyed){
			Place_Walls();
		}
	}

	/// <summary>
	/// Only a tile that is the first layer-10 hit from above looks for a prop. It casts an
	/// unlimited ray up from its centre against layer 13 (mask 1 &lt;&lt; 13 = 8192) and returns
	/// the first object hit, or null.
	/// </summary>
	public GameObject Prop_Above(){
		if(neighbours.Check_Dynamic_Top()){
			Vector3 pos = gameObject.transform.position;
			Ray Ray_Up = new Ray(pos, Vector3.up);
			RaycastHit _hit;
			int layer = (1 << 13);
			
			if(Physics.Raycast(Ray_Up, out _hit, Mathf.Infinity, layer)){
				return _hit.collider.gameObject;
			}	
			else {
				return null;
			}
		}
		else {
			return null;
		}
	}

	/// <summary>
	/// Uses the same test as Prop_Above but returns only whether something was hit.
	/// </summary>
	public bool Has_Prop_Above(){
		if(neighbours.Check_Dynamic_Top()){
			Vector3 pos = gameObject.transform.position;
			Ray Ray_Up = new Ray(pos, Vector3.up);
			RaycastHit _hit;
			int layer = (1 << 13);
			
			if(Physics.Raycast(Ray_Up, out _hit, Mathf.Infinity, layer)){
				return true;
			}	
			else {
				return false;
			}
		}
		else {
			return false;
		}
	}

	/// <summary>
	/// Without advanced edges, edge status passes on before the tile goes. Unity's Destroy takes
	/// effect at the end of the frame, so Update_Neighbours can still read the neighbour data
	/// afterwards.
	/// </summary>
	public void Remove_Tile(bool destroy){
		if(!advanced_edges){
			neighbours.Check_Edge();
		}
		/* Remove walls and tile */
		for(int i=0; i<walls.Length; i++){
			if(walls[i] != null){
				Destroy(walls[i]);
			}
		}
		Destroy(gameObject);

		Update_Neighbours();
	}

	/// <summary>
	/// Flags all eight neighbours (six sides, above and below); each stored neighbour must carry a
	/// Tile_Script.
	/// </summary>
	public void Update_Neighbours(){
		for(int i=0; i<8; i++){
			if(neighbours.Get(i) != null){
				neighbours.Get(i).GetComponent<Tile_Script>().update = true;
			}
		}
	}

	/*****************************************************/
	/* various, Set_Tile(), Set_Collision() */

	public void Set_Tile(bool top_tile){
		MeshRenderer top_renderer = new MeshRenderer();
		MeshFilter top_filter = new MeshFilter();

		top_renderer = gameObject.GetComponent<MeshRenderer>();
		top_filter = gameObject.GetComponent<MeshFilter>();

		int rand;

		Material new_material;
		Mesh new_mesh;

		if(top_tile){
			rand = Random.Range(0, Grass_Tiles.Length);
			new_material = Grass_Tiles[rand].renderer.material;
			new_mesh = Grass_Tiles[rand].GetComponent<MeshFilter>().mesh;
		}
		else{
			rand = Random.Range(0, Dirt_Tiles.Length);
			new_material = Dirt_Tiles[rand].renderer.material;
			new_mesh = Dirt_Tiles[rand].GetComponent<MeshFilter>().mesh;
		}
		top_filter.mesh = Instantiate(new_mesh) as Mesh;
		top_filter.mesh.name = new_mesh.name;

		top_renderer.material = new_material;
		top_renderer.material.name = new_material.name;
	}

	/// <summary>
	/// A tile without a collider gets a convex one built from its own mesh. A tile that has one is
	/// reset to the Default_Tile mesh, shared through sharedMesh.
	/// </summary>
	public void Set_Collision(){
		if(gameObject.GetComponent<MeshCollider>() == null){
			MeshFilter _mesh_filter = gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter;
			MeshCollider _mesh_collider = gameObject.AddComponent<MeshCollider>();
			_mesh_collider.sharedMesh = _mesh_filter.sharedMesh;
			_mesh_collider.convex = true;
		}
		else{
			MeshFilter _mesh_filter = Default_Tile.GetComponent(typeof(MeshFilter)) as MeshFilter;
			MeshCollider _mesh_collider = gameObject.GetComponent<MeshCollider>();
			_mesh_collider.sharedMesh = _mesh_filter.sharedMesh;
			_mesh_collider.convex = true;
		}
	}

	public void Set_Child_Collision(GameObject _wall){
		// had to remove because of hierarchical MeshCollider
	}

	public void Add_Collision(){
	}
	/*****************************************************/
	/* the following are necessary to create tiles */

	public void Set_Material(Material _material){
		MeshRenderer mesh_renderer = new MeshRenderer();
		if(mesh_renderer == null){
			mesh_renderer = gameObject.GetComponent<MeshRenderer>();
		}
		mesh_renderer.material = _material;
	}

	public void Set_Mesh(Mesh _mesh){
		MeshFilter mesh_filter = new MeshFilter();
		MeshCollider mesh_collider = new MeshCollider();
		if(mesh_filter == null){
			mesh_filter =  gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter;
		}
			mesh_filter.mesh.Clear();
			mesh_filter.mesh = Instantiate(_mesh) as Mesh;
			mesh_filter.mesh.name = _mesh.name;

		if(mesh_collider == null){
			mesh_collider =  gameObject.GetComponent(typeof(MeshCollider)) as MeshCollider;
		}
			// The collider may hold the Default_Tile's mesh, which other tiles share, so it is
			// replaced, not cleared.
			mesh_collider.sharedMesh = Instantiate(_mesh) as Mesh;
			mesh_collider.sharedMesh.name = _mesh.name;
			mesh_collider.convex = true;
	}

	/// <summary>
	/// Each call gives the child a new mesh copy.
	/// </summary>
	public void Set_Child_Mesh(GameObject _child, Mesh _mesh){
		MeshFilter _mesh_filter = _child.GetComponent(typeof(MeshFilter)) as MeshFilter;
		_mesh_filter.mesh = Instantiate(_mesh) as Mesh;
	}

	public void Set_Child_Material(GameObject _child){
		MeshRenderer _mesh_renderer = _child.GetComponent<MeshRenderer>();

		// wants shared material
		_mesh_renderer.material = gameObject.renderer.material;
	}

	public void Set_Child_Material(int _position){
		MeshRenderer _mesh_renderer = walls[_position].GetComponentInChildren<MeshRenderer>();

		// wants shared material
		_mesh_renderer.material = gameObject.renderer.material;
	}

	/// <summary>
	/// Turns about local z. For walls spawned with Create_Wall's 270-degree turn about x, local z
	/// points up, so this spins them around the vertical.
	/// </summary>
	public void Set_Child_Rotation(GameObject _child, float _rotation){
		_child.transform.Rotate(0f, 0f, _rotation);
	}

	/// <summary>
	/// Empty slots are ignored; this turns about the wall's local y.
	/// </summary>
	public void Set_Child_Rotation(int _position, float _rotation){
		if(walls[_position] != null){
			walls[_position].transform.Rotate(0f, _rotation, 0f);
		}
	}
	/*****************************************************/
	/* all things walls: create, set, get */

	public GameObject Get_Wall(int _position){
		if(walls[_position] != null){
			return walls[_position];
		}
		else{
			return null;
		}
	}

	/// <summary>
	/// Returns the live array, so a caller's changes alter this tile's wall slots.
	/// </summary>
	public GameObject[] Get_Walls(){
		return walls;
	}

	/// <summary>
	/// Fills one empty side slot. The wall is a slope for tops and straight otherwise, spawned at
	/// the tile centre, stood upright, then turned 60 degrees per slot, so slot 4 gets 240. An
	/// occupied slot keeps its wall, but wall_type is still updated.
	/// </summary>
	public void Create_Wall(int _position){
		if(_position < 0 || _position > 5){
			Debug.LogError("invalid wall position: " + _position);
			return;
		}

		GameObject _current_wall;
		float _transform_rotation = 0f;
		GameObject instance = null;

		switch(_position){
			case 0: _transform_rotation = 0f;	break;
			case 1: _transform_rotation = 60f; 	break;
			case 2: _transform_rotation = 120f; break;
			case 3: _transform_rotation = 180f; break;
			case 4: _transform_rotation = 240f; break;
			case 5: _transform_rotation = 300f; break;
		 	default:_transform_rotation = 360f; break;
		}

		if(neighbours.Is_Original_Top()){
			_current_wall = Wall_Slope;
			wall_type = wall_slope;
		}
		else if(neighbours.Is_Top()){
			_current_wall = Wall_Slope;
			wall_type = wall_slope;
		}
		else{
			_current_wall = Wall_Straight;
			wall_type = wall_straight;
		}
	
		if(walls[_position] == null){
			instance = Instantiate(	_current_wall,
										gameObject.transform.position,
										Quaternion.AngleAxis(270, Vector3.right)
									 ) as GameObject;

			Set_Child_Rotation(instance, _transform_rotation);
			Set_Child_Material(instance);
			Set_Child_Collision(instance);
			instance.tag = "wall";

			walls[_position] = instance;

			if(wall_ID_name){
				instance.name = id.Get_ID_name() + " - wall[" + _position + "]";
			}
			else{
				instance.name = "wall";	
			}
			// Layer 10 matches the tile, and parenting makes the wall move, rotate and get
			// destroyed with it.
			instance.layer = 10; //sub
			instance.transform.parent = gameObject.transform;
			
			// The slope prefab has a "wall_under" child, which gets the wall's material and shader
			// too.
			if(_current_wall == Wall_Slope){
				instance.transform.FindChild("wall_under").gameObject.renderer.sharedMaterial = instance.renderer.sharedMaterial;
				gen.Set_Shader(instance.transform.FindChild("wall_under").gameObject, true);
			}
			else{
				gen.Set_Shader(instance, true);
			}
		}
		return;
	}

	/// <summary>
	/// Adds a wall on each side that has none and whose neighbour is missing or destroyed; a living
	/// neighbour leaves that side open. wall_name_array is local, so only the static top and bottom
	/// last beyond the call, holding the names of the tiles above and below, or "null".
	/// </summary>
	public void Place_Walls(){
		Tile_Script tile;

		string[] wall_name_array = new string[6];
			wall_name_array[0] = up;
			wall_name_array[1] = right_up;
			wall_name_array[2] = right_down;
			wall_name_array[3] = bottom;
			wall_name_array[4] = left_down;
			wall_name_array[5] = left_up;

		for(int i=0; i<6; i++){

			if(Get_Wall(i) == null){ 	// if there is no wall
			
				if(neighbours.Get(i) != null){	// if there IS a neighbour
					
					tile = neighbours.Get(i).GetComponent<Tile_Script>();
					
					if(!tile.status.IsDestroyed()){ 				// ... and the tile isnt destroyed
						wall_name_array[i] = neighbours.Get(i).name;	// set wall_name_array[i] to that neighbours name
					}

					else{											// ... but the tile is destroyed
						Create_Wall(i);
						wall_name_array[i] = "wall";				// create a wall, set wall[i] to 1
					}
				}
				else {												// there is no neighbour
						Create_Wall(i);
						wall_name_array[i] = "wall";				// create a wall, set wall[i] to 1
				}
			}
		}

		if(neighbours.Get(6) != null){	// there is a neighbour above 
			tile = neighbours.Get(6).GetComponent<Tile_Script>();
			if(!tile.status.IsDestroyed()){							// ... and the thile isnt destroyed
				top = neighbours.Get(6).name;
			}
			else {
				top = "null";
			}
		}									
		else {
			top = "null";
		}
		
		if(neighbours.Get(7) != null){	// there is a neighbour below 
			tile = neighbours.Get(7).GetComponent<Tile_Script>();
			if(!tile.status.IsDestroyed()){							// ... and the thile isnt destroyed
				bottom = neighbours.Get(7).name;
			}
			else {
				bottom = "null";
			}
		}									
		else {
			bottom = "null";
		}
	}

	/// <summary>
	/// Empties all six slots so Create_Wall can refill them, then also destroys any child object
	/// whose name contains "wall".
	/// </summary>
	public void Destroy_Walls(){
		for(int i=0; i<walls.Length; i++){
			Destroy(walls[i]);
			walls[i] = null;
		}

		for(int i=0; i<gameObject.transform.childCount; i++){
			if(gameObject.transform.GetChild(i).gameObject.name.Contains("wall")){
				Destroy(gameObject.transform.GetChild(i).gameObject.GetComponent<MeshCollider>());
				Destroy(gameObject.transform.GetChild(i).gameObject.GetComponent<MeshRenderer>());
				Destroy(gameObject.transform.GetChild(i).gameObject.GetComponent<MeshFilter>());
				Destroy(gameObject.transform.GetChild(i).gameObject);
			}
		}
	}

	/*****************************************************/
	/* client-side only tile data */
	bool floater;

	/// <summary>
	/// floating is the up or down phase that Float_Up and Float_Down switch. IsFloating is set once
	/// in Update_Tile and reported by Is_Floating. float_tile lets the timers in Update count.
	/// counter times the float phases and counter2 the drift lerps.
	/// </summary>
	bool float_tile;
	bool floating;
	bool IsFloating;
	float down_time;
	float up_time;
	float counter;
	float counter2;
	Vector3 original_pos;
	bool drift_up;
	bool drift_down;
	bool drift_up_instant;
	public bool Is_Floater(){
		return floater;
	}
	public bool Is_Floating(){
		return IsFloating;
	}

	[HideInInspector]
	public float first_up_offset;
	/// <summary>
	/// True until the first Float_Up in Update, which uses first_up_offset instead of down_time.
	/// </summary>
	bool first_up = true;

	// so there isnt all the same rotation
	public void Rotate_Tile_Random(){
		if(gameObject.transform.FindChild("grass_plane") == null){
			int n = Random.Range(0, 6) * 60;
			gameObject.transform.Rotate(0f, 0f, n);

			for(int i=0; i<walls.Length; i++){
				if(walls[i] != null){
					walls[i].transform.Rotate(0f, 0f, -n);
				}
			}
			rotated = true;
		}
	}

	/// <summary>
	/// With Random_Pos_Offset set, the tile may rise into one of the six neighbouring cells. It
	/// sinks again if that cell is out of bounds or already has a layer-10 tile. The cell is
	/// checked before the tile moves there, so the tile itself does not count.
	/// </summary>
	public void Float_Up(){
		counter = 0f;
		floating = true;
		if(gen.Random_Pos_Offset){
			Vector3 float_pos = Get_Random_Float_Pos();
			if(!gen.Check_Within_Bounds(float_pos, false)){
				Float_Down();
			}
			else if(Check_Tile_Occupied(float_pos)){
				Float_Down();
			}
			else if(gen.Drift_Up_n_Down){
				gameObject.transform.position = new Vector3(float_pos.x, -0.5f, float_pos.z);
				Drift_Up();
			}
			else {
				gameObject.transform.position = new Vector3(float_pos.x, 0f, float_pos.z);
			}
		}
		else{
			if(gen.Drift_Up_n_Down){
				gameObject.transform.position = new Vector3(gameObject.transform.position.x, -0.5f, gameObject.transform.position.z);
				Drift_Up();
			}
			else {
				gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0f, gameObject.transform.position.z);
			}
			Drift_Up();
		}

		// Convex while up; Float_Down makes it non-convex again when the tile is parked.
		collider.convex = true;

		gen.Update_Camera();
	}

	/// <summary>
	/// Parks the tile 20 units below its original cell instead of deleting it, and removes its
	/// rings and edge status.
	/// </summary>
	public void Float_Down(){
		counter = 0f;
		floating = false;
		collider.convex = false;
		gameObject.transform.position = new Vector3(original_pos.x, -20f, original_pos.z);
		Destroy_Water_Rings();
		neighbours.Set_Edge(false);
	}

	/// <summary>
	/// Setting one direction clears the other, so only one drift branch in Update moves the tile.
	/// </summary>
	public void Drift_Up(){
		drift_up = true;
		drift_down = false;
	}

	public void Drift_Down(){
		drift_down = true;
		drift_up = false;
	}

	/// <summary>
	/// Starts the unscaled rise in Update from -0.5 and cancels any normal drift.
	/// </summary>
	public void Drift_Up_Instant(){
		gameObject.transform.position = new Vector3(gameObject.transform.position.x, -0.5f, gameObject.transform.position.z);
		drift_up_instant = true;
		drift_up = false;
		drift_down = false;
	}

	public bool IsUp(){
		return floating;
	}

	public bool IsDown(){
		if(floating){	return false;	}
		else {			return true;	}
	}

	/// <summary>
	/// Picks one of seven cells at water height. Case 0 keeps the original cell, 1 and 4 step a
	/// full tile_height along z, and 2, 3, 5 and 6 step tile_width + tile_diagonal_width along x
	/// and half a height along z. A pick outside the bounds falls back to the original cell.
	/// </summary>
	public Vector3 Get_Random_Float_Pos(){
		Vector3 pos = original_pos;
		pos.y = 0f;

		switch (Random.Range(0, 7)){
			case 0: break;
			case 1:	pos.z += gen.tile_height; break;
			case 2:	pos.x += (gen.tile_width + gen.tile_diagonal_width); pos.z += gen.tile_half_height; break;
			case 3:	pos.x += (gen.tile_width + gen.tile_diagonal_width); pos.z += -gen.tile_half_height; break;
			case 4:	pos.z += -gen.tile_height; break;
			case 5:	pos.x += -(gen.tile_width + gen.tile_diagonal_width); pos.z += -gen.tile_half_height; break;
			case 6:	pos.x += -(gen.tile_width + gen.tile_diagonal_width); pos.z += gen.tile_half_height; break;
		}

		if(gen.Random_Pos_Offset && !gen.Check_Within_Bounds(pos, false)){
			pos = original_pos;
		}

		return pos;
	}

	/// <summary>
	/// Casts down from 5 units above each of the six side positions, using Get_Neighbour_Position's
	/// fixed spacing, and returns true on the first layer-10 hit.
	/// </summary>
	public bool Check_Neighbour_Occupied(){
		for(int i=0; i<6; i++){
			Vector3 pos = neighbours.Get_Neighbour_Position(i);
			pos.y += 5f;

			Ray Ray_Down = new Ray(pos, Vector3.down);
			RaycastHit Hit_Down;
			int layer = (1 << 10);
			
			if(Physics.Raycast(Ray_Down, out Hit_Down, Mathf.Infinity, layer)){
				return true;
			}	
		}
		return false;
	}

	public bool Check_Tile_Occupied(Vector3 _pos){
		Vector3 pos = _pos;
		pos.y += 5f;
		Ray Ray_Down = new Ray(pos, Vector3.down);
		RaycastHit Hit_Down;
		int layer = (1 << 10);
		
		// This tile, parked below its own cell, does not occupy it.
		if(Physics.Raycast(Ray_Down, out Hit_Down, Mathf.Infinity, layer) && Hit_Down.collider.gameObject != gameObject){
			return true;
		}	
		else {
			return false;
		}
	}

	/// <summary>
	/// Adds one ring child just above the water at y 0.01; the name lookup stops a second one even
	/// when the field is null.
	/// </summary>
	public void Create_Water_Rings(){
		if(Water_Rings == null && gameObject.transform.FindChild("water rings") == false){
			Water_Rings = Instantiate(gen.Water_Rings, Vector3.zero, Quaternion.identity) as GameObject;

			Water_Rings.name = "water rings";

			Water_Rings.transform.parent = gameObject.transform;
			Water_Rings.transform.position = new Vector3(gameObject.transform.position.x, 0.01f, gameObject.transform.position.z);
		}
	}

	public void Destroy_Water_Rings(){
		if(Water_Rings != null){
			Water_Rings = null;
			Destroy(Water_Rings);
		}
		if(gameObject.transform.FindChild("water rings") != null){
			Destroy(gameObject.transform.FindChild("water rings").gameObject);
		}
	}

	/// <summary>
	/// The bubbles child is placed at local z 20.01, measured along the tile's own axes and scale.
	/// </summary>
	public void Create_Water_Bubbles(){
		if(gameObject.transform.FindChild("water bubbles") == false){
			Vector3 instance_pos = gameObject.transform.InverseTransformPoint(Vector3.zero);
			instance_pos.y += 0.01f;
			instance_pos.y /= -1f;

			Water_Bubbles = Instantiate(gen.Water_Bubbles, Vector3.zero, Quaternion.identity) as GameObject;

			Water_Bubbles.name = "water bubbles";

			Water_Bubbles.transform.parent = gameObject.transform;
			Water_Bubbles.transform.localPosition = new Vector3(0, 0, 20.01f);
		}
	}

	public void Destroy_Water_Bubbles(){
		if(Water_Bubbles != null){
			Water_Bubbles = null;
			Destroy(Water_Bubbles);
		}
		if(gameObject.transform.FindChild("water bubbles") != null){
			Destroy(gameObject.transform.FindChild("water bubbles").gameObject);
		}
	}

	bool Hit_This_Frame;

	/// <summary>
	/// Fetched in Awake; Float_Up and Float_Down switch its convex flag.
	/// </summary>
	MeshCollider collider;
	Generate gen;

	[HideInInspector]
	public bool update;

	/*****************************************************/
	/* data structures to hold and fetch relevant data to handle between prefabs */

	public Position position;
	/// <summary>
	/// Get_XYZ returns the stored order; Get_XZY returns the world order that Set_Position uses.
	/// </summary>
	public struct Position {
		public float x, y, z;

		public void Set(float _x, float _y, float _z){
			x = _x; y = _y; z = _z;
		}

		public Vector3 Get_XYZ(){
			return new Vector3(x, y, z);
		}
		public Vector3 Get_XZY(){
			return new Vector3(x, z, y);
		}
	}



	public Rotation rotation;
	public struct Rotation {
		public float x, y, z;

		public void Set(float _x, float _y, float _z){
			x = _x; y = _y; z = _z;
		}

		public Vector3 Get(){
			return new Vector3(x, y, z);
		}
	}



	public Status status;
	/// <summary>
	/// Held by value in the component, so calls through the field (tile.status.IsDestroyed()) act
	/// on the stored data, but a local copy would not. tile_status is null until Spawned, and
	/// _tile_valid is false until set, which Is_Top treats as no tile above.
	/// </summary>
	public struct Status {
		public string tile_status;
		public bool _tile_valid;

		public void Spawned(){
			tile_status = spawned;
		}

		public void Destroyed(){
			tile_status = destroyed;
		}

		public string Get(){
			return tile_status;
		}

		public void Set_Valid(bool _valid){
			 _tile_valid = _valid;
		}

		public bool IsValid(){
			return _tile_valid;
		}

		public bool IsDestroyed(){
			if(tile_status == destroyed){
				return true;
			}
			return false;
		}
	}



	public Damage damage;
	/// <summary>
	/// Awake gives one point of health, so one Hit kills. Further hits push health below zero, and
	/// Alive treats anything at or below zero as dead.
	/// </summary>
	public struct Damage {
		public int tile_damage;
		public int tile_health;
		public int spawn_health;

		public void Set_Health(int _health){
			tile_health = _health;
			spawn_health = _health;
		}

		public void Set_Damage(int _damage){
			tile_damage = _damage;
		}

		public int Get_Damage(){
			return tile_damage;
		}

		public int Get_Health(){
			return tile_health;
		}

		public void Hit(){
			tile_damage++;
			tile_health--;
		}

		public bool Alive(){
			if(tile_health <= 0){
				return false;
			}
			return true;
		}

		public int Max_Health(){
			return spawn_health;
		}
	}



	public ID id;
	public struct ID {
		public int _tile_id;
		public int x, y, z;
		public int prefab_nr;

		public void Set(int _id, int _x, int _y, int _z){
			_tile_id = _id;
			x = _x; y = _y; z = _z;
		}

		/// <summary>
		/// Returns the integer id, which Update and Create_Wall use in names.
		/// </summary>
		public int Get_ID_name(){
			return _tile_id;
		}

		public Vector3 Get_ID_pos(){
			return new Vector3(x, y, z);
		}

		public void Set_Prefab_Nr(int _nr){
			prefab_nr = _nr;
		}

		public int Prefab_Nr(){
			return prefab_nr;
		}
	}	// get ID from structure when id is already set



	public Neighbours neighbours;
	public struct Neighbours {
		/* Position */
		/* 
			Position 0 = Up
			Position 1 = Right Up
			Position 2 = Right Down
			Position 3 = Bottom
			Position 4 = Left Down
			Position 5 = Left Up
			Position 6 = Top
			Position 7 = _below
		*/
		
		private GameObject[] _tile_neighbours;
		/// <summary>
		/// Set_This_Tile must be given the owning object before Check_Dynamic_Top or
		/// Get_Neighbour_Position runs, because both read its transform.
		/// </summary>
		public bool original_top;
		public bool edge;
		public bool orignal_edge;
		public GameObject this_tile;
		public Vector3 this_pos;

		/// <summary>
		/// The array starts null, so this must run before Set, Set_All, Get or Is_Top.
		/// </summary>
		public void Initiate(){
			_tile_neighbours = new GameObject[8];
		}

		/// <summary>
		/// Position 8 passes the range check but matches no case, so nothing is stored for it.
		/// </summary>
		public void Set(int _position, GameObject _tile){
			if(_position < 0 || _position > 8){
				Debug.LogError("invalid neighbour position: " + _position);
				return;
			}

			switch(_position){
				case 0: _tile_neighbours[_position] = _tile;	break;
				case 1: _tile_neighbours[_position] = _tile;	break;
				case 2: _tile_neighbours[_position] = _tile;	break;
				case 3: _tile_neighbours[_position] = _tile;	break;
				case 4: _tile_neighbours[_position] = _tile;	break;
				case 5: _tile_neighbours[_position] = _tile;	break;
				case 6: _tile_neighbours[_position] = _tile;	break;
				case 7: _tile_neighbours[_position] = _tile;	break;
			}
		}

		/// <summary>
		/// Copies as many entries as _tiles holds; more than 8 throws.
		/// </summary>
		public void Set_All(GameObject[] _tiles){
			for(int i=0; i<_tiles.Length; i++){
				_tile_neighbours[i] = _tiles[i];
			}
		}

		public GameObject Get(int _position){
			if(_position < 0 || _position >= 8){
				Debug.LogError("invalid neighbour position: " + _position);
				return null;
			}

			if(_tile_neighbours[_position] == null){
				return null;
			}
			return _tile_neighbours[_position];
		}

		public GameObject[] Get_Array(){
			return _tile_neighbours;
		}


		public void Set_Original_Top(bool _top){
			original_top = _top;
		}

		public bool Is_Original_Top(){
			return original_top;
		}

		/// <summary>
		/// A tile is a top if it was flagged as an original top, has no tile above, or the tile
		/// above is destroyed or not valid.
		/// </summary>
		public bool Is_Top(){
			if(Is_Original_Top()){
				return true;
			}
			else{
				if(_tile_neighbours[6] != null){
					Tile_Script _temp_tile = _tile_neighbours[6].GetComponent<Tile_Script>();
					
					if(_temp_tile.status.Get() == destroyed){
						return true;
					}
					else if(!_temp_tile.status.IsValid()){
						return true;
					}
					else {
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Casts down from 10 units above. The tile counts as a top only if it is the first
		/// layer-10 collider hit, so anything on that layer above it makes the result false.
		/// </summary>
		public bool Check_Dynamic_Top(){
			Vector3 pos = this_tile.transform.position;
			pos.y +=10;
			Ray Ray_Down = new Ray(pos, Vector3.down);
			RaycastHit Hit_Down;
			int layer = (1 << 10);
			
			if(Physics.Raycast(Ray_Down, out Hit_Down, Mathf.Infinity, layer)){
				if(Hit_Down.collider.gameObject == this_tile){
					return true;
				}
				return false;	
			}	
			return false;
		}

		public void Set_Edge(bool _edge){
			edge = _edge;
		}

		public bool Is_Edge(){
			return edge;
		}

		public void Set_Original_Edge(bool _edge){
			orignal_edge = _edge;
		}

		public bool Is_Original_Edge(){
			return orignal_edge;
		}

		public void Set_This_Tile(GameObject _tile){
			this_tile = _tile;
		}
		public GameObject Get_This_Tile(){
			return this_tile;
		}

		public void Set_This_Tile_Pos(Vector3 _pos){
			this_pos = _pos;
		}

		/// <summary>
		/// Uses fixed spacing: 2 along z for up and bottom, 1.5 along x and 1 along z for the
		/// diagonals. Positions 6 and 7 return this tile's own position.
		/// </summary>
		public Vector3 Get_Neighbour_Position(int _position){
			Vector3 pos = Get_This_Tile().transform.position;
			switch(_position){
				case 0: pos.z += 2f; break;
				case 1: pos.x += 1.5f; pos.z += 1f; break;
				case 2: pos.x += 1.5f; pos.z += -1f; break;
				case 3: pos.z += -2f; break;
				case 4: pos.x += -1.5f; pos.z += -1f; break;
				case 5: pos.x += -1.5f; pos.z += 1f; break;
			}

			return pos;
		}

		/// <summary>
		/// An edge tile passes edge status to the tile below it. If there is none, the status goes
		/// to every Tile_Script found by a downward ray over the six side positions.
		/// </summary>
		public void Check_Edge(){
			if(Is_Edge()){
				Tile_Script _temp_tile;
				if(Get(7) != null){
					_temp_tile = Get(7).GetComponent<Tile_Script>();
					_temp_tile.neighbours.Set_Edge(true);
				}
				else {
					for(int i=0; i<6; i++){
						{
							Vector3 pos = Get_Neighbour_Position(i);
							pos.y += 5f;
							Ray Ray_Down = new Ray(pos, Vector3.down);
							RaycastHit Hit_Down;
							int layer = (1 << 10);
							
							if(Physics.Raycast(Ray_Down, out Hit_Down, Mathf.Infinity, layer)){
								GameObject gO = Hit_Down.collider.gameObject;
								if(gO.GetComponent<Tile_Script>() != null){
									_temp_tile = gO.GetComponent<Tile_Script>();
									_temp_tile.neighbours.Set_Edge(true);
								}
							}	
						}
					}
				}
			}
		}

		public bool Last_Tile(){ // Returns true when all neighbours are null (The last tile)
			bool _return = true;
			for(int i=0; i<8; i++){
				if(Get(i) != null){
					_return = false;
					return _return;
				}
			}
			return _return;
		}
	}
}
