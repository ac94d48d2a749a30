/*
 * Runs one player from the title screen through back and the quit dialog's OK, checking the title
 * labels and that the run stops there.
 */
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheTitleScreen()
        {
            string output = new PlayerRun().Play("show", "back", "tap UI011/G01/B01", "show");
            Assert.Contains("UI002/G01/B01/L01 \"Play as Guest\"", output);
            Assert.Contains("UI002/G01/B02/L01 \"Log in with Facebook\"", output);
            Assert.Contains("UI002/B03/L01 \"Transfer Account\"", output);
            Assert.Contains("UI002/L01 \"ver 1.0.0\"", output);
            // back asks to quit, and OK ends the player
            Assert.Contains("+ UI011/L01 \"Quit the game?\"", output);
            // The trailing show must not appear after the back, since the OK tap has already ended
            // the player.
            Assert.DoesNotContain("> show", output.Substring(output.IndexOf("> back")));
        }
    }
}
