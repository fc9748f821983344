/*
 * Plays whole matches from the menu by pad input and checks the end screen, the way back to level
 * selection, the rematch, the 2v2 win rule and the placings. Press and Walk turn a string of pad
 * numbers into host commands and are internal for other tests to use. Match steps through the
 * menu, and Scene and Portrait parse the host's text dumps. Sound and load checks read the console
 * text returned by the waits, so each helper passes that text on.
 */
using System;
using System.Linq;
using Example;
using Xunit;

namespace Game.Tests
{
    // Job 9: the end screen, back to level selection, the rematch; then the rules they rest on.
    public class EndGameTests
    {
        /// <summary>
        /// Each char of pads is one pad. For example, "12" gives press 1, press 2, one 0.1 s wait,
        /// release 1, release 2, then a 0.2 s wait. All output is joined so that sounds played
        /// during the waits can be asserted.
        /// </summary>
        internal static string Press(Host host, string pads, string button)
        {
            string said = "";
            foreach (char p in pads) said += host.Run("press " + p + " " + button);
            said += host.Run("wait 0.1");
            foreach (char p in pads) said += host.Run("release " + p + " " + button);
            return said + host.Run("wait 0.2");
        }

        /// <summary>
        /// Holds the sticks for the given seconds and then centres them; only the wait's output is
        /// returned.
        /// </summary>
        internal static string Walk(Host host, string pads, string xy, string seconds)
        {
            foreach (char p in pads) host.Run("stick " + p + " " + xy);
            string said = host.Run("wait " + seconds);
            foreach (char p in pads) host.Run("stick " + p + " 0 0");
            return said;
        }

