// Stand-in for the game server's database (a game server is not rebuilt): players, scores, friends, mail and
// codes kept in memory, plus the game's own data tables (ShopList, StageCondition, ItemList) read from JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>One item stack, as the client's sItem / sItemAy.</summary>
    public class Item
    {
        public int ID;
        public int Num;
    }

    /// <summary>The client's sPlayer, field for field (what Create sends and deviceLogin returns).</summary>
    public class PlayerJson
    {
        public string ID = string.Empty;
        public string SociaID = string.Empty;
        public string Name = string.Empty;
        public string HeadPic = "7";
        public string InviteID = string.Empty;
        public byte TodayDate;
        public uint Money;
        public uint VMoney;
        public byte NewHandStep;
        public byte Power = 5;
        public DateTime PowerFullTime = DateTime.UtcNow;
        public ushort LockMapNO = 1;
        public int LoginNum;
        public int DayAwardKind = 1;
        public Item[] ItemAy = new Item[0];
        public int NewMailNum;
        public bool IsDataError;
    }

    /// <summary>One mail in a player's box (the client's sMailData; Date is the day it expires).</summary>
    public class Mail
    {
        public string ID;
        public string SendID;
        public string SendName;
        public DateTime Date;
        public int Kind;
        public string Text;
        public int Arg1;
        public int Arg2;
        public Item Item = new Item();
    }

    /// <summary>One account.</summary>
    public class Player
    {
        public string ID;
        public string Key;
        public string Device;
        public string SociaID = string.Empty;
        public string Name = string.Empty;
        public string HeadPic = "7";
        public string InviteID = string.Empty;
        public uint TM;
        public uint VM;
        public byte NewHandStep;
        public byte Power = 5;
        public DateTime FullTime = DateTime.UtcNow;
        public ushort LockMapNO = 1;
        public int LoginNum;
        public int DayAwardKind = 1;
        public List<Item> Items = new List<Item>();
        public Dictionary<int, uint> Scores = new Dictionary<int, uint>();
        public HashSet<string> Friends = new HashSet<string>();
        public List<Mail> Mails = new List<Mail>();
        public int NewMail;
        public List<string> AddedFriends = new List<string>();
        public List<string> RemovedFriends = new List<string>();
        public List<string> NewUnlockHelpers = new List<string>();
        public List<string> UnlockHelpers = new List<string>();
        public int ReportedMail = -1;
        public int ReportedDay = -1;
        public string TransformCode;
        public DateTime TransformUntil;
        public HashSet<string> UsedGiftCodes = new HashSet<string>();
        public bool HadNewHandGift;

        /// <summary>Stage shown for this player on a friend's map: the highest stage with a score.</summary>
        public ushort StageNo
        {
            get { return (ushort)(Scores.Count == 0 ? 1 : Scores.Keys.Max()); }
        }

        public int HeadPicNo
        {
            get { int n; return int.TryParse(HeadPic, out n) ? n : 0; }
        }
    }

    /// <summary>All state, guarded by locking this object.</summary>
    public class State
    {
        public const int GameVersion = 100;
        public const int MailDays = 7;
        public const int TransformDays = 7;
        public const int InviteGiftCoins = 30;
        public const uint UnlockCoins = 50;
        public const int UnlockStarsPerMap = 27;

        public Dictionary<string, Player> Players = new Dictionary<string, Player>();
        public Dictionary<string, Player> ByDevice = new Dictionary<string, Player>();
        /// <summary>Devices whose account was taken over by DoTransform, until they log in again.</summary>
        public HashSet<string> TransformedDevices = new HashSet<string>();
        /// <summary>Transformed devices already told so.</summary>
        public HashSet<string> ToldDevices = new HashSet<string>();

        /// <summary>Gift codes (ExchangeCode), each usable once per player.</summary>
        public Dictionary<string, Item[]> GiftCodes = new Dictionary<string, Item[]>
        {
            { "GIFT2026", new[] { new Item { ID = 2013, Num = 100 } } },
            { "ITEMPACK", new[] { new Item { ID = 1, Num = 2 }, new Item { ID = 2, Num = 2 }, new Item { ID = 3, Num = 2 }, new Item { ID = 4, Num = 2 } } },
            { "BANANA5", new[] { new Item { ID = 3013, Num = 5 } } },
        };

        /// <summary>ShopList rows by Position.</summary>
        public Dictionary<int, JObject> Shop = new Dictionary<int, JObject>();
        /// <summary>StageCondition rows: stage N = row N-1.</summary>
        public List<JObject> StageConditions = new List<JObject>();
        /// <summary>ItemList rows by ID (for packs 1000-2000).</summary>
        public Dictionary<int, JObject> ItemTable = new Dictionary<int, JObject>();

        private Random mRandom = new Random();
        private int mMailNo;

        public void LoadTables()
        {
            string shopPath = FindDataFile("ShopList.json");
            if (shopPath == null)
            {
                Console.WriteLine("GameServer: no ShopList.json found; buyStoreItem and the star unlock are refused");
                return;
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(shopPath));
            foreach (JObject row in ReadRows(shopPath))
            {
                int pos = (int)row["Position"];
                if (!Shop.ContainsKey(pos)) Shop.Add(pos, row);
            }
            StageConditions = ReadRows(Path.Combine(dir, "StageCondition.json"));
            foreach (JObject row in ReadRows(Path.Combine(dir, "ItemList.json")))
            {
                ItemTable[(int)row["ID"]] = row;
            }
        }

        private static List<JObject> ReadRows(string path)
        {
            if (!File.Exists(path)) return new List<JObject>();
            return JArray.Parse(File.ReadAllText(path)).OfType<JObject>().ToList();
        }

        /// <summary>src/Assets/Resources/Data/NAME above the working folder or the program's folder.</summary>
        private static string FindDataFile(string name)
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                DirectoryInfo d = new DirectoryInfo(start);
                while (d != null)
                {
                    string p = Path.Combine(d.FullName, "src", "Assets", "Resources", "Data", name);
                    if (File.Exists(p)) return p;
                    d = d.Parent;
                }
            }
            return null;
        }

        public static string Md5Hex(string input)
        {
            byte[] hash = MD5.HashData(Encoding.ASCII.GetBytes(input));
            return Convert.ToHexString(hash);
        }

        private string RandomText(string chars, int len)
        {
            char[] c = new char[len];
            for (int i = 0; i < len; i++) c[i] = chars[mRandom.Next(chars.Length)];
            return new string(c);
        }

        public string NewKey()
        {
            return RandomText("0123456789ABCDEF", 16);
        }

        public Player NewPlayer(string device)
        {
            string id;
            do
            {
                id = RandomText("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ", 9);
            } while (Players.ContainsKey(id));
            Player p = new Player { ID = id, Key = NewKey() };
            Players.Add(id, p);
            Attach(p, device);
            return p;
        }

        /// <summary>Makes DEVICE the device of P (a device has one account).</summary>
        public void Attach(Player p, string device)
        {
            if (p.Device != null && ByDevice.ContainsKey(p.Device) && ByDevice[p.Device] == p)
            {
                ByDevice.Remove(p.Device);
            }
            p.Device = device;
            ByDevice[device] = p;
            TransformedDevices.Remove(device);
            ToldDevices.Remove(device);
        }

        public Player Find(string id)
        {
            Player p;
            return id != null && Players.TryGetValue(id, out p) ? p : null;
        }

        public void SendMail(Player to, Player from, int kind, string text, Item item, int arg1, int arg2)
        {
            mMailNo++;
            to.Mails.Add(new Mail
            {
                ID = "M" + mMailNo,
                SendID = from == null ? string.Empty : from.ID,
                SendName = from == null ? string.Empty : from.Name,
                Date = DateTime.UtcNow.AddDays(MailDays),
                Kind = kind,
                Text = text,
                Arg1 = arg1,
                Arg2 = arg2,
                Item = item ?? new Item(),
            });
            to.NewMail++;
        }

        public void DropOldMail(Player p)
        {
            p.Mails.RemoveAll(m => m.Date < DateTime.UtcNow);
        }

        /// <summary>Bananas grow back one per 30 minutes up to 5 (as GPlayer.AdjPower).</summary>
        public void AdjPower(Player p)
        {
            if (p.Power >= 5) return;
            DateTime now = DateTime.UtcNow;
            if (p.FullTime <= now)
            {
                p.Power = 5;
                return;
            }
            int grown = 5 - (int)Math.Ceiling((p.FullTime - now).TotalMinutes / 30);
            if (grown > p.Power) p.Power = (byte)grown;
        }

        /// <summary>As GPlayer.AddPower (not automatic).</summary>
        public void AddPower(Player p, int value)
        {
            p.Power = (byte)Math.Min(255, p.Power + value);
            if (p.Power >= 5)
            {
                p.FullTime = DateTime.UtcNow;
            }
            else
            {
                p.FullTime = p.FullTime.AddMinutes(-30 * value);
            }
        }

        /// <summary>As GPlayer.DecPower.</summary>
        public void DecPower(Player p)
        {
            AdjPower(p);
            if (p.Power == 0) return;
            p.Power--;
            if (p.Power < 5)
            {
                DateTime now = DateTime.UtcNow;
                p.FullTime = (p.FullTime < now ? now : p.FullTime).AddMinutes(30);
            }
        }

        /// <summary>Spends coins, virtual first; false if the player cannot pay.</summary>
        public bool Spend(Player p, uint value)
        {
            if ((ulong)p.TM + p.VM < value) return false;
            if (p.VM >= value)
            {
                p.VM -= value;
            }
            else
            {
                p.TM -= value - p.VM;
                p.VM = 0;
            }
            return true;
        }

        /// <summary>As GPlayer.AddItem: 2013 coins, 3013 bananas, 1000-2000 packs, else inventory.</summary>
        public void AddItem(Player p, int id, int num)
        {
            if (id == 2013)
            {
                p.VM += (uint)Math.Max(0, num);
            }
            else if (id == 3013)
            {
                AddPower(p, num);
            }
            else if (id >= 1000 && id <= 2000)
            {
                JObject row;
                if (!ItemTable.TryGetValue(id, out row)) return;
                for (int i = 0; i < 5; i++)
                {
                    int tid = (int?)row["Arg" + (i * 2 + 1)] ?? 0;
                    int tnum = num * ((int?)row["Arg" + (i * 2 + 2)] ?? 0);
                    if (tid > 0) AddItem(p, tid, tnum);
                }
            }
            else
            {
                Item it = p.Items.FirstOrDefault(x => x.ID == id);
                if (it == null) p.Items.Add(new Item { ID = id, Num = num });
                else it.Num += num;
            }
        }

        /// <summary>Stars of a stage score, from StageCondition Score1..3 (as GData.GetStageStar).</summary>
        public int Stars(int stageNo, uint score)
        {
            if (stageNo < 1 || stageNo > StageConditions.Count) return 0;
            JObject row = StageConditions[stageNo - 1];
            if (((int?)row["ConditionKind"] ?? 0) == 0) return 0;
            for (int i = 3; i >= 1; i--)
            {
                if (score >= ((uint?)row["Score" + i] ?? 0)) return i;
            }
            return 0;
        }

        public int TotalStars(Player p)
        {
            return p.Scores.Sum(s => Stars(s.Key, s.Value));
        }

        public PlayerJson ToJson(Player p)
        {
            return new PlayerJson
            {
                ID = p.ID,
                SociaID = p.SociaID,
                Name = p.Name,
                HeadPic = p.HeadPic,
                InviteID = p.InviteID,
                TodayDate = (byte)DateTime.Now.Day,
                Money = p.TM,
                VMoney = p.VM,
                NewHandStep = p.NewHandStep,
                Power = p.Power,
                PowerFullTime = p.FullTime,
                LockMapNO = p.LockMapNO,
                LoginNum = p.LoginNum,
                DayAwardKind = p.DayAwardKind,
                ItemAy = p.Items.Where(i => i.Num > 0).Select(i => new Item { ID = i.ID, Num = i.Num }).ToArray(),
                NewMailNum = p.NewMail,
                IsDataError = false,
            };
        }

        /// <summary>Takes the client's own record of its account (Create).</summary>
        public void FromJson(Player p, PlayerJson d)
        {
            p.SociaID = d.SociaID ?? string.Empty;
            p.Name = d.Name ?? string.Empty;
            p.HeadPic = d.HeadPic ?? "7";
            p.InviteID = d.InviteID ?? string.Empty;
            p.TM = d.Money;
            p.VM = d.VMoney;
            p.NewHandStep = d.NewHandStep;
            p.Power = d.Power;
            p.FullTime = d.PowerFullTime.ToUniversalTime();
            p.LockMapNO = d.LockMapNO == 0 ? (ushort)1 : d.LockMapNO;
            p.LoginNum = d.LoginNum;
            p.DayAwardKind = d.DayAwardKind;
            p.Items = (d.ItemAy ?? new Item[0]).Where(i => i != null).Select(i => new Item { ID = i.ID, Num = i.Num }).ToList();
        }

        /// <summary>The client's sFriend for P.</summary>
        public object FriendJson(Player p)
        {
            return new { ID = p.ID, SociaID = p.SociaID, Name = p.Name, HeadPic = p.HeadPicNo, StageNo = p.StageNo };
        }

        public object MoneyJson(Player p, uint value)
        {
            return new { Key = p.Key, Value = value, TM = p.TM, VM = p.VM };
        }
    }
}
