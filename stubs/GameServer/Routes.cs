// Stand-in for the game server's request handlers (a game server is not rebuilt): one method per route that the
// client's Protocol.cs posts, each computing its reply from the state kept in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// Turns each form request into a reply string by route. Handle needs an Identifier. A device
    /// whose account moved elsewhere gets the Transform reply once, then refusals. deviceLogin,
    /// Create and DoTransform are served without an account. An unknown device gets CreateRole, and
    /// a listed route whose Hash does not match gets GameDataError. Many handlers issue a fresh key
    /// with NewKey and return it. Friend and mail handlers fill the player's AddedFriends,
    /// RemovedFriends and NewUnlockHelpers, which Polling drains. Polling calls Monitor.Wait on the
    /// state, so Handle must run with that state locked and with other requests pulsing it.
    /// </summary>
    public class Routes
    {
        /// <summary>Routes whose requests carry Hash = MD5(key + device id).</summary>
        static readonly HashSet<string> HashRoutes = new HashSet<string>
        {
            "SetTransformCode", "UpdateData", "updateScore", "unlockStage", "buyStoreItem", "buyPowerFull",
            "ExchangeCode", "DecMoney", "AddMoney",
        };

        // Replies the client's checkResponse treats specially.
        const string CreateRole = "CreateRole";
        const string Transform = "Transform";
        const string DataError = "GameDataError";
        const string NotEnoughMoney = "msg: 154";

        readonly State mState;
        readonly int mPollSeconds;

        /// <summary>Set when the server stops, so that waiting polls end.</summary>
        public bool Stopped { get; set; }

        public Routes(State state, int pollSeconds)
        {
            mState = state;
            mPollSeconds = pollSeconds;
        }

        static string Json(object o)
        {
            return JsonConvert.SerializeObject(o, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });
        }

        static int Int(NameValueCollection f, string name)
        {
            int v;
            return int.TryParse(f[name], out v) ? v : 0;
        }

        static string[] Strings(NameValueCollection f, string name)
        {
            try
            {
                return JsonConvert.DeserializeObject<string[]>(f[name] ?? "[]") ?? new string[0];
            }
            catch (JsonException)
            {
                return new string[0];
            }
        }

        /// <summary>Answers one request; called with the state locked.</summary>
        public string Handle(string route, NameValueCollection f)
        {
            string device = f["Identifier"] ?? string.Empty;
            if (device.Length == 0) return "err: no Identifier";
            if (route != "deviceLogin" && route != "Create" && mState.TransformedDevices.Contains(device)) return TellTransform(device);

            switch (route)
            {
                case "deviceLogin": return DeviceLogin(device);
                case "Create": return Create(device, f);
                case "DoTransform": return DoTransform(device, f);
            }

            Player p;
            if (!mState.ByDevice.TryGetValue(device, out p)) return CreateRole;
            if (HashRoutes.Contains(route) && f["Hash"] != State.Md5Hex(p.Key + device)) return DataError;

            switch (route)
            {
                case "polling": return Polling(p, device);
                case "SetPlayerName": return SetPlayerName(p, f);
                case "SetSociaID": p.SociaID = f["SociaID"] ?? string.Empty; return p.SociaID;
                case "SetTransformCode": return SetTransformCode(p, f);
                case "newHandGift": return NewHandGift(p);
                case "setHeadPic": p.HeadPic = Int(f, "HeadPic").ToString(); return string.Empty;
                case "UpdateData": return UpdateData(p, f);
                case "updateScore": return UpdateScore(p, f);
                case "rankGlobal": return RankGlobal(f);
                case "friendList": return FriendList(p);
                case "delFriendData": return DelFriends(p, f);
                case "searchHeroCode": return SearchHeroCode(f);
                case "InviteGift": return InviteGift(p, f);
                case "GetHeroID": return GetHeroID(f);
                case "startStage": return StartStage(p);
                case "unlockStage": return UnlockStage(p, f);
                case "buyStoreItem": return BuyStoreItem(p, f);
                case "delItemEvt": return DelItem(p, f);
                case "buyPowerFull": return BuyPowerFull(p, f);
                case "ExchangeCode": return ExchangeCode(p, f);
                case "InviteMail": return InviteMail(p, f);
                case "HelpMail": return HelpMail(p, f);
                case "getMail": return GetMail(p);
                case "AgreeMail": return AgreeMail(p, f["MailID"]);
                case "delMail": p.Mails.RemoveAll(m => m.ID == f["MailID"]); return string.Empty;
                case "HandelAllMail": return HandleAllMail(p, f);
                case "MoneyOrder": return MoneyOrder(p, f);
                case "DecMoney": return DecMoney(p, f);
                case "AddMoney": return AddMoney(p, f);
            }
            return "err: no route " + route;
        }

        #region login, account
        string LoginJson(Player p, bool create)
        {
            mState.AdjPower(p);
            uint[] scores = new uint[p.Scores.Count == 0 ? 0 : p.Scores.Keys.Max()];
            foreach (KeyValuePair<int, uint> s in p.Scores) scores[s.Key - 1] = s.Value;
            return Json(new
            {
                Create = create,
                ID = p.ID,
                Key = p.Key,
                Player = mState.ToJson(p),
                ScoreAy = create ? new uint[0] : scores,
            });
        }

        /// <summary>The account of this device, or a new one (Create = true: the client takes ID and Key).</summary>
        string DeviceLogin(string device)
        {
            Player p;
            if (mState.ByDevice.TryGetValue(device, out p))
            {
                return LoginJson(p, false);
            }
            p = mState.NewPlayer(device);
            return LoginJson(p, true);
        }

        /// <summary>Registers the client's own record (Data = sPlayer) as this device's account, with a new key.</summary>
        string Create(string device, NameValueCollection f)
        {
            PlayerJson data;
            try
            {
                data = JsonConvert.DeserializeObject<PlayerJson>(f["Data"] ?? "{}") ?? new PlayerJson();
            }
            catch (JsonException)
            {
                return "err: bad Data";
            }
            Player p;
            if (!mState.ByDevice.TryGetValue(device, out p)) p = mState.NewPlayer(device);
            mState.FromJson(p, data);
            p.Key = mState.NewKey();
            return LoginJson(p, true);
        }

        string SetPlayerName(Player p, NameValueCollection f)
        {
            string name = f["Name"] ?? string.Empty;
            p.Name = name;
            return name;
        }

        /// <summary>Kind 1: account moved to this device; 2: the code has expired; 3: no such ID or wrong code.</summary>
        string DoTransform(string device, NameValueCollection f)
        {
            Player p = mState.Find(f["HeroID"]);
            if (p == null || p.TransformCode == null || p.TransformCode != f["Code"])
            {
                return Json(new { Kind = 3, ID = string.Empty, Key = string.Empty });
            }
            if (p.TransformUntil < DateTime.UtcNow)
            {
                return Json(new { Kind = 2, ID = string.Empty, Key = string.Empty });
            }
            string old = p.Device;
            mState.Attach(p, device);
            if (old != null && old != device) mState.TransformedDevices.Add(old);
            p.TransformCode = null;
            p.Key = mState.NewKey();
            return Json(new { Kind = 1, ID = p.ID, Key = p.Key });
        }

        /// <summary>Reply: the UTC date until which the code is valid.</summary>
        string SetTransformCode(Player p, NameValueCollection f)
        {
            string code = f["TransformCode"] ?? string.Empty;
            if (code.Length == 0) return "err: empty code";
            p.TransformCode = code;
            p.TransformUntil = DateTime.UtcNow.AddDays(State.TransformDays);
            return Json(p.TransformUntil);
        }

        string NewHandGift(Player p)
        {
            if (!p.HadNewHandGift)
            {
                p.HadNewHandGift = true;
                mState.AddPower(p, 10);
            }
            return string.Empty;
        }
        #endregion

        /// <summary>A device whose account was taken over is told once; its other requests until it logs in again are refused.</summary>
        string TellTransform(string device)
        {
            return mState.ToldDevices.Add(device) ? Transform : "err: account transferred";
        }

        #region polling
        bool HasNews(Player p, string device)
        {
            return mState.TransformedDevices.Contains(device) || p.AddedFriends.Count > 0 || p.RemovedFriends.Count > 0
                || p.NewUnlockHelpers.Count > 0 || p.ReportedMail != p.NewMail || p.ReportedDay != DateTime.Now.Day;
        }

        /// <summary>Long poll: waits (the state unlocked) until there is news or the time is up.</summary>
        string Polling(Player p, string device)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(mPollSeconds);
            while (!Stopped && !HasNews(p, device) && mState.ByDevice.ContainsKey(device))
            {
                TimeSpan left = end - DateTime.UtcNow;
                if (left <= TimeSpan.Zero) break;
                Monitor.Wait(mState, left);
            }
            if (mState.TransformedDevices.Contains(device)) return TellTransform(device);
            if (!mState.ByDevice.TryGetValue(device, out p)) return CreateRole;
            p.ReportedMail = p.NewMail;
            p.ReportedDay = DateTime.Now.Day;
            object[] added = p.AddedFriends.Select(mState.Find).Where(x => x != null).Select(mState.FriendJson).ToArray();
            string reply = Json(new
            {
                NewMailNum = p.NewMail,
                Today = (byte)DateTime.Now.Day,
                AddFriendAy = added,
                DelIDAy = p.RemovedFriends.ToArray(),
                UnlockIDAy = p.NewUnlockHelpers.ToArray(),
            });
            p.AddedFriends.Clear();
            p.RemovedFriends.Clear();
            p.NewUnlockHelpers.Clear();
            return reply;
        }
        #endregion

        #region scores, stages, rank
        void SetScore(Player p, int stage, uint score)
        {
            uint old;
            if (stage < 1 || stage > 10000) return;
            if (!p.Scores.TryGetValue(stage, out old) || score > old) p.Scores[stage] = score;
        }

        /// <summary>Offline data: bananas (PD), scores (ScoreList), coins (TM). Reply: the key, unchanged.</summary>
        string UpdateData(Player p, NameValueCollection f)
        {
            try
            {
                JObject pd = JObject.Parse(f["PD"] ?? "{}");
                if (pd["Power"] != null) p.Power = (byte)pd["Power"];
                if (pd["FullTime"] != null) p.FullTime = ((DateTime)pd["FullTime"]).ToUniversalTime();
                JArray list = JArray.Parse(f["ScoreList"] ?? "[]");
                foreach (JToken s in list)
                {
                    SetScore(p, (int)s["StageID"], (uint)s["Score"]);
                }
            }
            catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                return "err: bad data";
            }
            int tm = Int(f, "TM");
            if (tm > 0) p.VM += (uint)tm;
            else if (tm < 0) mState.Spend(p, (uint)-tm);
            return p.Key;
        }

        string UpdateScore(Player p, NameValueCollection f)
        {
            uint score;
            if (!uint.TryParse(f["Score"], out score)) return "err: bad score";
            SetScore(p, Int(f, "StageNo"), score);
            p.Key = mState.NewKey();
            return p.Key;
        }

        string RankGlobal(NameValueCollection f)
        {
            int stage = Int(f, "StageNo");
            var list = mState.Players.Values
                .Where(x => x.Scores.ContainsKey(stage) && x.Scores[stage] > 0)
                .OrderByDescending(x => x.Scores[stage])
                .Select(x => new { SociaID = x.SociaID, Name = x.Name, Score = (int)Math.Min(int.MaxValue, x.Scores[stage]), HeadPic = x.HeadPicNo })
                .ToArray();
            return Json(new { Ver = State.GameVersion, RList = list });
        }

        string StartStage(Player p)
        {
            mState.DecPower(p);
            p.Key = mState.NewKey();
            return Json(new { Power = p.Power, FullTime = p.FullTime, Key = p.Key });
        }

        /// <summary>
        /// Unlocks the map after unlockNO (which must be the player's locked map) by kind 1 stars, 2 coins, 3 two
        /// friends' help. A refusal for coins is text 154; any other refusal returns MapNO = the locked map, which
        /// the client ignores (it unlocks only when MapNO = LockMapNO + 1).
        /// </summary>
        string UnlockStage(Player p, NameValueCollection f)
        {
            int mapNo = Int(f, "unlockNO");
            int kind = Int(f, "kind");
            uint paid = 0;
            bool ok = mapNo == p.LockMapNO;
            if (ok)
            {
                switch (kind)
                {
                    case 1:
                        ok = mState.TotalStars(p) >= mapNo * State.UnlockStarsPerMap;
                        break;
                    case 2:
                        if (!mState.Spend(p, State.UnlockCoins)) return NotEnoughMoney;
                        paid = State.UnlockCoins;
                        break;
                    case 3:
                        ok = p.UnlockHelpers.Count >= 2;
                        break;
                    default:
                        ok = false;
                        break;
                }
            }
            if (ok)
            {
                p.LockMapNO = (ushort)(mapNo + 1);
                p.UnlockHelpers.Clear();
            }
            p.Key = mState.NewKey();
            return Json(new { Key = p.Key, MoneyRes = mState.MoneyJson(p, paid), MapNO = p.LockMapNO });
        }
        #endregion

        #region items, coins
        string BuyStoreItem(Player p, NameValueCollection f)
        {
            JObject row;
            int num = Int(f, "ItemNum");
            if (!mState.Shop.TryGetValue(Int(f, "Pos"), out row)) return "err: no such shop position";
            int limited = (int?)row["Limited"] ?? 0;
            if (num < 1 || (limited > 0 && num > limited)) return "err: bad number";
            uint dprize = (uint?)row["DPrize"] ?? 0;
            uint unit = dprize > 0 ? dprize : ((uint?)row["Prize"] ?? 0);
            ulong price = (ulong)unit * (uint)num;
            if (price > uint.MaxValue || !mState.Spend(p, (uint)price)) return NotEnoughMoney;
            Item got = new Item { ID = (int?)row["ItemID"] ?? 0, Num = num * ((int?)row["Num"] ?? 0) };
            mState.AddItem(p, got.ID, got.Num);
            p.Key = mState.NewKey();
            return Json(new { Key = p.Key, MoneyRes = mState.MoneyJson(p, (uint)price), ItemAy = new[] { got } });
        }

        string DelItem(Player p, NameValueCollection f)
        {
            // the form carries ID twice: the item's (first), then the player's that every request adds
            string[] ids = f.GetValues("ID") ?? new string[0];
            int id;
            int.TryParse(ids.Length > 0 ? ids[0] : string.Empty, out id);
            Item it = p.Items.FirstOrDefault(x => x.ID == id);
            if (it != null) it.Num = Math.Max(0, it.Num - Int(f, "ItemNum"));
            return string.Empty;
        }

        string BuyPowerFull(Player p, NameValueCollection f)
        {
            int money = Int(f, "Money");
            if (money < 0) return "err: bad money";
            if (!mState.Spend(p, (uint)money)) return NotEnoughMoney;
            mState.AdjPower(p);
            if (p.Power < 5) mState.AddPower(p, 5 - p.Power);
            p.Key = mState.NewKey();
            return Json(mState.MoneyJson(p, (uint)money));
        }

        /// <summary>Kind 1: the code's prizes (given here); Kind 2: unknown code or already used (text 326).</summary>
        string ExchangeCode(Player p, NameValueCollection f)
        {
            string code = (f["Code"] ?? string.Empty).Trim().ToUpperInvariant();
            Item[] prize;
            p.Key = mState.NewKey();
            if (!mState.GiftCodes.TryGetValue(code, out prize) || p.UsedGiftCodes.Contains(code))
            {
                return Json(new { Key = p.Key, Kind = 2, ItemAy = new Item[0] });
            }
            p.UsedGiftCodes.Add(code);
            foreach (Item it in prize) mState.AddItem(p, it.ID, it.Num);
            return Json(new { Key = p.Key, Kind = 1, ItemAy = prize });
        }

        /// <summary>A paid purchase of real coins (the billing stand-in decides what is paid).</summary>
        string MoneyOrder(Player p, NameValueCollection f)
        {
            uint value;
            if (!uint.TryParse(f["Value"], out value)) return "err: bad value";
            p.TM += value;
            return Json(mState.MoneyJson(p, value));
        }

        /// <summary>Coins the client already spent (e.g. buying time); Value 0 if the player could not pay.</summary>
        string DecMoney(Player p, NameValueCollection f)
        {
            uint value;
            if (!uint.TryParse(f["Money"], out value)) return "err: bad money";
            if (!mState.Spend(p, value)) value = 0;
            return Json(mState.MoneyJson(p, value));
        }

        string AddMoney(Player p, NameValueCollection f)
        {
            uint value;
            if (!uint.TryParse(f["Money"], out value)) return "err: bad money";
            p.VM += value;
            return Json(mState.MoneyJson(p, value));
        }
        #endregion

        #region friends
        string FriendList(Player p)
        {
            object[] list = p.Friends.Select(mState.Find).Where(x => x != null).Select(mState.FriendJson).ToArray();
            p.Key = mState.NewKey();
            return Json(new { FList = list, Key = p.Key });
        }

        string DelFriends(Player p, NameValueCollection f)
        {
            foreach (string id in Strings(f, "DelList"))
            {
                Player other = mState.Find(id);
                if (other == null || !p.Friends.Remove(id)) continue;
                other.Friends.Remove(p.ID);
                other.AddedFriends.Remove(p.ID);
                other.RemovedFriends.Add(p.ID);
            }
            return string.Empty;
        }

        string SearchHeroCode(NameValueCollection f)
        {
            Player x = mState.Find(f["HeroCode"]);
            if (x == null) return Json(new { ID = string.Empty, Name = string.Empty, HeadPic = 0, Star = "0" });
            return Json(new { ID = x.ID, Name = x.Name, HeadPic = x.HeadPicNo, Star = mState.TotalStars(x).ToString() });
        }

        /// <summary>The inviter's code, once per player: coins for both (the inviter's by a gift mail).</summary>
        string InviteGift(Player p, NameValueCollection f)
        {
            Player inviter = mState.Find(f["HeroCode"]);
            if (inviter == null || inviter == p || p.InviteID.Length > 0) return string.Empty;
            p.InviteID = inviter.ID;
            p.VM += State.InviteGiftCoins;
            mState.SendMail(inviter, null, 1, string.Format("{0} joined with your invite code. Thank you!", p.Name),
                new Item { ID = 2013, Num = State.InviteGiftCoins }, State.InviteGiftCoins, 0);
            return Json(new { InviteID = inviter.ID, Value = State.InviteGiftCoins });
        }

        string GetHeroID(NameValueCollection f)
        {
            HashSet<string> ids = new HashSet<string>(Strings(f, "IDList"));
            return Json(mState.Players.Values.Where(x => x.SociaID.Length > 0 && ids.Contains(x.SociaID)).Select(mState.FriendJson).ToArray());
        }
        #endregion

        #region mail
        // Mail kinds (UI017): 1 gift from the game (item), 2 friend request, 3 banana request, 4 banana gift,
        // 5 unlock help request. AgreeMail answers Kind = mail kind * 10 + 1 (11 item, 41 banana).

        /// <summary>"1" when the friend request was sent; "0" for no such player, oneself, a friend, or a request already waiting.</summary>
        string InviteMail(Player p, NameValueCollection f)
        {
            Player target = mState.Find(f["TargetID"]);
            if (target == null || target == p || p.Friends.Contains(target.ID)
                || target.Mails.Any(m => m.Kind == 2 && m.SendID == p.ID))
            {
                return "0";
            }
            mState.SendMail(target, p, 2, "Let's be friends!", null, p.HeadPicNo, 0);
            return "1";
        }

        /// <summary>Kind = eFriendFunction: 1 Banana (mail kind 3), 2 Unlock (mail kind 5).</summary>
        string HelpMail(Player p, NameValueCollection f)
        {
            int kind = Int(f, "Kind");
            int mailKind = kind == 1 ? 3 : kind == 2 ? 5 : 0;
            if (mailKind == 0) return "0";
            string text = mailKind == 3 ? "Please send me a banana!" : "Please help me open the next map!";
            int sent = 0;
            foreach (string id in Strings(f, "IDList"))
            {
                Player target = mState.Find(id);
                if (target == null || target == p) continue;
                mState.SendMail(target, p, mailKind, text, null, p.HeadPicNo, 0);
                sent++;
            }
            return sent > 0 ? "1" : "0";
        }

        string GetMail(Player p)
        {
            mState.DropOldMail(p);
            p.NewMail = 0;
            return Json(p.Mails);
        }

        /// <summary>Does what accepting mail M means; returns the item the player got (ID 0 for none).</summary>
        Item Accept(Player p, Mail m)
        {
            p.Mails.Remove(m);
            Player from = mState.Find(m.SendID);
            switch (m.Kind)
            {
                case 1:
                    mState.AddItem(p, m.Item.ID, m.Item.Num);
                    return new Item { ID = m.Item.ID, Num = m.Item.Num };
                case 2:
                    if (from != null && !p.Friends.Contains(from.ID))
                    {
                        p.Friends.Add(from.ID);
                        from.Friends.Add(p.ID);
                        p.AddedFriends.Add(from.ID);
                        from.AddedFriends.Add(p.ID);
                        p.RemovedFriends.Remove(from.ID);
                        from.RemovedFriends.Remove(p.ID);
                    }
                    break;
                case 3:
                    if (from != null) mState.SendMail(from, p, 4, "Here is a banana for you!", new Item { ID = 3013, Num = 1 }, p.HeadPicNo, 0);
                    break;
                case 4:
                    mState.AddItem(p, 3013, 1);
                    return new Item { ID = 3013, Num = 1 };
                case 5:
                    if (from != null && !from.UnlockHelpers.Contains(p.ID))
                    {
                        from.UnlockHelpers.Add(p.ID);
                        from.NewUnlockHelpers.Add(p.ID);
                    }
                    break;
            }
            return new Item();
        }

        string AgreeMail(Player p, string mailId)
        {
            mState.DropOldMail(p);
            Mail m = p.Mails.FirstOrDefault(x => x.ID == mailId);
            if (m == null) return Json(new { Kind = 0, ItemID = 0, ItemNum = 0 });
            Item got = Accept(p, m);
            return Json(new { Kind = m.Kind * 10 + 1, ItemID = got.ID, ItemNum = got.Num });
        }

        /// <summary>Kind 1 ignores all mail (empty reply), 2 accepts all (the items got).</summary>
        string HandleAllMail(Player p, NameValueCollection f)
        {
            mState.DropOldMail(p);
            if (Int(f, "Kind") != 2)
            {
                p.Mails.Clear();
                return string.Empty;
            }
            List<Item> got = new List<Item>();
            foreach (Mail m in p.Mails.ToList())
            {
                Item it = Accept(p, m);
                if (it.ID != 0) got.Add(it);
            }
            return Json(new { ItemAy = got });
        }
        #endregion
    }
}
