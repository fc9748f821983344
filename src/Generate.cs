using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Builds the level of a match from its map file, as Level_Editor.Load_Map does, and wires every
/// tile's Tile_Script
/// </summary>
public class Generate : MonoBehaviour
{

    #region public variables
    // tiles
    public GameObject Default_Tile;
    public GameObject[] Tiles;
    public GameObject[] Grass_Tiles;
    public GameObject[] Dirt_Tiles;
    public GameObject Wall_Slope;
    public GameObject Wall_Straight;
    public GameObject Water;
    // trees
    public GameObject[] Tree_Tiles = new GameObject[3];
    public GameObject Wood_Tile;
    public GameObject Rock_Pilar;
    public GameObject Boat;
    // water effects
    public GameObject Water_Rings;
    public GameObject Water_Bubbles;
    public GameObject Water_Splash_Small;
    // tile behaviour
    public bool end_game = false;
    public bool Destroy_Tops_Only = false;
    public bool Drop_Last_Tiles = false;
    public bool Drift_Up_n_Down = false;
    public bool Drift_Up_Only = false;
    public bool Random_Pos_Offset = false;
    public float Drift_Time = 1.0f;
    public float Up_Time = 5.0f;
    public float Down_Time = 5.0f;
    public float Random_Time = 2.0f;
    public float First_Up_Random_Offset = 3.0f;
    public float Bubble_Time = 1.0f;
    #endregion public variables

    #region private variables
    // tile placement, read by the tiles
    [HideInInspector]
    public float tile_width;
    [HideInInspector]
    public float tile_height;
    [HideInInspector]
    public float tile_half_height;
    [HideInInspector]
    public float tile_diagonal_width;
    private float Tile_size = 1.0f;
    private float Tile_depth = 0.5f;
    #endregion

    #region local variables
    // gameobjects
    private GameObject water;
    private GameObject tiles;
    private GameObject props;
    // loaded data
    private string Map_Data;
    private string[] Map_Rows;
    private string[] Map_Row;
    private string[] Map_Tile;
    private string[] Props;
    // loaded map: tile_grid[row, column, layer]
    private int loaded_width;
    private int loaded_height;
    private int loaded_layers;
    private GameObject[,,] tile_grid;
    private List<Tile_Script> tile_scripts = new List<Tile_Script>();
    #endregion local variables

    void Start()
    {
        // Tile_size is half the prefab's x extent and Tile_depth its full y extent, as in Level_Editor
        Tile_size = Tiles[0].transform.renderer.bounds.size.x / 2.0f;
        Tile_depth = Tiles[0].transform.renderer.bounds.size.y;

        tile_width = Tile_size;
        tile_height = tile_width * Mathf.Sqrt(3);
        tile_half_height = tile_height / 2.0f;
        tile_diagonal_width = Mathf.Sin(30 * Mathf.Deg2Rad) * tile_width;

        // the level menu picks 0-5 for "level1".."level6"
        string level_name = "level" + (CharacterAssets.selected_level + 1);
        Map_Data = File.ReadAllText(Application.dataPath + "/Level Scripts/" + level_name + ".txt");

        Load_Map();
        Set_Water_Plane();
        Update_Camera();

        // lets Globals finish the loading screen and spawn bomb piles and players
        Globals.spawn = true;
        Debug.Log("LOADED: " + level_name);
    }

