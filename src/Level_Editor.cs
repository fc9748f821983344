/*
 * Runs an in-scene hexagonal level editor. It builds stacks of hex tiles under this object and
 * lets the mouse add, remove and cycle tiles and props by raycasting against layers 10 (tiles), 12
 * (ghosts) and 13 (props). It also writes the grid to a text file and reads it back. Start derives
 * the hex spacing that map generation, loading, saving and ghost creation all share, so positions
 * built by one can be sampled by another. Inspector booleans act as one-shot buttons handled in
 * Update.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using XInputDotNetPure;

/// <summary>
/// Lives on the editor root object; every container, tile and prop it creates is parented beneath
/// it, so moving this object moves the whole map.
/// </summary>
public class Level_Editor : MonoBehaviour
{

    #region public variables
    // tiles
    public GameObject Default_Tile;
    /// <summary>
    /// Index 0 is the default tile used for new, ghost and fallback tiles. The other indices are
    /// the types Change_Tile cycles through and the save format stores by number, so reordering the
    /// array changes what saved files load as.
    /// </summary>
    public GameObject[] Tiles;
    /// <summary>
    /// Water prefab spawned once by Set_Water_Plane, outside this object's hierarchy, so Clear
    /// never removes it.
    /// </summary>
    public GameObject Water;
    // trees
    public GameObject[] Tree_Tiles = new GameObject[3];
    /// <summary>
    /// Placed as a "wood" prop; Compare_Tile also returns -1 for any object carrying this prefab's
    /// name.
    /// </summary>
    public GameObject Wood_Tile;
    public GameObject Rock_Pilar;
    /// <summary>
    /// Place_Tile spawns this only on empty grid cells.
    /// </summary>
    public GameObject Boat;
    // data
    public int Width = 16;
    /// <summary>
    /// Width and Height give the grid size in tiles for new maps; a loaded map takes its size from
    /// the file instead.
    /// </summary>
    public int Height = 12;
    /// <summary>
    /// File name under Application.dataPath + "/Level Scripts/", with ".txt" appended when the name
    /// lacks it; Save_Map and Load_Map both build the path this way.
    /// </summary>
    public string LevelName = string.Empty;
    public TextAsset Level_File;
    /// <summary>
    /// Load, Save and Reset are one-shot buttons: Update acts on each once and then sets it back to
    /// false.
    /// </summary>
    public bool Load = false;
    public bool Save = false;
    public bool Reset = false;
    /// <summary>
    /// Placement flags read by Place_Tile. With none set, a left click places a default tile; when
    /// several are set, branch order decides, and some combinations place nothing on an empty cell.
    /// </summary>
    public bool Place_Wood = false;
    public bool Place_Tree = false;
    public bool Place_Rock_Pilar = false;
    public bool Place_Boat = false;
    #endregion public variables

    #region private variables
    [HideInInspector]
    public bool Dynamic_Mesh_Size = true;
    /// <summary>
    /// Hex radius; every grid spacing below is derived from it.
    /// </summary>
    private float Tile_size = 1.0f;
    /// <summary>
    /// Height of one tile layer. Layer k sits at y = k * Tile_depth, and Save_Map recovers k by
    /// dividing a tile's y by this value.
    /// </summary>
    private float Tile_depth = 0.5f;
    /// <summary>
    /// Receives the x and z offset that Update_Camera gives this object.
    /// </summary>
    private Vector2 grid_pos = Vector2.zero;
    #endregion

    #region local variables
    // gameobjects
    private GameObject hexagon;
    private GameObject water;
    /// <summary>
    /// Containers under this object for ghost markers, tiles and props. Generate_Map and Load_Map
    /// create fresh ones after Clear has queued the old ones for destruction.
    /// </summary>
    private GameObject ghosts;
    private GameObject tiles;
    private GameObject props;
    // loaded data
    private string Map_Data;
    /// <summary>
    /// Parsing scratch for Load_Map: the text rows, the comma-separated cells of one row, and the
    /// '|'-separated fields of one cell.
    /// </summary>
    private string[] Map_Rows;
    private string[] Map_Row;
    private string[] Map_Tile;
    /// <summary>
    /// The text after the '+' separator, split into one prop per line.
    /// </summary>
    private string Prop_Data;
    private string[] Props;
    // tile placement
    private float tile_width;
    /// <summary>
    /// tile_width is the hex radius and tile_height the row spacing (radius × √3). tile_half_height
    /// is the shift of odd columns, and tile_diagonal_width is half the radius, used by
    /// Update_Camera.
    /// </summary>
    private float tile_height;
    private float tile_half_height;
    private float tile_diagonal_width;
    /// <summary>
    /// Shared scratch for the position of the cell currently being built.
    /// </summary>
    private float x_pos;
    private float z_pos;
    /// <summary>
    /// Parsed top and bottom layer of the current cell in Load_Map.
    /// </summary>
    private float top_layer;
    private float bottom_layer;
    /// <summary>
    /// Total_tiles counts instances created by Generate_Map and Load_Map; Max_tiles is Width ×
    /// Height, used for the completeness log.
    /// </summary>
    private int Total_tiles;
    private int Max_tiles;
    // flags
    private bool loaded = false;
    private bool saved = false;
    // loaded map variables
    private int loaded_width;
    /// <summary>
    /// Size of the last loaded map: its row count and the cell count of its longest row. Save_Map
    /// and Update_Camera use these instead of Width and Height while loaded is true.
    /// </summary>
    private int loaded_height;
    #endregion local variables

    /// <summary>
    /// Checks the prefab references, pausing the editor through Debug.Break when one is missing. It
    /// then derives the hex metrics and, for positive dimensions, builds the first map, centres the
    /// camera and spawns the water once.
    /// </summary>
    void Start()
    {
        // error check variables
        if (Tiles == null)
        {
            Debug.LogError("ERROR: no default tile assigned");
            Debug.Break();
        }
        if (Tiles[0] == null)
        {
            Debug.LogError("ERROR: no tile assigned");
            Debug.Break();
        }
        if (Water == null)
        {
            Debug.LogError("ERROR: no water assigned");
            Debug.Break();
        }
        if (Tree_Tiles[0] == null || Tree_Tiles[1] == null || Tree_Tiles[2] == null)
        {
            Debug.LogError("ERROR: one or more tree tiles not assigned");
            Debug.Break();
        }
        if (Boat == null)
        {
            Debug.LogError("ERROR: no boat assigned");
            Debug.Break();
        }

        if (Dynamic_Mesh_Size)
        {
            // Half the x extent is taken as the hex radius, which matches the 1.5-radius column
            // spacing used for layout; the y extent becomes one layer's height.
            Tile_size = Tiles[0].transform.renderer.bounds.size.x / 2.0f;
            Tile_depth = Tiles[0].transform.renderer.bounds.size.y;
        }

        // calculate some important constants  
        tile_width = Tile_size;
        // For radius 1: tile_height ≈ 1.732, tile_half_height ≈ 0.866 and tile_diagonal_width =
        // sin 30° × 1 = 0.5.
        tile_height = tile_width * Mathf.Sqrt(3); // due to mesh.sin(60deg) = 0.87f                    
        tile_half_height = tile_height / 2.0f;
        tile_diagonal_width = Mathf.Sin(30 * Mathf.Deg2Rad) * tile_width;

        if (Width > 0 && Height > 0)
        {
            // generate initial map
            Generate_Map();
            // The camera step moves this object after the tiles exist, so the whole grid shifts
            // with it.
            Update_Camera();
            Set_Water_Plane();
        }
        else
            Debug.LogError("ERROR: invalid map dimensions: <= 0");
    }

    /// <summary>
    /// Handles the inspector buttons first, then mouse input: left click places, right click
    /// deletes and middle click cycles a tile's type. Each click casts one ray from the main
    /// camera.
    /// </summary>
    public void Update()
    {
        // load new map later
        if (Load)
        {
            // Clear only queues destruction, so the old containers survive until the frame ends
            // while Load_Map builds new ones. loaded is set after Load_Map, so the following
            // camera update and any later save use the file's size.
            Clear();
            Load_Map();
            loaded = true;
            Update_Camera();
            Load = false;
        }
        // save
        if (Save)
        {
            Save_Map();
            Save = false;
        }
        // reset editor
        if (Reset)
        {
            // With a loaded, named level, Reset rereads the file from disk and discards unsaved
            // edits; otherwise it drops back to a blank Width × Height grid.
            if (loaded && LevelName != string.Empty)
            {
                Clear();
                Load_Map();
                Debug.Log("RESET: " + LevelName);
            }
            else
            {
                // start with new dimensions
                loaded = false;
                if (Width > 0 && Height > 0)
                {
                    Clear();
                    Generate_Map();
                    // Forgets any text kept from an earlier load or save.
                    Map_Data = null;
                    Debug.Log("RESET: new " + Width + "x" + Height + " map");
                }
                else
                    Debug.LogError("ERROR: invalid map dimension: > 0");
            }
            // Either branch may change the map size, so the root offset and camera are recomputed.
            Update_Camera();
            Reset = false;
        }

        // raycast on user input
        if (Input.GetMouseButtonDown(0))
        {
            Place_Tile();
        }
        if (Input.GetMouseButtonDown(1))
        {
            Delete_Tile();
        }
        if (Input.GetMouseButtonDown(2))
        {
            Change_Tile();
        }        
    }

    /// <summary>
    /// Attempts to destroy the tiles amount of a user selected object
    /// </summary>
    public void Delete_Tile()
    {
        // A prop under the cursor is removed first; a tile is considered only when the ray misses
        // every prop.
        Ray mouse_ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        int Tiles_Layer_mask = 1 << 10;            // only collide with raycasts on the Tiles layer
        int Props_Layer_mask = 1 << 13;            // only collide with raycasts on the Props layer

        RaycastHit prop_info;
        if (Physics.Raycast(mouse_ray, out prop_info, Mathf.Infinity, Props_Layer_mask))
        {
            // Tree parts sit under a root tagged "prop", so a hit on any part removes the whole
            // tree. Objects whose parent lacks that tag, such as props directly under the Props
            // container, are removed themselves.
            if (prop_info.collider.gameObject.transform.parent.tag == "prop")
                Destroy(prop_info.collider.gameObject.transform.parent.gameObject);
            else
                Destroy(prop_info.collider.gameObject);
        }
        else
        {
            RaycastHit tile_info;
            Ray second_ray;
            if (Physics.Raycast(mouse_ray, out tile_info, Mathf.Infinity, Tiles_Layer_mask))
            {
                // check if tile if covered by props
                Vector3 pos = tile_info.collider.gameObject.transform.position;
                // Casting straight down from 10 units above the hit tile finds the topmost tile of
                // that column. The tile is deleted only if it is that top one, so stacks shrink
                // from the top.
                second_ray = new Ray(new Vector3(pos.x, tile_info.collider.gameObject.transform.position.y + 10.0f, tile_info.collider.gameObject.transform.position.z), Vector3.down);

                RaycastHit _info;
                if (Physics.Raycast(second_ray, out _info, Mathf.Infinity, Tiles_Layer_mask))
                {
                    if (tile_info.collider.gameObject == _info.collider.gameObject)
                    {
                        // move found prop wherever the tile will be
                        RaycastHit _prop_info;
                        GameObject prop;
                        // A prop standing on this column is moved to the removed tile's y and z,
                        // so it keeps resting on the stack one layer lower.
                        if (Physics.Raycast(second_ray, out _prop_info, Mathf.Infinity, Props_Layer_mask))
                        {
                            if (_prop_info.collider.gameObject.transform.parent.tag == "prop")
                                prop = _prop_info.collider.gameObject.transform.parent.gameObject;
                            else
                                prop = _prop_info.collider.gameObject;

                            prop.transform.position = new Vector3(prop.transform.position.x, tile_info.collider.gameObject.transform.position.y, tile_info.collider.gameObject.transform.position.z);

                            // if the prop ends up below the level, delete it
                            if (tile_info.collider.gameObject.transform.position.y == 0)
                                Destroy(prop);
                        }
                        Destroy(tile_info.collider.gameObject);
                    }
                }
            }
        }        
    }

    /// <summary>
    /// Attempts to place the chosen tile onto the map
    /// </summary>
    public void Place_Tile()
    {
        Vector3 spawn_pos;
        Ray mouse_ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        int Tiles_Layer_mask = 1 << 10;            // only collide with raycasts on the Tiles layer
        int Props_Layer_mask = 1 << 13;            // only collide with raycasts on the Props layer
        int Ghost_Layer_mask = 1 << 12;            // only collide with raycasts on the Ghosts layer

        // check against existing tile first
        RaycastHit tile_info;
        // A hit on a real tile stacks onto it; failing that, a hit on a ghost fills an empty cell
        // at ground level.
        if (Physics.Raycast(mouse_ray, out tile_info, Mathf.Infinity, Tiles_Layer_mask))
        {
            // check if tile is covered
            Vector3 pos = tile_info.collider.gameObject.transform.position;
            // Uses the same top-of-column test as Delete_Tile: placement happens only on the
            // topmost tile, one Tile_depth above it.
            Ray second_ray = new Ray(new Vector3(pos.x, tile_info.collider.gameObject.transform.position.y + 10.0f, tile_info.collider.gameObject.transform.position.z), Vector3.down);

            RaycastHit _info;
            if (Physics.Raycast(second_ray, out _info, Mathf.Infinity, Tiles_Layer_mask))
            {
                if (tile_info.collider.gameObject == _info.collider.gameObject)
                {
                    RaycastHit prop_info;
                    GameObject prop;
                    if (Physics.Raycast(second_ray, out prop_info, Mathf.Infinity, Props_Layer_mask))
                    {
                        // With a prop already on the column, only a plain tile can be added, and
                        // only when no placement flag is set. The stack grows by one and the prop
                        // is lifted onto the new top; with Tile_depth 0.5, a top tile at y 1.0
                        // gets a new tile at 1.5 and the prop moves to 2.0.
                        if (!Place_Wood && !Place_Tree && !Place_Rock_Pilar && !Place_Boat)
                        {
                            if (prop_info.collider.gameObject.transform.parent.tag == "prop")
                                prop = prop_info.collider.gameObject.transform.parent.gameObject;
                            else
                                prop = prop_info.collider.gameObject;

                            spawn_pos = tile_info.collider.gameObject.transform.position;
                            spawn_pos.y += Tile_depth;

                            // The new tile takes the prefab's name plus the tiles layer and tag,
                            // which the raycasts and Compare_Tile rely on.
                            hexagon = Instantiate(Tiles[0], spawn_pos, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                            hexagon.transform.parent = tiles.transform;
                            hexagon.layer = 10;
                            hexagon.tag = "tile";
                            hexagon.name = Tiles[0].name;

                            prop.transform.position = new Vector3(prop.transform.position.x, hexagon.transform.position.y + Tile_depth, prop.transform.position.z);
                        }
                    }
                    else
                    {
                        spawn_pos = tile_info.collider.gameObject.transform.position;
                        spawn_pos.y += Tile_depth;

                        // Flag priority on an existing tile is wood, then rock, then tree.
                        // Place_Boat has no branch here, so with only that flag set a default tile
                        // is stacked.
                        if (Place_Wood)
                        {
                            hexagon = Instantiate(Wood_Tile, spawn_pos, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                            hexagon.transform.parent = props.transform;
                            hexagon.layer = 13;
                            hexagon.tag = "prop";
                            hexagon.name = "wood";
                        }
                        else if (Place_Rock_Pilar)
                        {
                            hexagon = Instantiate(Rock_Pilar, spawn_pos, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                            hexagon.transform.parent = props.transform;
                            hexagon.layer = 13;
                            hexagon.tag = "prop";
                            hexagon.name = "rock";
                        }
                        else if (Place_Tree)
                        {
                            // Create_Tree builds the tree at the origin; moving and reparenting
                            // its root afterwards carries all parts along.
                            hexagon = Create_Tree();                            
                            hexagon.transform.position = spawn_pos;
                            hexagon.transform.parent = props.transform;
                            hexagon.layer = 13;
                            hexagon.tag = "prop";
                            hexagon.name = "tree";
                        }
                        else
                        {
                            hexagon = Instantiate(Tiles[0], spawn_pos, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                            hexagon.transform.parent = tiles.transform;
                            hexagon.layer = 10;
                            hexagon.tag = "tile";
                            hexagon.name = Tiles[0].name;
                        }
                    }
                }
            }
        }        
        else if (Physics.Raycast(mouse_ray, out tile_info, Mathf.Infinity, Ghost_Layer_mask))
        {
            Vector3 pos = tile_info.collider.gameObject.transform.position;
            // The ghost's column is probed from 10 units up. If a tile is found, the cell is not
            // empty and nothing happens.
            Ray second_ray = new Ray(new Vector3(pos.x, tile_info.collider.gameObject.transform.position.y + 10.0f, tile_info.collider.gameObject.transform.position.z), Vector3.down);

            // check if there is a tile selected by ray
            RaycastHit t_info;
            if (Physics.Raycast(second_ray, out t_info, Mathf.Infinity, Tiles_Layer_mask))
            {
                // do nothing
            }
            // check if there is already a prop there
            else if (Physics.Raycast(second_ray, out t_info, Mathf.Infinity, Props_Layer_mask))
            {
                // An empty cell holding a prop gets a tile one Tile_depth above the ghost, which
                // is y = 0 since ghosts sit at -Tile_depth. The prop is then lifted onto it at y =
                // Tile_depth.
                GameObject prop;

                // move prop, create tile where the ghost is
                spawn_pos = tile_info.collider.gameObject.transform.position;
                spawn_pos.y += Tile_depth;

                hexagon = Instantiate(Tiles[0], spawn_pos, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                hexagon.transform.parent = tiles.transform;
                hexagon.layer = 10;
                hexagon.tag = "tile";
                hexagon.name = Tiles[0].name;

                if (t_info.collider.gameObject.transform.parent.tag == "prop")
                    prop = t_info.collider.gameObject.transform.parent.gameObject;
                else
                    prop = t_info.collider.gameObject;

                prop.transform.position = new Vector3(prop.transform.position.x, hexagon.transform.position.y + Tile_depth, prop.transform.position.z);
            }
            // no tile selected nor already a prop there
            else
            {
                // In a truly empty cell the new object stands at ground level, y = 0.
                spawn_pos = tile_info.collider.gameObject.transform.position;
                spawn_pos.y = 0;

                // Each branch needs exactly its own flag among wood, rock and boat. Place_Tree is
                // not checked here, so a tree flag alone yields a tile, and two of these flags
                // together place nothing.
                if (!Place_Wood && !Place_Rock_Pilar && !Place_Boat)
                {
                    hexagon = Instantiate(Tiles[0], spawn_pos, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                    hexagon.transform.parent = this.transform;
                    hexagon.layer = 10;
                    hexagon.tag = "tile";
                    hexagon.name = Tiles[0].name;
                }
                else if (!Place_Wood && !Place_Rock_Pilar && Place_Boat)
                {
                    hexagon = Instantiate(Boat, spawn_pos, Quaternion.identity) as GameObject;
                    // The Boat script is disabled so it receives no Update calls while editing.
                    hexagon.GetComponent<Boat>().enabled = false;
                    hexagon.transform.parent = props.transform;
                    hexagon.layer = 13;
                    hexagon.tag = "prop";
                    hexagon.name = "boat";
                }
                else if (Place_Wood && !Place_Rock_Pilar && !Place_Boat)
                {
                    hexagon = Instantiate(Wood_Tile, spawn_pos, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                    hexagon.transform.parent = props.transform;
                    hexagon.layer = 13;
                    hexagon.tag = "prop";
                    hexagon.name = "wood";
                }
                else if (!Place_Wood && Place_Rock_Pilar && !Place_Boat)
                {
                    hexagon = Instantiate(Rock_Pilar, spawn_pos, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                    hexagon.transform.parent = props.transform;
                    hexagon.layer = 13;
                    hexagon.tag = "prop";
                    hexagon.name = "rock";
                }
            }            
        }
    }
   
    /// <summary>
    /// Cycles between the tile types
    /// </summary>
    public void Change_Tile()
    {
        // Swaps the clicked tile for the next prefab in Tiles, wrapping from the last back to
        // index 0. Any tile the ray hits can be changed, not only the top of a column.
        Vector3 spawn_pos;
        Ray mouse_ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit info;
        int mask = 1 << 10;            // only collide with raycasts on the Tiles layer

        if (Physics.Raycast(mouse_ray, out info, Mathf.Infinity, mask))
        {
            spawn_pos = info.collider.gameObject.transform.position;

            // Compare_Tile matches by name, which is why spawned tiles are renamed to their
            // prefab's name instead of keeping Unity's "(Clone)" suffix. With three types, a
            // Tiles[1] tile becomes Tiles[2] and a Tiles[2] tile becomes Tiles[0]; a wood-named
            // tile gives -1 and becomes Tiles[0].
            int hit_prefab = Compare_Tile(info.collider.gameObject);

            // end of the line
            if (hit_prefab == (Tiles.Length - 1))
            {
                hexagon = Instantiate(Tiles[0], spawn_pos, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                hexagon.name = Tiles[0].name;
            }
            else // try to go up the list
            {
                hexagon = Instantiate(Tiles[hit_prefab + 1], spawn_pos, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                hexagon.name = Tiles[hit_prefab + 1].name;
            }

            hexagon.transform.parent = tiles.transform;
            hexagon.layer = 10;
            hexagon.tag = "tile";

            // The old tile is destroyed after its replacement has been spawned at the same
            // position.
            Destroy(info.collider.gameObject);
        }
    }

    /// <summary>
    /// Clears the editor of all tiles
    /// </summary>
    public void Clear()
    {
        // Destroys every child of this object, such as the Ghosts, Tiles and Props containers.
        // Destroy is deferred to the end of the frame, so childCount stays constant during the
        // loop and index i reaches each child.
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            if (gameObject.transform.GetChild(i).GetComponent<Rigidbody>() != null)
                Destroy(gameObject.transform.GetChild(i).GetComponent<Rigidbody>());
            if (gameObject.transform.GetChild(i).GetComponent<MeshCollider>() != null)
                Destroy(gameObject.transform.GetChild(i).GetComponent<MeshCollider>());
            if (gameObject.transform.GetChild(i).GetComponent<MeshFilter>() != null)
                Destroy(gameObject.transform.GetChild(i).GetComponent<MeshFilter>());
            if (gameObject.transform.GetChild(i).GetComponent<MeshRenderer>() != null)
                Destroy(gameObject.transform.GetChild(i).GetComponent<MeshRenderer>());

            Destroy(gameObject.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Generates a new set of tiles based on 'height' and 'width'
    /// </summary>
    public void Generate_Map()
    {
        // With this object at the origin, the instantiation positions below equal local offsets
        // under it; Update_Camera moves the object later.
        gameObject.transform.position = Vector3.zero;

        // Ghost markers are laid on the same hex grid, one layer below ground.
        Generate_Ghost_Tiles(Height, Width);

        // parent object for tiles
        tiles = new GameObject();
        tiles.transform.parent = gameObject.transform;
        tiles.name = "Tiles";

        // parent object for props
        props = new GameObject();
        props.transform.parent = gameObject.transform;
        props.name = "Props";

        Total_tiles = 0;
        Max_tiles = Width * Height;

        // generate a 'width x height' grid of level tiles
        for (int i = 0; i < Height; i++)
        {
            for (int j = 0; j < Width; j++)
            {
                // Columns are 1.5 radii apart and rows one tile_height apart; odd columns shift
                // down half a height, and z is negated so rows run toward -z. With radius 1, cell
                // j = 3, i = 2 lands at x = 4.5, z = -(2 × 1.732 + 0.866) ≈ -4.33.
                x_pos = j * (tile_width * 1.5f);
                z_pos = i * (tile_height);
                if ((j % 2) == 1)
                    z_pos += tile_half_height;

                z_pos *= -1.0f;

                hexagon = Instantiate(Tiles[0], new Vector3(x_pos, 0, z_pos), Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                hexagon.name = Tiles[0].name;
                hexagon.transform.parent = tiles.transform;
                hexagon.layer = 10;
                hexagon.tag = "tile";
                Total_tiles++;
            }
        }

        // Logs only when every cell was filled.
        if (Total_tiles == Max_tiles)
            Debug.Log("GENERATED NEW MAP: " + Width + "x" + Height);
    }

    /// <summary>
    /// Loads map from .txt file
    /// </summary>
    public void Load_Map()
    {
        // Rebuilds the map from the file named by LevelName; Update runs Clear before calling it.
        // Rows are split on '\n' and cells on ','; each cell is "top", "top|bottom" or
        // "top|bottom|type", and text after a '+' lists props. Ghosts are sized to the rows read,
        // and props are placed last.
        string dir = string.Empty;
        gameObject.transform.position = Vector3.zero;

        // parent object for tiles
        tiles = new GameObject();
        tiles.transform.parent = gameObject.transform;
        tiles.name = "Tiles";

        // check if asks to reset to a blank map
        if (loaded && Reset)
        {
            // Applies only during a Reset after a load: an empty name marks the editor unloaded
            // and returns, leaving just the empty Tiles container.
            if (LevelName == string.Empty)
            {
                loaded = false;
                return;
            }
        }

        // read the map saved under LevelName, from where Save_Map writes it
        dir = Application.dataPath + "/Level Scripts/" + LevelName;
        if (!dir.Contains(".txt"))
            dir += ".txt";
        // File.ReadAllText throws if the file is missing, and then nothing after this line runs.
        Map_Data = File.ReadAllText(dir);

        if (Map_Data.Contains("+"))
        {
            // Save_Map writes the grid, then "\n+", then one line per prop, so the first piece is
            // the grid and the second the prop list.
            string[] split = Map_Data.Split(new char[] { '+' });            
            Map_Data = split[0];
            Prop_Data = split[1];

            Map_Rows = Map_Data.Split(new char[] { '\n' });
            Props = Prop_Data.Split(new char[] { '\n' });
            // The prop list begins right after '+' with a line break, so its first entry is empty
            // or a lone carriage return and is dropped.
            if (Props[0].Length <= 1)
            {
                string[] tmp = new string[Props.Length - 1];
                for (int i = 0; i < tmp.Length; i++)
                {
                    tmp[i] = Props[i + 1];
                }
                Props = tmp;
            }

            // The grid text ends with the '\n' before '+', which leaves an empty last row that is
            // dropped here.
            if (Map_Rows[Map_Rows.Length - 1].Length <= 1)
            {
                string[] tmp = new string[Map_Rows.Length - 1];
                for (int i = 0; i < tmp.Length; i++)
                {
                    tmp[i] = Map_Rows[i];
                }
                Map_Rows = tmp;
            }
        }
        else
        {
            // no props in this file, so none are kept from the last load
            Prop_Data = null;
            Map_Rows = Map_Data.Split(new char[] { '\n' });
            // Without a '+', a trailing line break would likewise leave an empty last row; any
            // last row of one character or less is removed.
            if (Map_Rows[Map_Rows.Length - 1].Length <= 1)
            {
                string[] tmp = new string[Map_Rows.Length - 1];
                for (int i = 0; i < tmp.Length; i++)
                {
                    tmp[i] = Map_Rows[i];
                }
                Map_Rows = tmp;
            }
        }

        
        Total_tiles = 0;
        // The map size comes from the file: the row count gives the height and the longest row's
        // cell count gives the width.
        loaded_height = Map_Rows.Length;
        loaded_width = 0;

        // generate a 'width x height' grid of level tiles
        for (int i = 0; i < Map_Rows.Length; i++)
        {
            Map_Row = Map_Rows[i].Split(new char[] { ',' });

            if (Map_Row.Length > loaded_width)
                loaded_width = Map_Row.Length;

            for (int j = 0; j < Map_Row.Length; j++)
            {
                Map_Tile = Map_Row[j].Split(new char[] { '|' });

                x_pos = j * (tile_width * 1.5f);
                z_pos = i * (tile_height);
                if ((j % 2) == 1)
                    z_pos += tile_half_height;

                z_pos *= -1.0f;

                // tiles
                if (Map_Tile.Length == 1 && float.TryParse(Map_Tile[0], out top_layer))
                {
                    // default [stone] block
                    if (top_layer >= 0)
                    {
                        for (int k = 0; k <= top_layer; k++)
                        {
                            hexagon = Instantiate(Tiles[0], new Vector3(x_pos, k * Tile_depth, z_pos), Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                            hexagon.transform.parent = tiles.transform;
                            hexagon.name = string.Empty + Tiles[0].name;
                            hexagon.layer = 10;
                            hexagon.tag = "tile";
                            Total_tiles++;
                        }
                    }
                }
                else if (Map_Tile.Length == 2 && float.TryParse(Map_Tile[0], out top_layer) && float.TryParse(Map_Tile[1], out bottom_layer))
                {
                    // default [stone] block
                    if (top_layer >= bottom_layer)
                    {
                        for (int k = (int)bottom_layer; k <= top_layer; k++)
                        {
                            hexagon = Instantiate(Tiles[0], new Vector3(x_pos, k * Tile_depth, z_pos), Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                            hexagon.transform.parent = tiles.transform;
                            hexagon.name = Tiles[0].name;
                            hexagon.layer = 10;
                            hexagon.tag = "tile";
                            Total_tiles++;
                        }
                    }
                }
                else if (Map_Tile.Length == 3 && float.TryParse(Map_Tile[0], out top_layer) && float.TryParse(Map_Tile[1], out bottom_layer))
                {
                    // everything else
                    if (top_layer >= bottom_layer)
                    {
                        for (int k = (int)bottom_layer; k <= top_layer; k++)
                        {
                            int tile_nr;
                            if (int.TryParse(Map_Tile[2], out tile_nr))
                            {
                                if (tile_nr >= 0 && tile_nr < Tiles.Length && Tiles[tile_nr] != null)
                                {
                                    hexagon = Instantiate(Tiles[tile_nr], new Vector3(x_pos, k * Tile_depth, z_pos), Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                                    hexagon.name = string.Empty + Tiles[tile_nr].name;
                                }
                                else
                                {
                                    Debug.LogError("ERROR: missing tile nr[" + tile_nr + "], using tile_nr [0]");
                                    hexagon = Instantiate(Tiles[0], new Vector3(x_pos, k * Tile_depth, z_pos), Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                                    hexagon.name = string.Empty + Tiles[0].name;
                                }
                            }
                            else
                            {
                                hexagon = Instantiate(Tiles[0], new Vector3(x_pos, k * Tile_depth, z_pos), Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                                hexagon.name = string.Empty + Tiles[0].name;
                            }

                            hexagon.transform.parent = tiles.transform;
                            hexagon.layer = 10;
                            hexagon.tag = "tile";
                            Total_tiles++;
                        }
                    }
                }
            }
        }

        // Ghosts are built after the rows so they cover the file's size rather than Width ×
        // Height.
        Generate_Ghost_Tiles(loaded_height, loaded_width);

        // parent object for props
        props = new GameObject();
        props.transform.parent = gameObject.transform;
        props.name = "Props";

        // props
        if (Prop_Data != null && Prop_Data.Length > 0)
        {
            string[] split;
            for (int i = 0; i < Props.Length; i++)
            {
                // Each prop line is "x|y|z|name", with coordinates saved relative to this object.
                // They are applied while this object sits at the origin, and Update_Camera then
                // shifts them together with the grid.
                split = Props[i].Split(new char[] { '|' });

                // All four prop names are four letters long, so anything past four characters,
                // such as a trailing carriage return, is cut off before matching.
                if (split[3].Length > 4)
                    split[3] = split[3].Remove(4);


                float x;
                float y;
                float z;

                // Lines whose coordinates fail to parse, or whose name is none of the four, create
                // nothing.
                if (float.TryParse(split[0], out x) && float.TryParse(split[1], out y) && float.TryParse(split[2], out z) && split[3] == "tree")
                {
                    // tree
                    Vector3 spawn_pos = new Vector3(x, y, z);
                    hexagon = Create_Tree();                    
                    hexagon.transform.parent = props.transform;
                    hexagon.transform.position = spawn_pos;                    
                    hexagon.layer = 13;
                    hexagon.tag = "prop";
                    hexagon.name = "tree";
                }
                else if (float.TryParse(split[0], out x) && float.TryParse(split[1], out y) && float.TryParse(split[2], out z) && split[3] == "boat")
                {
                    // boat
                    Vector3 spawn_pos = new Vector3(x, y, z);
                    hexagon = Instantiate(Boat, Vector3.zero, Quaternion.identity) as GameObject;
                    hexagon.transform.parent = props.transform;
                    hexagon.transform.position = spawn_pos;
                    hexagon.layer = 13;
                    hexagon.tag = "prop";
                    hexagon.name = "boat";
                }
                else if (float.TryParse(split[0], out x) && float.TryParse(split[1], out y) && float.TryParse(split[2], out z) && split[3] == "wood")
                {
                    // wood
                    Vector3 spawn_pos = new Vector3(x, y, z);
                    hexagon = Instantiate(Wood_Tile, Vector3.zero, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                    hexagon.transform.parent = props.transform;
                    hexagon.transform.position = spawn_pos;
                    hexagon.layer = 13;
                    hexagon.tag = "prop";
                    hexagon.name = "wood";
                }
                else if (float.TryParse(split[0], out x) && float.TryParse(split[1], out y) && float.TryParse(split[2], out z) && split[3] == "rock")
                {
                    // rock
                    Vector3 spawn_pos = new Vector3(x, y, z);
                    hexagon = Instantiate(Rock_Pilar, Vector3.zero, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                    hexagon.transform.parent = props.transform;
                    hexagon.transform.position = spawn_pos;
                    hexagon.layer = 13;
                    hexagon.tag = "prop";
                    hexagon.name = "rock";
                }
            }
        }

        Debug.Log("LOADED: " + LevelName);
    }

    /// <summary>
    /// Save the current map as .txt file for GameObject parser
    /// </summary>
    public void Save_Map()
    {
        // Samples the scene by casting rays at each cell centre rather than reading stored data,
        // so the file reflects exactly what is placed. Each cell becomes "x" or a layer range with
        // a type, and props follow after a '+' line.
        string contents = string.Empty;
        string row = string.Empty;
        string prop_line = string.Empty;
        string directory = string.Empty;

        // check for correct name
        if (!loaded && LevelName != string.Empty)
            directory = "/Level Scripts/" + LevelName + string.Empty;
        else if (!loaded && LevelName == string.Empty)
            directory = "/Level Scripts/" + LevelName + string.Empty;
        else if (loaded)
            directory = "/Level Scripts/" + LevelName + string.Empty;
        else
        {
            Debug.LogError("ERROR: invalid level name");
            return;
        }

        if (!directory.Contains(".txt"))
            directory += ".txt";

        // The writer opens the file and overwrites any earlier contents before anything is
        // sampled.
        StreamWriter sw = new StreamWriter(Application.dataPath + directory);

        Vector3 pos = Vector3.zero;
        Ray ray;
        RaycastHit tile_info;
        RaycastHit prop_info;

        int Tiles_Layer_mask = 1 << 10;            // only collide with raycasts on the Tiles layer
        int Props_Layer_mask = 1 << 13;            // only collide with raycasts on the Props layer
        
        int width;
        int height;
        int top = 0;
        int bottom = 0;
        int tile_type = -1;

        // A loaded map is written at its file size, and a generated one at Width × Height.
        if (loaded)
        {
            height = loaded_height;
            width = loaded_width;
        }
        else
        { 
            height = Height;
            width = Width;
        }

        // generate a 'width x height' grid of level tiles
        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                // Cell centres use the same offsets as Generate_Map, added to this object's
                // current position because Update_Camera has moved it.
                pos = gameObject.transform.position;
                pos.x += j * (tile_width * 1.5f);
                pos.z -= i * (tile_height);

                if ((j % 2) == 1)
                {
                    pos.z -= tile_half_height;
                }
                    

                // A downward ray from y = 10 finds the topmost tile, and the upward ray from y =
                // -10 below finds the lowest. Ghost markers are on layer 12, so neither ray hits
                // them.
                pos.y = 10.0f;
                ray = new Ray(pos, Vector3.down);
                RaycastHit info;
                if (Physics.Raycast(ray, out info, Mathf.Infinity, Tiles_Layer_mask))
                {
                    Vector3 _pos = info.collider.gameObject.transform.position;
                    // The layer index comes from height: with Tile_depth 0.5, a top tile at y =
                    // 1.0 gives top = 2. Only the top tile's prefab is recorded as the cell's
                    // type.
                    top = (int)Mathf.Round((_pos.y / Tile_depth));
                    tile_type = Compare_Tile(info.collider.gameObject);
                    
                    // check if prop is on top of the tile
                    if (Physics.Raycast(ray, out prop_info, Mathf.Infinity, Props_Layer_mask))
                    {
                        GameObject prop;
                        // fake the tile being below water level
                        if (prop_info.collider.gameObject.transform.parent.tag == "prop")
                            prop = prop_info.collider.gameObject.transform.parent.gameObject;
                        else
                            prop = prop_info.collider.gameObject;

                        // A wood or rock prop on the column makes the whole cell save as "x"; the
                        // prop itself is still written in the prop section.
                        if (prop.name == "wood")
                            top = -1;
                        if (prop.name == "rock")
                            top = -1;
                    }
                }
                else
                    top = -1;
                
                pos.y = -10.0f;
                ray = new Ray(pos, Vector3.up);
                if (Physics.Raycast(ray, out info, Mathf.Infinity, Tiles_Layer_mask))
                {
                    bottom = (int)Mathf.Round(info.collider.gameObject.transform.position.y / Tile_depth);
                }
                else
                    bottom = -1;

                // Cell text is "x" when empty, "top|top|#" when the top tile carries the wood
                // name, and "top|bottom|type" otherwise.
                if (top == -1)
                    row += "x";
                else
                {
                    if (tile_type == -1 && top != -1)
                        row += string.Empty + top + "|" + top + "|#";
                    else if (tile_type >= Tiles.Length || tile_type < 0)
                        row += string.Empty + top + "|" + bottom + "|0";
                    else
                        row += string.Empty + top + "|" + bottom + "|" + tile_type;
                }

                // Commas go only between cells and line breaks only between rows, so Load_Map's
                // splits yield exactly width fields and height rows.
                if (j < (width - 1))
                {
                    row += ",";
                }
            }

            if (i < (height - 1))
                contents += row + System.Environment.NewLine;
            else
                contents += row;

            row = string.Empty;
        }

        // load prop positions
        if (props != null && props.transform.childCount > 0)
        {
            // The prop section opens with "\n+", and each prop adds a line break before its own
            // line; this is the empty first entry Load_Map drops.
            contents += "\n+";
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    pos = gameObject.transform.position;
                    pos.x += j * (tile_width * 1.5f);
                    pos.z -= i * (tile_height);

                    if ((j % 2) == 1)
                        pos.z -= tile_half_height;

                    pos.y = 10.0f;
                    ray = new Ray(pos, Vector3.down);
                    Props_Layer_mask = 1 << 13;
                    // Each cell centre contributes at most the nearest prop hit from above, so a
                    // prop away from every cell centre is not written.
                    if (Physics.Raycast(ray, out prop_info, Mathf.Infinity, Props_Layer_mask))
                    {
                            contents += System.Environment.NewLine;

                            GameObject prop;
                            if (prop_info.collider.gameObject.transform.parent.tag == "prop")
                                prop = prop_info.collider.gameObject.transform.parent.gameObject;
                            else
                                prop = prop_info.collider.gameObject;

                            Vector3 _pos = prop.transform.position;
                            // Positions are stored relative to this object, so a reload, which
                            // starts at the origin, restores them in the same place relative to
                            // the grid.
                            _pos -= gameObject.transform.position;

                            // Tree, boat, wood and rock each write their name as the fourth field;
                            // an object with any other name contributes only a line break.
                            if (prop.name == "tree")
                                prop_line = string.Empty + _pos.x + "|" + _pos.y + "|" + _pos.z + "|tree";
                            if (prop.name == "boat")
                                prop_line = string.Empty + _pos.x + "|" + _pos.y + "|" + _pos.z + "|boat";
                            else if (prop.name == "wood")
                                prop_line = string.Empty + _pos.x + "|" + _pos.y + "|" + _pos.z + "|wood";
                            else if (prop.name == "rock")
                                prop_line = string.Empty + _pos.x + "|" + _pos.y + "|" + _pos.z + "|rock";

                            if (prop_line.Length > 0)
                                contents += prop_line;

                            prop_line = string.Empty;
                        }
                    }
                }
            }

        try
        {
            sw.Write(contents);
            // The saved text is kept as the current map; Load_Map reads it back from the file.
            Map_Data = contents;
            if (LevelName.Contains(".txt"))
                Debug.Log("SAVED: " + LevelName);
            else
                Debug.Log("SAVED: " + LevelName + ".txt");
        }
        catch
        {
            if (LevelName.Contains(".txt"))
                Debug.Log("FAILED TO SAVE: " + LevelName);
            else
                Debug.Log("FAILED TO SAVE: " + LevelName + ".txt");
        }
        // Closing the writer flushes the text to disk.
        sw.Close();
    }

    /// <summary>
    /// Resizes ortographic camera along to be always perpendicular to the center of the map
    /// </summary>
    public void Update_Camera()
    {
        // resize camera view to fit to whole map
        Vector3 editor_pos = new Vector3();
        // Moves this object so the grid's centre lands near the world origin. The main camera is
        // then placed above and in front of the origin, looking at it, with its distance growing
        // with the map's height.
        Vector3 camera_pos = new Vector3();
        float distance_x;
        float distance_z;
        float x_distance_modifier = -1.56625f;
        float z_distance_modifier = 1.9f;

        if (loaded)
        {
            editor_pos.x = -1 * (((loaded_width * (tile_width + tile_diagonal_width) - (tile_width + 2 * tile_diagonal_width)) / 2));
            editor_pos.z = ((loaded_height * tile_height) - tile_diagonal_width) / 2;
            gameObject.transform.position = editor_pos;

            grid_pos.x = editor_pos.x;
            grid_pos.y = editor_pos.z;

            distance_x = x_distance_modifier * (loaded_height + 2);
            distance_z = z_distance_modifier * (loaded_height + 3);
            if ((loaded_height + 2) < 5)
            {
                distance_z = z_distance_modifier * 5;
                distance_x = x_distance_modifier * 4;
            }
        }
        else
        { 
            // With radius 1 and a 16 × 12 map: x = -(16 × 1.5 - 2) / 2 = -11 and z = (12 × 1.732 -
            // 0.5) / 2 ≈ 10.14, about half of the grid's 22.5 extent in x and 19.9 extent toward
            // -z.
            editor_pos.x = -1 * (((Width * (tile_width + tile_diagonal_width) - (tile_width + 2 * tile_diagonal_width)) / 2));
            editor_pos.z = ((Height * tile_height) - tile_diagonal_width) / 2;
            gameObject.transform.position = editor_pos;

            grid_pos.x = editor_pos.x;
            grid_pos.y = editor_pos.z;

            // The camera distance depends only on the row count: for 12 rows the camera goes to z
            // = -1.56625 × 14 ≈ -21.93 and y = 1.9 × 15 = 28.5.
            distance_x = x_distance_modifier * (Height + 2);
            distance_z = z_distance_modifier * (Height + 3);
            // Maps with fewer than three rows use a fixed close position instead: y = 9.5 and z ≈
            // -6.27.
            if ((Height + 2) < 5)
            {
                distance_z = z_distance_modifier * 5;
                distance_x = x_distance_modifier * 4;
            }
        }

        camera_pos.x = 0;
        camera_pos.z = distance_x;
        camera_pos.y = distance_z;
        // x stays 0, so the camera looks straight at the origin where the grid is now centred.
        Camera.mainCamera.transform.position = camera_pos;
        Camera.mainCamera.transform.LookAt(new Vector3(0,0,0));
    }

    /// <summary>
    /// Spawns the water prefab at the origin, 0.35 of a layer above ground, and gives it a
    /// MeshCollider. Only Start calls this, so resets and loads keep the same water.
    /// </summary>
    public void Set_Water_Plane()
    {
        // spawn water
        Vector3 spawn_pos = new Vector3(0, Tile_depth * 0.35f, 0);
        water = Instantiate(Water, spawn_pos, Quaternion.identity) as GameObject;
        water.name = "water";

        water.AddComponent<MeshCollider>();
    }

    /// <summary>
    /// Compares '_tile' against the elements in the Tiles array
    /// </summary>
    /// <param name="_tile"></param>
    /// <returns>matching tiles array position, -1 for wood, else 0</returns>
    public int Compare_Tile(GameObject _tile)
    {
        // The first matching name wins. Unknown names count as type 0, and wood-named objects as
        // -1, which Save_Map writes as "#".
        for (int i = 0; i < Tiles.Length; i++)
        {
            if (_tile.name == Tiles[i].name)
                return i;
        }

        if (_tile.name == Wood_Tile.name)
            return -1;
        else
            return 0;
    }

    public GameObject Create_Tree()
    {
        // Builds a tree as an empty root on the props layer, with a root piece, four trunk pieces
        // and a canopy stacked one Tile_depth apart. With Tile_depth 0.5, the trunks sit at 0.5 to
        // 2.0 and the canopy at 2.5; the root is tagged "prop" so a click on any part resolves to
        // the whole tree.
        GameObject tree = new GameObject();
        GameObject part;
        Vector3 spawn_pos = Vector3.zero;

        tree.name = "tree";
        tree.tag = "prop";
        tree.transform.position = spawn_pos;
        // Parts are positioned while the root is at the origin, so their offsets hold once callers
        // move or reparent the root.
        tree.transform.parent = gameObject.transform;
        tree.layer = 13;

        part = Instantiate(Tree_Tiles[0], spawn_pos, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;        
        part.transform.parent = tree.transform;
        part.layer = 13;
        part.tag = "prop";
        part.name = "root";

        for (int j = 0; j < 4; j++)
        {
            spawn_pos.y += Tile_depth;
            part = Instantiate(Tree_Tiles[1], spawn_pos, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
            part.transform.parent = tree.transform;
            part.layer = 13;
            part.tag = "prop";
            part.name = "trunk";
        }

        spawn_pos.y += Tile_depth;

        part = Instantiate(Tree_Tiles[2], spawn_pos, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
        part.transform.parent = tree.transform;
        part.layer = 13;
        part.tag = "prop";
        part.name = "canopy";

        return tree;
    }

    /// <summary>
    /// Generates ghost tiles to help mark empty spaces
    /// </summary>
    public void Generate_Ghost_Tiles(int height, int width)
    {
        // Ghosts are invisible, clickable markers on layer 12, one per cell of the given size and
        // one layer below ground. Place_Tile uses them to find empty cells.
        ghosts = new GameObject();
        ghosts.transform.parent = gameObject.transform;
        ghosts.name = "Ghosts";
        // generate a 'width x height' grid of level tiles
        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                x_pos = j * (tile_width * 1.5f);
                z_pos = i * (tile_height);
                if ((j % 2) == 1)
                    z_pos += tile_half_height;

                z_pos *= -1.0f;

                hexagon = Instantiate(Tiles[0], new Vector3(x_pos, -1 * Tile_depth, z_pos), Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                hexagon.name = "ghost";
                hexagon.transform.parent = ghosts.transform;
                hexagon.layer = 12;

                // sync the collider so it doesn't pop out of the mesh, renders collider a little thinner
                MeshCollider collider = hexagon.GetComponent<MeshCollider>();
                collider.sharedMesh = Default_Tile.GetComponent<MeshFilter>().sharedMesh;

                // remove mesh to save resources
                MeshFilter mf = hexagon.GetComponent<MeshFilter>();
                mf.sharedMesh = null;
            }
        }
    }

}
