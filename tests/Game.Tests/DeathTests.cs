/*
 * Checks death handling in a running match driven through the host's text commands: walking into
 * the water, running out of lives, and being blasted into the water by another player's bomb. Each
 * test moves pads with waits, then reads the "gui" dump and the characters' stats.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.BombTests;

namespace Game.Tests
{
    // Job 6 (death and respawn) in TEST_SCENE; Character_1 lands at level1's left edge, with the water to its west (-x).
    public class DeathTests
    {
        [Fact]
        public void Job6_a_player_who_walks_into_the_water_loses_a_life_and_comes_back()
        {
            var host = Match();
            Walk(host, 1, new Vector3(-1f, 0f, 0f), 0.6f);
            bool message = false, cursor = false;
            // Polls up to 60 times at 0.25 s (15 s at most) and stops early once the respawn
            // cursor has been seen and player 1 is alive again; the flags use |= because the
            // message and the cursor show on different frames.
            for (int i = 0; i < 60 && !(cursor && Alive(1)); i++)
            {
                host.Run("wait 0.25");
                string screen = host.Run("gui");
                // Both textures must be in the same dump, so the overlay and the lowered life
                // count have to show together.
                message |= screen.Contains("texture suicideOverlay") && screen.Contains("texture lifeTextures[1]");
                cursor |= screen.Contains("texture cursorTexture");
            }

            Assert.True(message, "suicide message and one life fewer");
            Assert.True(cursor, "respawn cursor");
            Assert.Equal(1, Player(1).GetComponent<CharacterScript>().stats.GetSuicides());
            host.Run("wait 1");
            Assert.True(Alive(1));
            Assert.InRange(Player(1).transform.position.y, 0.5f, 2f);
        }

        [Fact]
        public void A_player_out_of_lives_stays_out()
        {
            // With one life the first fall is final; the 12 s wait gives time for the end screen
            // to come up.
            var host = Match("Globals maximumLives 1");
            Walk(host, 1, new Vector3(-1f, 0f, 0f), 0.6f);
            host.Run("wait 12");
            Assert.Null(Player(1));
            Assert.Equal(1, Globals.players_left);
            Assert.Contains("texture endGuiFFABackground", host.Run("gui"));
        }

        // Player 1, at the edge and in the air, is blown into the water by player 2's bomb.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void A_blast_into_the_water_counts_a_kill_or_between_teammates_a_team_kill(bool teams)
        {
            var host = teams
                ? Match("CharacterAssets twoVersusTwoWithoutCharacterSelect true", "Globals EnablePlayerThree true", "Globals EnablePlayerFour true")
                : Match();
            // Player 2 stands 0.85 east of player 1, so the blast pushes player 1 west, toward the
            // water.
            WalkTo(host, 2, Player(1).transform.position + new Vector3(0.85f, 0f, 0f), 0.1f);
            Press(host, 2, "B");
            host.Run("wait 0.3");
            // Pressed 0.3 s after the bomb, so player 1 is in the air when it goes off.
            Press(host, 1, "A");
            host.Run("wait 5");

            CharacterScript killed = Player(1).GetComponent<CharacterScript>(), killer = Player(2).GetComponent<CharacterScript>();
            Assert.Equal(1, killed.stats.GetDeaths());
            Assert.Equal(0, killed.stats.GetSuicides());
            // In team mode the same blast counts only as a team kill, so the kill count stays 0.
            Assert.Equal(teams ? 0 : 1, killer.stats.GetKills());
            Assert.Equal(teams ? 1 : 0, killer.stats.GetTeamkills());
            Assert.Contains("texture killIcon", host.Run("gui"));
        }
    }
}