    #region map
    /// <summary>
    /// Builds the tiles and props of Map_Data, parsed as Level_Editor.Load_Map does
    /// </summary>
    private void Load_Map()
    {
        // parent objects for tiles and props
        tiles = new GameObject();
        tiles.transform.parent = gameObject.transform;
        tiles.name = "Tiles";

        props = new GameObject();
        props.transform.parent = gameObject.transform;
        props.name = "Props";

        // prop lines follow the '+'
        string[] split = Map_Data.Split(new char[] { '+' });
        Map_Rows = split[0].Split(new char[] { '\n' });
        // a last line of at most one character is the line break written before the '+'
        if (Map_Rows[Map_Rows.Length - 1].Length <= 1)
            System.Array.Resize(ref Map_Rows, Map_Rows.Length - 1);

        loaded_height = Map_Rows.Length;
        loaded_width = 0;
        loaded_layers = 0;

        for (int i = 0; i < Map_Rows.Length; i++)
        {
            Map_Row = Map_Rows[i].Split(new char[] { ',' });

            if (Map_Row.Length > loaded_width)
                loaded_width = Map_Row.Length;

            for (int j = 0; j < Map_Row.Length; j++)
            {
                // "top|bottom|type", older "top|bottom" and "top" (from 0); anything else is empty
                Map_Tile = Map_Row[j].Split(new char[] { '|' });
                float top;
                float bottom = 0;
                int type = 0;

                if (!float.TryParse(Map_Tile[0], out top))
                    continue;
                if (Map_Tile.Length >= 2 && !float.TryParse(Map_Tile[1], out bottom))
                    continue;
                // a bad or out of range type falls back to Tiles[0]
                if (Map_Tile.Length == 3 && (!int.TryParse(Map_Tile[2], out type) || type < 0 || type >= Tiles.Length))
                    type = 0;

                for (int k = (int)bottom; k <= top; k++)
                    Create_Tile(i, j, k, type, k == (int)top);

                if (top + 1 > loaded_layers)
                    loaded_layers = (int)top + 1;
            }
        }

        // every tile gets its neighbours and walls once all tiles stand
        tile_grid = new GameObject[loaded_height, loaded_width, loaded_layers];
        for (int t = 0; t < tile_scripts.Count; t++)
            tile_grid[tile_scripts[t].id.y, tile_scripts[t].id.x, tile_scripts[t].id.z] = tile_scripts[t].gameObject;

        for (int t = 0; t < tile_scripts.Count; t++)
            Set_Neighbours(tile_scripts[t]);

        // props
        if (split.Length > 1)
        {
            Props = split[1].Split(new char[] { '\n' });
            for (int i = 0; i < Props.Length; i++)
            {
                // the line holding the '+' leaves an empty or lone "\r" line
                if (Props[i].Length <= 1)
                    continue;

                // "x|y|z|name"; the name is cut to four characters, which strips a trailing "\r"
                string[] prop_data = Props[i].Split(new char[] { '|' });
                string prop_name = prop_data[3];
                if (prop_name.Length > 4)
                    prop_name = prop_name.Remove(4);

                Vector3 spawn_pos = new Vector3(float.Parse(prop_data[0]), float.Parse(prop_data[1]), float.Parse(prop_data[2]));
                GameObject prop;

                if (prop_name == "tree")
                    prop = Create_Tree(spawn_pos);
                else if (prop_name == "boat")
                    prop = Instantiate(Boat, spawn_pos, Quaternion.identity) as GameObject;
                else if (prop_name == "wood")
                    prop = Instantiate(Wood_Tile, spawn_pos, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                else if (prop_name == "rock")
                    prop = Instantiate(Rock_Pilar, spawn_pos, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
                else
                    continue;

                prop.transform.parent = props.transform;
                prop.layer = 13;
                prop.tag = "prop";
                prop.name = prop_name;
            }
        }
    }

    /// <summary>
    /// Places layer 'k' of the stack at row 'i', column 'j' and sets up its Tile_Script
    /// </summary>
    private void Create_Tile(int i, int j, int k, int type, bool top)
    {
        // same formula as Level_Editor: odd columns sit half a tile lower, rows run toward -z
        float x_pos = j * (tile_width * 1.5f);
        float z_pos = i * (tile_height);
        if ((j % 2) == 1)
            z_pos += tile_half_height;
        z_pos *= -1.0f;
        float y_pos = k * Tile_depth;

        GameObject hexagon = Instantiate(Tiles[type], new Vector3(x_pos, y_pos, z_pos), Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
        hexagon.transform.parent = tiles.transform;
        hexagon.name = Tiles[type].name;
        hexagon.tag = "tile";

        Tile_Script tile = hexagon.GetComponent<Tile_Script>();
        tile.Set_Grass_Tiles(Grass_Tiles);
        tile.Set_Dirt_Tiles(Dirt_Tiles);
        tile.Set_Default_Tile(Default_Tile);
        tile.Set_Wall_Slope(Wall_Slope);
        tile.Set_Wall_Straight(Wall_Straight);

        tile.id.Set(tile_scripts.Count, j, i, k);
        tile.Set_Position(x_pos, z_pos, y_pos, false);
        tile.status.Set_Valid(true);
        tile.neighbours.Initiate();
        tile.neighbours.Set_This_Tile(hexagon);
        tile.neighbours.Set_This_Tile_Pos(hexagon.transform.position);
        tile.neighbours.Set_Original_Top(top);

        // ground tiles sink when destroyed and float up and down again once the round has ended
        tile.Floater(k == 0);
        tile.Set_Down_Time(Down_Time + Random.Range(0, 10 * Random_Time) / 10);
        tile.Set_Up_Time(Up_Time + Random.Range(0, 10 * Random_Time) / 10);

        tile.Place_Walls_On(true);
        tile.Wall_ID_Name(false);
        tile.Advanced_Edges(false);
        tile.Set_Tile(top);
        tile.Set_Collision();

        tile_scripts.Add(tile);
    }

    /// <summary>
    /// Sets the eight neighbours of 'tile' (Up, RightUp, RightDown, Bottom, LeftDown, LeftUp, above,
    /// below), its edge flags, and places its walls
    /// </summary>
    private void Set_Neighbours(Tile_Script tile)
    {
        int i = tile.id.y;
        int j = tile.id.x;
        int k = tile.id.z;
        // the side columns of an odd column sit half a tile higher, so their rows shift by one
        int odd = j % 2;

        tile.neighbours.Set(0, Get_Tile(i - 1, j, k));
        tile.neighbours.Set(1, Get_Tile(i - 1 + odd, j + 1, k));
        tile.neighbours.Set(2, Get_Tile(i + odd, j + 1, k));
        tile.neighbours.Set(3, Get_Tile(i + 1, j, k));
        tile.neighbours.Set(4, Get_Tile(i + odd, j - 1, k));
        tile.neighbours.Set(5, Get_Tile(i - 1 + odd, j - 1, k));
        tile.neighbours.Set(6, Get_Tile(i, j, k + 1));
        tile.neighbours.Set(7, Get_Tile(i, j, k - 1));

        // a top tile with an open side is an edge
        bool edge = false;
        for (int n = 0; n < 6; n++)
        {
            if (tile.neighbours.Get(n) == null && tile.neighbours.Is_Original_Top())
                edge = true;
        }
        tile.neighbours.Set_Edge(edge);
        tile.neighbours.Set_Original_Edge(edge);

        tile.Place_Walls();
    }

    private GameObject Get_Tile(int i, int j, int k)
    {
        if (i < 0 || j < 0 || k < 0 || i >= loaded_height || j >= loaded_width || k >= loaded_layers)
            return null;
        return tile_grid[i, j, k];
    }

    /// <summary>
    /// Builds a tree as a "prop" parent holding a root, four trunk blocks and a canopy, stacked one
    /// Tile_depth apart, as Level_Editor.Create_Tree does
    /// </summary>
    private GameObject Create_Tree(Vector3 spawn_pos)
    {
        GameObject tree = new GameObject();
        tree.name = "tree";
        tree.tag = "prop";
        tree.transform.position = spawn_pos;
        tree.layer = 13;

        Create_Tree_Part(tree, Tree_Tiles[0], "root", spawn_pos);
        for (int j = 0; j < 4; j++)
        {
            spawn_pos.y += Tile_depth;
            Create_Tree_Part(tree, Tree_Tiles[1], "trunk", spawn_pos);
        }
        spawn_pos.y += Tile_depth;
        Create_Tree_Part(tree, Tree_Tiles[2], "canopy", spawn_pos);

        return tree;
    }

    private void Create_Tree_Part(GameObject tree, GameObject prefab, string part_name, Vector3 spawn_pos)
    {
        GameObject part = Instantiate(prefab, spawn_pos, Quaternion.AngleAxis(270, Vector3.right)) as GameObject;
        part.transform.parent = tree.transform;
        part.layer = 13;
        part.tag = "prop";
        part.name = part_name;
    }

    /// <summary>
    /// Spawns the water under the middle of the map, as Level_Editor.Set_Water_Plane does
    /// </summary>
    private void Set_Water_Plane()
    {
        Vector3 spawn_pos = Get_Map_Center();
        spawn_pos.y = Tile_depth * 0.35f;
        water = Instantiate(Water, spawn_pos, Quaternion.identity) as GameObject;
        water.name = "water";
        water.tag = "water";

        // raycasts find the water, while bombs, gibs and players fall into it
        MeshCollider water_collider = water.AddComponent<MeshCollider>();
        water_collider.isTrigger = true;
    }

    /// <summary>
    /// The point that Level_Editor.Update_Camera moves to the origin for a loaded map
    /// </summary>
    private Vector3 Get_Map_Center()
    {
        float x = ((loaded_width * (tile_width + tile_diagonal_width) - (tile_width + 2 * tile_diagonal_width)) / 2);
        float z = -((loaded_height * tile_height) - tile_diagonal_width) / 2;
        return new Vector3(x, 0, z);
    }
    #endregion map

    #region used by the game
    /// <summary>
    /// Aims the main camera at the middle of the map from where Level_Editor.Update_Camera puts it,
    /// without moving the grid
    /// </summary>
    public void Update_Camera()
    {
        Vector3 center = Get_Map_Center();
        float x_distance_modifier = -1.56625f;
        float z_distance_modifier = 1.9f;
        float distance_x = x_distance_modifier * (loaded_height + 2);
        float distance_z = z_distance_modifier * (loaded_height + 3);
        if ((loaded_height + 2) < 5)
        {
            distance_z = z_distance_modifier * 5;
            distance_x = x_distance_modifier * 4;
        }

        Camera.mainCamera.transform.position = center + new Vector3(0, distance_z, distance_x);
        Camera.mainCamera.transform.LookAt(center);
    }

    /// <summary>
    /// Columns, rows and layers of the loaded map
    /// </summary>
    public Vector3 Get_Map_Dimensions()
    {
        return new Vector3(loaded_width, loaded_height, loaded_layers);
    }

    /// <summary>
    /// Whether world x/z falls on a cell of the loaded map, and with '_tiles_only' whether the map
    /// also has a live tile there; y is ignored
    /// </summary>
    public bool Check_Within_Bounds(Vector3 _pos, bool _tiles_only)
    {
        int j = (int)Mathf.Round(_pos.x / (tile_width * 1.5f));
        float z_pos = -_pos.z;
        if ((j % 2) == 1)
            z_pos -= tile_half_height;
        int i = (int)Mathf.Round(z_pos / tile_height);

        if (i < 0 || j < 0 || i >= loaded_height || j >= loaded_width)
            return false;

        bool has_tile = false;
        for (int k = 0; k < loaded_layers; k++)
        {
            if (tile_grid[i, j, k] != null)
                has_tile = true;
        }
        return has_tile || !_tiles_only;
    }

    /// <summary>
    /// The live top tiles
    /// </summary>
    public GameObject[] Get_Top_Tiles()
    {
        List<GameObject> top_tiles = new List<GameObject>();
        for (int i = 0; i < tile_scripts.Count; i++)
        {
            if (tile_scripts[i] != null && tile_scripts[i].status.Get() != Tile_Script.destroyed && tile_scripts[i].neighbours.Is_Top())
                top_tiles.Add(tile_scripts[i].gameObject);
        }
        return top_tiles.ToArray();
    }

    /// <summary>
    /// A random live top tile, one with no prop above when there is such a tile
    /// </summary>
    public GameObject Get_Random_Top_Tile()
    {
        GameObject[] top_tiles = Get_Top_Tiles();
        List<GameObject> free_tiles = Get_Free_Tiles(top_tiles, false);

        if (free_tiles.Count > 0)
            return free_tiles[Random.Range(0, free_tiles.Count)];
        return top_tiles[Random.Range(0, top_tiles.Length)];
    }

    /// <summary>
    /// A random live top tile at or above the water, with no prop above and no bomb pile, else null
    /// </summary>
    public GameObject Get_Bomb_Tile()
    {
        List<GameObject> free_tiles = Get_Free_Tiles(Get_Top_Tiles(), true);

        if (free_tiles.Count == 0)
            return null;
        return free_tiles[Random.Range(0, free_tiles.Count)];
    }

    private List<GameObject> Get_Free_Tiles(GameObject[] top_tiles, bool for_bombs)
    {
        List<GameObject> free_tiles = new List<GameObject>();
        for (int i = 0; i < top_tiles.Length; i++)
        {
            if (top_tiles[i].GetComponent<Tile_Script>().Has_Prop_Above())
                continue;
            if (for_bombs && (top_tiles[i].transform.position.y < 0 || Globals.bomb_tiles.Contains(top_tiles[i])))
                continue;
            free_tiles.Add(top_tiles[i]);
        }
        return free_tiles;
    }

    /// <summary>
    /// Runs Update_Tile on every tile that Tile_Script.Hit or a changed neighbour marked, until none
    /// is left, in the frame of the hit
    /// </summary>
    public void Hit_This_Frame(bool _hit)
    {
        // each tile updates once per hit, since two destroyed neighbours keep marking each other
        List<Tile_Script> updated = new List<Tile_Script>();
        bool marked = _hit;
        while (marked)
        {
            marked = false;
            for (int i = 0; i < tile_scripts.Count; i++)
            {
                Tile_Script tile = tile_scripts[i];
                if (tile != null && tile.update)
                {
                    tile.update = false;
                    if (!updated.Contains(tile))
                    {
                        updated.Add(tile);
                        tile.Update_Tile();
                        marked = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes a hit prop, the whole tree when it is part of one
    /// </summary>
    public void Hit_Prop(GameObject _prop)
    {
        if (_prop.transform.parent.tag == "prop")
            Destroy(_prop.transform.parent.gameObject);
        else
            Destroy(_prop);
    }

    /// <summary>
    /// A small splash on the water where the tile was
    /// </summary>
    public void Create_Splash(GameObject _tile)
    {
        GameObject splash = Instantiate(Water_Splash_Small, Vector3.zero, Quaternion.identity) as GameObject;
        splash.name = "splash small";
        splash.transform.parent = water.transform;
        splash.transform.position = new Vector3(_tile.transform.position.x, 0.01f, _tile.transform.position.z);
    }

    /// <summary>
    /// Gives a new wall, or its "wall_under", the material of its parent: the tile, or the wall that
    /// already has the tile's material
    /// </summary>
    public void Set_Shader(GameObject _wall, bool _shared)
    {
        if (_shared)
            _wall.renderer.sharedMaterial = _wall.transform.parent.renderer.sharedMaterial;
        else
            _wall.renderer.material = _wall.transform.parent.renderer.material;
    }
    #endregion used by the game

}
