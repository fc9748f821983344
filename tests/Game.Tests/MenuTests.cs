using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void Intro_gives_way_to_the_main_screen()
        {
            var host = Play.Start("MENU");
            host.Run("wait 2.5");
            Assert.Contains("texture mainScreen", host.Run("gui"));
        }
    }
}
