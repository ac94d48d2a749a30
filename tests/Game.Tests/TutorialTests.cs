using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        /// <summary>
        /// The guest start, four taps through UI033 and the name screen; every test that makes an
        /// account begins with these steps.
        /// </summary>
        static readonly string[] NewPlayer =
        {
            "tap UI002/G01/B01", "wait 8",
            "tap UI033/B01", "tap UI033/B01", "tap UI033/B01", "tap UI033/B01", "wait 1",
            "type UI004/S04/L01 Tia", "tap UI004/B01", "wait 3",
        };

        // The stage 1 steps: the stage button, start, the bubbles, the three highlighted cells (cube30..32 are the
        // cells (2,3), (3,3), (4,3)), then one round of the player's own (four in the bottom row) and the win.
        static readonly string[] Stage1 =
        {
            "tap UI042", "tap UI008/P01/P001/G0001/B01", "wait 1", "tap UI007/G01/B03", "wait 6",
            "tap UI042", "tap UI040/S01", "tap UI040/S01",
            "tap UI001/cube31", "tap UI001/cube30", "wait 1",
            "tap UI040/S01", "tap UI059/S01",
            "tap UI001/cube32", "tap UI001/cube31", "wait 1",
            "tap UI001/cube32", "wait 8",
            "tap UI040/S01", "tap UI060", "tap UI042",
            "tap UI001/cube73", "wait 1", "tap UI001/cube74", "wait 1", "tap UI001/cube75", "wait 35",
            "tap UI027/B01", "wait 3",
        };

        /// <summary>Makes the device's account through the name screen, then puts it at a tutorial step on the server.</summary>
        static GameServer.Player NewAccount(ServerRun server, string device, byte step)
        {
            // The appended quit ends the run after the name screen, so the account is on the
            // server by the time it is looked up by device.
            new PlayerRun(server.Port, device).Play(NewPlayer.Concat(new[] { "quit" }).ToArray());
            var account = server.Server.State.ByDevice[device];
            // The step is written straight into the server state; the next run from this device
            // starts from it.
            account.NewHandStep = step;
            return account;
        }

        /// <summary>
        /// Checks that each text comes after the one before it. A missing text gives -1 and fails.
        /// Because the check is strict, a text found at the previous match's index also fails, so
        /// the first text may not open the output and one text cannot be listed twice in a row.
        /// </summary>
        static void InOrder(string output, string[] texts)
        {
            int at = 0;
            foreach (string t in texts)
            {
                int i = output.IndexOf(t, at);
                Assert.True(i > at, "missing or out of order: " + t);
                at = i;
            }
        }

        /// <summary>The first score shown after the text.</summary>
        static int ScoreAfter(string output, string text)
        {
            // A text that is not in the output gives -1 here and Substring throws; with no score
            // line after it, First throws. A line such as + UI001/L02 "300" yields 300.
            string rest = output.Substring(output.IndexOf(text));
            return rest.Split('\n').Where(l => l.StartsWith("+ UI001/L02 ")).Select(l => int.Parse(l.Split('"')[1])).First();
        }

        [Fact]
        public void TheStage1StepsLeadToTheWinByTheHighlightedTaps()
        {
            using var server = new ServerRun();
            var player = new PlayerRun(server.Port, "device-tut1");
            // The run gets a fixed seed, so repeated runs see the same random draws that the cube
            // names below are tied to.
            player.Env["GAME_RANDOM_SEED"] = "1";
            // at the welcome and the stage's first speech the mask lies in front: taps on the shop, the help and an item
            // button do not reach them, and back is ignored
            string output = player.Play(NewPlayer.Concat(new[] { "back", "wait 1", "tap UI008/B06", "tap UI042" }).Concat(Stage1.Skip(1).Take(4))
                .Concat(new[] { "back", "wait 1", "tap UI001/B08", "tap UI001/G04/B02" }).Concat(Stage1.Skip(5)).Concat(new[] { "quit" }).ToArray());

            Assert.Contains("UI042/S03/L01 \"Welcome to the jungle! Let me show you how to play.\"", output);
            Assert.DoesNotContain("Quit the game?", output);
            Assert.DoesNotContain("UI031/", output);
            string[] bubbles = { "Throw the animals onto the board", "This is the animal you will throw next.",
                "You get three throws every round.", "Tap this cell to throw", "Three in a row clear away!",
                "Clearing animals scores points.", "Tap here to throw again.", "Line up four to make a special animal!",
                "These are the targets of this stage.", "Meet the targets before the rounds run out.", "Well done! Now try it yourself.",
                "Stage Clear!" };
            InOrder(output, bubbles);
            // taps outside the highlight do not reach: the buttons under the mask, the next cells before their turn
            Assert.Contains("> tap UI008/B06\nthe tap does not reach it", output);
            Assert.Contains("> tap UI001/B08\nthe tap does not reach it", output);
            Assert.Contains("> tap UI001/G04/B02\nthe tap does not reach it", output);
            Assert.Contains("> tap UI001/cube31\nthe tap does not reach it", output);
            Assert.Contains("> tap UI001/cube32\nthe tap does not reach it", output);
            // The highest stage with a saved score is 1: the win was stored for stage 1 and for no
            // later stage.
            Assert.Equal(1, server.Server.State.ByDevice["device-tut1"].Scores.Keys.Max());
        }

        [Fact]
        public void APlayerWhoQuitsResumesAtTheSavedStep()
        {
            using var server = new ServerRun();
            var player = new PlayerRun(server.Port, "device-tut2");
            player.Env["GAME_RANDOM_SEED"] = "1";
            // quit in the middle of the first block: it starts again from its beginning
            player.Play(NewPlayer.Concat(new[] { "tap UI042", "quit" }).ToArray());
            // The same device again: the quit came inside the first block, so the saved step
            // brings the welcome back.
            string again = player.Play("tap UI002/G01/B01", "wait 8", "quit");
            Assert.Contains("UI042/S03/L01 \"Welcome to the jungle! Let me show you how to play.\"", again);

            // at step 20 (the end of the stage 1 block, stage 1 cleared) the start skips it and the stage 2 block follows
            var account = server.Server.State.ByDevice["device-tut2"];
            account.NewHandStep = 20;
            // A stage 1 score goes with the step, so stage 1 counts as cleared.
            account.Scores[1] = 300;
            // Here UI011/G01/B02 closes the quit question and play goes on, while G01/B01 in the
            // start test ends the player.
            string output = new PlayerRun(server.Port, "device-tut2").Play("tap UI002/G01/B01", "wait 8", "back", "wait 1", "tap UI011/G01/B02",
                "tap UI008/P01/P001/G0002/B01", "wait 1", "tap UI007/G01/B03", "wait 6", "quit");
            Assert.DoesNotContain("Welcome to the jungle!", output);
            Assert.Contains("Quit the game?", output);
            Assert.Contains("UI042/S03/L01 \"Stage 2: special animals.\"", output);
        }

        [Fact]
        public void TheStage2StepsMakeAStripedAnimalAndABombThatGoOff()
        {
            using var server = new ServerRun();
            // the account has finished the stage 1 block (step 20) and stage 1
            NewAccount(server, "device-tut4", 20).Scores[1] = 300;

            var other = new PlayerRun(server.Port, "device-tut4");
            other.Env["GAME_RANDOM_SEED"] = "1";
            // cube22, 52, 33 are the cells (3,2), (6,5), (5,3); after the first round (3,2) is cube85, (6,4) cube43, (6,3) cube34
            string output = other.Play("tap UI002/G01/B01", "wait 8", "tap UI030/B01", "tap UI008/P01/P001/G0002/B01", "wait 1",
                "tap UI007/G01/B03", "wait 6", "tap UI042",
                "tap UI001/cube23", "tap UI001/cube22", "wait 1", "tap UI001/cube52", "wait 1", "tap UI001/cube33", "wait 10",
                "tap UI001/cube85", "wait 1", "tap UI001/cube43", "wait 1", "tap UI001/cube34", "wait 10",
                "tap UI042", "wait 1", "tap UI001/cube1", "quit");

            string[] steps = { "Stage 2: special animals.", "Make a row of four to get a striped animal.", "Match it to clear a whole line!",
                "Tap here.", "UI001/L02 \"100\"", "Make an L or T shape to get a bomb.", "Tap here to set it off.",
                "Bombs clear everything around them!", "Great! Special animals are the key to high scores." };
            InOrder(output, steps);
            // cube23 is not highlighted at this point, so its tap is blocked.
            Assert.Contains("> tap UI001/cube23\nthe tap does not reach it", output);
            // the four made a striped animal (100 points); the L made a bomb that the next fall set off, with the striped one
            int score = ScoreAfter(output, "Tap here to set it off.");
            Assert.True(score > 2000, "score after the bomb: " + score);
            // the block has ended: the mask is gone and any cell takes a tap
            Assert.DoesNotContain("> tap UI001/cube1\nthe tap does not reach it", output);
        }

        [Fact]
        public void TheStage3StepsCallTheMonkeyThatATapSwitchesOnToClearAKind()
        {
            using var server = new ServerRun();
            // the account has finished the stage 2 block (step 40) and stages 1-2
            var account = NewAccount(server, "device-tut6", 40);
            account.Scores[1] = account.Scores[2] = 300;

            var other = new PlayerRun(server.Port, "device-tut6");
            // cube21, 42, 33 are the cells (2,2), (5,4), (5,3): a bear at (2,2) lines up five in row 2 and two kind 2s line up
            // three in column 5; the monkey stays at (2,2) between the bears at (2,1) and (2,3). cube73..75 in the bottom row
            // take the next round's throws on their own kinds
            string output = other.Play("tap UI002/G01/B01", "wait 8", "tap UI030/B01", "tap UI008/P01/P001/G0003/B01", "wait 1",
                "tap UI007/G01/B03", "wait 6", "tap UI042",
                "tap UI001/cube21", "wait 1", "tap UI001/cube42", "wait 1", "tap UI001/cube33", "wait 1", "wait 3", "tap UI042",
                "tap UI001/cube21", "wait 1", "tap UI001/cube73", "wait 1", "tap UI001/cube74", "wait 1", "tap UI001/cube75", "wait 12", "quit");

            string[] steps = { "Stage 3: the monkey!", "Line up five to call the monkey.", "Tap here.",
                "The monkey clears every animal of one kind!", "+ UI001/cube21/body [cube_08_01]", "UI001/E044 \"150\"",
                "Tap the monkey to switch it on: it matches any animal!", "- UI001/cube21/body [cube_08_01]" };
            InOrder(output, steps);
            // the tap switches the monkey on without a throw; the round's end clears every bear
            string tap = output.Substring(output.LastIndexOf("> tap UI001/cube21")).Split("> tap UI001/cube73")[0];
            Assert.DoesNotContain("UI001/S04", tap);
            // The gain runs from the score after the monkey bubble to the score after the last
            // throw, so points made before the bubble do not count.
            int before = ScoreAfter(output, "The monkey clears every animal");
            int score = ScoreAfter(output, "> tap UI001/cube75");
            Assert.True(score - before > 2000, "score of the monkey's clear: " + (score - before));
        }

        [Fact]
        public void TheStage4StepsMixTwoSpecialsEachRound()
        {
            using var server = new ServerRun();
            // the account has finished the stage 3 block (step 60) and stages 1-3
            var account = NewAccount(server, "device-tut5", 60);
            account.Scores[1] = account.Scores[2] = account.Scores[3] = 300;

            var other = new PlayerRun(server.Port, "device-tut5");
            // cube49..51 are the cells (3,5), (4,5), (5,5); after the first round (2,5) is cube39, (3,5) cube40, (5,5) cube42
            string output = other.Play("tap UI002/G01/B01", "wait 8", "tap UI030/B01", "tap UI008/P01/P001/G0004/B01", "wait 1",
                "tap UI007/G01/B03", "wait 6", "tap UI042",
                "tap UI001/cube49", "wait 1", "tap UI001/cube50", "wait 1", "tap UI001/cube51", "wait 12",
                "tap UI001/cube39", "wait 1", "tap UI001/cube42", "wait 1", "tap UI001/cube40", "wait 1", "wait 15", "quit");

            // round 0: the throws finish a line with a horizontal and a vertical arrow (a cross, 3000 points);
            // round 1: a column with a bomb and a vertical arrow, and a row with two bombs
            string[] steps = { "Stage 4: mixing special animals.", "Tap here first.", "Now tap here.",
                "Mix two special animals for a huge blast!", "UI001/L02 \"3000\"", "Tap here.", "Striped plus bomb clears three lines!",
                "Tap here.", "Two bombs in one line blow up a huge area!", "You are a natural!" };
            InOrder(output, steps);
            int score = ScoreAfter(output, "Two bombs in one line");
            Assert.True(score > 20000, "score after the two mixes: " + score);
        }

        [Fact]
        public void TheNewcomerGiftAddsTenBananas()
        {
            using var server = new ServerRun();
            // the account has been through the tutorial up to the gift (step 99) on another device, with 2 bananas
            var account = NewAccount(server, "device-tut3", 99);
            account.Power = 2;
            // The gift adds to the 2 bananas already held, which gives the 12 checked below.
            account.FullTime = System.DateTime.UtcNow.AddMinutes(90);

            var other = new PlayerRun(server.Port, "device-tut3");
            string output = other.Play("tap UI002/G01/B01", "wait 8", "tap UI030/B01", "tap UI008/P01/P001/G0001/B01", "wait 1",
                "tap UI053/B01", "wait 2", "show", "quit");
            Assert.Contains("UI053/L01 \"We sent you 10 bananas!\"", output);
            Assert.Equal(12, account.Power);
            Assert.True(account.HadNewHandGift);
            // Only the final show counts. It comes after the UI053/B01 tap and must have no UI053
            // element left.
            string screen = output.Substring(output.LastIndexOf("> show"));
            Assert.Equal(5, screen.Split('\n').Count(l => l.Contains("UI008/S1") && l.Contains("[icon033]")));
            Assert.DoesNotContain("UI053/", screen);
        }
    }
}
