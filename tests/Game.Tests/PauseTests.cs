/*
 * Plays TEST_SCENE and opens the pause menu with a pad's Start, then checks the drawn text,
 * Time.timeScale, positions and the statics a return to the menu resets. In the menu, the [1]
 * entry of an item marks the highlight, which Down and Up move. Counter keeps only the countdown
 * lines, so two dumps can be compared on the countdown alone. A pause belongs to the pad that
 * opened it, and only that pad's presses act on it.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using C = CharacterAssets.Characters;

namespace Game.Tests
{
    // Job 10: the pause menu during a match, driven by the pad of the player who paused.
    public class PauseTests
    {
        static Host Match(float seconds)
        {
            Host host = Play.Start("TEST_SCENE");
            host.Run("wait " + seconds);
            return host;
        }

        static string Counter(string gui)
        {
            // Gives an empty string once the countdown is no longer drawn.
            return string.Join("\n", gui.Split('\n').Where(l => l.Contains("counterTextures")));
        }

        static Vector3 Position(string name)
        {
            return GameObject.Find(name).transform.position;
        }

        [Fact]
        public void Start_pauses_and_each_item_does_what_it_says()
        {
            var host = Match(4f);
            string gui = Play.Press(host, 1, "Start");
            Assert.Contains("returnToGame[1]", gui);
            Assert.Contains("controls[0]", gui);
            // A time scale of 0 stops time-driven play while the menu is open; resuming must set
            // it back to 1.
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("controls[1]", Play.Press(host, 1, "Down"));
            gui = Play.Press(host, 1, "A");
            Assert.Contains("controlsSheet", gui);
            Assert.DoesNotContain("returnToGame", gui);
            Assert.Contains("controls[1]", Play.Press(host, 1, "B"));
            Assert.Contains("returnToGame[1]", Play.Press(host, 1, "Up"));
            Assert.DoesNotContain("texture overlay", Play.Press(host, 1, "A"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("texture overlay", Play.Press(host, 1, "Start"));
            Assert.DoesNotContain("texture overlay", Play.Press(host, 1, "Start"));
        }

        [Fact]
        public void Pause_freezes_the_match_and_resume_carries_on()
        {
            var host = Match(1.5f);
            string counter = Counter(Play.Press(host, 1, "Start"));
            Assert.Contains("counterTextures", counter);
            host.Run("wait 2");
            // Pausing at 1.5 s, during the countdown, freezes its frame: two seconds later the
            // countdown lines are unchanged, and four seconds after resuming it is gone.
            Assert.Equal(counter, Counter(host.Run("gui")));
            Play.Press(host, 1, "Start");
            host.Run("wait 4");
            Assert.DoesNotContain("counterTextures", host.Run("gui"));

            host.Run("stick 1 -1 0");
            host.Run("wait 0.3");
            Play.Press(host, 1, "Start");
            Vector3 one = Position("Character_1"), two = Position("Character_2");
            host.Run("wait 1");
            Assert.Equal(one, Position("Character_1"));
            Assert.Equal(two, Position("Character_2"));
            // The stick stays held left through the pause, so neither holder moves while paused;
            // Character_2 reads as not alive until resume, and Character_1 then carries on left
            // past where it stopped.
            Assert.False(GameObject.Find("Character_2").GetComponent<CharacterScript>().alive);
            Play.Press(host, 1, "Start");
            Assert.True(GameObject.Find("Character_2").GetComponent<CharacterScript>().alive);
            Assert.True(Position("Character_1").x < one.x);
        }

        [Fact]
        public void Only_the_pausing_pad_drives_the_pause_menu()
        {
            var host = Match(4f);
            Play.Press(host, 1, "Start");
            // Pad 2's Down, A, Start and B change nothing: the highlight stays on return to game,
            // the controls sheet never opens, and the menu stays until pad 1 takes A.
            string gui = Play.Press(host, 2, "Down", "A", "Start", "B");
            Assert.Contains("returnToGame[1]", gui);
            Assert.DoesNotContain("controlsSheet", gui);
            Assert.DoesNotContain("texture overlay", Play.Press(host, 1, "A"));
            // Pad 1 resumed through the menu; pad 2's pause is pad 2's to end.
            Assert.Contains("playersNamesActive[1]", Play.Press(host, 2, "Start"));
            Assert.Contains("returnToGame[1]", Play.Press(host, 1, "Down", "Start"));
            Assert.DoesNotContain("texture overlay", Play.Press(host, 2, "Start"));
        }

        [Fact]
        public void Back_to_menu_opens_level_selection_and_resets_the_match()
        {
            var host = Play.Start("MENU");
            host.Run("wait 2.5");
            Play.Press(host, 1, "Start", "A", "Start", "A");
            Play.Press(host, 2, "Start", "Right", "A");
            Play.Press(host, 1, "A", "A", "A", "A");
            host.Run("wait 2.5");
            Play.Press(host, 1, "A");
            host.Run("wait 1");
            Assert.True(Globals.spawn);
            // From the first item, Up reaches the entry that A then takes back to level selection,
            // as the checks below show.
            Play.Press(host, 2, "Start", "Up");
            Play.Press(host, 2, "A");
            string gui = host.Run("gui");
            Assert.Contains("levelTexturesBig[0]", gui);
            Assert.DoesNotContain("texture overlay", gui);
            Assert.False(PauseMenu.GetPaused());
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Globals.spawn);
            Assert.Equal(0, Globals.bombs_spawned);
            // The cast to object makes this a plain reference check, so only slots holding no
            // object pass, and Unity's own equality for destroyed objects does not count.
            Assert.All(Globals.characters, c => Assert.Null((object)c));
            // The same players go on to the next match.
            Play.Press(host, 1, "A", "A", "A");
            host.Run("wait 2.5");
            Play.Press(host, 1, "A");
            Assert.Equal(new[] { C.Sherman, C.Nikolai, C.None, C.None }, CharacterAssets.last_character_types);
            Assert.NotNull((object)Globals.characters[1]);
            Assert.Null((object)Globals.characters[2]);
        }
    }
}
