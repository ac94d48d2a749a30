using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Stage 1 from the map: start, throws, matches, items, win, loss and pause.</summary>
    public class PlayTests
    {
        // A local save whose player has a name and has finished the tutorial (NewHandStep 110): the login goes
        // straight to the map and sends it to the server (Create). Items: two evolution items.
        const string Save = "<?xml version=\"1.0\" encoding=\"utf-8\"?><sGameData><PlayerData><ID></ID><SociaID></SociaID>"
            + "<Name>Alice</Name><HeadPic>7</HeadPic><InviteID></InviteID><NewHandStep>110</NewHandStep><Power>5</Power>"
            + "<LockMapNO>1</LockMapNO><DayAwardKind>1</DayAwardKind><ItemAy><sItem><ID>1</ID><Num>2</Num></sItem></ItemAy>"
            + "</PlayerData></sGameData>";

        // Stage 1's board (stage001.json) is fixed and every throw is a bear (type 1, StageRandomList 1001); the
        // board's animals are cube1..cube81, cell (x, y) being cube(9y + x + 1). Columns 0, 4 and 8 hold a bear at
        // rows 0 and 2, so a bear thrown on row 1 there (cube10, cube14, cube18) makes three in a line.
        static readonly string[] ToStage1 =
        {
            "tap UI002/G01/B01", "wait 8", "tap UI030/B01", "tap UI008/P01/P001/G0001/B01", "wait 2",
        };
        /// <summary>
        /// Every play test begins here, on stage 1's board with one banana already spent (Power
        /// goes from 5 to 4, as the first test checks).
        /// </summary>
        static readonly string[] Start = ToStage1.Concat(new[] { "tap UI007/G01/B03", "wait 4" }).ToArray();

        /// <summary>
        /// Three throws one second apart, then WAIT more seconds for the matches, falls and refills
        /// to settle. The win test passes 30 so that the clear screen has time to show.
        /// </summary>
        static string[] Round(string a, string b, string c, float wait = 6)
        {
            return new[] { "tap UI001/" + a, "wait 1", "tap UI001/" + b, "wait 1", "tap UI001/" + c, "wait 1", "wait " + wait };
        }

        /// <summary>
        /// Each call starts a new player with its own data directory, so the login always reads
        /// Save. The closing quit ends the player's input.
        /// </summary>
        static string Play(ServerRun server, string device, params string[][] parts)
        {
            var player = new PlayerRun(server.Port, device);
            File.WriteAllText(Path.Combine(player.DataDir, "FHData.dat"), Save);
            return player.Play(parts.SelectMany(p => p).Concat(new[] { "quit" }).ToArray());
        }

        /// <summary>
        /// Returns the output from the first echo of COMMAND to the end. The echo is matched as
        /// text, so a longer command that begins with it counts too. A command that was never
        /// echoed makes Substring throw.
        /// </summary>
        static string After(string output, string command)
        {
            return output.Substring(output.IndexOf("> " + command));
        }

        [Fact]
        public void StartingStage1ShowsItsTargetsAndSpendsABanana()
        {
            using var server = new ServerRun();
            string output = Play(server, "play-start", Start);
            Assert.Contains("UI007/G01/S02/L01 \"Stage 1\"", output);
            Assert.Contains("UI007/G01/G2/S01/L01 \"300\"", output);
            Assert.Contains("UI007/G02/S03/L01 \"Global Ranking\"", output);
            Assert.Contains("UI009/L01 \"Score 300 points in 5 rounds.\"", output);
            Assert.Contains("UI001/G03/S11/L01 \"300\"", output);
            Assert.Contains("UI001/cube81/body", output);
            // Save holds 5 bananas, and starting the stage spends one.
            Assert.Equal(4, server.Server.State.ByDevice["play-start"].Power);
        }

        [Fact]
        public void ThreeBearsInALineScoreAndClear()
        {
            using var server = new ServerRun();
            // cube10 is cell (0, 1), between the bears at (0, 0) and (0, 2), so the first throw
            // makes the three. The throws on cube4 only fill the round.
            string output = Play(server, "play-match", Start, Round("cube10", "cube4", "cube4"));
            string round = After(output, "tap UI001/cube4");
            Assert.Contains("- UI001/L02 \"0\"", round);
            Assert.Contains("UI001/E044 \"120\"", round);
            Assert.Contains("+ UI001/G02/S06/S03 [icon170]", round);
        }

        [Fact]
        public void FourInALineEvolves()
        {
            using var server = new ServerRun();
            // row 3 holds bears at x 5, 6: bears on x 4 and 7 make four in a line
            string output = Play(server, "play-evolve", Start, Round("cube32", "cube35", "cube2"));
            Assert.Contains("arrow/arrow_lr [arrow_lr]", After(output, "tap UI001/cube2"));
        }

        [Fact]
        public void FiveInALineMakesAMonkeyThatATapSwitchesOn()
        {
            using var server = new ServerRun();
            // column 0 holds bears at rows 0, 2, 4: bears on rows 1 and 3 make five, kept as a monkey (type 8) that falls to
            // (0, 4); a tap switches it on without a throw, and bears on (1, 4) and (2, 4) match it
            string output = Play(server, "play-five", Start, Round("cube10", "cube28", "cube2"),
                new[] { "tap UI001/cube28", "wait 1" }, Round("cube38", "cube39", "cube2"));
            string round = After(output, "tap UI001/cube2");
            // The second bear thrown, cube28, is the one kept as the monkey; its sprite cube_08
            // follows type 8 as cube_01 follows the bear.
            Assert.Contains("+ UI001/cube28/body [cube_08_01]", round);
            Assert.Contains("UI001/E044 \"150\"", round);
            // Only the second tap on cube28, up to the next throw. LastIndexOf is needed because
            // cube28 was also thrown in the first round.
            string tap = output.Substring(output.LastIndexOf("> tap UI001/cube28")).Split("> tap UI001/cube38")[0];
            // S04 comes with a throw that takes effect (see the refill test). The switch-on tap
            // must neither throw nor redraw the monkey.
            Assert.DoesNotContain("UI001/S04", tap);
            Assert.DoesNotContain("UI001/cube28/body", tap);
            // the three with the monkey (80) and every bear on the board (21, 100 each) on top of the 150
            Assert.Contains("+ UI001/L02 \"2330\"", After(output, "tap UI001/cube39"));
            // The monkey leaves the board with its match.
            Assert.Contains("- UI001/cube28/body [cube_08_01]", After(output, "tap UI001/cube39"));
        }

        [Fact]
        public void AThrowOntoATopRowCellThatARefillFilledTakesEffect()
        {
            using var server = new ServerRun();
            var player = new PlayerRun(server.Port, "play-refill");
            // A fixed seed makes the refill come out the same on every run, which cube89 and the
            // score below rely on.
            player.Env["GAME_RANDOM_SEED"] = "1";
            File.WriteAllText(Path.Combine(player.DataDir, "FHData.dat"), Save);
            // two threes clear cells of columns 0 and 2; the refill drops its new animal cube89 into the top-left cell (0, 0)
            string output = player.Play(Start.Concat(Round("cube21", "cube45", "cube28"))
                .Concat(new[] { "tap UI001/cube89", "wait 2", "quit" }).ToArray());
            // Two threes at 120 each.
            Assert.Contains("+ UI001/L02 \"240\"", output);
            // Only the output of the throw onto cube89, up to the next wait.
            Assert.Contains("+ UI001/S04", After(output, "tap UI001/cube89").Split("> wait")[0]);
        }

        [Fact]
        public void ThrowsDrawEachAnimalOfAnEvenMix()
        {
            using var server = new ServerRun();
            var player = new PlayerRun(server.Port, "play-mix");
            // stage 1's throws: a bear or an animal of type 2, one each
            string list = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "StageRandomList.json"));
            // The search text must match the file exactly. If it does not, the list stays all
            // bears and no cube_02_01 ever shows.
            player.Resources["Data/StageRandomList.json"] = list.Replace("\"No\": 1001, \"Animal1\": 10, \"Animal2\": 0,", "\"No\": 1001, \"Animal1\": 1, \"Animal2\": 1,");
            File.WriteAllText(Path.Combine(player.DataDir, "FHData.dat"), Save);
            string screen = After(player.Play(Start.Concat(new[] { "show", "quit" }).ToArray()), "show");
            // With weights 1 and 1, both a bear and a type-2 animal must be among cube82 to
            // cube84.
            Assert.Matches("UI001/cube8[2-4]/body \\[cube_01_01\\]", screen);
            Assert.Matches("UI001/cube8[2-4]/body \\[cube_02_01\\]", screen);
        }

        [Fact]
        public void TheEvolutionItemTurnsACellAndIsSpent()
        {
            using var server = new ServerRun();
            string output = Play(server, "play-item", Start, new[] { "tap UI001/G04/B01", "tap UI001/cube40", "wait 3" });
            // The armed item's count drops from the save's 2 to 1.
            Assert.Contains("+ UI001/G04/B01/L001 \"1\"", After(output, "tap UI001/cube40"));
            // The server's count follows the same drop, from 2 to 1.
            Assert.Equal(1, server.Server.State.ByDevice["play-item"].Items.Single(i => i.ID == 1).Num);
        }

        [Fact]
        public void AnItemUsedUpForTheStageIsRefusedAndTheArmedOneStays()
        {
            using var server = new ServerRun();
            var player = new PlayerRun(server.Port, "play-quota");
            // Four evolution items, so the fourth is refused by the stage's limit rather than by
            // running out, plus one item 4.
            File.WriteAllText(Path.Combine(player.DataDir, "FHData.dat"), Save.Replace("<Num>2</Num></sItem>", "<Num>4</Num></sItem><sItem><ID>4</ID><Num>1</Num></sItem>"));
            // three evolutions a stage; then the lion is armed, a fourth evolution is refused and the cell takes the lion
            var evolutions = new[] { "cube40", "cube41", "cube42" }.SelectMany(c => new[] { "tap UI001/G04/B01", "tap UI001/" + c, "wait 3" });
            // B04 arms item 4 first; the fourth B01 is then refused and must leave item 4 armed.
            string output = player.Play(Start.Concat(evolutions).Concat(new[] { "tap UI001/G04/B04", "tap UI001/G04/B01", "tap UI001/cube43", "wait 3", "quit" }).ToArray());
            Assert.Contains("+ UI010/L01 \"That item is already in use.\"", output);
            string tap = After(output, "tap UI001/cube43");
            // Item 4's count reaches 0 because cube43 took it.
            Assert.Contains("+ UI001/G04/B04/L004 \"0\"", tap);
            // The evolution count does not change on this tap.
            Assert.DoesNotContain("UI001/G04/B01/L001", tap);
        }

        [Fact]
        public void AGoodRoundWinsWithStarsAndTheScoreIsRanked()
        {
            using var server = new ServerRun();
            string output = Play(server, "play-win", Start, Round("cube10", "cube14", "cube18", 30),
                new[] { "tap UI027/B01", "wait 3", "tap UI008/P01/P001/G0001/B01", "wait 3" });
            Assert.Contains("UI027/L01 \"Stage Clear!\"", output);
            Assert.Contains("UI027/S03 [icon017]", output);
            // Stage 1's best score as the server holds it.
            uint best = server.Server.State.ByDevice["play-win"].Scores[1];
            Assert.True(best >= 300);
            string map = After(output, "tap UI027/B01");
            // Stage 1 gets its star on the map, and stage 2's button appears.
            Assert.Contains("UI008/P01/P001/G0001/S01 [icon017]", map);
            Assert.Contains("UI008/P01/P001/G0002/B01", map);
            Assert.Contains("UI007/G02/P01/G001/L01 \"Alice\"", map);
            // The ranking lists the same best score the server holds.
            Assert.Contains("UI007/G02/P01/G001/L02 \"" + best + "\"", map);
        }

        [Fact]
        public void RunningOutOfRoundsOffersTimeThenFails()
        {
            using var server = new ServerRun();
            // a bear on cell (1, 0) next to the bear at (0, 0) makes only two in a line
            var rounds = Enumerable.Range(0, 5).Select(_ => Round("cube2", "cube2", "cube2", 4)).ToArray();
            // The single remaining banana is spent on the 5 rounds. UI025's B02 turns down the
            // offer of time, and UI026's B02 goes back to the map.
            string output = Play(server, "play-lose", new[] { Start }.Concat(rounds).Concat(new[]
                { new[] { "tap UI025/B02", "wait 1", "tap UI026/B02", "wait 2" } }).ToArray());
            Assert.Contains("UI025/S03/L01 \"Stage 1\"", output);
            Assert.Contains("UI026/S02/L01 \"Stage 1\"", After(output, "tap UI025/B02"));
            Assert.Contains("UI026/B01/L01 \"Try Again\"", After(output, "tap UI025/B02"));
            Assert.Contains("UI008/P01/P001/G0001/L01", After(output, "tap UI026/B02"));
            // A failed stage records no score.
            Assert.False(server.Server.State.ByDevice["play-lose"].Scores.ContainsKey(1));
        }

        [Fact]
        public void TheTimeStageFailsWhenItsTimeRunsOut()
        {
            using var server = new ServerRun();
            var player = new PlayerRun(server.Port, "play-time");
            // stage 7 (ConditionKind 1) opened by the scores of stages 1-6, its 60 seconds cut to 5
            string cond = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "StageCondition.json"));
            player.Resources["Data/StageCondition.json"] = cond.Replace("\"ConditionKind\": 1, \"ConditionValue\": 60,", "\"ConditionKind\": 1, \"ConditionValue\": 5,");
            // One 3000 for each of stages 1 to 6.
            string scores = string.Concat(Enumerable.Repeat("<unsignedInt>3000</unsignedInt>", 6));
            File.WriteAllText(Path.Combine(player.DataDir, "FHData.dat"), Save.Replace("</PlayerData>", "</PlayerData><ScoreAy>" + scores + "</ScoreAy>"));
            string output = player.Play("tap UI002/G01/B01", "wait 8", "tap UI030/B01", "tap UI008/P01/P001/G0007/B01", "wait 2",
                "tap UI007/G01/B03", "wait 4", "tap UI001/cube41", "wait 10", "quit");
            Assert.Contains("UI001/G02/S06/L01 \"Time\"", output);
            string end = After(output, "wait 10");
            Assert.Contains("+ UI026/S02/L01 \"Stage 7\"", end);
            // A time stage fails straight away, with no offer of more time first.
            Assert.DoesNotContain("UI025/", end);
        }

        [Fact]
        public void WithNoBananaRestartSellsOneForCoins()
        {
            using var server = new ServerRun();
            // one banana (the next in two hours) and 10 coins: the start spends the banana
            var player = new PlayerRun(server.Port, "play-nobanana");
            File.WriteAllText(Path.Combine(player.DataDir, "FHData.dat"), Save
                .Replace("<Power>5</Power>", "<Power>1</Power><PowerFullTime>" + DateTime.Now.AddHours(2).ToString("s") + "</PowerFullTime>")
                .Replace("<InviteID></InviteID>", "<InviteID></InviteID><Money>10</Money>"));
            // B07 pauses, UI031/B02 restarts, and UI021/B04 pays the 10 coins.
            string output = player.Play(Start.Concat(new[] { "tap UI001/B07", "tap UI031/B02", "wait 1", "tap UI021/B04", "wait 3", "quit" }).ToArray());
            Assert.Contains("+ UI031/B02/L01 \"Restart\"", output);
            Assert.Contains("+ UI031/B03/L01 \"Music\"", output);
            Assert.Contains("+ UI031/B04/L01 \"Sound\"", output);
            // Only the output between opening the restart and paying.
            string box = After(output, "tap UI031/B02").Split("> tap UI021/B04")[0];
            Assert.Contains("+ UI021/S02/L01 \"Bananas\"", box);
            Assert.Contains("+ UI021/B04/L01 \"10\"", box);
            Assert.Contains("+ UI021/B05/L01 \"Help\"", box);
            // the banana bought with the 10 coins restarts the stage
            Assert.Contains("+ UI001/cube1/body", After(output, "tap UI021/B04"));
            var p = server.Server.State.ByDevice["play-nobanana"];
            Assert.Equal(0u, p.TM + p.VM);
            // The bought banana goes into the restart, leaving none.
            Assert.Equal(0, p.Power);
        }

        [Fact]
        public void PauseExitsToTheMap()
        {
            using var server = new ServerRun();
            string output = Play(server, "play-pause", Start, new[] { "tap UI001/B07", "tap UI031/B01", "wait 2" });
            Assert.Contains("UI031/B01/L01", output);
            string map = After(output, "tap UI031/B01");
            // The score label leaves along with the stage screen.
            Assert.Contains("- UI001/L01 \"Score\"", map);
            Assert.Contains("UI008/S15 [icon137]", map);
        }
    }
}
