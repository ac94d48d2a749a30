/*
 * Drives a player run against an in-process server, with Facebook sign-in supplied through the
 * FB_USER and FB_FRIENDS entries of the player's environment. Each test first creates the accounts
 * it needs directly in the server state. It then plays a script of taps and waits, and checks both
 * the printed screen log and the server's stored accounts. The first test plays the same player
 * twice to cover the next start.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Facebook through the sign-in stand-in: login, friends who play, the next start, invite, a cancelled login.</summary>
    public class FacebookTests
    {
        /// <summary>An account the server already has (name set, tutorial done), played on this device as FB user "id:name".</summary>
        static PlayerRun Player(ServerRun server, string device, string name, string fbUser, string fbFriends)
        {
            // The account is created under the device key before the player connects, so the start
            // finds it instead of making a new one.
            var p = server.Server.State.NewPlayer(device);
            p.Name = name;
            p.NewHandStep = 255;
            var player = new PlayerRun(server.Port, device);
            player.Env["FB_USER"] = fbUser;
            // As the tests pass it, a comma-separated list of "id:name" pairs.
            player.Env["FB_FRIENDS"] = fbFriends;
            return player;
        }

        [Fact]
        public void LoginFindsTheFriendWhoPlaysAndTheNextStartLogsInByItself()
        {
            using var server = new ServerRun(0);
            var bob = server.Server.State.NewPlayer("fb-bob");
            bob.Name = "Bob";
            // Only Bob gets a server account with a matching SociaID; Carl (1003) has none, so he
            // must be left out of the friends shown.
            bob.SociaID = "1002";
            var alice = Player(server, "fb-alice", "Alice", "1001:Alice", "1002:Bob,1003:Carl");
            string output = alice.Play("tap UI002/G01/B02", "wait 1", "tap UI002/G01/B01", "wait 8", "tap UI008/B07", "tap UI006/P03/B02", "show", "quit");
            // A "- " line means an element left the screen, so the login button's label goes away
            // once the login is done.
            Assert.Contains("- UI002/G01/B02/L01", output);
            Assert.Equal("1001", server.Server.State.ByDevice["fb-alice"].SociaID);
            // The slice starts at the last show, so only the final friends screen can satisfy the
            // checks below.
            string friends = output.Substring(output.LastIndexOf("> show"));
            Assert.Contains("UI006/P01/G00/L01 \"Bob\"", friends);
            Assert.DoesNotContain("Carl", friends);

            // This is a second run on the same device and server with no tap on UI002/G01/B02, so
            // any login here has to happen without being asked.
            output = alice.Play("wait 1", "show", "tap UI002/G01/B01", "wait 8", "tap UI008/B07", "tap UI006/P03/B02", "show", "quit");
            // The first show runs a second after the start, and the login button must already be
            // gone by then.
            Assert.DoesNotContain("UI002/G01/B02/", output.Substring(output.IndexOf("> show")));
            Assert.Contains("UI006/P01/G00/L01 \"Bob\"", output.Substring(output.LastIndexOf("> show")));
        }

        [Fact]
        public void TheInviteButtonSendsAnAppRequest()
        {
            using var server = new ServerRun(0);
            var alice = Player(server, "fb-invite", "Alice", "1001:Alice", "");
            string output = alice.Play("tap UI002/G01/B02", "wait 1", "tap UI002/G01/B01", "wait 8", "tap UI008/B08", "tap UI019/B01",
                "tap UI022/Table/S05", "tap UI022/Table/S05/Tween/S01/B01", "quit");
            Assert.Contains("FB: app request \"Invite your Facebook friends\": Come and play with me!", output);
        }

        [Fact]
        public void ACancelledLoginLeavesTheGameAsItWas()
        {
            using var server = new ServerRun(0);
            var alice = Player(server, "fb-none", "Alice", "", "");
            // The script stops on the map and shows it, with no friends screen.
            string output = alice.Play("tap UI002/G01/B02", "wait 1", "tap UI002/G01/B01", "wait 8", "show", "quit");
            Assert.Equal(string.Empty, server.Server.State.ByDevice["fb-none"].SociaID);
            // The map still shows stage 1's label, so the game carries on after the cancelled
            // login.
            Assert.Contains("UI008/P01/P001/G0001/L01 \"1\"", output);
        }
    }
}
