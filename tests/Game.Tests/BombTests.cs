/*
 * Plays TEST_SCENE through Host's text commands (set, wait, press, release, stick, gui) and,
 * between commands, reads scene objects and globals to check bombs, tiles, piles, stuns, the
 * camera and sudden death. Every test starts from Match, which starts the scene, applies inspector
 * settings and waits for both characters to be alive. The helpers look players, tiles and piles up
 * again on each call, so they see objects made or destroyed since the last step. Press, Walk and
 * WalkTo turn taps and stick tilts into game-time waits.
 */
using System.Globalization;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Jobs 5 and 7 (bombs and tiles, sudden death) in TEST_SCENE on level1: Character_1 (pad 1) lands at its left edge, Character_2 (pad 2) near by.
    public class BombTests
    {
        /// <summary>
        /// Settings are applied before the spawn wait, which allows at most 40 x 0.25 s = 10 s for
        /// both characters to be alive and then goes on even if they are not; a further 0.5 s
        /// passes before the host is returned.
        /// </summary>
        internal static Host Match(params string[] inspector)
        {
            Host host = Play.Start("TEST_SCENE");
            foreach (string set in inspector) host.Run("set " + set);
            for (int i = 0; i < 40 && !(Alive(1) && Alive(2)); i++) host.Run("wait 0.25");
            host.Run("wait 0.5");
            return host;
        }

        internal static GameObject Player(int n) { return GameObject.Find("Character_" + n); }
        internal static CreateGUI Hud(int n) { return Player(n).GetComponent<CreateGUI>(); }
        internal static bool Alive(int n) { return Player(n) != null && Player(n).GetComponent<CharacterScript>().alive; }

        internal static void Press(Host host, int pad, string button)
        {
            host.Run("press " + pad + " " + button);
            host.Run("wait 0.1");
            host.Run("release " + pad + " " + button);
        }

        // Holds the stick along 'way' (0.8 of full tilt, under the 0.85 clamp) and returns how far the player went.
        internal static Vector3 Walk(Host host, int pad, Vector3 way, float seconds)
        {
            // Only the horizontal direction counts: a way of (3, 5, 4) flattens to (3, 0, 4),
            // normalizes to (0.6, 0, 0.8) and becomes a stick of (0.48, 0.64), while a way under
            // 1e-5 long gives a zero stick.
            Vector3 from = Player(pad).transform.position, stick = new Vector3(way.x, 0f, way.z).normalized * 0.8f;
            // InvariantCulture makes the command text the same whatever the machine's locale, with
            // a dot as the decimal point.
            host.Run(string.Format(CultureInfo.InvariantCulture, "stick {0} {1} {2}", pad, stick.x, stick.z));
            host.Run("wait " + seconds.ToString(CultureInfo.InvariantCulture));
            host.Run("stick " + pad + " 0 0");
            Vector3 moved = Player(pad).transform.position - from;
            return new Vector3(moved.x, 0f, moved.z);
        }

        internal static void WalkTo(Host host, int pad, Vector3 target, float within)
        {
            // Re-aims at the target after every step of one 0.0167 s frame, for up to 300 steps
            // (about 5 s), and stops once the flat distance is within 'within'; a target never
            // reached ends the loop without failing.
            for (int frame = 0; frame < 300; frame++)
            {
                Vector3 way = target - Player(pad).transform.position;
                way.y = 0f;
                if (way.magnitude <= within) break;
                Walk(host, pad, way, 0.0167f);
            }
        }

        static int TopTiles() { return GameObject.Find("Grid_Creator").GetComponent<Generate>().Get_Top_Tiles().Length; }
        static Tile_Script[] Tiles() { return GameObject.Find("Grid_Creator").transform.Find("Tiles").Cast<Transform>().Select(t => t.GetComponent<Tile_Script>()).ToArray(); }
        static int LiveTiles() { return Tiles().Count(t => !t.status.IsDestroyed()); }
        static GameObject[] Piles() { return Engine.Roots.Where(g => g.name == "BombPile").ToArray(); }
        static int HeldBombs() { return Engine.Roots.Count(g => g.name == "Bomb" && !g.GetComponent<Bomb>().thrown.Get()); }
        /// <summary>
        /// Counts gui dump lines that draw from bombTextures and also contain "(15, "; the tests
        /// expect 2 at the start, 1 after a throw and more than 2 after a pickup.
        /// </summary>
        static int HudBombs(Host host) { return host.Run("gui").Split('\n').Count(l => l.StartsWith("texture bombTextures") && l.Contains("(15, ")); }

        // Player 1 walks up to player 2 and drops a bomb at its feet (B); it goes off 0.5 s later.
        static void DropBesidePlayerTwo(Host host)
        {
            WalkTo(host, 1, Player(2).transform.position, 0.9f);
            Press(host, 1, "B");
            host.Run("wait 0.6");
        }

        [Fact]
        public void Job5_a_thrown_bomb_flies_in_an_arc_and_breaks_the_tile_it_lands_on()
        {
            Host host = Match();
            int tiles = LiveTiles();
            Assert.Equal(2, HudBombs(host));

            Press(host, 1, "X");
            // The reference height is the player's y plus 2; top starts at 0, and only frames that
            // find a thrown bomb raise it over the 120 frames (about 2 s).
            float held = Player(1).transform.position.y + 2f, top = 0f;
            for (int frame = 0; frame < 120; frame++)
            {
                GameObject bomb = Engine.Roots.FirstOrDefault(g => g.name == "Bomb" && g.GetComponent<Bomb>().thrown.Get());
                if (bomb != null) top = System.Math.Max(top, bomb.transform.position.y);
                host.Run("wait 0.0167");
            }

            Assert.True(top > held + 0.1f, "the bomb rose above the hand: " + top);
            Assert.Equal(tiles - 1, LiveTiles());
            Assert.All(Tiles().Where(t => t.status.IsDestroyed()), t => Assert.Equal(-20f, t.transform.position.y));
            Assert.Equal(1, HudBombs(host));
        }

        [Fact]
        public void With_throw_on_release_the_next_bomb_comes_after_the_time_between_bombs()
        {
            Host host = Match("Globals throwOnRelease true");
            // One bomb must be held 0.1 s after the tap ends and two by 1.3 s after it, so the
            // refill has to come inside that window.
            Press(host, 1, "X");
            host.Run("wait 0.1");
            Assert.Equal(1, HeldBombs());
            host.Run("wait 1.2");
            Assert.Equal(2, HeldBombs());
        }

        // Bomb calls SetHugeExplosion when a throw lands on a pile; two such blasts 0.1 s apart.
        [Fact]
        public void A_second_pile_blast_during_the_camera_shake_leaves_the_camera_back_home()
        {
            Host host = Match();
            // Assert.Equal and NotEqual on Vector3 go through its Equals, which in the stub
            // accepts a squared difference under 1e-10; the second blast comes while the camera is
            // still away from home.
            Vector3 home = Camera.main.transform.position;
            CharacterScript thrower = Player(1).GetComponent<CharacterScript>();
            thrower.SetHugeExplosion(Piles()[0].transform.position);
            host.Run("wait 0.1");
            Assert.NotEqual(home, Camera.main.transform.position);
            thrower.SetHugeExplosion(Piles()[1].transform.position);
            host.Run("wait 1");
            Assert.Equal(home, Camera.main.transform.position);
        }

        [Fact]
        public void Job7_sudden_death_starts_once_the_set_number_of_top_tiles_is_reached()
        {
            // level1 has 66 top tiles
            Host host = Match("Globals numberOfTilesLeftForSuddenDeath 65", "Globals timeInSecondsToActivateSuddenDeath 3");
            Assert.Equal(66, TopTiles());
            Press(host, 1, "X");
            // If the timer starts at some t within 1.5 s of the throw, it ends at t + 3, between 3
            // s and 4.5 s, which the checks at 3 s and 4.5 s pin down.
            host.Run("wait 1.5");
            Assert.True(Globals.sudden_death_timer);
            host.Run("wait 1.5");
            Assert.False(Globals.sudden_death);
            host.Run("wait 1.5");
            Assert.True(Globals.sudden_death);

            // In sudden death a stun lasts slowDurationSuddenDeath (2 s) whatever the stacks.
            DropBesidePlayerTwo(host);
            // The blast goes off about 0.1 s before the drop helper returns, so the checks 1.6 s
            // and 2.1 s later fall about 1.7 s and 2.2 s after it, on either side of 2 s.
            Assert.Equal(1, Hud(2).stun.GetStunCount());
            host.Run("wait 1.6");
            Assert.True(Hud(2).stun.GetStunReady());
            host.Run("wait 0.5");
            Assert.False(Hud(2).stun.GetStunReady());
        }

        // On the flat south of level1, player 2 stands 4 units in front of player 1, where a throw comes down on its head
        // (a direct hit: no tile broken, little push).
        [Fact]
        public void Hits_stack_stuns_that_slow_the_player_until_they_wear_off()
        {
            Host host = Match();
            Vector3 south = new Vector3(0f, 0f, -1f), east = new Vector3(1f, 0f, 0f);
            WalkTo(host, 1, new Vector3(1.5f, 0f, -10f), 0.05f);
            WalkTo(host, 2, new Vector3(5.5f, 0f, -10f), 0.05f);
            // Baseline distance player 2 covers going south in 0.2 s while unstunned; south is -z,
            // hence the sign flip.
            float normal = -Walk(host, 2, south, 0.2f).z;
            WalkTo(host, 2, Player(1).transform.position + east * 3.9f, 0.05f);
            Walk(host, 1, east, 0.05f);
            Press(host, 1, "X");
            host.Run("wait 1");
            Assert.Equal(1, Hud(2).stun.GetStunCount());
            Press(host, 1, "X");
            // Waits up to 60 frames (about 1 s) for the second stack, then takes that moment as
            // the hit time.
            for (int frame = 0; frame < 60 && Hud(2).stun.GetStunCount() < 2; frame++) host.Run("wait 0.0167");
            float hit = Time.time;
            Assert.Equal(2, Hud(2).stun.GetStunCount());
            Assert.True(Player(2).transform.Find("Helmut/root/pelvis_controller/center/abdomen/chest/neck/head/crown/DizzyStars").renderer.enabled);

            float slowed = -Walk(host, 2, south, 0.2f).z;
            Assert.InRange(slowed / normal, 0.35f, 0.65f);

            // minimumSlowDuration 1 + 2 stacks x slowFactor 0.5; then a stack goes every timePerSlowStack (0.5 s)
            while (Hud(2).stun.GetStunReady() && Time.time < hit + 4f) host.Run("wait 0.0167");
            // Stepping one 0.0167 s frame at a time keeps the measured end within a frame of the
            // true end; the loop stops at hit + 4 s, so a stun that never ends still reaches this
            // assertion.
            Assert.InRange(Time.time - hit, 1.95f, 2.05f);
            Assert.Equal(2, Hud(2).stun.GetStunCount());
            // Two stacks at 0.5 s each take 1 s to go after the stun ends, and 1.1 s leaves a
            // tenth of a second to spare.
            host.Run("wait 1.1");
            Assert.Equal(0, Hud(2).stun.GetStunCount());
        }

        [Fact]
        public void An_emptied_pile_is_replaced_by_a_full_one_elsewhere()
        {
            Host host = Match();
            GameObject pile = Piles()[0];
            Vector3 where = pile.transform.position;
            // Moves player 1 straight onto the pile, 0.1 below its position, rather than walking
            // there.
            Player(1).transform.position = where - new Vector3(0f, 0.1f, 0f);
            host.Run("wait 1.2");
            Assert.True(HudBombs(host) > 2, "picked up");
            // At most three throws, each followed by 1.2 s; the loop ends early once the pile
            // reads as null.
            for (int throws = 0; throws < 3 && pile != null; throws++)
            {
                Press(host, 1, "X");
                host.Run("wait 1.2");
            }

            Assert.True(pile == null);
            Assert.Equal(2, Piles().Length);
            Assert.Contains(Piles(), p => p.transform.position != where && p.GetComponent<BombPickup>().num_bombs.Get() == 3);
        }

        // With Random_Pos_Offset a sunk tile rises into its own cell or a free one beside it, not onto a live tile.
        [Fact]
        public void A_sunk_tile_with_Random_Pos_Offset_rises_again_where_no_tile_stands()
        {
            Host host = Match("Grid_Creator end_game true", "Grid_Creator Random_Pos_Offset true");
            Press(host, 1, "X");
            host.Run("wait 1.5");
            Tile_Script tile = Tiles().Single(t => t.status.IsDestroyed());
            for (int i = 0; i < 120 && tile.transform.position.y != 0f; i++) host.Run("wait 0.5");

            Assert.Equal(0f, tile.transform.position.y);
            Vector3 at = tile.transform.position;
            Assert.DoesNotContain(Tiles(), t => t != tile && !t.status.IsDestroyed() && new Vector3(t.transform.position.x - at.x, 0f, t.transform.position.z - at.z).magnitude < 0.1f);
        }

        [Fact]
        public void A_sunk_tile_drifts_back_up_over_Drift_Time_and_sinks_again()
        {
            Host host = Match("Grid_Creator end_game true", "Grid_Creator Drift_Up_n_Down true", "Grid_Creator Drift_Time 0.5");
            Press(host, 1, "X");
            host.Run("wait 1.5");
            Tile_Script tile = Tiles().Single(t => t.status.IsDestroyed());
            Assert.Equal(-20f, tile.transform.position.y);

            float last = -20f, biggest = 0f;
            int rising = 0;
            // Advances one frame at a time, for up to 360 frames (about 6 s), until y is exactly
            // 0; only frames that start within 0.5 of the top count as rising.
            for (int frame = 0; frame < 360 && last != 0f; frame++)
            {
                host.Run("wait 0.0167");
                float y = tile.transform.position.y;
                if (last >= -0.5f) { biggest = System.Math.Max(biggest, y - last); rising++; }
                last = y;
            }
            Assert.Equal(0f, last);
            Assert.True(biggest < 0.05f, "no snap while drifting up: " + biggest);
            // 28 to 32 frames at 0.0167 s is about 0.47 to 0.53 s, matching Drift_Time 0.5; rising
            // 0.5 units over about 30 frames averages under 0.02 a frame, well below the 0.05
            // limit.
            Assert.InRange(rising, 28, 32);

            host.Run("wait 8");
            Assert.Equal(-20f, tile.transform.position.y);
        }
    }
}
