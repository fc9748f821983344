// Jobs 3 and 4: the match start from the loading screen and from TEST_SCENE, and the rules they rest on.
using System;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MatchStartTests
    {
        /// <summary>
        /// Presses the button on every listed pad before a single 0.1 s wait, then releases them
        /// all together, so several pads tap at the same moment; Play.Press instead runs one pad's
        /// buttons one after another.
        /// </summary>
        static void Tap(Host host, string button, params int[] pads)
        {
            foreach (int pad in pads) host.Run("press " + pad + " " + button);
            host.Run("wait 0.1");
            foreach (int pad in pads) host.Run("release " + pad + " " + button);
            host.Run("wait 0.1");
        }

        static Vector3 At(string name)
        {
            return GameObject.Find(name).transform.position;
        }

        // The tile the holder stands on: its top face within a few hundredths under the feet.
        static Tile_Script TileUnder(string name)
        {
            RaycastHit hit;
            Vector3 feet = At(name);
            // The ray starts half a unit above the feet and runs 0.55 down on layer 10 only, so it
            // meets a top face between 0.5 above and 0.05 below the feet; feet at y 0.6 cast from
            // 1.1 to 0.55, hitting a tile top at 0.6 but not one at 0.5.
            Assert.True(Physics.Raycast(feet + Vector3.up * 0.5f, Vector3.down, out hit, 0.55f, 1 << 10), name + " stands on nothing at " + feet);
            Assert.Equal("tile", hit.collider.gameObject.tag);
            return hit.collider.GetComponent<Tile_Script>();
        }

        // Puts a holder's respawn cursor over a world point, where the stick would have taken it.
        static void Aim(string name, float x, float y, float z)
        {
            Camera camera = Camera.main;
            // Projects the point by hand: in camera space a point ahead has positive z, and
            // dividing x and y by z and then by the tangent of half the vertical field of view
            // (times the aspect ratio for x) maps the visible range to -1..1.
            Vector3 p = camera.transform.InverseTransformPoint(new Vector3(x, y, z));
            float tan = (float)Math.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            float sx = (p.x / p.z / (tan * Screen.width / Screen.height) + 1f) * 0.5f * Screen.width;
            float sy = (p.y / p.z / tan + 1f) * 0.5f * Screen.height;
            // A point on the camera axis gives p.x = p.y = 0 and lands at the screen centre; the y
            // is flipped because the cursor counts from the top.
            GameObject.Find(name).GetComponent<CursorScript>().cursor.Set_Pos(sx, Screen.height - sy);
        }

        static void AssertHudAndCountdown(string gui)
        {
            // The countdown's first frame must be drawn, with one playerTag and one cursorTexture
            // for each of the two players; the trailing space keeps longer texture names out of
            // the counts.
            Assert.Contains("texture counterTextures[0]", gui);
            Assert.Equal(2, Regex.Matches(gui, "texture playerTag ").Count);
            Assert.Equal(2, Regex.Matches(gui, "texture cursorTexture ").Count);
        }

        [Fact]
        public void Loading_screen_confirm_spawns_the_players_who_launch_and_walk()
        {
            var host = Play.Start("MENU");
            host.Run("wait 2.5");
            Tap(host, "Start", 1);
            Tap(host, "A", 1);
            Tap(host, "Start", 1, 2);
            Tap(host, "A", 1, 2);
            Tap(host, "Start", 1, 2);
            // Pad 1's four taps of A carry the menu on from character selection to the loading
            // screen, and after the 3 s wait the last A is the loading-screen confirm that starts
            // the match.
            for (int i = 0; i < 4; i++) Tap(host, "A", 1);
            host.Run("wait 3");
            Tap(host, "A", 1);

            Assert.NotNull(GameObject.Find("Character_1").transform.Find("Sherman"));
            Assert.NotNull(GameObject.Find("Character_2").transform.Find("Helmut"));
            AssertHudAndCountdown(host.Run("gui"));

            // Takes the x in the first cursorTexture entry before and after half a second of full
            // right stick; a gain of more than 50 pixels shows the stick drives the cursor during
            // the countdown.
            int before = int.Parse(Regex.Match(host.Run("gui"), @"texture cursorTexture \((\d+)").Groups[1].Value);
            host.Run("stick 1 1 0");
            host.Run("wait 0.5");
            int after = int.Parse(Regex.Match(host.Run("gui"), @"texture cursorTexture \((\d+)").Groups[1].Value);
            host.Run("stick 1 0 0");
            Assert.True(after > before + 50, "cursor x " + before + " -> " + after);

            host.Run("wait 4");
            TileUnder("Character_1");
            Vector3 start = At("Character_1");
            host.Run("stick 1 1 0");
            host.Run("wait 0.3");
            host.Run("stick 1 0 0");
            Assert.True(At("Character_1").x > start.x + 0.8f, "moved from " + start + " to " + At("Character_1"));
        }

        [Fact]
        public void Test_scene_spawns_the_enabled_players_who_land_walk_and_jump()
        {
            var host = Play.Start("TEST_SCENE");
            host.Run("wait 0.5");
            Assert.NotNull(GameObject.Find("Character_1").transform.Find("Sherman"));
            Assert.NotNull(GameObject.Find("Character_2").transform.Find("Helmut"));
            AssertHudAndCountdown(host.Run("gui"));

            // At 5 s both holders have landed; stick y maps to world z, so 0.3 s of forward stick
            // must add more than 0.8 to z while x drifts less than 0.1.
            host.Run("wait 4.5");
            TileUnder("Character_1");
            TileUnder("Character_2");
            Vector3 start = At("Character_1");
            host.Run("stick 1 0 1");
            host.Run("wait 0.3");
            host.Run("stick 1 0 0");
            Vector3 walked = At("Character_1");
            Assert.True(walked.z > start.z + 0.8f && Math.Abs(walked.x - start.x) < 0.1f, "moved from " + start + " to " + walked);

            Tap(host, "A", 1);
            Assert.True(At("Character_1").y > walked.y + 0.5f);
            host.Run("wait 1.5");
            Assert.Equal(walked.y, At("Character_1").y, 2);
        }

        [Fact]
        public void A_player_who_starts_without_bombs_still_lands_and_walks()
        {
            var host = Play.Start("TEST_SCENE");
            // Zeroes the bomb count on the first holder prefab right after the scene starts; the
            // text returned by the wait is checked for Exception, so an error while spawning or
            // landing fails the test even if the walk works.
            GameObject.Find("CharacterAssets").GetComponent<CharacterAssets>().characterHolderPrefabs[0].GetComponent<Properties>().currentBombs = 0;
            Assert.DoesNotContain("Exception", host.Run("wait 5"));
            Vector3 start = At("Character_1");
            host.Run("stick 1 0 1");
            host.Run("wait 0.3");
            Assert.True(At("Character_1").z > start.z + 0.8f, "moved from " + start + " to " + At("Character_1"));
        }

        [Fact]
        public void A_launch_lands_on_the_aimed_tile_and_stands_on_its_top()
        {
            var host = Play.Start("TEST_SCENE");
            host.Run("wait 0.5");
            // Aimed before the launch; tile tops sit at 0.6 plus 1.2 for each tile of height, so
            // two high is 0.6 + 2 × 1.2 = 3 and one high is 1.8.
            Aim("Character_1", 6f, 3f, -5.196f);     // two tiles high
            Aim("Character_2", 3f, 1.8f, -5.196f);   // one tile high
            host.Run("wait 5");

            foreach (var aimed in new[] { ("Character_1", 6f, 3f), ("Character_2", 3f, 1.8f) })
            {
                // Each holder must stand on the tile whose x and z match its aim, with its feet at
                // that tile's top and its rigidbody not kinematic, so physics acts on it once it
                // has landed.
                Tile_Script tile = TileUnder(aimed.Item1);
                Assert.Equal(aimed.Item2, tile.transform.position.x, 2);
                Assert.Equal(-5.196f, tile.transform.position.z, 2);
                Assert.Equal(aimed.Item3, At(aimed.Item1).y, 2);
                Assert.False(GameObject.Find(aimed.Item1).rigidbody.isKinematic);
            }
        }

        [Fact]
        public void The_cursor_passes_over_tiles_with_props_and_water_to_a_free_tile()
        {
            var host = Play.Start("TEST_SCENE");
            host.Run("wait 0.5");
            Aim("Character_1", 10.5f, 0.6f, -10.2f);   // the tile under a tree
            Aim("Character_2", -4f, 0f, -3f);          // water beside the map
            host.Run("wait 5");

            foreach (string name in new[] { "Character_1", "Character_2" })
            {
                Tile_Script tile = TileUnder(name);
                Assert.True(tile.neighbours.Is_Top());
                Assert.Null(tile.Prop_Above());
            }
            Assert.True((TileUnder("Character_1").transform.position - new Vector3(10.5f, 0f, -9.526f)).magnitude > 1f);
        }

        [Fact]
        public void A_double_jumps_once_per_jump()
        {
            var host = Play.Start("TEST_SCENE");
            host.Run("wait 5");
            float ground = At("Character_1").y;
            // Runs twice so the double jump is shown to return after landing: a tap 0.6 s into the
            // jump must lift over 0.3, and a third tap 0.5 s later must leave the holder still
            // falling.
            for (int jump = 0; jump < 2; jump++)
            {
                Tap(host, "A", 1);
                host.Run("wait 0.6");                  // past the top, falling
                float falling = At("Character_1").y;
                Tap(host, "A", 1);
                Assert.True(At("Character_1").y > falling + 0.3f, "no double jump on jump " + jump);
                host.Run("wait 0.5");
                falling = At("Character_1").y;
                Tap(host, "A", 1);
                Assert.True(At("Character_1").y < falling, "a third jump in the air on jump " + jump);
                host.Run("wait 1.5");
                Assert.Equal(ground, At("Character_1").y, 2);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void A_ledge_is_climbed_only_when_walk_up_ledge_is_set(bool walkUpLedge)
        {
            var host = Play.Start("TEST_SCENE");
            host.Run("set Globals playerWalkUpLedge " + walkUpLedge.ToString().ToLower());
            host.Run("wait 0.5");
            Aim("Character_1", 4.5f, 0.6f, -9.526f);   // south of a tile one high
            Aim("Character_2", 12f, 0.6f, -3.464f);
            host.Run("wait 4.5");
            Assert.Equal(0.6f, At("Character_1").y, 2);
            host.Run("stick 1 0 1");
            host.Run("wait 0.6");
            host.Run("stick 1 0 0");
            host.Run("wait 0.3");
            // With the flag set the holder ends on the tile top at 1.8; without it, it stays at
            // 0.6 with z under -8.66, held south of the ledge.
            if (walkUpLedge)
                Assert.Equal(1.8f, At("Character_1").y, 2);
            else
            {
                Assert.Equal(0.6f, At("Character_1").y, 2);
                Assert.True(At("Character_1").z < -8.66f);
            }
        }
    }
}
