/*
 * Drives the MENU scene with pad taps through Play.Press and checks the text dump of what is
 * drawn, plus the statics the menu writes for the match: chosen level, lives, bomb piles and each
 * pad's character. Each test starts with Play.Start, which puts the statics back, so no setting
 * carries from one test to the next. Two helpers lead to shared starting points, character
 * selection and level selection, and the tests branch from there. The 2.5 s wait after start
 * passes the intro, which is still drawn at 0.5 s, to the main screen.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using C = CharacterAssets.Characters;

namespace Game.Tests
{
    // Job 1: the menu, from the intro to the loading screen, driven by pads as a player would.
    public class MenuTests
    {
        // Main screen, mode (A: FFA, Down A: 2V2), character selection.
        static Host ToCharacterSelection(params string[] mode)
        {
            Host host = Play.Start("MENU");
            host.Run("wait 2.5");
            Play.Press(host, 1, "Start");
            // The mode buttons are passed in; with none, the helper stops on the mode screen,
            // where B leads back to the main screen.
            Play.Press(host, 1, mode);
            return host;
        }

        // FFA with pad 1 on Sherman and pad 2 on Nikolai, then on to level selection.
        static Host ToLevelSelection()
        {
            Host host = ToCharacterSelection("A");
            Play.Press(host, 1, "Start", "A");
            // Pad 1 joins and picks its first character, Sherman; pad 2 joins and steps right to
            // Nikolai before picking, and pad 1's A then opens level selection.
            Play.Press(host, 2, "Start", "Right", "A");
            Play.Press(host, 1, "A");
            return host;
        }

        [Fact]
        public void Menu_goes_from_the_intro_to_the_loading_screen_with_the_chosen_settings()
        {
            var host = Play.Start("MENU");
            host.Run("wait 0.5");
            Assert.Contains("texture JARRRIntro", host.Run("gui"));
            host.Run("wait 2");
            Assert.Contains("texture mainScreen", host.Run("gui"));
            Assert.Contains("freeForAllButton[1]", Play.Press(host, 1, "Start"));
            Assert.Contains("joinTexture", Play.Press(host, 1, "A"));
            Play.Press(host, 1, "Start", "A");
            Play.Press(host, 2, "Start", "Right", "A");
            Assert.Contains("levelTexturesBig[0]", Play.Press(host, 1, "A"));
            // level2; lives one step up (4); bomb piles one step up (8)
            Play.Press(host, 1, "Right", "A", "Right", "A", "Right", "A");
            host.Run("wait 2.5");
            Assert.Contains("loadingScreen[1]", host.Run("gui"));
            // Indexes start at 0, so one Right from the first level gives 1; one step up from the
            // default of 3 lives gives 4.
            Assert.Equal(1, CharacterAssets.selected_level);
            Assert.Equal(4, Globals.max_lives);
            Assert.Equal(8, Globals.min_bomb_piles);
            // One slot per pad, in pad order, with None for pads that never joined.
            Assert.Equal(new[] { C.Sherman, C.Nikolai, C.None, C.None }, CharacterAssets.last_character_types);
        }

        [Fact]
        public void Two_versus_two_waits_until_four_joined_players_are_ready()
        {
            var host = ToCharacterSelection("Down", "A");
            Play.Press(host, 1, "Start", "A");
            Play.Press(host, 2, "Start", "A");
            Assert.Contains("minimumVersusTexture", Play.Press(host, 1, "A"));
            Play.Press(host, 3, "Start");
            Play.Press(host, 4, "Start", "A");
            // Three picks and a fourth pad that has only joined are still not enough; the versus
            // level screen opens only once pad 3 has picked too.
            Assert.Contains("minimumVersusTexture", Play.Press(host, 1, "A"));
            Play.Press(host, 3, "A");
            string gui = Play.Press(host, 1, "A");
            Assert.Contains("levelTexturesVersusBig[0]", gui);
            Assert.DoesNotContain("minimumVersusTexture", gui);
        }

        [Fact]
        public void B_steps_back_at_each_screen()
        {
            var host = ToCharacterSelection();
            Assert.Contains("texture mainScreen", Play.Press(host, 1, "B"));
            Play.Press(host, 1, "Start", "A");
            Assert.Contains("freeForAllButton", Play.Press(host, 1, "B"));
            host = ToLevelSelection();
            Assert.Contains("focusSmallTexture (500, 485", Play.Press(host, 1, "A"));
            Assert.Contains("focusTexture (", Play.Press(host, 1, "B"));
            Assert.Contains("joinTexture", Play.Press(host, 1, "B"));
        }

        [Fact]
        public void Back_on_the_main_screen_ends_the_program()
        {
            var host = Play.Start("MENU");
            host.Run("wait 2.5");
            Assert.False(Engine.QuitRequested);
            Play.Press(host, 1, "Back");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void Back_from_level_selection_opens_character_selection_afresh()
        {
            var host = ToLevelSelection();
            string gui = Play.Press(host, 1, "B");
            // All four join slots are back, so earlier picks are cleared; pad 3 now fills slot
            // index 2 and slot index 1 stays None, although pad 2 had picked Nikolai before.
            Assert.Equal(4, gui.Split('\n').Count(l => l.Contains("joinTexture")));
            Play.Press(host, 1, "Start", "A");
            Play.Press(host, 3, "Start", "A");
            Assert.Contains("levelTexturesBig[0]", Play.Press(host, 1, "A"));
            Assert.Equal(new[] { C.Sherman, C.None, C.Nikolai, C.None }, CharacterAssets.last_character_types);
        }

        [Fact]
        public void Idling_returns_to_the_main_screen_unless_players_have_joined()
        {
            var host = Play.Start("MENU");
            // A one-second idle time makes the return fall within each 1.5 s wait; with a player
            // joined, character selection stays, while idling on level selection goes back to the
            // main screen even with two players in.
            host.Run("set CharacterAssets timeToReturnToSplash 1");
            host.Run("wait 2.5");
            Play.Press(host, 1, "Start", "A", "Start");
            host.Run("wait 1.5");
            Assert.DoesNotContain("texture mainScreen", host.Run("gui"));
            Play.Press(host, 1, "A");
            Play.Press(host, 2, "Start", "A");
            Play.Press(host, 1, "A");
            host.Run("wait 1.5");
            Assert.Contains("texture mainScreen", host.Run("gui"));
        }

        [Fact]
        public void With_mode_selection_skipped_character_selection_opens_without_the_main_screen()
        {
            var host = Play.Start("MENU");
            host.Run("set CharacterAssets skipModeSelection true");
            host.Run("wait 0.5");
            string gui = host.Run("gui");
            Assert.Equal(4, gui.Split('\n').Count(l => l.Contains("joinTexture")));
            Assert.DoesNotContain("texture mainScreen", gui);
            // Half a second in, before the intro would end, four join slots are drawn and
            // CharacterAssets has four children, one for each slot.
            Assert.Equal(4, GameObject.Find("CharacterAssets").transform.childCount);
        }

        [Fact]
        public void Options_open_on_the_values_in_force()
        {
            var host = Play.Start("MENU");
            host.Run("set Globals minBombsToSpawn 12");
            host.Run("wait 2.5");
            Play.Press(host, 1, "Start", "A", "Start", "A");
            Play.Press(host, 2, "Start", "A");
            Play.Press(host, 1, "A");
            string gui = Play.Press(host, 1, "A");
            // The value is set before the menu runs, and the options screen must open on the
            // entries for what is in force; leaving with A A keeps 12 bomb piles and the default 3
            // lives.
            Assert.Contains("bombPileTexture[2] (597, 601, 85, 85) depth 0", gui);
            Assert.Contains("liveTextures[2] (608, 517, 64, 64) depth 0", gui);
            Play.Press(host, 1, "A", "A");
            Assert.Equal(12, Globals.min_bomb_piles);
            Assert.Equal(3, Globals.max_lives);
        }
    }
}
