// Job 2: the level chosen in the menu is built from its map file by Generate; then the rules it rests on.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Its helpers are shared with LevelEditorTests through using static.
    /// </summary>
    public class LevelTests
    {
        // the example's tiles: columns 1.5 apart, rows sqrt(3) apart, layers 1.2 apart
        internal static Vector3 Cell(int i, int j, int k)
        {
            // Odd columns are shifted half a row in -z. For example, Cell(1, 1, 0) = (1.5, 0,
            // -(1.732 + 0.866)) = (1.5, 0, -2.598), the rock's spot in the parse test.
            float h = Mathf.Sqrt(3f);
            return new Vector3(j * 1.5f, k * 1.2f, -(i * h + (j % 2) * h / 2f));
        }

        internal static void Same(IEnumerable<Vector3> expected, IEnumerable<Vector3> found)
        {
            // The count check fails on extra points. Each expected point only needs some found
            // point within 0.02, so matching is not one-to-one.
            Assert.Equal(expected.Count(), found.Count());
            foreach (Vector3 e in expected)
                Assert.True(found.Any(f => Vector3.Distance(e, f) < 0.02f), "nothing at " + e);
        }

        // a temp data folder holding Level Scripts/'name'.txt
        internal static string Data(string name, string map)
        {
            // A fresh temp folder per call keeps the tests from sharing map files.
            string data = Directory.CreateTempSubdirectory("level").FullName;
            Directory.CreateDirectory(data + "/Level Scripts");
            // With a null map the folder stays empty, and the editor tests start blank.
            if (map != null) File.WriteAllText(data + "/Level Scripts/" + name + ".txt", map);
            return data;
        }

        // LEVEL_ONE as the loading screen adds it (with the menu's camera), building level1 of 'data'
        internal static Generate Build(string data)
        {
            Host host = Play.Start("LEVEL_ONE");
            // The data path is set before the first wait, so the level built during that wait
            // reads this folder.
            Engine.DataPath = data;
            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            host.Run("wait 0.02");
            // Globals.spawn being true shows the level finished building.
            Assert.True(Globals.spawn);
            return GameObject.Find("Grid_Creator").GetComponent<Generate>();
        }

        internal static IEnumerable<Tile_Script> Tiles(Generate gen)
        {
            return gen.transform.Find("Tiles").Cast<Transform>().Select(t => t.GetComponent<Tile_Script>());
        }

        static Tile_Script Tile(Generate gen, int i, int j, int k)
        {
            // id.y is the row i, id.x the column j and id.z the layer k, the same order as Cell's
            // arguments.
            return Tiles(gen).Single(t => t.id.y == i && t.id.x == j && t.id.z == k);
        }

        static List<Vector3> Listed(string scene, string name)
        {
            // Matches only lines indented by exactly four spaces: the name, then "(x, y, z)".
            return Regex.Matches(scene, @"^ {4}" + name + @" \((\S+), (\S+), (\S+)\)", RegexOptions.Multiline)
                .Select(m => new Vector3(float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value), float.Parse(m.Groups[3].Value))).ToList();
        }

        [Fact]
        public void Level_three_chosen_in_the_menu_is_built_from_its_file()
        {
            Host host = Play.Start("MENU");
            host.Run("wait 2.5");
            foreach (string tap in new[] { "1 Start", "1 A", "1 Start", "2 Start", "1 A", "2 A", "1 Start", "2 Start", "1 A", "1 Right", "1 Right", "1 A", "1 A", "1 A" })
                foreach (string line in new[] { "press " + tap, "wait 0.1", "release " + tap, "wait 0.2" })
                    host.Run(line);
            host.Run("wait 2");
            Assert.Contains("texture loadingScreen[1]", host.Run("gui"));

            // Only the part before '+' holds tiles. A cell's first '|' field is its top layer, and
            // cells such as "x" fail TryParse and are skipped.
            string[] rows = File.ReadAllText(Engine.DataPath + "/Level Scripts/level3.txt").Split('+')[0].Trim().Split('\n');
            List<Vector3> expected = new List<Vector3>();
            for (int i = 0; i < rows.Length; i++)
            {
                string[] cells = rows[i].Split(',');
                for (int j = 0; j < cells.Length; j++)
                    if (int.TryParse(cells[j].Split('|')[0], out int top))
                        expected.Add(Cell(i, j, top));
            }
            string scene = host.Run("scene");
            List<Vector3> tops = Listed(scene, @"\d+ top[^(]*");
            Same(expected, tops);
            // its two trees stand on top tiles
            Assert.Equal(2, Listed(scene, "tree").Count(tree => tops.Any(t => Vector3.Distance(t + new Vector3(0f, 1.2f, 0f), tree) < 0.02f)));
        }

        [Fact]
        public void Map_parse_reads_older_cell_forms_empty_cells_and_props()
        {
            // As asserted below, "2" stacks layers 0 to 2, "1|1" gives only layer 1, "0|0|0" and
            // "0|0|5" give layer 0, and "x", "-1" and "abc" give no tile. The props part tolerates
            // "\r\n".
            Generate gen = Build(Data("level1", "2,1|1,x,0|0|0\n0|0|5,-1,abc,1|2|0\n+\n0|3.6|0|tree\r\n3|0|0|wood\n1.5|0|-2.598076|rock"));
            Same(new[] { Cell(0, 0, 0), Cell(0, 0, 1), Cell(0, 0, 2), Cell(0, 1, 1), Cell(0, 3, 0), Cell(1, 0, 0) }, Tiles(gen).Select(t => t.transform.position));
            Same(new[] { Cell(0, 0, 2), Cell(0, 1, 1), Cell(0, 3, 0), Cell(1, 0, 0) }, gen.Get_Top_Tiles().Select(t => t.transform.position));
            // The dimensions are 4 columns, 2 rows and 3 layers (0 to 2).
            Assert.Equal(new Vector3(4, 2, 3), gen.Get_Map_Dimensions());

            Transform props = gen.transform.Find("Props");
            Assert.Equal(new[] { "tree", "wood", "rock" }, props.Cast<Transform>().Select(p => p.name));
            Same(new[] { Cell(0, 0, 3), Cell(0, 2, 0), Cell(1, 1, 0) }, props.Cast<Transform>().Select(p => p.position));
            Assert.Equal(6, props.Find("tree").childCount);
        }

        [Fact]
        public void A_hit_updates_the_tiles_around_in_its_frame_and_leaves_the_top_tiles_live()
        {
            Generate gen = Build(Data("level1", "0,0,0\n0,1,0\n0,0,0"));
            // Only the centre cell has a second layer, so at first lower is covered.
            Tile_Script upper = Tile(gen, 1, 1, 1), lower = Tile(gen, 1, 1, 0);
            Assert.DoesNotContain(lower.gameObject, gen.Get_Top_Tiles());
            upper.Hit();
            Assert.Contains(lower.gameObject, gen.Get_Top_Tiles());

            // a ground tile sinks and its neighbours wall the side facing it, also when the tile
            // next to it is hit in the same frame
            Tile_Script corner = Tile(gen, 0, 0, 0), right = Tile(gen, 0, 1, 0);
            Assert.Null(Tile(gen, 1, 0, 0).Get_Wall(0));
            corner.Hit();
            right.Hit();
            Assert.NotNull(Tile(gen, 1, 0, 0).Get_Wall(0));
            Assert.NotNull(Tile(gen, 0, 2, 0).Get_Wall(4));
            // A hit ground tile sinks to y = -20.
            Assert.Equal(-20f, corner.transform.position.y);
            // There are nine cells, and the centre counts once because its lower tile became the
            // top; without the two hit tiles, 7 stay live.
            Assert.Equal(7, gen.Get_Top_Tiles().Except(new[] { corner.gameObject, right.gameObject }).Count());
        }

        [Fact]
        public void Bomb_tile_skips_taken_tiles_and_tiles_under_props()
        {
            // The tree's spot is Cell(0, 1, 1), one layer above the middle tile, so the middle
            // tile is skipped.
            Generate gen = Build(Data("level1", "0,0,0\n+\n1.5|1.2|-0.8660254|tree"));
            Globals.bomb_tiles.Add(Tile(gen, 0, 0, 0).gameObject);
            // Repeated so that any other choice on any call fails.
            for (int n = 0; n < 20; n++)
                Assert.Same(Tile(gen, 0, 2, 0).gameObject, gen.Get_Bomb_Tile());
            Globals.bomb_tiles.Add(Tile(gen, 0, 2, 0).gameObject);
            Assert.Null(gen.Get_Bomb_Tile());
        }

        [Fact]
        public void Bounds_hold_the_cells_of_the_map_and_nothing_past_its_edges()
        {
            Generate gen = Build(Data("level1", "0,0,0,0\nx,x,x,x\n0,0,0,0"));
            // The empty middle row and a layer of 40 still count as inside.
            foreach (Vector3 inside in new[] { Cell(0, 0, 0), Cell(1, 0, 40), Cell(2, 3, 0), Cell(0, 3, 0), Cell(2, 0, 0) })
                Assert.True(gen.Check_Within_Bounds(inside, false), "out: " + inside);
            // Cell(-1, 1, 0) tests the shifted odd column past the edge.
            foreach (Vector3 outside in new[] { Cell(-1, 0, 0), Cell(-1, 1, 0), Cell(0, -1, 0), Cell(0, 4, 0), Cell(3, 1, 0), Cell(3, 2, 0) })
                Assert.False(gen.Check_Within_Bounds(outside, false), "in: " + outside);
        }

        // A wave generator placed away from the origin spreads its waves over its own collider.
        [Fact]
        public void Waves_lie_within_the_collider_of_a_wave_generator_placed_elsewhere()
        {
            Host host = Play.Start("TEST_SCENE");
            host.Run("wait 0.1");
            // The copy is placed at (100, 0, 100); only x and z are checked against its collider.
            GameObject waves = Object.Instantiate(GameObject.Find("waves"), new Vector3(100f, 0f, 100f), Quaternion.identity) as GameObject;
            Bounds area = waves.collider.bounds;
            Assert.Equal(12, waves.transform.childCount);
            Assert.All(waves.transform.Cast<Transform>(), w => Assert.True(w.position.x >= area.min.x && w.position.x <= area.max.x && w.position.z >= area.min.z && w.position.z <= area.max.z, w.name + " at " + w.position));
        }
    }
}
