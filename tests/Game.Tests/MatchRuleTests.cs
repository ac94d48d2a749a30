using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Game.Tests
{
    /// <summary>The match rules the cascade rests on: shapes, bombs, mixes and blocks, each on a board of its own
    /// played as stage 1 (its stage001.json, StageRandomList and StageCondition rows written into a copy of the player).</summary>
    public class MatchRuleTests
    {
        /// <summary>
        /// Written as FHData.dat before the run, so the player starts from this saved state instead
        /// of as a new device.
        /// </summary>
        const string Save = "<?xml version=\"1.0\" encoding=\"utf-8\"?><sGameData><PlayerData><ID></ID><SociaID></SociaID>"
            + "<Name>Alice</Name><HeadPic>7</HeadPic><InviteID></InviteID><NewHandStep>110</NewHandStep><Power>5</Power>"
            + "<LockMapNO>1</LockMapNO><DayAwardKind>1</DayAwardKind><ItemAy></ItemAy></PlayerData></sGameData>";

        // StageRandomList rows: 21/22/23 a bear evolved to a bomb / horizontal / vertical, 24 trash cans only (the falls,
        // so that nothing falls that matches)
        static readonly string[] Rows =
        {
            Row(21, "\"Status2\": 100"), Row(22, "\"Status3\": 100"), Row(23, "\"Status4\": 100"),
            "{\"No\": 24, \"Animal1\": 0, \"Status1\": 100, \"SpecialObject\": 7, \"Rate\": 10}",
        };

        static string Row(int no, string status)
        {
            return "{\"No\": " + no + ", \"Animal1\": 10, " + status + ", \"SpecialObject\": 7, \"Rate\": 0}";
        }

        /// <summary>A stage file from rows of 9 cells: 1-6 that animal, '.' a filler of types 2-6 that never
        /// matches, B/H/V a bear with a bomb / horizontal / vertical arrow, I a bear in ice, S stone.</summary>
        static string Board(params string[] rows)
        {
            // The file holds ten rows: first an extra row of nine row-24 cells with v2 0, then the
            // nine board rows.
            var sb = new StringBuilder("[[");
            sb.Append(string.Join(",", Enumerable.Repeat(Cell(24, 0, 0), 9)));
            sb.Append("]");
            for (int y = 0; y < 9; y++)
            {
                // Missing rows and short rows are filled with '.'.
                string row = y < rows.Length ? rows[y] : "";
                sb.Append(",[");
                for (int x = 0; x < 9; x++)
                {
                    char c = x < row.Length ? row[x] : '.';
                    int v10 = c == '.' ? 12 + (x + 2 * y) % 5 : char.IsDigit(c) ? 10 + c - '0' : c == 'B' ? 21 : c == 'H' ? 22 : c == 'V' ? 23 : 11;
                    // v5 is 2 for ice, 3 for stone and 0 otherwise.
                    sb.Append(x > 0 ? "," : "").Append(Cell(v10, c == 'I' ? 2 : c == 'S' ? 3 : 0, 1));
                }
                sb.Append("]");
            }
            return sb.Append("]").ToString();
        }

        static string Cell(int v10, int v5, int v2)
        {
            // v1 is 24 only where v2 is 0, else 1.
            return "{\"v1\":" + (v2 == 0 ? 24 : 1) + ",\"v2\":" + v2 + ",\"v5\":" + v5 + ",\"v10\":" + v10 + ",\"v11\":1}";
        }

        /// <summary>Plays stage 1 on the board: each round is three cells tapped, then the cascade's time.</summary>
        static string Play(string device, string board, params string[][] rounds)
        {
            return Play(device, board, 90000, rounds);
        }

        static string Play(string device, string board, int target, params string[][] rounds)
        {
            using var server = new ServerRun();
            var player = new PlayerRun(server.Port, device);
            string data = Path.Combine(AppContext.BaseDirectory, "Resources", "Data");
            // Stripping the closing ']' lets the test rows be appended into the same JSON array.
            string list = File.ReadAllText(Path.Combine(data, "StageRandomList.json")).TrimEnd().TrimEnd(']');
            player.Resources["Data/StageRandomList.json"] = list + "," + string.Join(",", Rows) + "]";
            // by default a target out of reach: the stage is not won (and its board not cleared) by the rule's score
            string cond = File.ReadAllText(Path.Combine(data, "StageCondition.json"));
            // 20 is the length of "TargetValue1": 300, including the comma. Only the first
            // occurrence is replaced, and a file without it makes Remove throw.
            int at = cond.IndexOf("\"TargetValue1\": 300,");
            player.Resources["Data/StageCondition.json"] = cond.Remove(at, 20).Insert(at, "\"TargetValue1\": " + target + ",");
            player.Resources["Data/stage001.json"] = board;
            File.WriteAllText(Path.Combine(player.DataDir, "FHData.dat"), Save);
            // Start, close the news page, open stage 1 from the map, then start it from the stage
            // info.
            var commands = new[] { "tap UI002/G01/B01", "wait 8", "tap UI030/B01", "tap UI008/P01/P001/G0001/B01", "wait 2",
                "tap UI007/G01/B03", "wait 4" }.ToList();
            foreach (string[] r in rounds)
            {
                // Each tap is followed by 1 s. Cube N is the cell at x + 9y + 1, so cube19 is
                // (0,2), and cube80 and cube73 are (7,8) and (0,8), away from the match.
                commands.AddRange(r.SelectMany(c => new[] { "tap UI001/" + c, "wait 1" }));
                commands.Add("wait 6");
            }
            commands.Add("quit");
            return player.Play(commands.ToArray());
        }

        static string After(string output, string command)
        {
            // Takes the last tap of that cube, which is the round under test.
            return output.Substring(output.LastIndexOf("> tap UI001/" + command));
        }

        [Fact]
        public void TwoThreesMeetingAtACornerMakeABomb()
        {
            // bears at (0,0), (0,1), (1,2), (2,2): a bear on (0,2) makes an L, kept there as a bear with a bomb
            string output = Play("rule-shape", Board("1", "1", ".11"), new[] { "cube19", "cube80", "cube73" });
            // cube19 is (0,2), the cell where the L's corner was thrown.
            Assert.Contains("+ UI001/cube19/body [cube_01_21]", After(output, "cube73"));
        }

        [Fact]
        public void ABombInAMatchClearsTheCellsAroundIt()
        {
            // a line of three through the bomb at (0,0) also clears (0,1) and (1,1) around it
            string round = After(Play("rule-bomb", Board("B1"), new[] { "cube3", "cube80", "cube73" }), "cube73");
            Assert.Contains("- UI001/cube10/body [cube_04_01]", round);
            Assert.Contains("- UI001/cube11/body [cube_05_01]", round);
        }

        [Fact]
        public void AHorizontalAndAVerticalInOneMatchMix()
        {
            // arrows at (0,0) and (1,0) in one line of three mix (Mix20: the mix's 1200 points, not the arrows' 200)
            // and clear row 0 and column 1
            string round = After(Play("rule-mix", Board("HV"), new[] { "cube3", "cube80", "cube73" }), "cube73");
            Assert.Contains("+ UI001/E044 \"1200\"", round);
            // cube9 is (8,0), the end of row 0, and cube38 is (1,4), in column 1.
            Assert.Contains("- UI001/cube9/body [cube_05_01]", round);
            Assert.Contains("- UI001/cube38/body [cube_06_01]", round);
        }

        [Fact]
        public void IceBreaksWithTheAnimalInItAndStoneTakesTwoMatchesBeside()
        {
            // ice: the bear stuck at (0,0) matched; stone at (0,1) (no animal: the cells after it are one lower)
            // is beside the match of row 0, then beside the match of row 2
            string ice = After(Play("rule-ice", Board("I1"), new[] { "cube3", "cube80", "cube73" }), "cube73");
            Assert.Contains("- UI001/floor2 [floor002]", ice);
            string stone = Play("rule-stone", Board(".11", "S", ".11"),
                new[] { "cube1", "cube80", "cube73" }, new[] { "cube18", "cube79", "cube72" });
            // Keeps only the first round's output.
            string first = stone.Substring(0, stone.IndexOf("> tap UI001/cube18"));
            Assert.Contains("+ UI001/L02 \"120\"", first);
            Assert.DoesNotContain("- UI001/floor11 [floor003]", first);
            // The stone survives the first match beside it and goes only after the second.
            Assert.Contains("- UI001/floor11 [floor003]", After(stone, "cube72"));
        }

        [Fact]
        public void BonusTimeWithNoAnimalForAStarEndsInAWin()
        {
            // the mix's 1200 points meet stage 1's target of 300 in the first round; stone and trash cans are left,
            // which take no bonus star, so bonus time has none to place and the stage ends at once
            string stone = new string('S', 9);
            // The target is set to 300 here instead of the unreachable default.
            string output = Play("rule-bonus", Board("HV.SSSSSS", stone, stone, stone, stone, stone, stone, stone, stone), 300,
                new[] { "cube3", "cube3", "cube3" }, new string[0]);
            Assert.Contains("UI027/L01 \"Stage Clear!\"", output);
        }
    }
}
