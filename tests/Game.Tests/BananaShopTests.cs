/*
 * Drives a game server (ServerRun) and a scripted player client (PlayerRun) through command lists
 * of taps, waits, shows, pauses and quits, then checks both the client's text output and the
 * server's player record. Account seeds a player on the server before each script runs. ClearMap1
 * sets stage scores. After slices the output from the last echo of a command. The paid-purchase
 * test swaps two environment settings and restores them in a finally block. The last two tests
 * call GPlayer directly, with no server.
 */
using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Bananas over time, the banana refill, the map unlock and the shops.</summary>
    public class BananaShopTests
    {
        /// <summary>
        /// Every script starts with this tap, which logs the seeded account in.
        /// </summary>
        const string Login = "tap UI002/G01/B01";

        /// <summary>An account past the tutorial, made in the server's state before the player logs in.</summary>
        static GameServer.Player Account(ServerRun server, string device, uint coins, byte power = 5)
        {
            // The returned object is the server's own record, so tests read VM, TM, Power and
            // LockMapNO on it after a run to see what the server did.
            GameServer.Player p = server.Server.State.NewPlayer(device);
            p.Name = "Ann";
            p.NewHandStep = 110;
            p.VM = coins;
            p.Power = power;
            return p;
        }

        /// <summary>Stages 1..10 cleared (5000: three stars each), so the cloud over map 1 opens.</summary>
        static void ClearMap1(GameServer.Player p, uint score = 5000)
        {
            // Only keys 1 to 10 of Scores are set; any other stage keeps what it had.
            for (int i = 1; i <= 10; i++)
            {
                p.Scores[i] = score;
            }
        }

        static string After(string output, string command)
        {
            // LastIndexOf makes a repeated command (two "show"s) match its last echo. If the
            // command never appears, it returns -1 and Substring throws, so the test fails rather
            // than checking the wrong text.
            return output.Substring(output.LastIndexOf("> " + command));
        }

        [Fact]
        public void BananaTimerCountsDownAndShowsFull()
        {
            using var server = new ServerRun();
            var p = Account(server, "bn-timer", 0, 4);
            // Four bananas, full in 20 seconds. After 8 seconds the timer should read about
            // 0:00:12. After 15 more (23 in all) the time has passed, so slot S15 takes the icon
            // S14 shows and the label reads FULL.
            p.FullTime = DateTime.UtcNow.AddSeconds(20);
            string output = new PlayerRun(server.Port, "bn-timer").Play(Login, "wait 8", "show", "wait 15", "show", "quit");
            // Text before the last "> show", so it holds the first show only.
            string first = output.Substring(0, output.LastIndexOf("> show"));
            Assert.Contains("UI008/S14 [icon033]", first);
            Assert.Contains("UI008/S15 [icon137]", first);
            // The pattern accepts 0 to 19 seconds left, which leaves room for the real time the
            // steps take.
            Assert.Matches("UI008/L11 \"0:00:[01][0-9]\"", first);
            string last = After(output, "show");
            Assert.Contains("UI008/S15 [icon033]", last);
            Assert.Contains("UI008/L11 \"FULL\"", last);
        }

        [Fact]
        public void ResumeAddsTheBananasGrownWhilePaused()
        {
            using var server = new ServerRun();
            var p = Account(server, "bn-pause", 0, 2);
            // Two bananas and 60 minutes 20 seconds to full: the next banana is due in about 20
            // seconds. The player pauses at 8 seconds and waits 20, so it falls due while paused.
            p.FullTime = DateTime.UtcNow.AddMinutes(60).AddSeconds(20);
            string output = new PlayerRun(server.Port, "bn-pause").Play(Login, "wait 8", "pause", "wait 20", "resume", "quit");
            Assert.Contains("UI008/S13 [icon137]", output.Substring(0, output.IndexOf("> pause")));
            // Split keeps only the output of the paused wait: no banana slot may change there.
            Assert.DoesNotContain("UI008/S13", After(output, "wait 20").Split("> resume")[0]);
            // On resume only the one grown banana appears; S14 must not fill too.
            Assert.Contains("+ UI008/S13 [icon033]", After(output, "resume"));
            Assert.DoesNotContain("+ UI008/S14 [icon033]", After(output, "resume"));
        }

        [Fact]
        public void RefillWithCoins()
        {
            using var server = new ServerRun();
            var p = Account(server, "bn-refill", 100, 2);
            // Three bananas missing (90 minutes to full). The refill costs 45 of the 100 coins:
            // 100 - 45 = 55, and power goes to 5.
            p.FullTime = DateTime.UtcNow.AddMinutes(90);
            string output = new PlayerRun(server.Port, "bn-refill").Play(Login, "wait 8", "tap UI008/B11", "tap UI012/B04", "wait 1", "show", "quit");
            Assert.Contains("UI012/B04/L01 \"Refill 45\"", output);
            // The sum is checked, so the assertion holds whichever balance pays.
            Assert.Equal(55u, p.TM + p.VM);
            Assert.Equal(5, p.Power);
            string screen = After(output, "show");
            Assert.Contains("UI008/L12 \"55\"", screen);
            Assert.Contains("UI008/S13 [icon033]", screen);
            Assert.Contains("UI010/L01 \"Your bananas are full!\"", screen);
            Assert.DoesNotContain("UI012/", screen);
        }

        [Fact]
        public void RefillRefusedWithoutCoinsOpensTheCoinShopAndClosesWhenFull()
        {
            using var server = new ServerRun();
            // 40 coins is below the 45 refill price. The refusal offers the coin shop, which shows
            // the 40, and nothing is charged.
            var p = Account(server, "bn-poor", 40, 2);
            p.FullTime = DateTime.UtcNow.AddMinutes(90);
            string output = new PlayerRun(server.Port, "bn-poor").Play(Login, "wait 8", "tap UI008/B11", "tap UI012/B04",
                "tap UI011/G01/B02", "tap UI013/B01", "tap UI012/B01", "quit");
            Assert.Contains("UI011/L01 \"You do not have enough coins. Get more coins?\"", After(output, "tap UI012/B04"));
            Assert.Contains("+ UI013/S09/L01 \"40\"", After(output, "tap UI011/G01/B02"));
            Assert.Equal(40u, p.VM);
            Assert.Equal(2, p.Power);

            // An account already at five bananas: the refill tap closes the UI012 dialog without
            // the not-enough-coins prompt.
            var full = Account(server, "bn-full", 0, 5);
            output = new PlayerRun(server.Port, "bn-full").Play(Login, "wait 8", "tap UI008/B11", "tap UI012/B04", "quit");
            Assert.Contains("- UI012/S02/L01", After(output, "tap UI012/B04"));
            Assert.DoesNotContain("UI011/", output);
        }

        [Fact]
        public void UnlockTheNextMapWithCoins()
        {
            using var server = new ServerRun();
            // 60 coins, and 2000 on each stage gives 14 of the 27 stars needed. Unlocking by coins
            // costs 50, leaving 10, and map 2 opens.
            var p = Account(server, "bn-unlock", 60);
            ClearMap1(p, 2000);
            string output = new PlayerRun(server.Port, "bn-unlock").Play(Login, "wait 8", "tap UI008/P01/P001/G01", "tap UI032/B04", "wait 3", "show", "quit");
            Assert.Contains("UI032/B03/L01 \"14/27\"", output);
            Assert.Contains("UI032/B04/L01 \"Unlock with 50 coins\"", output);
            Assert.Equal(2, p.LockMapNO);
            Assert.Equal(10u, p.VM);
            string screen = After(output, "show");
            Assert.DoesNotContain("UI032/", screen);
            // The lock label over map 1's group is gone from the screen once the map is unlocked.
            Assert.DoesNotContain("UI008/P01/P001/G01/L01", screen);
            Assert.Contains("UI008/L12 \"10\"", screen);
        }

        [Fact]
        public void UnlockTheNextMapWithStars()
        {
            using var server = new ServerRun();
            var p = Account(server, "bn-stars", 0);
            // The default 5000 gives 30 stars, over 27, so B03 unlocks without spending coins.
            ClearMap1(p);
            string output = new PlayerRun(server.Port, "bn-stars").Play(Login, "wait 8", "tap UI008/P01/P001/G01", "tap UI032/B03", "wait 3", "quit");
            Assert.Contains("UI032/B03/L01 \"30/27\"", output);
            Assert.Equal(2, p.LockMapNO);
            Assert.Contains("- UI008/P01/P001/G01/L01", After(output, "wait 3"));
        }

        [Fact]
        public void AReplayedStageCountsItsStarsOnce()
        {
            using var server = new ServerRun();
            var p = Account(server, "bn-replay", 0);
            // Starts from the same 14 stars as the coin unlock.
            ClearMap1(p, 2000);
            // stage 1 played again and won with three bears in a line: its two stars become three, 14 in all become 15
            string output = new PlayerRun(server.Port, "bn-replay").Play(Login, "wait 8", "tap UI008/P01/P001/G0001/B01", "wait 2",
                "tap UI007/G01/B03", "wait 4", "tap UI001/cube10", "wait 1", "tap UI001/cube14", "wait 1", "tap UI001/cube18", "wait 31",
                "tap UI027/B01", "wait 3", "tap UI008/P01/P001/G01", "quit");
            Assert.Contains("UI027/L01 \"Stage Clear!\"", output);
            // The replay adds one star (14 to 15), not the stage's full three again.
            Assert.Contains("UI032/B03/L01 \"15/27\"", After(output, "tap UI008/P01/P001/G01"));
        }

        [Fact]
        public void UnlockRefusedWhenShortOfStarsOrCoins()
        {
            using var server = new ServerRun();
            // One coin short of 50 and 13 stars short of 27, so both unlock routes must fail.
            var p = Account(server, "bn-nounlock", 49);
            ClearMap1(p, 2000);
            string output = new PlayerRun(server.Port, "bn-nounlock").Play(Login, "wait 8", "tap UI008/P01/P001/G01", "tap UI032/B03", "wait 1",
                "tap UI032/B04", "wait 1", "quit");
            // Between the two taps the dialog must stay open: the star button does nothing when
            // stars are short.
            Assert.DoesNotContain("- UI032/", After(output, "tap UI032/B03").Split("> tap UI032/B04")[0]);
            Assert.Contains("UI010/L01 \"Not enough coins.\"", After(output, "tap UI032/B04"));
            // Neither the map lock nor the coins change after the refused attempts.
            Assert.Equal(1, p.LockMapNO);
            Assert.Equal(49u, p.VM);
        }

        [Fact]
        public void AskFriendsForBananasOrForTheUnlock()
        {
            using var server = new ServerRun();
            var p = Account(server, "bn-ask", 0);
            ClearMap1(p);
            string output = new PlayerRun(server.Port, "bn-ask").Play(Login, "wait 8", "tap UI008/B11", "tap UI012/B05", "tap UI006/B01",
                "tap UI008/P01/P001/G01", "tap UI032/B05", "quit");
            // An account with no helpers: asking from the refill dialog and from the unlock dialog
            // both open UI006. The unlock dialog is closed first.
            Assert.Contains("+ UI006/", After(output, "tap UI012/B05"));
            Assert.Contains("- UI032/", After(output, "tap UI032/B05"));
            Assert.Contains("+ UI006/", After(output, "tap UI032/B05"));

            p = Account(server, "bn-helped", 0);
            ClearMap1(p);
            // Bo and Cy are made friends both ways and listed as unlock helpers and new unlock
            // helpers before login. Opening the dialog shows their names in G00 and G01, and B05
            // then unlocks map 2.
            foreach (string name in new[] { "Bo", "Cy" })
            {
                var f = Account(server, "bn-ask-" + name, 0);
                f.Name = name;
                f.Friends.Add(p.ID);
                p.Friends.Add(f.ID);
                p.UnlockHelpers.Add(f.ID);
                p.NewUnlockHelpers.Add(f.ID);
            }
            output = new PlayerRun(server.Port, "bn-helped").Play(Login, "wait 8", "tap UI008/P01/P001/G01", "tap UI032/B05", "wait 3", "quit");
            Assert.Contains("UI032/G00/L01 \"Bo\"", output);
            Assert.Contains("UI032/G01/L01 \"Cy\"", output);
            Assert.Equal(2, p.LockMapNO);
            Assert.Contains("- UI008/P01/P001/G01/L01", After(output, "wait 3"));
        }

        [Fact]
        public void BuyTwoOfAnItemInTheShop()
        {
            using var server = new ServerRun();
            // 100 coins, two purchase taps at the shown price of 60 leave 40. Item 1 ends at 6,
            // and the stage screen shows the same 6.
            var p = Account(server, "bn-shop", 100);
            string output = new PlayerRun(server.Port, "bn-shop").Play(Login, "wait 8", "tap UI008/B06", "tap UI018/P01/B01",
                "tap UI021/B03", "tap UI021/B04", "wait 1", "show", "tap UI018/B11", "tap UI008/P01/P001/G0001/B01", "wait 1", "quit");
            Assert.Contains("UI021/B04/L01 \"60\"", output);
            Assert.Contains("+ UI007/G01/G11/S01/L01 \"6\"", After(output, "tap UI008/P01/P001/G0001/B01"));
            Assert.Equal(40u, p.VM);
            Assert.Equal(6, p.Items.Single(i => i.ID == 1).Num);
            // The slice stops at the next tap, so the confirmation and the shop's coin label
            // belong to the purchase itself.
            string screen = After(output, "show").Split("> tap UI018/B11")[0];
            Assert.Contains("UI010/L01 \"Purchase complete!\"", screen);
            Assert.Contains("UI018/S09/L01 \"40\"", screen);
        }

        [Fact]
        public void ShopRefusesWhatThePlayerCannotPay()
        {
            using var server = new ServerRun();
            // 50 coins is below the 60 price: the coin shop opens showing 50, and neither coins
            // nor items change.
            var p = Account(server, "bn-shop-poor", 50);
            string output = new PlayerRun(server.Port, "bn-shop-poor").Play(Login, "wait 8", "tap UI008/B06", "tap UI018/P01/B01",
                "tap UI021/B03", "tap UI021/B04", "wait 1", "quit");
            string after = After(output, "tap UI021/B04");
            Assert.Contains("+ UI013/S09/L01 \"50\"", after);
            Assert.Contains("UI010/L01 \"Not enough coins.\"", after);
            Assert.Equal(50u, p.VM);
            Assert.Empty(p.Items);
        }

        [Fact]
        public void CoinShopPurchaseEndsUnpaid()
        {
            using var server = new ServerRun();
            var p = Account(server, "bn-coins", 0);
            // Product frhr60 is never paid in this run. The client shows "being processed", logs
            // the unpaid purchase, and both balances stay at 0.
            string output = new PlayerRun(server.Port, "bn-coins").Play(Login, "wait 8", "tap UI008/B12", "tap UI013/P01/B01", "tap UI013/P01/B01", "wait 4", "show", "quit");
            Assert.Contains("UI013/P01/B01/S04/L05 \"60\"", output);
            Assert.Contains("UI010/L01 \"Your purchase is being processed.\"", output);
            Assert.Contains("Store: purchase frhr60 not paid", output);
            Assert.Contains("UI013/S09/L01 \"0\"", After(output, "show"));
            Assert.Equal(0u, p.TM + p.VM);
        }

        /// <summary>A paid purchase (only a test may make one) goes to the server as MoneyOrder and gives real coins.</summary>
        [Fact]
        public void PaidCoinPurchaseAddsRealCoins()
        {
            using var server = new ServerRun();
            // The account is keyed to the device identifier the in-process game reports, so its
            // requests reach this record.
            var p = Account(server, UnityEngine.SystemInfo.deviceUniqueIdentifier, 0);
            string hosts = Environment.GetEnvironmentVariable("GAME_HOSTS");
            string dataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
            try
            {
                Environment.SetEnvironmentVariable("GAME_HOSTS", "203.0.113.20:3000=127.0.0.1:" + server.Port);
                Environment.SetEnvironmentVariable("GAME_DATA_DIR", new PlayerRun().DataDir);
                GPlayer.Inst.ID = p.ID;

                Store.Inst.CompleteForTest(1);
                // Runs the engine for two seconds so the purchase request can be answered before
                // the balances are read.
                UnityEngine.EngineLoop.RunFor(2);
                // The server record and the client's copy must agree on the real-coin balance
                // after the paid purchase.
                Assert.Equal(190u, p.TM);
                Assert.Equal(190u, GPlayer.Inst.TMoney);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_HOSTS", hosts);
                Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
            }
        }

        [Fact]
        public void BananasGrowOnePerHalfHourUpToFive()
        {
            var g = new GPlayer();
            sPlayer d = g.Data;
            // One banana, full in 70 minutes: with four missing at 30 minutes each (120), 50
            // minutes have passed. One banana has grown, giving 2.
            d.Power = 1;
            d.PowerFullTime = DateTime.Now.AddMinutes(70);
            g.Data = d;
            g.AdjPower();
            Assert.Equal(2, g.Power);

            d = g.Data;
            // 20 minutes left means 100 have passed, so three have grown: 1 + 3 = 4.
            d.PowerFullTime = DateTime.Now.AddMinutes(20);
            g.Data = d;
            g.AdjPower();
            Assert.Equal(4, g.Power);

            d = g.Data;
            // A full time long past caps the count at five.
            d.PowerFullTime = DateTime.Now.AddMinutes(-300);
            g.Data = d;
            g.AdjPower();
            Assert.Equal(5, g.Power);

            // Spending from five starts a new half-hour wait. A second spend adds another half
            // hour, about 60 minutes in all.
            Assert.True(g.DecPower());
            Assert.Equal(4, g.Power);
            Assert.InRange(g.PowerCooldownMinutes, 29, 30);
            Assert.True(g.DecPower());
            Assert.InRange(g.PowerCooldownMinutes, 59, 60);
        }

        [Fact]
        public void NoBananaLeftOrUnlimited()
        {
            var g = new GPlayer();
            sPlayer d = g.Data;
            d.Power = 0;
            d.PowerFullTime = DateTime.Now.AddMinutes(150);
            g.Data = d;
            // With no banana left DecPower refuses and the count stays at 0.
            Assert.False(g.DecPower());
            Assert.Equal(0, g.Power);

            // Unlimited lets DecPower succeed at 0. AddPower and PowerFull still leave the count
            // at 0.
            g.IsUnlimited = true;
            Assert.True(g.DecPower());
            g.AddPower(3, true);
            g.PowerFull();
            Assert.Equal(0, g.Power);
        }
    }
}
