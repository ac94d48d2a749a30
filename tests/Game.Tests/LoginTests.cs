/*
 * Plays new and returning devices through the start and checks the accounts the server stores. A
 * new device goes through the prologue and the naming screen before the map. A returning device
 * goes straight to the map, under the same account.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// After the prologue's four pages and a second's wait, the naming screen UI004 is up.
        /// </summary>
        static readonly string[] NewPlayer =
        {
            "tap UI002/G01/B01", "wait 8",
            "tap UI033/B01", "tap UI033/B01", "tap UI033/B01", "tap UI033/B01", "wait 1",
        };

        [Fact]
        public void NewDeviceGoesThroughThePrologueAndNamesItself()
        {
            using var server = new ServerRun();
            var player = new PlayerRun(server.Port, "device-new");
            string output = player.Play(NewPlayer.Concat(new[] { "type UI004/S04/L01 Alice", "tap UI004/B01", "wait 3", "show", "quit" }).ToArray());
            Assert.Contains("UI003/L01 \"Loading", output);
            Assert.Contains("UI033/S05/L01", output);
            // The server keys accounts by device, so the naming is stored on this device's
            // account.
            var account = server.Server.State.ByDevice["device-new"];
            Assert.Equal("Alice", account.Name);
            // The new account gets a 9-character ID, and the naming screen shows that same ID.
            Assert.Equal(9, account.ID.Length);
            Assert.Contains("UI004/S01/L03 \"" + account.ID + "\"", output);
            string screen = output.Substring(output.LastIndexOf("> show"));
            Assert.Contains("UI008/P01/P001/G0001/L01 \"1\"", screen);
            Assert.DoesNotContain("UI004/", screen);
        }

        [Fact]
        public void ReturningDeviceGoesStraightToTheMap()
        {
            using var server = new ServerRun();
            var player = new PlayerRun(server.Port, "device-back");
            // The first run makes and names the account; only its ID is kept, to compare after the
            // second start.
            player.Play(NewPlayer.Concat(new[] { "type UI004/S04/L01 Bob", "tap UI004/B01", "wait 3", "quit" }).ToArray());
            string id = server.Server.State.ByDevice["device-back"].ID;

            string output = player.Play("tap UI002/G01/B01", "wait 8", "show", "quit");
            Assert.DoesNotContain("UI033/", output);
            Assert.DoesNotContain("UI004/", output);
            Assert.Contains("UI008/P01/P001/G0001/L01 \"1\"", output);
            // The second start reuses the account, so the server holds one player and the ID and
            // name are unchanged.
            Assert.Single(server.Server.State.Players);
            Assert.Equal(id, server.Server.State.ByDevice["device-back"].ID);
            Assert.Equal("Bob", server.Server.State.ByDevice["device-back"].Name);
        }

        [Fact]
        public void ANameHoldingAServerWordIsKept()
        {
            using var server = new ServerRun();
            var player = new PlayerRun(server.Port, "device-word");
            string output = player.Play(NewPlayer.Concat(new[] { "type UI004/S04/L01 Transformer", "tap UI004/B01", "wait 3", "show", "quit" }).ToArray());
            // The name is accepted, so the run reaches the map.
            Assert.Contains("UI008/P01/P001/G0001/L01 \"1\"", output.Substring(output.LastIndexOf("> show")));
            Assert.Equal("Transformer", server.Server.State.ByDevice["device-word"].Name);
        }

        [Theory]
        [InlineData("Tap here to type a name")]
        [InlineData("admin")]
        [InlineData("theadmin")]
        public void NameChecksRefuseAPlaceholderAndAnIllegalWord(string name)
        {
            using var server = new ServerRun();
            var player = new PlayerRun(server.Port, "device-name");
            string output = player.Play(NewPlayer.Concat(new[] { "type UI004/S04/L01 " + name, "tap UI004/B01", "wait 1", "quit" }).ToArray());
            Assert.Contains("UI010/L01 \"Please enter a valid name.\"", output);
            // No name is stored, so the account's Name stays string.Empty.
            Assert.Equal(string.Empty, server.Server.State.ByDevice["device-name"].Name);
        }
    }
}
