/*
 * Plays TEST_SCENE with Globals settings applied before the 6 s wait that lets both players land,
 * then checks puzzle pieces, the power-up and its end. PieceUnder brings out a piece on the tile
 * under a player through Globals.SpawnPiece, so pieces can be given without walking; other tests
 * walk with the helpers of the end-game and bomb tests. Three pieces power a player up: its power
 * count resets to 0 and its scale becomes 1.5. Power state is read through CharacterScript.power,
 * and pieces are counted among the scene's root objects by tag.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Job 8: puzzle pieces, the power-up, grabbing and throwing, and its end.
    public class PowerUpTests
    {
        static Host Match(params string[] settings)
        {
            Host host = Play.Start("TEST_SCENE");
            // Set after Play.Start has put the statics back and before the wait, so the match runs
            // with them.
            foreach (string s in settings) host.Run("set Globals " + s);
            host.Run("wait 6");
            return host;
        }

        static GameObject Player(int n) { return GameObject.Find("Character_" + n); }
        static CharacterScript Script(int n) { return Player(n).GetComponent<CharacterScript>(); }
        static int Pieces() { return Engine.Roots.Count(g => g.tag == "puzzlepiece"); }

        // A piece brought out on the tile the player stands on, as Globals.SpawnPiece does for a bomb.
        static void PieceUnder(Host host, int n)
        {
            RaycastHit hit;
            // Casts from one unit above the player down to 10 units on layer 10, the tile layer;
            // the 0.2 s wait lets the player standing there pick the piece up.
            Assert.True(Physics.Raycast(Player(n).transform.position + Vector3.up, Vector3.down, out hit, 10f, 1 << 10));
            Globals.SpawnPiece(hit.collider.gameObject);
            host.Run("wait 0.2");
        }

        [Fact]
        public void Walking_over_three_pieces_powers_up_then_Y_grabs_and_X_throws()
        {
            Host host = Match("debugModePowerUp true", "numberOfPuzzlePieces 20");
            Vector3 landed = Player(1).transform.position;
            EndGameTests.Walk(host, "1", "0 1", "0.9");
            Vector3 turn = Player(1).transform.position;
            EndGameTests.Walk(host, "1", "0.5 0.87", "0.6");
            host.Run("wait 0.2");
            Assert.Equal(1.5f, Player(1).transform.localScale.x, 3);
            // Powered up, the scene dump lists exactly one line starting with Bomb.
            Assert.Single(host.Run("scene").Split('\n'), l => l.StartsWith("Bomb "));

            // Back the way it came and round the pieces left, to the left of player 2 as it landed.
            Vector3 two = Player(2).transform.position;
            foreach (Vector3 to in new[] { turn, landed, new Vector3(landed.x, 0f, two.z), two - new Vector3(1.3f, 0f, 0f) })
                BombTests.WalkTo(host, 1, to, 0.1f);
            // A short step right turns player 1 towards player 2 before Y; the grabbed player is
            // held 3 units above the grabber, and after X it lies more than 3 units to the right.
            BombTests.Walk(host, 1, Vector3.right, 0.05f);
            host.Run("wait 0.2");
            EndGameTests.Press(host, "1", "Y");
            host.Run("wait 0.3");
            Assert.Equal(Player(1).transform.position.y + 3f, Player(2).transform.position.y, 1);
            EndGameTests.Press(host, "1", "X");
            host.Run("wait 0.3");
            Assert.True(Player(2).transform.position.x > Player(1).transform.position.x + 3f);
        }

        [Fact]
        public void Three_pieces_make_one_power_up()
        {
            Host host = Match();
            PieceUnder(host, 1);
            PieceUnder(host, 1);
            // Two pieces count 2 without powering up; the third powers up, puts the count back to
            // 0 and touches only player 1.
            Assert.Equal(2, Script(1).power.GetPowers());
            Assert.False(Script(1).power.GetPoweredUp());
            Assert.Equal(1f, Player(1).transform.localScale.x);

            PieceUnder(host, 1);
            Assert.True(Script(1).power.GetPoweredUp());
            Assert.Equal(0, Script(1).power.GetPowers());
            Assert.Equal(1.5f, Player(1).transform.localScale.x, 3);
            Assert.False(Script(2).power.GetPoweredUp());
        }

        // Facing straight ahead (yaw 0), with player 2 a little to the left (yaw about 350).
        [Fact]
        public void Y_grabs_a_player_just_left_of_straight_ahead()
        {
            Host host = Match();
            for (int i = 0; i < 3; i++) PieceUnder(host, 1);
            BombTests.Walk(host, 1, Vector3.forward, 0.1f);
            // Player 2 sits 1.2 ahead and 0.2 left: atan(0.2 / 1.2) is about 9.5 degrees, so its
            // bearing is a yaw of about 350.
            Player(2).transform.position = Player(1).transform.position + new Vector3(-0.2f, 0f, 1.2f);
            host.Run("wait 0.2");
            EndGameTests.Press(host, "1", "Y");
            host.Run("wait 0.3");
            Assert.Equal(Player(1).transform.position.y + 3f, Player(2).transform.position.y, 1);
        }

        [Fact]
        public void A_piece_a_bomb_brings_out_lies_where_the_tile_stood_and_is_picked_up()
        {
            // 60 of the top tiles hide a piece, the one that player 1 throws at among them
            Host host = Match("numberOfPuzzlePieces 60");
            EndGameTests.Press(host, "1", "X");
            host.Run("wait 2");
            GameObject piece = Engine.Roots.Single(g => g.tag == "puzzlepiece");
            Assert.Equal(0f, piece.transform.position.y);
            BombTests.WalkTo(host, 1, piece.transform.position, 0.3f);
            host.Run("wait 0.2");
            Assert.Equal(1, Script(1).power.GetPowers());
        }

        [Fact]
        public void Pieces_left_on_the_map_go_when_one_player_powers_up()
        {
            Host host = Match();
            PieceUnder(host, 1);
            // Player 1 drops a bomb on a chosen tile, which brings out a piece, then walks off the map
            // and dies, which puts its piece back at random.
            EndGameTests.Walk(host, "1", "0.24 0.97", "1.4");
            host.Run("wait 0.2");
            EndGameTests.Press(host, "1", "B");
            EndGameTests.Walk(host, "1", "0 1", "3");
            // One piece came out under the bomb and one went back on the map when player 1 died,
            // and one of the two must lie at the x and z of a power-up tile; once player 2 powers
            // up, none remain.
            Assert.Equal(2, Pieces());
            Assert.Contains(Engine.Roots, g => g.tag == "puzzlepiece" && Globals.power_up_tiles.Any(t => t.transform.position.x == g.transform.position.x && t.transform.position.z == g.transform.position.z));

            for (int i = 0; i < 3; i++) PieceUnder(host, 2);
            Assert.True(Script(2).power.GetPoweredUp());
            Assert.Equal(0, Pieces());
        }

        [Fact]
        public void The_power_up_ends_after_its_time_and_bombs_come_back()
        {
            Host host = Match("maxTimePoweredUp 1");
            for (int i = 0; i < 3; i++) PieceUnder(host, 1);
            Assert.True(Script(1).power.GetPoweredUp());
            // With a time of 1, the power-up still holds 0.8 s after the third piece appeared (its
            // 0.2 s pickup wait plus 0.6) and has ended by 1.1 s.
            host.Run("wait 0.6");
            Assert.True(Script(1).power.GetPoweredUp());
            host.Run("wait 0.3");
            Assert.False(Script(1).power.GetPoweredUp());
            Assert.Equal(1f, Player(1).transform.localScale.x);
            Vector3 p = Player(1).transform.position;
            // The returned bomb must be a root object at the player's x and z.
            Assert.Contains(Engine.Roots, g => g.name == "Bomb" && g.transform.position.x == p.x && g.transform.position.z == p.z);
        }
    }
}
