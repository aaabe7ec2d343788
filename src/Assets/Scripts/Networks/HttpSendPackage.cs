/*
 * Turns a command string and a loose argument array into the request object that HttpProxy encodes
 * and posts. CreaateRequestPackage picks the class in one switch, reading each argument with
 * ToString and, for int fields, int.Parse. Most request constructors copy svrName and svrId from
 * Singleton<PlayerData>.Instance.serverData, so each request carries the server that was selected
 * when it was built. Several commands share one class, and a string the switch does not list
 * yields null. Most fields are marked NonSerialized, and the few that are not are noted where they
 * occur.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class HttpSendPackage
{
    private static Dictionary<string, System.Int32> hm;
    /// <summary>
    /// Arguments are read by position, so callers must pass them in the order the matching
    /// constructor expects. Too few args throws IndexOutOfRangeException, a null arg throws
    /// NullReferenceException, and a non-numeric value for an int field throws FormatException from
    /// int.Parse. Example: "playerRank" with args {"12"} yields a PlayerRank with lv 12.
    /// </summary>
    public static object CreaateRequestPackage(string com, params System.Object[] arg)
    {
        switch (com)
        {

            case "asdkLogin":
                // arg[0] becomes accountid and arg[1] sessionid; no server fields are added.
                return new ASDKLoginRQ( arg[0].ToString(),arg[1].ToString());
                //探险家登录
            case "lumiSign":
                // Six strings in order: userid, openuid, nickname, sex, logintime, sign; all stay
                // text, logintime included.
                return new LumiLoginRQ(arg[0].ToString(), arg[1].ToString(), arg[2].ToString(), arg[3].ToString(), arg[4].ToString(), arg[5].ToString());
            //广播
            case "sendBroadcast":
                // Only content comes from args; the server fields come from PlayerData.
                return new BroadcastRQ(arg[0].ToString());
            //时间戳
            case "timestamp":
                // Commands that need no arguments share TempTimeStamp, which holds only svrName
                // and svrId and tolerates a null serverData; any args passed are ignored.
                return new TempTimeStamp();
            case "reflogs":
                // arg[0] becomes Reflog.lib.
                return new Reflog(arg[0].ToString());
            case "reqAvatarList":
                return new TempTimeStamp();

            ////随机玩家
            case "randomPlayer":
                return new TempTimeStamp();

            //登入注册时需要返回 时间戳
            case "login":
            case "register":
                // login and register build the same LoginRQ from account and password; LoginRQ can
                // be built before any server data is set.
                return new LoginRQ(arg[0].ToString(), arg[1].ToString());
            //创建角色
            case "createAvatar":
                // arg[0] is the nickName and arg[1] the playerType.
                return new CreateAvaRQ(arg[0].ToString(), arg[1].ToString());
            case "MercenaryConfig":
                return new TempTimeStamp();
            case "useKey":
                // arg[0] becomes key.
                return new UseKey(arg[0].ToString());
            case "DropoutConfig":
                return new TempTimeStamp();
            case "EpxConfg":
                return new TempTimeStamp();
            case "EctypeConfig":
                return new TempTimeStamp();
            case "existPlayer":
                // arg[0] becomes CheckNickName.nickName.
                return new CheckNickName(arg[0].ToString());
            //保存玩家
            case "savePlayer":
                // Unlike every other case, arg[0] is passed on as an object without ToString.
                return new SaveDataPackage(arg[0]);

            //请求世界boss数据
            case "reqBossInfo":
                return new TempTimeStamp();
            //攻击世界boss
            case "attackBoss":
                // Example: args {3, "p1", "n1", "250"} give eid 3, pid "p1", nickName "n1" and
                // attack 250; each int goes through ToString and int.Parse.
                return new AttackBossPacket(int.Parse(arg[0].ToString()), arg[1].ToString(), arg[2].ToString(),int.Parse(arg[3].ToString()));
            //世界boss奖励列表
            case "bossRewardList":
                return new TempTimeStamp();
            //世界boss排行
            case "bossScore":
                // Built the same way as attackBoss, so both commands send the same fields.
                return new AttackBossPacket(int.Parse(arg[0].ToString()), arg[1].ToString(), arg[2].ToString(), int.Parse(arg[3].ToString()));
            //当前的使用的版本号
            case "currVersion":
                return new TempTimeStamp();

            //pid进入世界地图
            case "onWorldMap":
                // The order is pid, then lv parsed as int, then nickName.
                return new OnWorldMap(arg[0].ToString(), int.Parse(arg[1].ToString()), arg[2].ToString());
            //签到信息
            case "MainichiConfig":
                return new TempTimeStamp();
            //拉取消息队列
            case "defaultEvent":
                // arg[0] becomes WorldMapRQ.lid.
                return new WorldMapRQ(arg[0].ToString());
            //请求玩家排行
            case "playerRank":
                // arg[0] is parsed into lv.
                return new PlayerRank(int.Parse(arg[0].ToString()));
            //同上
            case "legend":
                return new TempTimeStamp();
            //同上
            case "upgrade":
                return new TempTimeStamp();
            //同上
            case "recharge":
                return new TempTimeStamp();
            case "surefr":
            case "arenaListPlayer":
                // surefr and arenaListPlayer share OnFirstShopping; only arg[0] is used, as pid.
                return new OnFirstShopping(arg[0].ToString());
            //请求玩家信息
            case "usePidLoadPlayer":
                // arg[0] becomes playerId.
                return new ReqLoadPlayer(arg[0].ToString());
            //闯关上传
            case "upPass":
                // Args are level, icon, usetime: the int level comes first even though icon is
                // declared first in LevelSendData; nickName comes from PlayerData, not args.
                return new LevelSendData(int.Parse(arg[0].ToString()), arg[1].ToString(),int.Parse(arg[2].ToString()));
            //闯关排名
            case "passRank":
                // arg[0] is parsed into level.
                return new GetLevelRankSendData(int.Parse(arg[0].ToString()));

            //提交竞技场积分
            case "arenaScore":
                // arg[0] is vsPid and arg[1] the score; both stay strings.
                return new ArenaScore(arg[0].ToString(), arg[1].ToString());

            //请求玩家竞技场排名
            case "arenaPlayerRank":
                return new TempTimeStamp();

            //发送属性个
            case "combatPval":
                // Needs 18 args: arg[0] is pid, and arg[1] to arg[17] are parsed as ints in this
                // order: hp, mp, assault, defense, tempo, hitRate, dodgeRate, critRate, critHarm,
                // stunRate, combatPowerVal, m1cpv, m2cpv, m3cpv, arenam1cpv, arenam2cpv,
                // arenam3cpv.
                return new SendPropertyData(arg[0].ToString(), int.Parse(arg[1].ToString()), int.Parse(arg[2].ToString()), int.Parse(arg[3].ToString()), int.Parse(arg[4].ToString()), int.Parse(arg[5].ToString()), int.Parse(arg[6].ToString()), int.Parse(arg[7].ToString()), int.Parse(arg[8].ToString()), int.Parse(arg[9].ToString()), int.Parse(arg[10].ToString()), int.Parse(arg[11].ToString()), int.Parse(arg[12].ToString()), int.Parse(arg[13].ToString()), int.Parse(arg[14].ToString()), int.Parse(arg[15].ToString()), int.Parse(arg[16].ToString()), int.Parse(arg[17].ToString()));
            //请求综合战力排行
            case "combatPvalRank":
                // arg[0] is parsed into cpval.
                return new GetRankData(int.Parse(arg[0].ToString()));
            //请求世界boss排行
            case "bossRank":
                // arg[0] is pid and arg[1] nickName; both stay strings.
                return new GetBossRankData(arg[0].ToString(), arg[1].ToString());
            //绑定装备
            case "bindEquipment":
                return new BindEquipmentData(arg[0].ToString());

            //重置装备
            case "repeatEquipment":
                // Same class and field as bindEquipment; only the eventname that HttpProxy sends
                // with it differs.
                return new BindEquipmentData(arg[0].ToString());
            //请求竞技场
            case "arenaRank":
                // arg[0] is pid, then start and end are parsed as ints; for example
                // {"p1","0","20"} gives start 0 and end 20.
                return new ArenaRankParm(arg[0].ToString(), int.Parse(arg[1].ToString()), int.Parse(arg[2].ToString()));
            //服务器状态
            case "svrStatus":
                // Takes no args; SvrStatusData fills only svrName.
                return new SvrStatusData();

            //请求竞技场日志
            case "araneLogs":
                return new TempTimeStamp();

            //请求配置表
            case "signConfig":
                return new TempTimeStamp();

            //获得道具
            case "propsOut":
                // The order is nickName, propsId, propsName, then count parsed as int.
                return new PropsData(arg[0].ToString(), arg[1].ToString(), arg[2].ToString(), int.Parse(arg[3].ToString()));
            //使用道具
            case "propsUse":
                // Same layout and class as propsOut.
                return new PropsData(arg[0].ToString(), arg[1].ToString(), arg[2].ToString(), int.Parse(arg[3].ToString()));
            //验证 苹果用户
            case "iapVerify":
                // arg[0] is transaction_id and arg[1] receipt; this request carries no server
                // fields.
                return new IAPverifyData(arg[0].ToString(), arg[1].ToString());
            //检测隐藏空间开启
            case "uplv":
                return new TempTimeStamp();
            //累计消费
            case "aggregateConsumption":
                // arg[0] is startTime and arg[1] endingTime, both kept as strings.
                return new AllUseDiamond(arg[0].ToString(), arg[1].ToString());

            case "notice":
                return new TempTimeStamp();
            //服务器列表
            case "svrList":
                return new TempTimeStamp();

            default:
                // Any command not listed, a misspelled one included, yields null, and HttpProxy
                // stores that null as its payload.
                return null;


        }
    }
}
/// <summary>
/// Carries the playerId to load plus the current server name and id; the parameterless constructor
/// leaves all three null.
/// </summary>
[System.Serializable]
public class ReqLoadPlayer
{
    [NonSerialized]
    public string playerId;
    [NonSerialized]
    public string svrName;
    [NonSerialized]
    public string svrId;

    public ReqLoadPlayer() { }
    public ReqLoadPlayer(string s)
    {
        playerId = s;
        // serverData is read with no null check, as in every constructor here that reads it except
        // LoginRQ and TempTimeStamp, so these classes can only be built once server data exists.
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    }
}
/// <summary>
/// Holds the opponent pid and the score as strings, copied as given.
/// </summary>
[System.Serializable]
public class ArenaScore
{
    [NonSerialized]
    public string vsPid;
    [NonSerialized]
    public string score;
    [NonSerialized]
    public string svrName;
    [NonSerialized]
    public string svrId;

    public ArenaScore() { }
    public ArenaScore(string vs, string sc)
    {
        vsPid = vs;
        score = sc;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    }
}
/// <summary>
/// start and end are whatever integers the caller passes; nothing here relates one to the other.
/// </summary>
[System.Serializable]
public class ArenaRankParm
{
    [NonSerialized]
    public string pid;
    [NonSerialized]
    public int start;
    [NonSerialized]
    public int end;
    [NonSerialized]
    public string svrName;
    [NonSerialized]
    public string svrId;

    public ArenaRankParm() { }
    public ArenaRankParm(string id, int s, int e)
    {
        pid = id;
        start = s;
        end = e;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    }
}
/// <summary>
/// Holds one level number plus the server fields.
/// </summary>
[System.Serializable]
public class GetLevelRankSendData
{
    [NonSerialized]
    public int level;
    [NonSerialized]
    public string svrName;
    [NonSerialized]
    public string svrId;
    public GetLevelRankSendData() { }
    public GetLevelRankSendData(int l)
    {
        level = l;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    }
}

[System.Serializable]
public class LevelSendData
{
    [NonSerialized]
    public string icon;
    [NonSerialized]
    public int level;
    [NonSerialized]
    public int usetime;
    [NonSerialized]
    public string nickName;
    [NonSerialized]
    public string svrName;
    [NonSerialized]
    public string svrId;

    public LevelSendData() { }
    public LevelSendData(int l, string i,int u)
    {
        icon = i;
        level = l;
        usetime = u;
        // nickName is read once at construction, so a later rename does not change a request
        // already built.
        nickName = Singleton<PlayerData>.Instance.GetNickName();
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    }

}
/// <summary>
/// Shared by propsOut and propsUse; count is its only int field.
/// </summary>
[System.Serializable]
public class PropsData
{
    [NonSerialized]
    public string nickName;
    [NonSerialized]
    public string propsId;
    [NonSerialized]
    public string propsName;
    [NonSerialized]
    public int count;
    [NonSerialized]
    public string svrName;
    [NonSerialized]
    public string svrId;

    public PropsData() { }
    public PropsData(string name, string id, string pName, int c)
    {
        nickName = name;
        propsId = id;
        propsName = pName;
        count = c;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    }
}
/// <summary>
/// Like ASDKLoginRQ and LumiLoginRQ, this class carries no server fields and never reads
/// PlayerData.
/// </summary>
[System.Serializable]
public class IAPverifyData
{

    [NonSerialized]
    public string transaction_id;
    [NonSerialized]
    public string receipt;

    public IAPverifyData() { }
    public IAPverifyData(string tr, string re)
    {
        transaction_id = tr;
        receipt = re;
    }
}
/// <summary>
/// cpval is the only value taken from args.
/// </summary>
[System.Serializable]
public class GetRankData
{
    [NonSerialized]
    public int cpval;
    [NonSerialized]
    public string svrName;
    [NonSerialized]
    public string svrId;

    public GetRankData() { }
    public GetRankData(int c)
    {
        cpval = c;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    }
}
/// <summary>
/// Holds pid and nickName from args plus the server fields.
/// </summary>
[System.Serializable]
public class GetBossRankData
{
    [NonSerialized]
    public string pid;
    [NonSerialized]
    public string nickName;
    [NonSerialized]
    public string svrName;
    [NonSerialized]
    public string svrId;

    public GetBossRankData() { }
    public GetBossRankData(string id, string name)
    {
        pid = id;
        nickName = name;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    }
}
/// <summary>
/// eid is a string here, while AttackBossPacket uses an int eid.
/// </summary>
[System.Serializable]
public class BindEquipmentData
{
    [NonSerialized]
    public string eid;
    [NonSerialized]
    public string svrName;
    [NonSerialized]
    public string svrId;

    public BindEquipmentData() { }
    public BindEquipmentData(string e)
    {
        eid = e;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    }
}
/// <summary>
/// Fills svrName but not svrId, and throws NullReferenceException if serverData is null.
/// </summary>
[System.Serializable]
public class SvrStatusData
{
    [NonSerialized]
    public string svrName;

    public SvrStatusData()
    {
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
    }
}

[System.Serializable]
public class SendPropertyData
{
    [NonSerialized]
    public string pid;
    [NonSerialized]
    public int hp;
    [NonSerialized]
    public int mp;
    [NonSerialized]
    public int assault;
    [NonSerialized]
    public int defense;
    [NonSerialized]
    public int tempo;
    [NonSerialized]
    public int hitRate;
    [NonSerialized]
    public int dodgeRate;
    [NonSerialized]
    public int critRate;
    [NonSerialized]
    public int critHarm;
    [NonSerialized]
    public int stunRate;
    [NonSerialized]
    public int combatPowerVal;

    [NonSerialized]
    public int m1cpv;
    [NonSerialized]
    public int m2cpv;
    [NonSerialized]
    public int m3cpv;
    [NonSerialized]
    public int arenam1cpv;
    [NonSerialized]
    public int arenam2cpv;
    [NonSerialized]
    public int arenam3cpv;
    [NonSerialized]
    public string svrName;
    [NonSerialized]
    public string svrId;

    public SendPropertyData() { }
    /// <summary>
    /// Parameter names differ from field names (atk to assault, sp to tempo, acc to hitRate, dod to
    /// dodgeRate, crito to critRate, crit to critHarm, comb to combatPowerVal), so match them by
    /// position, not by name.
    /// </summary>
    public SendPropertyData(string id, int h, int m, int atk, int def, int sp, int acc, int dod, int crito, int crit, int stun, int comb, int mer1, int mer2, int mer3,int arenamer1,int arenamer2,int arenamer3)
    {
        pid = id;
        hp = h;
        mp = m;
        assault = atk;
        defense = def;
        tempo = sp;
        hitRate = acc;
        dodgeRate = dod;
        critRate = crito;
        critHarm = crit;
        stunRate = stun;
        combatPowerVal = comb;
        m1cpv = mer1;
        m2cpv = mer2;
        m3cpv = mer3;
        arenam1cpv = arenamer1;
        arenam2cpv = arenamer2;
        arenam3cpv = arenamer3;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    }

}
/// <summary>
/// Holds one lv value plus the server fields.
/// </summary>
[System.Serializable]
public class PlayerRank
{
    [NonSerialized]
    public int lv;
    [NonSerialized]
    public string svrName;
    [NonSerialized]
    public string svrId;

    public PlayerRank() { }
    public PlayerRank(int _lv)
    {
        lv = _lv;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    }

}

/// <summary>
/// All six values stay strings, and the constructor never reads PlayerData, so this request can be
/// built before a server is chosen.
/// </summary>
[System.Serializable]
public class LumiLoginRQ
{

    [NonSerialized]
    public string userid;
    [NonSerialized]
    public string openuid;
    [NonSerialized]
    public string nickname;
    [NonSerialized]
    public string sex;
    [NonSerialized]
    public string logintime;
    [NonSerialized]
    public string sign;


    public LumiLoginRQ() { }

    public LumiLoginRQ(string uid, string ouid, string name, string sx, string lgtime, string sg)
    {
        userid = uid;
        openuid = ouid;
        nickname = name;
        sex = sx;
        logintime = lgtime;
        sign = sg;
    }
}

/// <summary>
/// Holds accountid and sessionid only; like LumiLoginRQ, it never reads PlayerData.
/// </summary>
[System.Serializable]
public class ASDKLoginRQ
{
    [NonSerialized]
    public string accountid;
    [NonSerialized]
    public string sessionid;

    public ASDKLoginRQ() { }

    public ASDKLoginRQ(string aid,string sid)
    {
        accountid = aid;
        sessionid = sid;
    }
}

[System.Serializable]
public class WorldMapRQ
{
    [NonSerialized]
    public string lid;
    [NonSerialized]
    public string svrName;
    //添加区分区服后 随包发送的参数
    [NonSerialized]
    public string svrId;

    /// <summary>
    /// Has no parameterless constructor, unlike most request classes here.
    /// </summary>
    public WorldMapRQ(string id)
    {
        lid = id;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    }

}

//渠道统计
[System.Serializable]
public class Reflog
{
    [NonSerialized]
    public string lib;
    [NonSerialized]
    public string svrName;
    //添加区分区服后 随包发送的参数
    [NonSerialized]
    public string svrId;
    /// <summary>
    /// lib takes the only argument; the server fields are copied as in the other requests.
    /// </summary>
    public Reflog(string id)
    {
        lib = id;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    }

}

[System.Serializable]
public class OnFirstShopping
{

    [NonSerialized]
    public string pid;
    [NonSerialized]
    public string svrName;
    //添加区分区服后 随包发送的参数
    [NonSerialized]
    public string svrId;
    public OnFirstShopping() { }
    /// <summary>
    /// Sends only pid and the server fields; two commands map to this class.
    /// </summary>
    public OnFirstShopping(string p)
    {
        pid = p;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    }

}


[System.Serializable]
public class OnWorldMap
{
    [System.NonSerialized]
    public string pid;

    [NonSerialized]
    public int lv;

    [NonSerialized]
    public string nickName;

    [NonSerialized]
    public string svrName;
    //添加区分区服后 随包发送的参数
    [NonSerialized]
    public string svrId;

    public OnWorldMap() { }
    /// <summary>
    /// Takes pid, lv and nickName in that order, the same order the switch passes them.
    /// </summary>
    public OnWorldMap(string p, int l, string nn)
    {
        pid = p;
        lv = l;
        nickName = nn;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;

    }
}

//广播
[System.Serializable]
public class BroadcastRQ
{

    [NonSerialized]
    public string content;


    [NonSerialized]
    public string svrName;//分区分服 添加参数

    [NonSerialized]
    public string svrId;//分区分服 添加参数


    /// <summary>
    /// content is taken as given, and the server fields are added.
    /// </summary>
    public BroadcastRQ(string s)
    {
        content = s;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    
    }
}

[System.Serializable]
public class CheckNickName
{

    [NonSerialized]
    public string nickName;

    [NonSerialized]
    public string svrName;//分区分服 添加参数
    [NonSerialized]
    public string svrId;//分区分服 添加参数


    /// <summary>
    /// nickName is taken as given, and the server fields are added.
    /// </summary>
    public CheckNickName(string s)
    {
        nickName = s;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    
    }
}

[System.Serializable]
public class UseKey
{

    [NonSerialized]
    public string svrName;
    [NonSerialized]
    public string svrId;

    /// <summary>
    /// key is the only field in this class without NonSerialized.
    /// </summary>
    public string key;
    public UseKey(string k)
    {
        key = k;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    }

}

//创建角色
[System.Serializable]
public class CreateAvaRQ
{
    /// <summary>
    /// nickName and playerType carry no NonSerialized attribute, while the server fields do.
    /// </summary>
    public string nickName;

    public string playerType;
    //登录需要角色id 这里不需要


    [NonSerialized]
    public string svrName;
    //登录需要角色id 这里不需要

    [NonSerialized]
    public string svrId;


    public CreateAvaRQ(string a, string p)
    {
        nickName = a;
        playerType = p;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;

    }
}

//登入注册
[System.Serializable]
public class LoginRQ
{
    [NonSerialized]
    public string svrName;//分区分服 添加参数
    [NonSerialized]
    public string svrId;//分区分服 添加参数

    public string account;
    public string password;

    public LoginRQ() { }

    public LoginRQ(string a, string p)
    {
        account = a;
        password = p;

        // When no server is selected yet, svrName and svrId stay null instead of throwing, so
        // login and register can be built first.
        if (Singleton<PlayerData>.Instance.serverData != null)
        {
            svrName = Singleton<PlayerData>.Instance.serverData.svrName;
            svrId = Singleton<PlayerData>.Instance.serverData._id;
        }

    }
}

//时间戳

[System.Serializable]
public class TempTimeStamp
{

    [NonSerialized]
    public string svrName;//分区分服 添加参数
    [NonSerialized]
    public string svrId;//分区分服 添加参数

    public TempTimeStamp()
    {
        // Same guard as LoginRQ, so the many no-argument commands mapped here can be built before
        // any server data exists.
        if (Singleton<PlayerData>.Instance.serverData != null)
        {
            svrName = Singleton<PlayerData>.Instance.serverData.svrName;
            svrId = Singleton<PlayerData>.Instance.serverData._id;
        }
    
    }
}


//累计消费
[System.Serializable]
public class AllUseDiamond
{


    [NonSerialized]
    public string svrName;//分区分服 添加参数
    [NonSerialized]
    public string svrId;//分区分服 添加参数

    /// <summary>
    /// startTime and endingTime carry no NonSerialized attribute; their text is whatever the caller
    /// passes.
    /// </summary>
    public string startTime;
    public string endingTime;

    public AllUseDiamond() { }
    public AllUseDiamond(string start, string end)
    {
        startTime = start;
        endingTime = end;

        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    }
}



public class PlayerPackage_R
{
    public PlayerPackage_R() { }

    /// <summary>
    /// Sets the three counts and leaves _id null.
    /// </summary>
    public PlayerPackage_R(int skillStone, int money, int chip)
    {
        this.skillStone = skillStone;
        this.money = money;
        this.chip = chip;
    }

    public int skillStone;     //技能石
    public int money;          //金币
    public int chip;           //芯片
    public string _id;
}
