// Job 11: the level editor places, deletes, changes, saves, loads and resets maps (files in a temp folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using static Game.Tests.LevelTests;

namespace Game.Tests
{
    public class LevelEditorTests
    {
        // a fresh run of the editor scene reading and writing maps in 'data', then the lines given
        static Host Editor(string data, params string[] lines)
        {
            Host host = Play.Start("LEVEL_EDITOR");
            Engine.DataPath = data;
            return Run(host, lines);
        }

        static Host Run(Host host, params string[] lines)
        {
            foreach (string line in lines)
                host.Run(line);
            return host;
        }

        static Transform Ed { get { return GameObject.Find("Level_Editor").transform; } }

        // the mouse over the far half of the top face of cell (i, j, k), clear of the cells in front
        static string Click(int button, int i, int j, int k)
        {
            Transform camera = Camera.main.transform;
            Vector3 c = Quaternion.Inverse(camera.rotation) * (Ed.position + Cell(i, j, k) + new Vector3(0f, 0.6f, 0.5f) - camera.position);
            float tan = (float)Math.Tan(30 * Mathf.Deg2Rad);
            return "click " + button + " " + (c.x / c.z / tan / (16f / 9f) + 1f) * 640f + " " + (c.y / c.z / tan + 1f) * 360f;
        }

        static List<Transform> Layer(int layer)
        {
            List<Transform> found = new List<Transform>();
            Action<Transform> walk = null;
            walk = t => { if (t.gameObject.layer == layer) found.Add(t); foreach (Transform child in t) walk(child); };
            walk(Ed);
            return found;
        }

        static IEnumerable<Vector3> Tiles() { return Layer(10).Select(t => t.position - Ed.position); }

        [Fact]
        public void Clicks_make_a_map_that_saves_and_loads_in_a_fresh_run_and_in_the_game()
        {
            string data = Data(null, null);
            Host host = Editor(data, "set Level_Editor Width 3", "set Level_Editor Height 2", "set Level_Editor Reset true", "wait 0.05");
            // delete two tiles, place one on a ghost, stack one, change one's type
            foreach (int[] c in new[] { new[] { 1, 0, 0, 0 }, new[] { 1, 0, 2, 0 }, new[] { 0, 0, 2, -1 }, new[] { 0, 1, 1, 0 }, new[] { 2, 1, 0, 0 } })
                host.Run(Click(c[0], c[1], c[2], c[3]));
            Run(host, "set Level_Editor LevelName level1", "set Level_Editor Save true", "wait 0.05");
            Assert.Equal("x,0|0|0,0|0|0" + Environment.NewLine + "0|0|1,1|0|0,0|0|0", File.ReadAllText(data + "/Level Scripts/level1.txt"));

            Editor(data, "set Level_Editor LevelName level1", "set Level_Editor Load true", "wait 0.05");
            Vector3[] map = { Cell(0, 1, 0), Cell(0, 2, 0), Cell(1, 0, 0), Cell(1, 1, 0), Cell(1, 1, 1), Cell(1, 2, 0) };
            Same(map, Tiles());
            Assert.Equal("dirt", Layer(10).Single(t => Vector3.Distance(t.position - Ed.position, Cell(1, 0, 0)) < 0.02f).name);
            // and the game builds that map for level 1
            Same(map, LevelTests.Tiles(Build(data)).Select(t => t.transform.position));
        }

        [Fact]
        public void Load_reads_older_cell_forms_and_the_props_part_the_file_holds()
        {
            string data = Data("old", "2,1|1,x\n0|0|5,abc,1|2|0\n+\n0|3.6|0|tree\r\n3|0|0|wood");
            Host host = Editor(data, "set Level_Editor LevelName old", "set Level_Editor Load true", "wait 0.05");
            Same(new[] { Cell(0, 0, 0), Cell(0, 0, 1), Cell(0, 0, 2), Cell(0, 1, 1), Cell(1, 0, 0) }, Tiles());
            Transform props = Ed.Find("Props");
            Assert.Equal(new[] { "tree", "wood" }, props.Cast<Transform>().Select(p => p.name));
            Same(new[] { Cell(0, 0, 3), Cell(0, 2, 0) }, props.Cast<Transform>().Select(p => p.position - Ed.position));

            // a file without the props part loads without the props of the last
            File.WriteAllText(data + "/Level Scripts/bare.txt", "0|0|0");
            Run(host, "set Level_Editor LevelName bare", "set Level_Editor Load true", "wait 0.05");
            Assert.Empty(Ed.Find("Props").Cast<Transform>());
        }

        [Fact]
        public void Reset_returns_to_the_loaded_map_or_to_a_new_blank_one()
        {
            Host host = Editor(Data("r", "0|0|0,1|0|0"), "set Level_Editor LevelName r", "set Level_Editor Load true", "wait 0.05");
            host.Run(Click(1, 0, 1, 1));
            host.Run(Click(0, 0, 0, 0));
            Same(new[] { Cell(0, 0, 0), Cell(0, 0, 1), Cell(0, 1, 0) }, Tiles());
            Run(host, "set Level_Editor Reset true", "wait 0.05");
            Same(new[] { Cell(0, 0, 0), Cell(0, 1, 0), Cell(0, 1, 1) }, Tiles());
            Vector3 view = Camera.main.transform.position;

            Editor(Data(null, null), "set Level_Editor Width 4", "set Level_Editor Height 1", "set Level_Editor Reset true", "wait 0.05");
            Same(Enumerable.Range(0, 4).Select(j => Cell(0, j, 0)), Tiles());
            Assert.Equal(4, Layer(12).Count);
            // a loaded map of one row is viewed from where a new one of one row is
            Assert.Equal(view, Camera.main.transform.position);
        }
    }
}