        // From the menu as the players would: the mode, the pads joined, the level, the fewest lives.
        static Host Match(string pads, bool versus, bool level2 = false, params string[] globals)
        {
            Host host = Play.Start("MENU");
            // Set before any play, so the "Sound played:" lines the tests look for can reach the
            // output.
            host.Run("set AudioManager showDebugInConsole true");
            // Globals are set before the menu runs, so the match started from it already has them.
            foreach (string g in globals) host.Run("set Globals " + g);
            host.Run("wait 2.5");
            Press(host, "1", "Start");
            // In the mode menu, Down moves the choice from free-for-all to versus.
            if (versus) Press(host, "1", "Down");
            Press(host, "1", "A");
            Press(host, pads, "Start");
            Press(host, pads, "A");
            Press(host, pads, "Start");
            Press(host, "1", "A");
            if (level2) Press(host, "1", "Right");
            Press(host, "1", "A");
            // Two Left presses lower the lives to the fewest.
            Press(host, "1", "Left");
            Press(host, "1", "Left");
            Press(host, "1", "A");
            Press(host, "1", "A");
            host.Run("wait 2.5");
            Press(host, "1", "A");
            host.Run("wait 6");
            return host;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the filter keeps Character_ lines plus lines
        /// indented by exactly two spaces. The line after a character line is therefore its first
        /// child, which the tests read for the model name.
        /// </summary>
        static string[] Scene(Host host) { return host.Run("scene").Split('\n').Where(l => l.StartsWith("Character_") || l.StartsWith("  ") && !l.StartsWith("   ")).ToArray(); }

        // y of the character's portrait on the end screen
        static float Portrait(string gui, int character)
        {
            string line = gui.Split('\n').First(l => l.StartsWith("texture characterPortraits[" + character + "]"));
            // For "texture characterPortraits[1] (324, 56, 171, 171)", splitting on the
            // parentheses gives "324, 56, 171, 171", and the second comma field " 56" parses to
            // 56.
            return float.Parse(line.Split('(', ')')[1].Split(',')[1]);
        }

        [Fact]
        public void The_last_one_left_wins_and_taunt_goes_back_to_level_selection()
        {
            Host host = Match("12", false);
            // With the fewest lives, player 1 walking west into the water for 4 s ends the match.
            string said = Walk(host, "1", "-1 0", "4") + host.Run("wait 2");
            string gui = host.Run("gui");
            Assert.Contains("texture endGuiFFABackground", gui);
            Assert.Contains("\"SUICIDES \"", gui);
            Assert.Contains("Sound played: victoryVoice[1]", said);
            Assert.Contains("Sound played: victoryTunes[1]", said);

            Press(host, "2", "Back");
            gui = host.Run("gui");
            Assert.Contains("texture levelTexturesBig[0]", gui);
            Assert.Contains("texture numberOfLivesText", gui);
            Press(host, "1", "A");
            Press(host, "1", "A");
            Press(host, "1", "A");
            host.Run("wait 2.5");
            Press(host, "1", "A");
            string[] scene = Scene(host);
            // The characters picked before are kept, so no new character selection is needed.
            Assert.Contains("  Sherman", scene[Array.FindIndex(scene, l => l.StartsWith("Character_1 ")) + 1]);
            Assert.Contains("  Helmut", scene[Array.FindIndex(scene, l => l.StartsWith("Character_2 ")) + 1]);
        }

        [Fact]
        public void Restart_on_the_end_screen_plays_a_rematch_on_the_same_level_and_lives()
        {
            Host host = Match("12", false, true);
            Walk(host, "1", "-1 0", "4");
            host.Run("wait 1");
            string said = Press(host, "2", "Start") + host.Run("wait 3");
            Assert.Contains("LOADED: level2", said);
            Assert.DoesNotContain("Exception", said);
            string gui = host.Run("gui");
            Assert.DoesNotContain("endGuiFFABackground", gui);
            Assert.DoesNotContain("levelTextures", gui);
            // Exactly two lines, one for each player in the rematch.
            Assert.Equal(2, gui.Split('\n').Count(l => l.StartsWith("texture lifeTextures[0]")));
            string[] scene = Scene(host);
            Assert.Contains("  Sherman", scene[Array.FindIndex(scene, l => l.StartsWith("Character_1 ")) + 1]);
            Assert.Contains("  Helmut", scene[Array.FindIndex(scene, l => l.StartsWith("Character_2 ")) + 1]);
        }

        [Fact]
        public void The_old_end_screen_with_the_HUD_off_keeps_its_size()
        {
            Host host = Match("12", false, false, "doNotShowHud true", "enableOldGuiEndScreen true");
            Walk(host, "1", "-1 0", "4");
            host.Run("wait 2");
            string gui = host.Run("gui");
            Assert.DoesNotContain("lifeTextures", gui);
            // The exact rectangle checks that the logo keeps its size when the HUD is off.
            Assert.Contains("texture logoTexture (382, 22, 516, 129)", gui);
        }

        [Fact]
        public void In_2V2_one_of_each_team_left_is_no_win_both_of_a_team_out_is()
        {
            Host host = Match("1234", true);
            // Pad 1 goes west, pads 2 and 3 go south, and pad 4 goes east, all for 3 s.
            foreach (string stick in new[] { "1 -1 0", "2 0 -1", "3 0 -1", "4 1 0" }) host.Run("stick " + stick);
            host.Run("wait 3");
            // all stop; the first of each team out comes back (after respawnTime), the second is out for good
            Walk(host, "1234", "0 0", "1");
            // Waits up to 10 s in 0.25 s steps for player 1 to respawn.
            for (int i = 0; i < 40 && !BombTests.Alive(1); i++) host.Run("wait 0.25");
            // one of each team left: Character_1 (red) and a blue one
            string[] left = Scene(host).Where(l => l.StartsWith("Character_")).Select(l => l.Split(' ')[0]).ToArray();
            Assert.Equal(2, left.Length);
            Assert.Equal("Character_1", left[0]);
            Assert.True(left[1] == "Character_3" || left[1] == "Character_4");
            Assert.DoesNotContain("endGui2V2Background", host.Run("gui"));

            // Player 1 going out again leaves red with no one, so blue wins.
            string said = Walk(host, "1", "-1 0", "3") + host.Run("wait 1.5");
            Assert.Contains("texture endGui2V2Background", host.Run("gui"));
            Assert.Contains("Sound played: blueTeamWins", said);
        }

        [Fact]
        public void The_places_follow_the_order_of_going_out()
        {
            Host host = Match("123", false);
            // Player 1 goes out first and player 3 second, so player 2 is last.
            Walk(host, "1", "-1 0", "2");
            Walk(host, "3", "0 -1", "2");
            host.Run("wait 2");
            string gui = host.Run("gui");
            // A smaller y is higher on the screen, so the portraits rank character 1, then 2, then
            // 0.
            Assert.True(Portrait(gui, 1) < Portrait(gui, 2));
            Assert.True(Portrait(gui, 2) < Portrait(gui, 0));
            Assert.Contains("texture characterPortraits[1] (324, 56, 171, 171)", gui);
        }
    }
}
