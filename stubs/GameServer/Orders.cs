// A stand-in for the game's server: answers each order of the game (HttpSendPackage/BatNet/Command) from the request and the state it keeps.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class Orders
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private const int RoleMaxLv = 100;
        private const int BossRespawn = 3600;
        private const int DiamondId = 3001;

        private readonly State s;
        private readonly string configFolder;

        // the request being answered
        private JsonObject args;
        private string uid;
        private string pid;
        private string baseUrl;

        public Orders(State state, string configFolder)
        {
            s = state;
            this.configFolder = configFolder;
        }

        public JsonObject Handle(string order, JsonObject requestArgs, string cookieUid, string cookiePid, string serverBaseUrl)
        {
            lock (s.Lock)
            {
                args = requestArgs ?? new JsonObject();
                uid = cookieUid ?? "";
                pid = cookiePid ?? "";
                baseUrl = serverBaseUrl;
                return Dispatch(order ?? "");
            }
        }

        private JsonObject Dispatch(string order)
        {
            switch (order)
            {
                case "register": return Register();
                case "login": return Login();
                case "lumiSign": return LumiSign();
                case "asdkLogin": return AsdkLogin();
                case "reqAvatarList": return ReqAvatarList();
                case "existPlayer": return ExistPlayer();
                case "createAvatar": return CreateAvatar();
                case "savePlayer": return SavePlayer();
                case "usePidLoadPlayer": return LoadPlayer();
                case "randomPlayer": return RandomPlayer();
                case "timestamp": return Answer("onTimestamp", new JsonObject { ["timestamp"] = State.Now() });
                case "currVersion": return CurrVersion();
                case "notice": return Answer("onNotice", new JsonObject { ["notice"] = s.Notice });
                case "svrList": return SvrList();
                case "svrStatus": return SvrStatus();
                case "onWorldMap": return OnWorldMap();
                case "defaultEvent": return DefaultEvent(true);
                case "broadcast": return DefaultEvent(false);
                case "sendBroadcast": return SendBroadcast();
                case "reflogs": return Reflogs();
                case "bindEquipment": return BindEquipment();
                case "repeatEquipment": return RepeatEquipment();
                case "MercenaryConfig": return TryMercenary();
                case "DropoutConfig": return Multiple("onDropoutConfig");
                case "EpxConfg": return Multiple("onEpxConfg");
                case "EctypeConfig": return Ectype();
                case "signConfig": return Answer("onSignConfig", SignRows());
                case "MainichiConfig": return Answer("onMainichiConfig", SignRows());
                case "upgrade": return Answer("onUpgrade", Party(OpenWindowStart(), OpenWindowEnd(), 0));
                case "legend": return Answer("onLegend", Party(OpenWindowStart(), OpenWindowEnd(), 0));
                case "recharge": return Answer("onRecharge", Party(OpenWindowStart(), OpenWindowEnd(), 0));
                case "surefr": return Answer("onSurefr", new JsonObject { ["isFirst"] = "0" });
                case "iapVerify": return IapVerify();
                case "aggregateConsumption": return AggregateConsumption();
                case "propsOut": return Props("out");
                case "propsUse": return Props("use");
                case "useKey": return UseKey();
                case "uplv": return UpLv();
                case "playerRank": return PlayerRank();
                case "combatPval": return CombatPval();
                case "combatPvalRank": return CombatPvalRank();
                case "upPass": return UpPass();
                case "passRank": return PassRank();
                case "arenaListPlayer": return ArenaListPlayer();
                case "arenaPlayerRank": return ArenaPlayerRank();
                case "arenaRank": return ArenaRank();
                case "arenaScore": return ArenaScore();
                case "araneLogs": return ArenaLogs();
                case "reqBossInfo": return Answer("onReqBossInfo", BossJson(CurrentBoss(ArgZone())));
                case "attackBoss": return AttackBoss();
                case "bossScore": return BossScore();
                case "bossRank": return BossRank();
                case "bossRewardList": return BossRewardList();
                default: return Answer("onUnknownOrder", new JsonObject { ["order"] = order });
            }
        }

        // ---------- accounts and roles ----------

        private JsonObject Register()
        {
            string account = Str(args, "account");
            string password = Str(args, "password");
            if (account.Trim().Length == 0 || password.Length == 0)
            {
                return Answer("onRegisterFail", new JsonObject { ["code"] = 3 });
            }
            if (s.AccountsByName.ContainsKey(account))
            {
                return Answer("onRegisterFail", new JsonObject { ["code"] = 1 });
            }
            Account a = NewAccount(account, password);
            return Answer("onRegisterSuccess", new JsonObject { ["code"] = 200, ["uid"] = a.Uid });
        }

        private Account NewAccount(string name, string password)
        {
            Account a = new Account { Uid = "u" + s.NextSerial(), Name = name, Password = password };
            s.AccountsByName[name] = a;
            s.AccountsByUid[a.Uid] = a;
            return a;
        }

        private JsonObject Login()
        {
            Account a;
            if (!s.AccountsByName.TryGetValue(Str(args, "account"), out a))
            {
                return Answer("onLoginFail", new JsonObject { ["code"] = 1 });
            }
            if (a.Password != Str(args, "password"))
            {
                return Answer("onLoginFail", new JsonObject { ["code"] = 2 });
            }
            return Answer("onLoginSuccess", LoginR(a));
        }

        // a platform login (Lumi): the platform vouches for the user, the account is made on first sight
        private JsonObject LumiSign()
        {
            string user = Str(args, "userid");
            if (user.Length == 0)
            {
                return Answer("onLoginFail", new JsonObject { ["code"] = 1 });
            }
            return Answer("onLoginSuccess", LoginR(PlatformAccount("lumi:" + user)));
        }

        private JsonObject AsdkLogin()
        {
            string user = Str(args, "accountid");
            if (user.Length == 0 || Str(args, "sessionid").Length == 0)
            {
                return Answer("onAsdkLogin", new JsonObject { ["code"] = 1 });
            }
            return Answer("onAsdkLogin", LoginR(PlatformAccount("asdk:" + user)));
        }

        private Account PlatformAccount(string name)
        {
            Account a;
            if (!s.AccountsByName.TryGetValue(name, out a))
            {
                a = NewAccount(name, "");
            }
            return a;
        }

        private static JsonObject LoginR(Account a)
        {
            return new JsonObject { ["code"] = 200, ["id"] = a.Name, ["uid"] = a.Uid, ["timestamp"] = State.Now() };
        }

        private JsonObject ReqAvatarList()
        {
            if (!s.AccountsByUid.ContainsKey(uid))
            {
                return Answer("onReqAvatarListFail", new JsonObject { ["list"] = new JsonArray() });
            }
            Zone z = ArgZone();
            JsonArray list = new JsonArray();
            foreach (Role r in s.SavedRoles(z))
            {
                if (r.Uid == uid)
                {
                    list.Add(Package(r));
                }
            }
            return Answer("onReqAvatarListSuccess", new JsonObject { ["list"] = list });
        }

        private JsonObject ExistPlayer()
        {
            string nick = Str(args, "nickName");
            if (NickTaken(ArgZone(), nick, null))
            {
                return Answer("onExistNickname", new JsonObject { ["nickName"] = nick });
            }
            return Answer("onNotExistNickname", new JsonObject { ["nickName"] = nick });
        }

        private bool NickTaken(Zone z, string nick, Role self)
        {
            if (nick == null || nick.Trim().Length == 0)
            {
                return true;
            }
            Role r = s.RoleByNick(z, nick);
            return r != null && r != self;
        }

        private JsonObject CreateAvatar()
        {
            Zone z = ArgZone();
            string nick = Str(args, "nickName");
            int type = (int)Num(args, "playerType");
            if (!s.AccountsByUid.ContainsKey(uid))
            {
                return Answer("onCreateAvatarFail", new JsonObject { ["code"] = 1 });
            }
            foreach (Role old in new List<Role>(s.Roles.Values))
            {
                if (old.Uid == uid && old.SvrId == z.Id)
                {
                    if (old.Save != null)
                    {
                        return Answer("onCreateAvatarFail", new JsonObject { ["code"] = 2 });
                    }
                    // a role made but never saved: made again
                    s.Roles.Remove(old.Pid);
                    z.Arena.Remove(old.Pid);
                }
            }
            if (NickTaken(z, nick, null))
            {
                return Answer("onCreateAvatarFail", new JsonObject { ["code"] = 3 });
            }
            int serial = s.NextSerial();
            Role r = new Role { Pid = "p" + serial, Serial = serial, Uid = uid, SvrId = z.Id, NickName = nick, RoleType = type, Created = State.Now() };
            s.Roles[r.Pid] = r;
            z.Arena.Add(r.Pid);
            JsonObject player = new JsonObject { ["_id"] = r.Pid, ["skillStone"] = 0, ["money"] = 0, ["chip"] = 0 };
            return Answer("onCreateAvatarSuccsess", new JsonObject { ["player"] = player });
        }

        // savePlayer: the whole PlayerPackage_R2 or some of its fields; each field sent replaces the one kept
        private JsonObject SavePlayer()
        {
            Role r = Self();
            JsonObject player = args["player"] as JsonObject;
            if (r == null || r.Uid != uid || player == null)
            {
                return Answer("onSavePlayerFail", new JsonObject { ["code"] = 1 });
            }
            if (r.Save == null)
            {
                r.Save = new JsonObject();
            }
            foreach (KeyValuePair<string, JsonNode> field in player)
            {
                if (field.Key == "pid" || field.Key.StartsWith("svr_", StringComparison.Ordinal))
                {
                    continue;
                }
                r.Save[field.Key] = field.Value == null ? null : field.Value.DeepClone();
            }
            string nick = Str(player, "nickName");
            if (player.ContainsKey("nickName") && !NickTaken(ZoneOf(r), nick, r))
            {
                r.NickName = nick;
            }
            r.Save["nickName"] = r.NickName;
            r.LastSave = State.Now();
            return Answer("onSavePlayer", new JsonObject { ["code"] = 200 });
        }

        // a role's player data as the game loads it, with the fields the server adds
        private JsonObject Package(Role r)
        {
            JsonObject p = (JsonObject)r.Save.DeepClone();
            p["pid"] = r.Pid;
            p["nickName"] = r.NickName;
            p["svr_arenaRank"] = s.ArenaRank(r);
            p["svr_createtimestamp"] = r.Created;
            p["svr_closeTimestamp"] = r.LastSave;
            return p;
        }

        private JsonObject LoadPlayer()
        {
            Role r;
            if (!s.Roles.TryGetValue(Str(args, "playerId"), out r) || r.Save == null)
            {
                return Answer("onUsePidLoadPlayerFail", new JsonObject { ["playerId"] = Str(args, "playerId") });
            }
            return Answer("onUsePidLoadPlayer", Package(r));
        }

        // a random other player of the server (the player itself when alone)
        private JsonObject RandomPlayer()
        {
            Zone z = ArgZone();
            List<Role> others = s.SavedRoles(z);
            Role self = Self();
            if (others.Count > 1)
            {
                others.Remove(self);
            }
            if (others.Count == 0)
            {
                return Answer("onRandomPlayerFail", new JsonObject());
            }
            return Answer("onRandomPlayer", Package(others[Random.Shared.Next(others.Count)]));
        }

        // ---------- server, time, messages ----------

        private JsonObject CurrVersion()
        {
            return Answer("onCurrVersion", new JsonObject { ["versionCode"] = 1, ["versionStr"] = "1.0", ["downloadUri"] = baseUrl + "config" });
        }

        private JsonObject SvrList()
        {
            JsonArray list = new JsonArray();
            foreach (Zone z in s.Zones)
            {
                JsonObject o = new JsonObject();
                o["_id"] = z.Id;
                o["svrName"] = z.Name;
                o["releaseTime"] = s.ReleaseDay;
                o["status"] = z.Status;
                o["upgrade"] = Party(OpenWindowStart(), OpenWindowEnd(), 0);
                o["legend"] = Party(OpenWindowStart(), OpenWindowEnd(), 0);
                o["recharge"] = Party(OpenWindowStart(), OpenWindowEnd(), 0);
                o["expDouble"] = Party(0, 0, 0);
                o["dropDouble"] = Party(0, 0, 0);
                o["ectypeAll"] = Party(0, 0, 0);
                o["aggregateConsumption"] = Party(OpenWindowStart(), OpenWindowEnd(), 0);
                o["chatRoomId"] = "room-" + z.Id;
                o["index"] = z.Index;
                list.Add(o);
            }
            return Answer("onSvrList", list);
        }

        // the opening activities (冲级、累计消费...) run for the first seven days of the server
        private long OpenWindowStart()
        {
            return s.ReleaseDay;
        }

        private long OpenWindowEnd()
        {
            return s.ReleaseDay + 7 * 86400 - 1;
        }

        private static JsonObject Party(long start, long end, int useCount)
        {
            return new JsonObject { ["startTime"] = start, ["endingTime"] = end, ["useCount"] = useCount };
        }

        private JsonObject SvrStatus()
        {
            string name = Str(args, "svrName");
            Zone z = s.ZoneByName(name);
            return Answer("onSvrStatus", new JsonObject { ["svrName"] = name, ["status"] = z == null ? 0 : z.Status });
        }

        // the world (the server's message channel) the player is in: its id is what defaultEvent is asked with
        private JsonObject OnWorldMap()
        {
            Role r = Self();
            Zone z = r != null ? ZoneOf(r) : ArgZone();
            return Answer("onWorldMap", new JsonObject { ["_id"] = z.Id });
        }

        // the message queue: new broadcasts of the player's server and the mails waiting for the player
        private JsonObject DefaultEvent(bool withMails)
        {
            Role r = Self();
            Zone z = r != null ? ZoneOf(r) : (s.ZoneById(Str(args, "lid")) ?? ArgZone());
            JsonArray events = new JsonArray();
            SettleArena(z);
            if (r != null)
            {
                long since = State.Now() - 300;
                foreach (Broadcast b in z.Broadcasts)
                {
                    if (b.Seq > r.BroadcastSeen && b.Time >= since)
                    {
                        events.Add(new JsonObject { ["eventname"] = "onBroadcast", ["args"] = new JsonObject { ["content"] = b.Content, ["type"] = b.Type } });
                    }
                }
                r.BroadcastSeen = z.BroadcastSeq;
                if (withMails && r.Mails.Count > 0)
                {
                    JsonArray mails = new JsonArray();
                    foreach (JsonObject m in r.Mails)
                    {
                        mails.Add(m);
                    }
                    r.Mails.Clear();
                    events.Add(new JsonObject { ["eventname"] = "onNewMails", ["args"] = mails });
                }
            }
            return new JsonObject { ["eventList"] = events };
        }

        private JsonObject SendBroadcast()
        {
            string content = Str(args, "content");
            Role r = Self();
            Zone z = r != null ? ZoneOf(r) : ArgZone();
            if (content.Trim().Length == 0)
            {
                return Answer("onSendBroadcastFail", new JsonObject { ["content"] = content });
            }
            s.AddBroadcast(z, content, "0");
            return Answer("onSendBroadcast", new JsonObject { ["content"] = content, ["type"] = "0" });
        }

        private JsonObject Reflogs()
        {
            Role r = Self();
            if (r != null)
            {
                r.Reflogs++;
            }
            return Answer("onReflogs", new JsonObject { ["code"] = 200, ["count"] = r == null ? 0 : r.Reflogs });
        }

        private JsonObject BindEquipment()
        {
            Account a;
            string eid = Str(args, "eid");
            if (!s.AccountsByUid.TryGetValue(uid, out a) || eid.Length == 0)
            {
                return Answer("bindFail", new JsonObject { ["eid"] = eid });
            }
            a.Device = eid;
            return Answer("bindSuccess", new JsonObject { ["eid"] = eid });
        }

        // onRepeat when the account was bound from another device since
        private JsonObject RepeatEquipment()
        {
            Account a;
            string eid = Str(args, "eid");
            if (s.AccountsByUid.TryGetValue(uid, out a) && a.Device != null && a.Device != eid)
            {
                return Answer("onRepeat", new JsonObject { ["eid"] = eid });
            }
            return Answer("onUnique", new JsonObject { ["eid"] = eid });
        }

        // ---------- activities and configs the server runs ----------

        // the trial mercenary of the week: the mercenaries of MercenaryConfig (but the first, which every player has) in turn, Monday to Monday
        private JsonObject TryMercenary()
        {
            JsonArray list = new JsonArray();
            List<int> ids = ConfigIds("MercenaryConfig");
            if (ids.Count > 1)
            {
                ids.RemoveAt(0);
                long now = State.Now();
                long weekStart = State.DayStart(now) - (State.WeekDay(now) + 6) % 7 * 86400L;
                int id = ids[(int)((weekStart / (7 * 86400L)) % ids.Count)];
                list.Add(new JsonObject { ["mid"] = id.ToString(), ["Start"] = weekStart, ["End"] = weekStart + 7 * 86400L });
            }
            return Answer("onMercenaryConfig", list);
        }

        // drop and exp multiples: no double event is running (expDouble/dropDouble windows are empty)
        private JsonObject Multiple(string name)
        {
            return Answer(name, new JsonObject { ["multiple"] = 1, ["StartDate"] = 0, ["EndtDate"] = 0 });
        }

        // the team instances open today: 201/202 on Monday, Wednesday, Friday; 203/204 on Tuesday, Thursday, Saturday; all on Sunday
        private JsonObject Ectype()
        {
            int day = State.WeekDay(State.Now());
            JsonArray open = new JsonArray();
            if (day == 0 || day % 2 == 1)
            {
                open.Add(201);
                open.Add(202);
            }
            if (day % 2 == 0)
            {
                open.Add(203);
                open.Add(204);
            }
            return Answer("onEctypeConfig", open);
        }

        // the 30 daily sign rewards: diamonds every 7th day, skill stones every 3rd, gold the other days
        private static JsonArray SignRows()
        {
            JsonArray rows = new JsonArray();
            for (int day = 1; day <= 30; day++)
            {
                int prop;
                int number;
                if (day % 7 == 0)
                {
                    prop = DiamondId;
                    number = 20 * (day / 7);
                }
                else if (day % 3 == 0)
                {
                    prop = 1;
                    number = 5 * (day / 3);
                }
                else
                {
                    prop = 3000;
                    number = 1000 * day;
                }
                rows.Add(new JsonObject { ["_id"] = day, ["Prop"] = prop, ["Number"] = number });
            }
            return rows;
        }

        // billing is not here: nothing is ever paid
        private JsonObject IapVerify()
        {
            return Answer("onIapVerifyFail", new JsonObject { ["code"] = 0, ["transaction_id"] = Str(args, "transaction_id"), ["status"] = 0 });
        }

        // the diamonds the player spent (propsUse of the diamond item) between startTime and endingTime
        private JsonObject AggregateConsumption()
        {
            long start = Num(args, "startTime");
            long end = Num(args, "endingTime");
            int used = 0;
            Role r = Self();
            if (r != null)
            {
                foreach (PropsRecord p in r.Props)
                {
                    if (p.Kind == "use" && p.Id == DiamondId.ToString() && p.Time >= start && p.Time <= end)
                    {
                        used += p.Count;
                    }
                }
            }
            return Answer("onAggregateConsumption", new JsonObject { ["useCount"] = used });
        }

        private JsonObject Props(string kind)
        {
            Role r = Self();
            if (r == null)
            {
                return Answer(kind == "out" ? "onPropsOutFail" : "onPropsUseFail", new JsonObject { ["code"] = 1 });
            }
            r.Props.Add(new PropsRecord { Time = State.Now(), Kind = kind, Id = Str(args, "propsId"), Count = (int)Num(args, "count") });
            return Answer(kind == "out" ? "onPropsOut" : "onPropsUse", new JsonObject { ["code"] = 200 });
        }

        // redeem codes: 200 given (the items come by mail), 1 used, 2 expired, 3 invalid, 4 a code of the same gift already used
        private JsonObject UseKey()
        {
            Role r = Self();
            GiftCode c;
            int code;
            if (r == null || !s.Codes.TryGetValue(Str(args, "key").Trim(), out c))
            {
                code = 3;
            }
            else if (c.Expires != 0 && State.Now() > c.Expires)
            {
                code = 2;
            }
            else if (c.UsedBy.Contains(r.Pid) || (c.Single && c.UsedBy.Count > 0))
            {
                code = 1;
            }
            else if (r.Packs.Contains(c.Pack))
            {
                code = 4;
            }
            else
            {
                c.UsedBy.Add(r.Pid);
                r.Packs.Add(c.Pack);
                s.Mail(r, "兑换码礼包", "恭喜您兑换成功，请领取礼包：" + c.Code, c.Items, c.Counts);
                code = 200;
            }
            return Answer("onUseKey", new JsonObject { ["code"] = code });
        }

        // the hidden level is open: the next level after the one saved
        private JsonObject UpLv()
        {
            Role r = Self();
            if (r == null || r.Save == null)
            {
                return Answer("onUpLvFail", new JsonObject { ["code"] = 1 });
            }
            int lv = Math.Min(Level(r) + 1, RoleMaxLv);
            return Answer("onUpLv", new JsonObject { ["timestamp"] = State.Now(), ["lv"] = lv });
        }

        // ---------- ranks ----------

        private int Level(Role r)
        {
            JsonObject role = r.Save == null ? null : r.Save["role"] as JsonObject;
            return role == null ? 1 : (int)Num(role, "lv");
        }

        private int RoleId(Role r)
        {
            JsonObject role = r.Save == null ? null : r.Save["role"] as JsonObject;
            return role == null || !role.ContainsKey("id") ? r.RoleType : (int)Num(role, "id");
        }

        private static long Combat(Role r)
        {
            return r.Combat == null ? 0 : Num(r.Combat, "combatPowerVal");
        }

        // a player as the rank lists show it
        private JsonObject RankInfo(Role r, string attack)
        {
            JsonObject o = new JsonObject();
            foreach (string key in new[] { "nMercanarList", "currentMercanar", "arenaCurrentMercanar", "currentEquips", "currentEquips2", "currentFashion", "isFashion", "isEquip2" })
            {
                JsonNode v;
                if (r.Save != null && r.Save.TryGetPropertyValue(key, out v) && v != null)
                {
                    o[key] = v.DeepClone();
                }
            }
            o["role"] = new JsonObject { ["id"] = RoleId(r), ["lv"] = Level(r) };
            o["nickName"] = r.NickName;
            o["svr_combat"] = r.Combat == null ? null : r.Combat.DeepClone();
            o["_id"] = r.Pid;
            o["attack"] = attack;
            o["uid"] = r.Uid;
            o["svr_arenaRank"] = s.ArenaRank(r);
            return o;
        }

        // the player's place by level (the same level: the older role first)
        private JsonObject PlayerRank()
        {
            Role me = Self();
            Zone z = me != null ? ZoneOf(me) : ArgZone();
            int lv = (int)Num(args, "lv");
            int rank = 1;
            foreach (Role r in s.SavedRoles(z))
            {
                if (r == me)
                {
                    continue;
                }
                if (Level(r) > lv || (Level(r) == lv && me != null && r.Serial < me.Serial))
                {
                    rank++;
                }
            }
            return Answer("onPlayerRank", new JsonObject { ["rank"] = rank });
        }

        private JsonObject CombatPval()
        {
            Role r;
            if (!s.Roles.TryGetValue(Str(args, "pid"), out r))
            {
                r = Self();
            }
            if (r == null)
            {
                return Answer("onCombatPvalFail", new JsonObject { ["code"] = 1 });
            }
            JsonObject c = (JsonObject)args.DeepClone();
            c["pid"] = r.Pid;
            r.Combat = c;
            return Answer("onCombatPval", new JsonObject { ["code"] = 200 });
        }

        // the 50 strongest players by combat power, and the player's place
        private JsonObject CombatPvalRank()
        {
            Role me = Self();
            Zone z = me != null ? ZoneOf(me) : ArgZone();
            List<Role> list = new List<Role>();
            foreach (Role r in s.SavedRoles(z))
            {
                if (r.Combat != null)
                {
                    list.Add(r);
                }
            }
            list.Sort((a, b) => Combat(a) != Combat(b) ? Combat(b).CompareTo(Combat(a)) : a.Serial.CompareTo(b.Serial));
            int crank = list.IndexOf(me) + 1;
            if (crank == 0)
            {
                long mine = Num(args, "cpval");
                crank = 1;
                foreach (Role r in list)
                {
                    if (Combat(r) > mine)
                    {
                        crank++;
                    }
                }
            }
            JsonArray rankList = new JsonArray();
            for (int i = 0; i < list.Count && i < 50; i++)
            {
                rankList.Add(RankInfo(list[i], null));
            }
            return Answer("onCombatPvalRank", new JsonObject { ["crank"] = crank, ["rankList"] = rankList });
        }

        // a level passed: the player's fastest time is kept
        private JsonObject UpPass()
        {
            Role r = Self();
            if (r == null)
            {
                return Answer("onUpPass", new JsonObject { ["code"] = 401 });
            }
            Zone z = ZoneOf(r);
            int level = (int)Num(args, "level");
            int usetime = (int)Num(args, "usetime");
            List<PassEntry> list;
            if (!z.Passes.TryGetValue(level, out list))
            {
                list = new List<PassEntry>();
                z.Passes[level] = list;
            }
            PassEntry e = list.Find(x => x.Pid == r.Pid);
            if (e == null)
            {
                e = new PassEntry { Pid = r.Pid, UseTime = int.MaxValue };
                list.Add(e);
            }
            if (usetime < e.UseTime)
            {
                e.UseTime = usetime;
                e.Time = State.Now();
            }
            e.Icon = Str(args, "icon");
            e.NickName = r.NickName;
            return Answer("onUpPass", new JsonObject { ["code"] = 200 });
        }

        // the fastest passes of a level (10 shown), and the player's place (0: not passed)
        private JsonObject PassRank()
        {
            Role me = Self();
            Zone z = me != null ? ZoneOf(me) : ArgZone();
            List<PassEntry> list;
            if (!z.Passes.TryGetValue((int)Num(args, "level"), out list))
            {
                list = new List<PassEntry>();
            }
            list = new List<PassEntry>(list);
            list.Sort((a, b) => a.UseTime != b.UseTime ? a.UseTime.CompareTo(b.UseTime) : a.Time.CompareTo(b.Time));
            int currNum = me == null ? 0 : list.FindIndex(x => x.Pid == me.Pid) + 1;
            JsonArray rankList = new JsonArray();
            for (int i = 0; i < list.Count && i < 10; i++)
            {
                rankList.Add(new JsonObject
                {
                    ["_id"] = list[i].Pid,
                    ["icon"] = list[i].Icon,
                    ["nickName"] = list[i].NickName,
                    ["timestamp"] = list[i].Time,
                    ["usetime"] = list[i].UseTime
                });
            }
            return Answer("onPassRank", new JsonObject { ["currNum"] = currNum, ["rankList"] = rankList });
        }

        // ---------- arena ----------

        // three challengers near the player's rank, those above first (repeated when the server has fewer players)
        private JsonObject ArenaListPlayer()
        {
            Role me;
            if (!s.Roles.TryGetValue(Str(args, "pid"), out me))
            {
                me = Self();
            }
            if (me == null)
            {
                return Answer("onArenaListPlayer", new JsonArray());
            }
            Zone z = ZoneOf(me);
            int myRank = s.ArenaRank(me);
            List<Role> others = s.SavedRoles(z);
            others.Remove(me);
            if (others.Count == 0 && me.Save != null)
            {
                others.Add(me);
            }
            others.Sort((a, b) => Distance(s.ArenaRank(a), myRank).CompareTo(Distance(s.ArenaRank(b), myRank)));
            List<Role> pool = others.GetRange(0, Math.Min(10, others.Count));
            List<Role> picked = new List<Role>();
            while (pool.Count > 0 && picked.Count < 3)
            {
                int i = Random.Shared.Next(pool.Count);
                picked.Add(pool[i]);
                pool.RemoveAt(i);
            }
            for (int i = 0; picked.Count > 0 && picked.Count < 3; i++)
            {
                picked.Add(picked[i]);
            }
            picked.Sort((a, b) => s.ArenaRank(a).CompareTo(s.ArenaRank(b)));
            JsonArray list = new JsonArray();
            foreach (Role r in picked)
            {
                list.Add(RankInfo(r, null));
            }
            return Answer("onArenaListPlayer", list);
        }

        // how far a rank is from the player's, ranks above counting nearer than ranks below
        private static int Distance(int rank, int mine)
        {
            return rank < mine ? (mine - rank) * 2 - 1 : (rank - mine) * 2;
        }

        private JsonObject ArenaPlayerRank()
        {
            Role r = Self();
            return Answer("onArenaPlayerRank", new JsonObject { ["svr_arenaRank"] = r == null ? 0 : s.ArenaRank(r), ["_id"] = pid });
        }

        // the arena ranks from start to end, and the player's rank
        private JsonObject ArenaRank()
        {
            Role me;
            if (!s.Roles.TryGetValue(Str(args, "pid"), out me))
            {
                me = Self();
            }
            Zone z = me != null ? ZoneOf(me) : ArgZone();
            int start = Math.Max(1, (int)Num(args, "start"));
            int end = (int)Num(args, "end");
            JsonArray rankList = new JsonArray();
            for (int rank = start; rank <= end && rank <= z.Arena.Count; rank++)
            {
                Role r = s.Roles[z.Arena[rank - 1]];
                if (r.Save != null)
                {
                    rankList.Add(RankInfo(r, null));
                }
            }
            string currRank = me == null ? "0" : s.ArenaRank(me).ToString();
            return Answer("onArenaRank", new JsonObject { ["currRank"] = currRank, ["rankList"] = rankList });
        }

        // a fight's result: the winner attacker takes the defender's rank when it is better; both keep the log
        private JsonObject ArenaScore()
        {
            Role me = Self();
            Role vs;
            if (me == null || !s.Roles.TryGetValue(Str(args, "vsPid"), out vs))
            {
                return Answer("onArenaScoreFail", new JsonObject { ["code"] = 1 });
            }
            Zone z = ZoneOf(me);
            bool win = Str(args, "score") == "win";
            int swop = 0;
            int a = z.Arena.IndexOf(me.Pid);
            int d = z.Arena.IndexOf(vs.Pid);
            if (win && a >= 0 && d >= 0 && d < a)
            {
                z.Arena[a] = vs.Pid;
                z.Arena[d] = me.Pid;
                swop = 1;
            }
            JsonObject log = new JsonObject
            {
                ["attacker"] = RankInfo(me, null),
                ["defense"] = RankInfo(vs, null),
                ["winer"] = win ? "attacker" : "defense",
                ["timestmp"] = State.Now(),
                ["swop"] = swop
            };
            AddLog(me, log);
            if (vs != me)
            {
                AddLog(vs, log);
            }
            return Answer("onArenaScore", log.DeepClone());
        }

        // the daily arena settlement (21:00 China time, the first time the server is asked after it): every ranked player gets the arena coins of its rank by mail
        private void SettleArena(Zone z)
        {
            long due = State.ArenaSettleTime(State.Now());
            if (z.ArenaSettled == 0)
            {
                z.ArenaSettled = State.ArenaSettleTime(s.Started);
            }
            if (due <= z.ArenaSettled)
            {
                return;
            }
            z.ArenaSettled = due;
            for (int rank = 1; rank <= z.Arena.Count; rank++)
            {
                Role r = s.Roles[z.Arena[rank - 1]];
                if (r.Save != null)
                {
                    RewardTier t = s.ArenaTier(rank);
                    s.Mail(r, "竞技场排名奖励", "今日竞技场结算，您的排名第" + rank + "名（" + t.Name + "）", t.Items, t.Counts);
                }
            }
        }

        private static void AddLog(Role r, JsonObject log)
        {
            r.ArenaLogs.Add((JsonObject)log.DeepClone());
            if (r.ArenaLogs.Count > 20)
            {
                r.ArenaLogs.RemoveAt(0);
            }
        }

        private JsonObject ArenaLogs()
        {
            JsonArray list = new JsonArray();
            Role r = Self();
            if (r != null)
            {
                foreach (JsonObject log in r.ArenaLogs)
                {
                    list.Add(log.DeepClone());
                }
            }
            return Answer("onAraneLogs", list);
        }

        // ---------- world boss ----------

        // the boss of a server: the first comes when the server starts, the next an hour after each kill, one level up
        private Boss CurrentBoss(Zone z)
        {
            if (z.Boss == null)
            {
                z.Boss = NewBoss(1, s.Started);
            }
            return z.Boss;
        }

        private Boss NewBoss(int lv, long start)
        {
            long hp = 100000L * lv;
            return new Boss { Id = BossMonsterId(), Lv = lv, Start = start, Hp = hp, Chp = hp };
        }

        // the world boss is the monster shown as 204Python (SceneManagerBoss): its MonsterConfig row
        private int BossMonsterId()
        {
            JsonArray rows = ConfigFiles.Rows(configFolder, "MonsterConfig");
            if (rows != null)
            {
                foreach (JsonNode row in rows)
                {
                    if (row is JsonObject o && Str(o, "Portrait") == "204Python")
                    {
                        return (int)Num(o, "_id");
                    }
                }
            }
            return 204;
        }

        private static JsonObject BossJson(Boss b)
        {
            return new JsonObject
            {
                ["id"] = b.Id,
                ["startTime"] = b.Start.ToString(),
                ["lv"] = b.Lv,
                ["hp"] = b.Hp,
                ["chp"] = b.Chp,
                ["Countdown"] = Math.Max(0, b.Start - State.Now()),
                ["killer"] = new JsonObject { ["pid"] = b.KillerPid, ["nickName"] = b.KillerName }
            };
        }

        // damage to the boss; the killer ends the fight: every player who hurt it gets the reward of their rank by mail
        private JsonObject AttackBoss()
        {
            Role me = Self();
            Zone z = me != null ? ZoneOf(me) : ArgZone();
            Boss b = CurrentBoss(z);
            long attack = Math.Max(0, Num(args, "attack"));
            string who = me != null ? me.Pid : Str(args, "pid");
            string nick = me != null ? me.NickName : Str(args, "nickName");
            long now = State.Now();
            if (now >= b.Start && b.Chp > 0)
            {
                if (attack > 0)
                {
                    BossHit hit = b.Hits.Find(x => x.Pid == who);
                    if (hit == null)
                    {
                        hit = new BossHit { Pid = who, NickName = nick, First = now };
                        b.Hits.Add(hit);
                    }
                    long dealt = Math.Min(attack, b.Chp);
                    hit.Damage += dealt;
                    b.Chp -= dealt;
                    if (b.Chp <= 0)
                    {
                        b.KillerPid = who;
                        b.KillerName = nick;
                        KillBoss(z, b);
                    }
                }
                return Answer("onAttackBoss", BossJson(b));
            }
            // the fight the player was in is over
            if (attack > 0 && z.LastBoss != null && z.LastBoss.Hits.Exists(x => x.Pid == who))
            {
                return Answer("onAttackBoss", BossJson(z.LastBoss));
            }
            return Answer("onAttackBoss", BossJson(b));
        }

        private void KillBoss(Zone z, Boss b)
        {
            List<BossHit> ranked = b.Ranked();
            for (int i = 0; i < ranked.Count; i++)
            {
                Role r;
                if (s.Roles.TryGetValue(ranked[i].Pid, out r))
                {
                    RewardTier t = s.BossTier(i + 1);
                    s.Mail(r, "世界BOSS奖励", "世界BOSS已被" + b.KillerName + "击杀，您的伤害排名第" + (i + 1) + "名（" + t.Name + "）", t.Items, t.Counts);
                }
            }
            z.LastBoss = b;
            z.Boss = NewBoss(b.Lv + 1, State.Now() + BossRespawn);
        }

        // the fight ranks are shown from: the boss being fought, or the one killed last before the next is hurt
        private Boss ScoredBoss(Zone z)
        {
            Boss b = CurrentBoss(z);
            if (b.Hits.Count == 0 && z.LastBoss != null)
            {
                return z.LastBoss;
            }
            return b;
        }

        private JsonObject BossScore()
        {
            Role me = Self();
            Zone z = me != null ? ZoneOf(me) : ArgZone();
            string who = me != null ? me.Pid : Str(args, "pid");
            List<BossHit> ranked = ScoredBoss(z).Ranked();
            JsonArray px = new JsonArray();
            for (int i = 0; i < ranked.Count && i < 10; i++)
            {
                px.Add(new JsonObject { ["nickName"] = ranked[i].NickName, ["attack"] = ranked[i].Damage.ToString(), ["num"] = i + 1 });
            }
            int mine = ranked.FindIndex(x => x.Pid == who) + 1;
            string attack = mine == 0 ? "0" : ranked[mine - 1].Damage.ToString();
            return Answer("onBossScore", new JsonObject { ["px"] = px, ["cNum"] = mine, ["attack"] = attack, ["reward"] = TierJson(s.BossTier(mine == 0 ? int.MaxValue : mine)) });
        }

        private JsonObject BossRank()
        {
            Role me = Self();
            Zone z = me != null ? ZoneOf(me) : ArgZone();
            string who = me != null ? me.Pid : Str(args, "pid");
            List<BossHit> ranked = ScoredBoss(z).Ranked();
            JsonArray rankList = new JsonArray();
            for (int i = 0; i < ranked.Count && rankList.Count < 50; i++)
            {
                Role r;
                if (s.Roles.TryGetValue(ranked[i].Pid, out r) && r.Save != null)
                {
                    rankList.Add(RankInfo(r, ranked[i].Damage.ToString()));
                }
            }
            int mine = ranked.FindIndex(x => x.Pid == who) + 1;
            string attack = mine == 0 ? "0" : ranked[mine - 1].Damage.ToString();
            return Answer("onBossRank", new JsonObject { ["attack"] = attack, ["crank"] = mine, ["rankList"] = rankList });
        }

        private JsonObject BossRewardList()
        {
            JsonArray list = new JsonArray();
            foreach (RewardTier t in s.BossRewards)
            {
                list.Add(TierJson(t));
            }
            return Answer("onBossRewardList", list);
        }

        private static JsonObject TierJson(RewardTier t)
        {
            return new JsonObject { ["Name"] = t.Name, ["rewardList"] = t.Items, ["count"] = t.Counts };
        }

        // ---------- helpers ----------

        private static JsonObject Answer(string eventname, JsonNode answerArgs)
        {
            return new JsonObject { ["eventname"] = eventname, ["args"] = answerArgs ?? new JsonObject() };
        }

        // the player's role, by the pid cookie
        private Role Self()
        {
            Role r;
            return s.Roles.TryGetValue(pid, out r) ? r : null;
        }

        private Zone ZoneOf(Role r)
        {
            return s.ZoneById(r.SvrId) ?? s.Zones[0];
        }

        // the server named by the request (svrId, else svrName), else the player's, else the first
        private Zone ArgZone()
        {
            Zone z = s.ZoneById(Str(args, "svrId")) ?? s.ZoneByName(Str(args, "svrName"));
            if (z == null)
            {
                Role r = Self();
                z = r != null ? ZoneOf(r) : s.Zones[0];
            }
            return z;
        }

        private List<int> ConfigIds(string table)
        {
            List<int> ids = new List<int>();
            JsonArray rows = ConfigFiles.Rows(configFolder, table);
            if (rows != null)
            {
                foreach (JsonNode row in rows)
                {
                    if (row is JsonObject o && o.ContainsKey("_id"))
                    {
                        ids.Add((int)Num(o, "_id"));
                    }
                }
            }
            return ids;
        }

        // a field as text (numbers and booleans as written), "" when missing
        private static string Str(JsonObject o, string key)
        {
            JsonNode n = o == null ? null : o[key];
            if (n == null)
            {
                return "";
            }
            if (n is JsonValue v && v.GetValueKind() == JsonValueKind.String)
            {
                return v.GetValue<string>();
            }
            return n.ToJsonString();
        }

        // a field as a number (numbers written as text too), 0 when missing
        private static long Num(JsonObject o, string key)
        {
            string text = Str(o, key);
            long l;
            if (long.TryParse(text, out l))
            {
                return l;
            }
            double d;
            if (double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
            {
                return (long)d;
            }
            return 0;
        }
    }
}
