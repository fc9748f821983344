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
    public class LevelTests
    {
        // the example's tile prefab: 2 wide (columns 1.5 apart), rows sqrt(3) apart, layers 1.2 apart
        public static Vector3 Cell(int i, int j, int k)
        {
            float h = Mathf.Sqrt(3f);
            return new Vector3(j * 1.5f, k * 1.2f, -(i * h + (j % 2) * h / 2f));
        }

        public static void Same(IEnumerable<Vector3> expected, IEnumerable<Vector3> found)
        {
            Assert.Equal(expected.Count(), found.Count());
            foreach (Vector3 e in expected)
                Assert.True(found.Any(f => Vector3.Distance(e, f) < 0.02f), "nothing at " + e);
        }

        static List<Vector3> Listed(string scene, string name)
        {
            return Regex.Matches(scene, @"^ {4}" + name + @" \((\S+), (\S+), (\S+)\)", RegexOptions.Multiline)
                .Select(m => new Vector3(float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value), float.Parse(m.Groups[3].Value))).ToList();
        }

        static void Tap(Host host, int pad, string button)
        {
            host.Run("press " + pad + " " + button);
            host.Run("wait 0.1");
            host.Run("release " + pad + " " + button);
            host.Run("wait 0.2");
        }

        [Fact]
        public void Level_three_chosen_in_the_menu_is_built_from_its_file()
        {
            Host host = Play.Start("MENU");
            Globals.spawn = false;
            host.Run("wait 2.5");
            Tap(host, 1, "Start");
            Tap(host, 1, "A");
            foreach (string button in new[] { "Start", "A", "Start" })
            {
                Tap(host, 1, button);
                Tap(host, 2, button);
            }
            foreach (string button in new[] { "A", "Right", "Right", "A", "A", "A" })
                Tap(host, 1, button);
            host.Run("wait 2");
            Assert.Contains("texture loadingScreen[1]", host.Run("gui"));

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
            // the trees stand on top tiles, one layer up
            Assert.Equal(2, Listed(scene, "tree").Count);
            foreach (Vector3 tree in Listed(scene, "tree"))
                Assert.Contains(tops, t => Vector3.Distance(t + new Vector3(0f, 1.2f, 0f), tree) < 0.02f);
        }

        // LEVEL_ONE as the loading screen adds it (with the menu's camera), building level1 from 'map'
        static Generate Build(string map)
        {
            Host host = Play.Start("LEVEL_ONE");
            // statics left at their default values are not reset by Play.Start
            CharacterAssets.selected_level = 0;
            Globals.spawn = false;
            Engine.DataPath = Directory.CreateTempSubdirectory("level").FullName;
            Directory.CreateDirectory(Engine.DataPath + "/Level Scripts");
            File.WriteAllText(Engine.DataPath + "/Level Scripts/level1.txt", map);
            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            host.Run("wait 0.02");
            Assert.True(Globals.spawn);
            return GameObject.Find("Grid_Creator").GetComponent<Generate>();
        }

        static IEnumerable<Tile_Script> Tiles(Generate gen)
        {
            return gen.transform.Find("Tiles").Cast<Transform>().Select(t => t.GetComponent<Tile_Script>());
        }

        static Tile_Script Tile(Generate gen, int i, int j, int k)
        {
            return Tiles(gen).Single(t => t.id.y == i && t.id.x == j && t.id.z == k);
        }

        [Fact]
        public void Map_parse_reads_older_cell_forms_empty_cells_and_props()
        {
            Generate gen = Build("2,1|1,x,0|0|0\n0|0|5,-1,abc,1|2|0\n+\n0|3.6|0|tree\r\n3|0|0|wood\n1.5|0|-2.598076|rock");

            Same(new[] { Cell(0, 0, 0), Cell(0, 0, 1), Cell(0, 0, 2), Cell(0, 1, 1), Cell(0, 3, 0), Cell(1, 0, 0) },
                Tiles(gen).Select(t => t.transform.position));
            Same(new[] { Cell(0, 0, 2), Cell(0, 1, 1), Cell(0, 3, 0), Cell(1, 0, 0) }, gen.Get_Top_Tiles().Select(t => t.transform.position));
            Assert.Equal(new Vector3(4, 2, 3), gen.Get_Map_Dimensions());

            Transform props = gen.transform.Find("Props");
            Assert.Equal(new[] { "tree", "wood", "rock" }, props.Cast<Transform>().Select(p => p.name));
            Same(new[] { Cell(0, 0, 3), Cell(0, 2, 0), Cell(1, 1, 0) }, props.Cast<Transform>().Select(p => p.position));
            Assert.Equal(6, props.Find("tree").childCount);
        }

        [Fact]
        public void A_hit_updates_the_tiles_around_in_its_frame_and_leaves_the_top_tiles_live()
        {
            Generate gen = Build("0,0,0\n0,1,0\n0,0,0");
            Tile_Script upper = Tile(gen, 1, 1, 1), lower = Tile(gen, 1, 1, 0);
            Assert.DoesNotContain(lower.gameObject, gen.Get_Top_Tiles());

            upper.Hit();
            Assert.Contains(lower.gameObject, gen.Get_Top_Tiles());
            Assert.DoesNotContain(upper.gameObject, gen.Get_Top_Tiles());

            // a ground tile sinks; its neighbours wall the side facing it in the same frame, also
            // when the tile next to it is hit in that frame too
            Tile_Script corner = Tile(gen, 0, 0, 0), right = Tile(gen, 0, 1, 0), below = Tile(gen, 1, 0, 0);
            Assert.Null(right.Get_Wall(5));
            corner.Hit();
            right.Hit();
            Assert.NotNull(below.Get_Wall(0));
            Assert.NotNull(Tile(gen, 0, 2, 0).Get_Wall(4));
            Assert.Equal(-20f, corner.transform.position.y);

            GameObject[] tops = gen.Get_Top_Tiles();
            Assert.Equal(7, tops.Length);
            Assert.DoesNotContain(corner.gameObject, tops);
            Assert.DoesNotContain(right.gameObject, tops);
        }

        [Fact]
        public void Bomb_tile_skips_taken_tiles_and_tiles_under_props()
        {
            Generate gen = Build("0,0,0\n+\n1.5|1.2|-0.8660254|tree");
            Globals.bomb_tiles.Add(Tile(gen, 0, 0, 0).gameObject);
            for (int n = 0; n < 20; n++)
                Assert.Same(Tile(gen, 0, 2, 0).gameObject, gen.Get_Bomb_Tile());
            Globals.bomb_tiles.Add(Tile(gen, 0, 2, 0).gameObject);
            Assert.Null(gen.Get_Bomb_Tile());
        }

        [Fact]
        public void Bounds_hold_the_cells_of_the_map_and_nothing_past_its_edges()
        {
            Generate gen = Build("0,0,0,0\nx,x,x,x\n0,0,0,0");
            Vector3 up = new Vector3(0f, 50f, 0f);
            foreach (Vector3 inside in new[] { Cell(0, 0, 0), Cell(1, 0, 0) + up, Cell(2, 3, 0), Cell(0, 3, 0), Cell(2, 0, 0) })
                Assert.True(gen.Check_Within_Bounds(inside, false), "out: " + inside);
            foreach (Vector3 outside in new[] { Cell(-1, 0, 0), Cell(-1, 1, 0), Cell(0, -1, 0), Cell(0, 4, 0), Cell(3, 1, 0), Cell(3, 2, 0) })
                Assert.False(gen.Check_Within_Bounds(outside, false), "in: " + outside);
        }
    }
}
