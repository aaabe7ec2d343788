// A stand-in for the game's server: what it keeps in memory (accounts, roles and their saved player data, ranks, world boss, mails, broadcasts).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class Account
    {
        public string Uid;
        public string Name;
        public string Password;
        // the device bound last by bindEquipment (another device binding it makes the older one "onRepeat")
        public string Device;
    }

    public class Role
    {
        public string Pid;
        public int Serial;
        public string Uid;
        public string SvrId;
        public string NickName;
        public int RoleType;
        public long Created;
        public long LastSave;
        // the player data as the game saved it (PlayerPackage_R2 fields), null until the first savePlayer
        public JsonObject Save;
        // the last combatPval (SendPropertyData fields)
        public JsonObject Combat;
        public List<JsonObject> ArenaLogs = new List<JsonObject>();
        // mails waiting to be handed out by defaultEvent
        public List<JsonObject> Mails = new List<JsonObject>();
        public int BroadcastSeen;
        // propsOut/propsUse reports: time, "out"/"use", item id, count
        public List<PropsRecord> Props = new List<PropsRecord>();
        public HashSet<string> Packs = new HashSet<string>();
        public int Reflogs;
    }

    public class PropsRecord
    {
        public long Time;
        public string Kind;
        public string Id;
        public int Count;
    }

    public class Broadcast
    {
        public int Seq;
        public string Content;
        public string Type;
        public long Time;
    }

    public class PassEntry
    {
        public string Pid;
        public string Icon;
        public string NickName;
        public long Time;
        public int UseTime;
    }

    public class BossHit
    {
        public string Pid;
        public string NickName;
        public long Damage;
        public long First;
    }

    public class Boss
    {
        public int Id;
        public int Lv;
        public long Start;
        public long Hp;
        public long Chp;
        public string KillerPid = "";
        public string KillerName = "";
        public List<BossHit> Hits = new List<BossHit>();

        // the players who hurt it, most damage first
        public List<BossHit> Ranked()
        {
            List<BossHit> list = new List<BossHit>(Hits);
            list.Sort((a, b) => a.Damage != b.Damage ? b.Damage.CompareTo(a.Damage) : a.First.CompareTo(b.First));
            return list;
        }
    }

    public class GiftCode
    {
        public string Code;
        public string Pack;
        // one use for everyone (else once per player)
        public bool Single;
        // unix seconds after which it is expired, 0 = never
        public long Expires;
        public string Items;
        public string Counts;
        public HashSet<string> UsedBy = new HashSet<string>();
    }

    public class RewardTier
    {
        public string Name;
        public int From;
        public int To;
        public string Items;
        public string Counts;
    }

    // one game server (区) of the server list, with what is kept per server
    public class Zone
    {
        public string Id;
        public string Name;
        public int Index;
        public int Status = 1;
        // pids by arena rank (index 0 = rank 1)
        public List<string> Arena = new List<string>();
        public List<Broadcast> Broadcasts = new List<Broadcast>();
        public int BroadcastSeq;
        // level id -> the players who passed it
        public Dictionary<int, List<PassEntry>> Passes = new Dictionary<int, List<PassEntry>>();
        public Boss Boss;
        public Boss LastBoss;
        // the last daily arena settlement (21:00 China time) done, in unix seconds
        public long ArenaSettled;
    }

    public class State
    {
        public readonly object Lock = new object();
        public readonly long Started = Now();
        public readonly Dictionary<string, Account> AccountsByName = new Dictionary<string, Account>();
        public readonly Dictionary<string, Account> AccountsByUid = new Dictionary<string, Account>();
        public readonly Dictionary<string, Role> Roles = new Dictionary<string, Role>();
        public readonly List<Zone> Zones = new List<Zone>();
        public readonly Dictionary<string, GiftCode> Codes = new Dictionary<string, GiftCode>();
        public readonly List<RewardTier> BossRewards = new List<RewardTier>();
        public readonly List<RewardTier> ArenaRewards = new List<RewardTier>();
        public string Notice = "欢迎来到游戏！服务器已开放，开服七天内冲级、累计消费有好礼。";
        private int nextId;

        public State()
        {
            Zones.Add(new Zone { Id = "1", Name = "一区", Index = 0 });
            Zones.Add(new Zone { Id = "2", Name = "二区", Index = 1 });
            AddCode("WELCOME", "welcome", false, 0, "3001,3000", "100,10000");
            AddCode("WELCOME2", "welcome", false, 0, "3001,3000", "100,10000");
            AddCode("LUCKY888", "lucky", true, 0, "3001", "888");
            // equipment chips: the 精钢 sword's and helmet's, enough to compose each
            AddCode("FORGE", "forge", false, 0, "2012,2013", "15,15");
            // a month card (the mail's "MCAR" attachment), once per player
            AddCode("MONTHCARD", "monthcard", false, 0, "MCAR", "1");
            AddCode("SPRING2016", "spring", false, new DateTimeOffset(2016, 3, 1, 0, 0, 0, TimeSpan.FromHours(8)).ToUnixTimeSeconds(), "3000", "50000");
            BossRewards.Add(new RewardTier { Name = "第1名", From = 1, To = 1, Items = "3001,3000", Counts = "500,100000" });
            BossRewards.Add(new RewardTier { Name = "第2-3名", From = 2, To = 3, Items = "3001,3000", Counts = "300,50000" });
            BossRewards.Add(new RewardTier { Name = "第4-10名", From = 4, To = 10, Items = "3001,3000", Counts = "100,20000" });
            BossRewards.Add(new RewardTier { Name = "参与奖", From = 11, To = int.MaxValue, Items = "3000", Counts = "10000" });
            // arena coins (3005) by arena rank at the daily settlement
            ArenaRewards.Add(new RewardTier { Name = "第1名", From = 1, To = 1, Items = "3005", Counts = "300" });
            ArenaRewards.Add(new RewardTier { Name = "第2-3名", From = 2, To = 3, Items = "3005", Counts = "200" });
            ArenaRewards.Add(new RewardTier { Name = "第4-10名", From = 4, To = 10, Items = "3005", Counts = "120" });
            ArenaRewards.Add(new RewardTier { Name = "第11名以后", From = 11, To = int.MaxValue, Items = "3005", Counts = "60" });
        }

        private void AddCode(string code, string pack, bool single, long expires, string items, string counts)
        {
            Codes[code] = new GiftCode { Code = code, Pack = pack, Single = single, Expires = expires, Items = items, Counts = counts };
        }

        public int NextSerial()
        {
            nextId++;
            return nextId;
        }

        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        // the start of the day (the game's clock is China time, UTC+8) holding the given unix time
        public static long DayStart(long t)
        {
            return t - (t + 8 * 3600) % 86400;
        }

        // 0 = Sunday ... 6 = Saturday, in China time
        public static int WeekDay(long t)
        {
            return (int)(((t + 8 * 3600) / 86400 + 4) % 7);
        }

        public long ReleaseDay
        {
            get { return DayStart(Started); }
        }

        public Zone ZoneById(string id)
        {
            foreach (Zone z in Zones)
            {
                if (z.Id == id)
                {
                    return z;
                }
            }
            return null;
        }

        public Zone ZoneByName(string name)
        {
            foreach (Zone z in Zones)
            {
                if (z.Name == name)
                {
                    return z;
                }
            }
            return null;
        }

        public Role RoleByNick(Zone z, string nick)
        {
            foreach (Role r in Roles.Values)
            {
                if (r.SvrId == z.Id && r.NickName == nick)
                {
                    return r;
                }
            }
            return null;
        }

        // the roles of a server that have saved player data
        public List<Role> SavedRoles(Zone z)
        {
            List<Role> list = new List<Role>();
            foreach (Role r in Roles.Values)
            {
                if (r.SvrId == z.Id && r.Save != null)
                {
                    list.Add(r);
                }
            }
            list.Sort((a, b) => a.Serial.CompareTo(b.Serial));
            return list;
        }

        public int ArenaRank(Role r)
        {
            Zone z = ZoneById(r.SvrId);
            return z == null ? 0 : z.Arena.IndexOf(r.Pid) + 1;
        }

        public void Mail(Role r, string theme, string content, string items, string counts)
        {
            JsonObject m = new JsonObject();
            m["theme"] = theme;
            m["content"] = content;
            m["type"] = "1";
            m["from"] = "系统";
            m["rewardList"] = items;
            m["count"] = counts;
            m["timestamp"] = Now();
            m["isGet"] = false;
            r.Mails.Add(m);
        }

        public void AddBroadcast(Zone z, string content, string type)
        {
            z.BroadcastSeq++;
            z.Broadcasts.Add(new Broadcast { Seq = z.BroadcastSeq, Content = content, Type = type, Time = Now() });
            if (z.Broadcasts.Count > 100)
            {
                z.Broadcasts.RemoveAt(0);
            }
        }

        public RewardTier BossTier(int rank)
        {
            return Tier(BossRewards, rank);
        }

        public RewardTier ArenaTier(int rank)
        {
            return Tier(ArenaRewards, rank);
        }

        private static RewardTier Tier(List<RewardTier> tiers, int rank)
        {
            foreach (RewardTier t in tiers)
            {
                if (rank >= t.From && rank <= t.To)
                {
                    return t;
                }
            }
            return tiers[tiers.Count - 1];
        }

        // the latest daily arena settlement time (21:00 China time) at or before t
        public static long ArenaSettleTime(long t)
        {
            long today = DayStart(t) + 21 * 3600;
            return today <= t ? today : today - 86400;
        }
    }
}
