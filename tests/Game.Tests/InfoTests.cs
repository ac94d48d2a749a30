using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The news page, help pages, account screen, ads and the back key, from the player.</summary>
    public class InfoTests
    {
        /// <summary>A player whose account (name set, tutorial done) the server already has: the start goes to the map.</summary>
        static PlayerRun OnMap(ServerRun server, string device)
        {
            var p = server.Server.State.NewPlayer(device);
            p.Name = "Dora";
            p.NewHandStep = 255;
            return new PlayerRun(server.Port, device);
        }

        static string Play(PlayerRun player, params string[] commands)
        {
            // Each script therefore runs on the map, and the player process ends after it.
            return player.Play(new[] { "tap UI002/G01/B01", "wait 8" }.Concat(commands).Concat(new[] { "quit" }).ToArray());
        }

        static string After(string output, string command)
        {
            // LastIndexOf takes the last echo of the command; if the command never ran it returns
            // -1 and Substring throws, failing the test.
            return output.Substring(output.LastIndexOf("> " + command));
        }

        [Fact]
        public void NewsPageOpensFromOptionsAndAfterTheLoginReloadsAndCloses()
        {
            using var server = new ServerRun(0);
            var player = OnMap(server, "dev-news");
            string output = Play(player, "tap UI008/B08", "tap UI019/B09", "tap UI030/B01", "show");
            string url = "UniWebView: load http://news.example/page/allnews/fh?t=activity&format=portal";
            Assert.Contains(url, output);
            // After the close tap, the final screen holds nothing of UI030.
            Assert.DoesNotContain("UI030/", After(output, "show"));

            // No options tap comes first here, so the page is already open on this start. B02 logs
            // in, and B01 closes it after the reload.
            output = Play(player, "tap UI030/B02", "wait 1", "tap UI030/B01", "wait 1", "show");
            // Exactly two load lines: the page opening on this start and the reload after the
            // login.
            Assert.Equal(2, output.Split('\n').Count(l => l.Trim() == url));
            Assert.Contains("+ UI030/B01/L01 \"Close\"", output);
            Assert.DoesNotContain("UI030/", After(output, "show"));
        }

        [Fact]
        public void EveryHelpPageOpensFromOptionsAndCloses()
        {
            using var server = new ServerRun(0);
            // Parallel to pages: button i on the help list opens pages[i].
            string[] buttons = { "Table/S01/B11", "Table/S02/B21", "Table/S02/B22", "Table/S02/B23", "Table/S03/B31", "Table/S03/B32",
                "Table/S04/B41", "Table/S04/B42", "Table/S05/B51", "Table/S05/B52", "Table/S06/B61" };
            string[] pages = { "UI060", "UI043", "UI044", "UI047", "UI061", "UI062", "UI063", "UI064", "UI065", "UI066", "UI069" };
            var commands = new[] { "tap UI008/B08", "tap UI019/B08" }.ToList();
            for (int i = 0; i < pages.Length; i++)
            {
                // Each page is shown, then closed by tapping the page itself, with a second for it
                // to go before the next button.
                commands.AddRange(new[] { "tap UI067/" + buttons[i], "show", "tap " + pages[i], "wait 1" });
            }
            // Closes the help list itself once every page has been checked.
            commands.AddRange(new[] { "tap UI067/B01", "show" });
            string output = Play(OnMap(server, "dev-help"), commands.ToArray());
            Assert.Contains("UI067/Table/S01/B11/L01 \"Tutorial\"", output);
            Assert.Contains("UI060/L01 \"Throw animals onto the board", output);
            Assert.Contains("UI043/L02 \"Close\"", output);
            Assert.Contains("UI069/L16 \"Puzzle world 6\"", output);
            foreach (string page in pages)
            {
                // Every page must have been hidden; UI069 is checked through its L11 label instead
                // of L01.
                Assert.Contains("- " + page + (page == "UI069" ? "/L11" : "/L01"), output);
            }
            Assert.DoesNotContain("UI067/", After(output, "show"));
            // No exception text may appear anywhere in the log.
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AccountScreenOpensTheStoreTheMailAndThePublisherPages()
        {
            using var server = new ServerRun(0);
            string output = Play(OnMap(server, "dev-info"), "tap UI008/B08", "tap UI019/B06", "tap UI071/B04",
                "tap UI071/B03", "tap UI008/B08", "tap UI019/B06", "tap UI071/B05", "tap UI070/B02", "tap UI070/B03", "tap UI070/B01", "show");
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.forestgame_tw", output);
            Assert.Contains("OpenURL: mailto:service@support-tw.example?subject=&body=", output);
            Assert.Contains("OpenURL: http://publisher.example", output);
            Assert.Contains("OpenURL: http://www.publisher.example", output);
            Assert.Contains("UI071/B03/L01 \"Rate the Game\"", output);
            Assert.DoesNotContain("UI070/", After(output, "show"));
        }

        [Fact]
        public void AfterFiveMinutesOnTheMapTheAdButtonAsksForAnInterstitial()
        {
            using var server = new ServerRun(0);
            // With 290 seconds the map is short of 300 seconds (five minutes); the extra 15 bring
            // it to 305, past the mark.
            string output = Play(OnMap(server, "dev-ad"), "wait 290", "wait 15", "tap UI008/B09", "tap UI011/G01/B01", "show");
            // Nothing of the ad button shows up before the 15-second wait.
            Assert.DoesNotContain("UI008/B09/", output.Substring(0, output.IndexOf("> wait 15")));
            Assert.Contains("+ UI008/B09/L01", After(output, "wait 15"));
            Assert.Contains("GoogleAds: RequestInterstitial YOUR_INTERSTITIAL_AD_UNIT_ID_2", output);
            Assert.DoesNotContain("UI008/B09/", After(output, "show"));
        }

        [Fact]
        public void BackOnTheMapAsksToQuitCancelAllowsItAgainAndQuitEnds()
        {
            using var server = new ServerRun(0);
            string output = Play(OnMap(server, "dev-back"), "back", "tap UI011/G01/B02", "back", "back", "tap UI011/G01/B01", "show");
            // The sequence back, cancel, back, back opens the dialog twice, so the second back in
            // a row does not open a third.
            Assert.Equal(2, output.Split('\n').Count(l => l.StartsWith("+ UI011/L01 \"Quit the game?\"")));
            // The quit in the dialog ends the run before the show command is even echoed.
            Assert.DoesNotContain("> show", output);
        }

        [Fact]
        public void StageHelpOpensFromTheStageInfoAndTheStageAndBackInAStagePauses()
        {
            using var server = new ServerRun(0);
            // The help page opens from the stage info, then again from the stage's UI001/B08, and
            // the final back comes during play.
            string output = Play(OnMap(server, "dev-stage"), "tap UI008/P01/P001/G0001/B01", "tap UI007/G01/B02", "show", "tap UI005/B01",
                "tap UI007/G01/B03", "wait 6", "tap UI001/B08", "tap UI005/B01", "wait 1", "back", "wait 1", "show");
            Assert.Equal(2, output.Split('\n').Count(l => l.StartsWith("+ UI005/G02/L02 \"Each throw round has three throws.\"")));
            Assert.Equal(2, output.Split('\n').Count(l => l.StartsWith("- UI005/G02/L02")));
            // A back during a stage opens the UI031 pause screen instead of the quit dialog.
            Assert.Contains("UI031/", After(output, "back"));
            Assert.DoesNotContain("UI011/", output);
        }
        /// <summary>
        /// The start, then four taps through the prologue pages on a device with no account.
        /// </summary>
        static readonly string[] Prologue =
        {
            "tap UI002/G01/B01", "wait 8", "tap UI033/B01", "tap UI033/B01", "tap UI033/B01", "tap UI033/B01",
        };

        [Fact]
        public void TheProloguesCloseOpensTheNewsPageAndAMessageClosesByItself()
        {
            using var server = new ServerRun(0);
            string output = new PlayerRun(server.Port, "dev-prologue").Play(Prologue.Concat(new[] { "wait 0.2", "wait 1",
                "type UI004/S04/L01 Al ice", "tap UI004/B01", "wait 1", "wait 1.5", "quit" }).ToArray());
            // Holds only the output from the 0.2-second wait up to the name being typed.
            string closing = After(output, "wait 0.2").Split("> type")[0];
            // Within the first 0.2 seconds after the prologue closes, no page is loaded yet.
            Assert.DoesNotContain("UniWebView", closing.Split("> wait 1")[0]);
            Assert.Contains("UniWebView: load", closing);
            Assert.Contains("+ UI010/L01", After(output, "tap UI004/B01").Split("> wait 1.5")[0]);
            // The message is gone after 1.5 seconds with no tap on it.
            Assert.Contains("- UI010/L01", After(output, "wait 1.5"));
        }
    }
}
