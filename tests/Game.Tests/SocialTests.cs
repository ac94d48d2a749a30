/*
 * Drives the player process against an in-process server to check options, friend search and
 * invitations, mail handling, polling, offline score upload, daily banana requests, inviter and
 * gift codes, and account transfer. Each test first builds accounts, friendships, mail or scores
 * directly in the server's state, under a lock on that state object. It then runs one or more
 * player sessions and checks both the screen lines printed and the records the server holds
 * afterwards. Sessions on one PlayerRun share its data directory, so later sessions start from the
 * saves earlier ones left.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>Options, friends, mail, codes and account transfer, between players on one server.</summary>
    public class SocialTests
    {
        const string Login = "tap UI002/G01/B01";
        /// <summary>
        /// Ends in a space so an ID can be appended: Code + "ABC" types ABC into the search field.
        /// </summary>
        const string Code = "type UI022/Table/S03/Tween/S33/L01 ";
        const string Search = "tap UI022/Table/S03/Tween/B02";
        const string Invite = "tap UI022/Table/S03/Tween/S32/B03";

        /// <summary>An account on the server (named, past the tutorial), as if made on DEVICE earlier.</summary>
        static Player Account(ServerRun server, string device, string name)
        {
            // The server answers requests on its own threads against this same state, so setup
            // takes the state's lock.
            lock (server.Server.State)
            {
                Player p = server.Server.State.NewPlayer(device);
                p.Name = name;
                p.NewHandStep = 200;
                return p;
            }
        }

        /// <summary>
        /// Every session logs in, waits 8 seconds and ends with quit, because PlayerRun returns
        /// only once the process exits.
        /// </summary>
        static string[] Cmds(params string[] commands)
        {
            return new[] { Login, "wait 8" }.Concat(commands).Concat(new[] { "quit" }).ToArray();
        }

        static void MakeFriends(ServerRun server, Player a, Player b)
        {
            lock (server.Server.State)
            {
                // Friendship is stored on both accounts, and AreFriends checks both sides.
                a.Friends.Add(b.ID);
                b.Friends.Add(a.ID);
            }
        }

        /// <summary>Alice (on DEVICE-a) with mail from Bob (on DEVICE-b) of these kinds and texts.</summary>
        static (Player, Player) MailFromBob(ServerRun server, string device, params (int Kind, string Text)[] mails)
        {
            Player a = Account(server, device + "-a", "Alice");
            Player b = Account(server, device + "-b", "Bob");
            lock (server.Server.State)
            {
                // The first account receives each mail and the second account is its sender.
                foreach (var m in mails) server.Server.State.SendMail(a, b, m.Kind, m.Text, null, 7, 0);
            }
            return (a, b);
        }

        static void AreFriends(ServerRun server, Player a, Player b, bool expected)
        {
            lock (server.Server.State)
            {
                // Both directions must match the expected value, so a one-sided friendship fails
                // either way.
                Assert.Equal(expected, a.Friends.Contains(b.ID));
                Assert.Equal(expected, b.Friends.Contains(a.ID));
            }
        }

        [Fact]
        public void OptionsTogglesAndHeadPictureStayAfterARestart()
        {
            using var server = new ServerRun();
            Player a = Account(server, "dev-opt", "Alice");
            var player = new PlayerRun(server.Port, "dev-opt");
            string output = player.Play(Cmds("tap UI008/B08", "tap UI019/B03", "tap UI019/B04", "tap UI019/S02",
                "tap UI054/B13", "tap UI019/B07"));
            // The options screen shows the server-side ID of the account that Account created for
            // this device.
            Assert.Contains("+ UI019/L03 \"" + a.ID + "\"", output);
            Assert.Contains("+ UI019/S02 [icon403]", output);
            Assert.Contains("+ UI008/P01/P001/S17/S02 [icon403]", output);
            // The picked head picture reaches the server's record, not only the local screen.
            Assert.Equal("3", a.HeadPic);

            // A second session on the same PlayerRun starts from the save the first left, so the
            // toggles and the picture must come back after a restart.
            output = player.Play(Cmds("tap UI008/B08"));
            Assert.Contains("+ UI019/B03/S01 [icon098]", output);
            Assert.Contains("+ UI019/B04/S01 [icon098]", output);
            Assert.Contains("+ UI019/S02 [icon403]", output);
        }

        [Fact]
        public void AddFriendFindsAPlayerByCodeAndInvitesThem()
        {
            using var server = new ServerRun();
            Player a = Account(server, "dev-add-a", "Alice");
            Player b = Account(server, "dev-add-b", "Bob");
            var player = new PlayerRun(server.Port, "dev-add-a");
            // Four searches: "ABC", "ZZZZZZZZZ", the player's own ID and then the second account's
            // ID. Inviting oneself brings up a box, which the tap on UI010 dismisses before the
            // last search.
            string output = player.Play(Cmds("tap UI008/B08", "tap UI019/B01",
                Code + "ABC", Search, "wait 1", Code + "ZZZZZZZZZ", Search, "wait 1",
                Code + a.ID, Search, "wait 1", Invite, "tap UI010",
                Code + b.ID, Search, "wait 1", Invite, "wait 1"));
            Assert.Contains("+ UI022/Table/S03/Tween/S32/L02 \"No player has this ID.\"", output);
            // The name label shows twice, for the own ID and for the second account's ID; the two
            // unknown codes show no name.
            Assert.Equal(2, output.Split("+ UI022/Table/S03/Tween/S32/L01").Length - 1);
            Assert.Contains("+ UI010/L01 \"You cannot invite yourself.\"", output);
            Assert.Contains("+ UI022/Table/S03/Tween/S32/L01 \"Bob\"", output);
            Assert.Contains("+ UI010/L01 \"Invitation sent!\"", output);
            // The invitation arrives as exactly one mail of kind 2, the kind that the
            // friend-request setups in the next tests use.
            Mail m = Assert.Single(b.Mails);
            Assert.Equal(2, m.Kind);
            Assert.Equal(a.ID, m.SendID);
        }

        [Fact]
        public void AcceptingAFriendRequestMakesBothFriends()
        {
            using var server = new ServerRun();
            Player a = Account(server, "dev-mail-a", "Alice");
            Player b = Account(server, "dev-mail-b", "Bob");
            lock (server.Server.State)
            {
                server.Server.State.SendMail(a, b, 2, "Let's be friends!", null, 7, 0);
            }
            var player = new PlayerRun(server.Port, "dev-mail-a");
            // The first wait lets the mail count arrive before the mailbox opens; B05 on the first
            // row accepts the request, and after a return to the map the friends list (UI008/B07)
            // is opened to show the new friend.
            string output = player.Play(Cmds("wait 2", "tap UI008/B05", "wait 1", "tap UI017/P01/G000/B05", "wait 6",
                "tap UI017/B01", "tap UI008/B07", "wait 1"));
            Assert.Contains("+ UI008/S51/L51 \"1\"", output);
            Assert.Contains("+ UI017/P01/G000/L01 \"Bob\"", output);
            AreFriends(server, a, b, true);
            Assert.Contains("+ UI006/P01/G00/L01 \"Bob\"", output);
            // Accepting the request uses up the mail.
            Assert.Empty(a.Mails);
        }

        [Fact]
        public void MailIsIgnoredOneByOneOrAllAndAGiftIsAcceptedWithAll()
        {
            using var server = new ServerRun();
            Player a = Account(server, "dev-all-a", "Alice");
            Player b = Account(server, "dev-all-b", "Bob");
            lock (server.Server.State)
            {
                server.Server.State.SendMail(a, b, 2, "Let's be friends!", null, 7, 0);
                server.Server.State.SendMail(a, b, 4, "Here is a banana for you!", new Item { ID = 3013, Num = 1 }, 7, 0);
                // Mail with a null sender is listed as "Game Team", as the assertion on row G002
                // shows.
                server.Server.State.SendMail(a, null, 1, "Thanks!", new Item { ID = 2013, Num = 30 }, 30, 0);
            }
            var player = new PlayerRun(server.Port, "dev-all-a");
            // B04 on the first row handles that mail alone; then P02/B03 acts on the rest at once.
            string output = player.Play(Cmds("tap UI008/B05", "wait 1", "tap UI017/P01/G000/B04", "wait 1",
                "tap UI017/P02/B03", "wait 1"));
            Assert.Contains("+ UI017/P01/G002/L01 \"Game Team\"", output);
            Assert.Contains("+ UI010/L01 \"Your gifts will arrive shortly.\"", output);
            Assert.Empty(a.Mails);
            // Neither button made the friend request take effect.
            AreFriends(server, a, b, false);
            // 30 is the Num of the item 2013 gift, so at least that gift was accepted and its
            // amount lands in VM.
            Assert.Equal(30u, a.VM);
        }

        [Fact]
        public void AMailOfAnUnknownKindLeavesTheNextMailsButtonsItsOwn()
        {
            using var server = new ServerRun();
            // Kind 9 is none of the kinds 1 to 4 used elsewhere; it sits on row G001's neighbour
            // row, and pressing B05 on the second row must still accept that row's friend request.
            var (a, b) = MailFromBob(server, "dev-kind", (9, "News"), (2, "Let's be friends!"));
            string output = new PlayerRun(server.Port, "dev-kind-a").Play(Cmds("tap UI008/B05", "wait 1", "tap UI017/P01/G001/B05", "wait 3"));
            Assert.Contains("+ UI017/P01/G001/L03 \"Let's be friends!\"", output);
            AreFriends(server, a, b, true);
        }

        [Fact]
        public void FriendsAreAskedForBananasAndDeleted()
        {
            using var server = new ServerRun();
            Player a = Account(server, "dev-fr-a", "Alice");
            Player b = Account(server, "dev-fr-b", "Bob");
            MakeFriends(server, a, b);
            var player = new PlayerRun(server.Port, "dev-fr-a");
            // The first send with nobody chosen is refused and the box is dismissed; then the only
            // friend's row G00 is chosen and the request goes out.
            string output = player.Play(Cmds("tap UI008/B11", "tap UI012/B05", "wait 1", "tap UI006/P02/B02", "tap UI010",
                "tap UI006/P01/G00/B01", "tap UI006/P02/B02", "wait 1", "tap UI010", "tap UI006/B01"));
            Assert.Contains("+ UI010/L01 \"Choose at least one friend.\"", output);
            Assert.Contains("+ UI010/L01 \"Your request was sent to your friends!\"", output);
            Mail m = Assert.Single(b.Mails);
            // A banana request arrives as mail of kind 3.
            Assert.Equal(3, m.Kind);
            // The request is also recorded locally in the data directory.
            Assert.True(File.Exists(Path.Combine(player.DataDir, "FB_FriendRequest.dat")));

            // A new session opens the friends list, B03 makes the rows selectable, and B04
            // (labelled "Remove") removes the chosen friend.
            output = player.Play(Cmds("tap UI008/B07", "wait 1", "tap UI006/P02/B03", "tap UI006/P01/G00/B01",
                "tap UI006/P02/B04", "wait 1"));
            Assert.Contains("+ UI006/P02/B04/L01 \"Remove\"", output);
            Assert.Contains("- UI006/P01/G00/L01 \"Bob\"", output);
            AreFriends(server, a, b, false);
            // The removed side keeps the ID of the player who removed it.
            Assert.Contains(a.ID, b.RemovedFriends);
        }

        [Fact]
        public void PollingBringsMailCountAndARemovedFriend()
        {
            // polls answer at once: none is still held for the player after it quits
            using var server = new ServerRun(0);
            Player a = Account(server, "dev-poll-a", "Alice");
            Player b = Account(server, "dev-poll-b", "Bob");
            MakeFriends(server, a, b);
            var player = new PlayerRun(server.Port, "dev-poll-a");
            string output = player.Play(Cmds("tap UI008/B07", "wait 1"));
            Assert.Contains("+ UI006/P01/G00/L01 \"Bob\"", output);

            // Changed on the server while no player runs: friendship dropped both ways, a removal
            // noted for the first account and one mail queued for it.
            lock (server.Server.State)
            {
                b.Friends.Remove(a.ID);
                a.Friends.Remove(b.ID);
                a.RemovedFriends.Add(b.ID);
                server.Server.State.SendMail(a, null, 1, "Thanks!", new Item { ID = 2013, Num = 30 }, 30, 0);
            }
            // The 2-second wait gives a poll time to bring the news before the friends list opens.
            output = player.Play(Cmds("wait 2", "tap UI008/B07", "wait 1"));
            Assert.Contains("+ UI008/S51/L51 \"1\"", output);
            // The friend count drops to 0 and the removed friend's name is no longer printed.
            Assert.Contains("+ UI006/S04/L02 \"0\"", output);
            Assert.DoesNotContain("Bob", output);
        }

        /// <summary>A local save of a named player past the tutorial (ID empty: the login sends it with Create).</summary>
        static string Save(string id = "", int today = 0, string askedToday = null)
        {
            // today fills TodayDate and askedToday adds a one-ID SendBanaaIDAy list; element names
            // are kept exactly as the save reader expects them.
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><sGameData><PlayerData><ID>" + id + "</ID><SociaID></SociaID>"
                + "<Name>Alice</Name><HeadPic>7</HeadPic><InviteID></InviteID><TodayDate>" + today + "</TodayDate>"
                + "<NewHandStep>200</NewHandStep><Power>5</Power><LockMapNO>1</LockMapNO><DayAwardKind>1</DayAwardKind><ItemAy />"
                + "</PlayerData>" + (askedToday == null ? "" : "<SendBanaaIDAy><string>" + askedToday + "</string></SendBanaaIDAy>")
                + "</sGameData>";
        }

        [Fact]
        public void AScoreMadeOfflineIsSentWithTheNextPolling()
        {
            using var server = new ServerRun();
            // Port 0 leaves the host mapping empty, so this device has no server.
            var player = new PlayerRun(0, "dev-off");
            File.WriteAllText(Path.Combine(player.DataDir, "FHData.dat"), Save());
            // without GAME_HOSTS the device has no network: stage 1 (cube10, cube14, cube18 win) is played offline
            string output = player.Play(Login, "wait 8", "tap UI030/B01", "tap UI008/P01/P001/G0001/B01", "wait 2",
                "tap UI007/G01/B03", "wait 4", "tap UI001/cube10", "wait 1", "tap UI001/cube14", "wait 1",
                "tap UI001/cube18", "wait 30", "quit");
            Assert.Contains("UI027/L01 \"Stage Clear!\"", output);
            // The score that could not be sent is kept in FHTData.dat with its stage number.
            Assert.Contains("<StageID>1</StageID>", File.ReadAllText(Path.Combine(player.DataDir, "FHTData.dat")));

            // With the mapping set, the next session reaches the server.
            player.Env["GAME_HOSTS"] = "203.0.113.20:3000=127.0.0.1:" + server.Port;
            player.Play(Cmds("wait 2"));
            lock (server.Server.State)
            {
                // 300 is stage 1's target score, so the offline win arrived with at least that
                // score.
                Assert.True(server.Server.State.ByDevice["dev-off"].Scores[1] >= 300);
            }
            // After the upload the pending entry is cleared from the file.
            Assert.DoesNotContain("<StageID>", File.ReadAllText(Path.Combine(player.DataDir, "FHTData.dat")));
        }

        [Fact]
        public void ANewDayLetsFriendsAskedYesterdayBeAskedAgain()
        {
            using var server = new ServerRun(1);
            Player a = Account(server, "dev-day-a", "Alice");
            Player b = Account(server, "dev-day-b", "Bob");
            MakeFriends(server, a, b);
            var player = new PlayerRun(server.Port, "dev-day-a");
            string save = Path.Combine(player.DataDir, "FHData.dat");
            string[] ask = Cmds("wait 2", "tap UI030/B01", "tap UI008/B11", "tap UI012/B05", "wait 1");
            // The save says today was already handled and the second account was asked today, so
            // that friend is not offered.
            File.WriteAllText(save, Save(a.ID, DateTime.Now.Day, b.ID));
            Assert.DoesNotContain("UI006/P01/G00/L01 \"Bob\"", player.Play(ask));

            // Day % 28 + 1 is never today's day: day 5 gives 6, day 28 gives 1 and day 31 gives 4.
            // This makes the save look as if it were from another day.
            File.WriteAllText(save, Save(a.ID, DateTime.Now.Day % 28 + 1, b.ID));
            Assert.Contains("+ UI006/P01/G00/L01 \"Bob\"", player.Play(ask));
            // The new day is written back to the save.
            Assert.Contains("<TodayDate>" + DateTime.Now.Day + "</TodayDate>", File.ReadAllText(save));
        }

        [Fact]
        public void InviterCodeNeedsStageTenAndAValidCode()
        {
            using var server = new ServerRun();
            Player a = Account(server, "dev-inv-a", "Alice");
            Player b = Account(server, "dev-inv-b", "Bob");
            var player = new PlayerRun(server.Port, "dev-inv-a");
            // The account has no stage scores yet, so the inviter screen is refused.
            string output = player.Play(Cmds("tap UI008/B04"));
            Assert.Contains("+ UI010/L01 \"Clear stage 10 to enter an inviter code.\"", output);

            // The scores come with the login of a device without a save (a save of its own is used as it is).
            lock (server.Server.State)
            {
                // Scores for stages 1 to 10 clear the stage-ten requirement.
                for (int i = 1; i <= 10; i++) a.Scores[i] = 1000;
            }
            // A fresh PlayerRun has an empty data directory, so this login takes the scores from
            // the server.
            player = new PlayerRun(server.Port, "dev-inv-a");
            // Three attempts fail: the empty field, "ABC DEFGH" and "ZZZZZZZZZ". Each failure box
            // is dismissed before the next attempt, and the last attempt uses the second account's
            // ID.
            output = player.Play(Cmds("tap UI008/B04", "tap UI020/B02", "tap UI010",
                "type UI020/S03/L01 ABC DEFGH", "tap UI020/B02", "tap UI010",
                "type UI020/S03/L01 ZZZZZZZZZ", "tap UI020/B02", "wait 1", "tap UI010",
                "type UI020/S03/L01 " + b.ID, "tap UI020/B02", "wait 1"));
            Assert.Equal(3, output.Split("+ UI010/L01 \"That ID was not found.\"").Length - 1);
            Assert.Contains("+ UI010/L01 \"Reward received!\"", output);
            // After the reward, the inviter button's label is removed from the map.
            Assert.Contains("- UI008/B04/L01", output);
            Assert.Equal(b.ID, a.InviteID);
            // The inviter receives exactly one mail of kind 1.
            Assert.Equal(1, b.Mails.Count(x => x.Kind == 1));
        }

        [Fact]
        public void AGiftCodeGivesItsPrizeOnce()
        {
            using var server = new ServerRun();
            Player a = Account(server, "dev-gift", "Alice");
            var player = new PlayerRun(server.Port, "dev-gift");
            // The code is typed between the first two presses, and the screen is reopened
            // afterwards for a third press.
            string output = player.Play(Cmds("tap UI008/B08", "tap UI019/B10", "tap UI015/B01",
                "type UI015/S04/L01 GIFT2026", "tap UI015/B01", "wait 1", "tap UI076/B01",
                "tap UI008/B08", "tap UI019/B10", "tap UI015/B01", "wait 1"));
            Assert.Contains("+ UI076/G01/S01/L01 \"100\"", output);
            // Across the three presses only one invalid-code box is printed.
            Assert.Single(output.Split('\n').Where(l => l == "+ UI010/L01 \"That gift code is not valid.\""));
            // VM is 100, equal to the prize shown, so the prize was given once.
            Assert.Equal(100u, a.VM);
        }

        [Fact]
        public void AnAccountIsTakenOverOnAnotherDeviceWithItsTransferCode()
        {
            // polls answer at once, so none is held for the old device after it quits: the server stand-in tells a
            // device of the take-over once, and a held poll would take that notice
            using var server = new ServerRun(0);
            Player a = Account(server, "dev-tr-a", "Alice");
            var oldDevice = new PlayerRun(server.Port, "dev-tr-a");
            // The code is typed between the two presses of UI073/B01; after the second press the
            // screen shows when the code ends.
            string output = oldDevice.Play(Cmds("tap UI008/B08", "tap UI019/B11", "tap UI073/B01", "wait 1",
                "type UI073/S04/L01 secret1", "tap UI073/B01", "wait 1"));
            Assert.Matches("\\+ UI073/L02 \"\\d{4}/\\d{2}/\\d{2} ", output);
            Assert.Equal("secret1", a.TransformCode);

            var newDevice = new PlayerRun(server.Port, "dev-tr-c");
            // A device with no account opens the transfer screen from the title, enters the
            // account ID and a wrong code, dismisses the box, then enters the right code and logs
            // in.
            output = newDevice.Play("tap UI002/B03", "tap UI074/B01", "type UI074/S02/L01 " + a.ID,
                "type UI074/S04/L01 wrong", "tap UI074/B01", "wait 1", "tap UI010",
                "type UI074/S04/L01 secret1", "tap UI074/B01", "wait 1", "tap UI010", Login, "wait 8", "quit");
            Assert.Contains("+ UI010/L01 \"The transfer code is wrong.\"", output);
            Assert.Contains("+ UI010/L01 \"Account transferred!\"", output);
            Assert.Contains("UI008/P01/P001/G0001/L01", output);
            // The server now ties the account to the new device.
            Assert.Equal("dev-tr-c", a.Device);

            output = oldDevice.Play(Cmds("show"));
            // Only the screen listing after the last "show" is checked: the old device is back at
            // the login button and no map is printed.
            string screen = output.Substring(output.LastIndexOf("> show"));
            Assert.Contains("UI002/G01/B01/L01", screen);
            Assert.DoesNotContain("UI008/", screen);
        }

        [Fact]
        public void TheTransferCodesEndIsShownInTheDevicesOwnZone()
        {
            using var server = new ServerRun();
            Player a = Account(server, "dev-tr-zone", "Alice");
            var player = new PlayerRun(server.Port, "dev-tr-zone");
            // TZ sets the time zone of the child process only.
            player.Env["TZ"] = "Asia/Kolkata";
            string output = player.Play(Cmds("tap UI008/B08", "tap UI019/B11", "tap UI073/B01", "wait 1",
                "type UI073/S04/L01 secret1", "tap UI073/B01", "wait 1"));
            // India is five and a half hours ahead of UTC
            DateTime local = a.TransformUntil.AddMinutes(330);
            // TransformUntil is shifted by the offset and then printed with the ja-JP short
            // date-time pattern, the same text the screen must show.
            Assert.Contains("+ UI073/L02 \"" + local.ToString("g", CultureInfo.CreateSpecificCulture("ja-JP")) + "\"", output);
        }

        [Fact]
        public void AnExpiredTransferCodeIsRefused()
        {
            using var server = new ServerRun();
            Player a = Account(server, "dev-exp-a", "Alice");
            lock (server.Server.State)
            {
                a.TransformCode = "secret1";
                // The code ended a day ago, measured in UTC.
                a.TransformUntil = DateTime.UtcNow.AddDays(-1);
            }
            var player = new PlayerRun(server.Port, "dev-exp-c");
            string output = player.Play("tap UI002/B03", "type UI074/S02/L01 " + a.ID, "type UI074/S04/L01 secret1",
                "tap UI074/B01", "wait 1", "quit");
            Assert.Contains("+ UI010/L01 \"The transfer code has expired.\"", output);
            // The refused transfer leaves the account on its old device.
            Assert.Equal("dev-exp-a", a.Device);
        }
    }
}
