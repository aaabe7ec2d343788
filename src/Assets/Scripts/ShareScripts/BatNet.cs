/*
 * Each public method sends one named server event through HttpConnection.Request, passing a
 * response handler, a loading flag and positional arguments. Some methods hand the ResponsePackage
 * straight to the caller. Others go through a private handler that parses it into a typed object,
 * updates PlayerData or GameTimer, and then runs a callback kept in a field; assigning that field
 * replaces any caller still waiting. Several flows chain further requests from inside their
 * handlers: drop config then exp config, random players until a count is reached, and retries of
 * failed pass and bind reports. The Save methods each put one slice of player state into a
 * name-to-value dictionary and send it as savePlayer, and SaveItemByType picks the slice for an
 * item type.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.Networking;
using System;
using System.Security.Cryptography;
/// <summary>
/// Reached as Singleton&lt;BatNet&gt;.Instance, the same way it reaches PlayerData and
/// HttpConnection, so every callback field below is shared by all callers of the single instance.
/// </summary>
public class BatNet : Singleton<BatNet>
{
    /// <summary>
    /// Completion callback for GetTryMercenary. TryMercenary runs it once after the response is
    /// handled, including after an exception, and then clears it.
    /// </summary>
    private Action mercenaryCallBack;
    /// <summary>
    /// Completion callback for LoadPlayer. LoadArenaPlayer runs it after the opponent has been
    /// built and then sets it to null.
    /// </summary>
    private Action arenaCallBack;
    private Action taskCallBack;
    /// <summary>
    /// Completion callback for GetTimeStamp. DefaultTimeStamp runs it after the hour, day and month
    /// resets and then clears it.
    /// </summary>
    private Action timeCallBack;
    /// <summary>
    /// Completion callback for GetRandomPlayer. RandomPlayer runs it only once the collected list
    /// has reached getPlayerCount, then clears it.
    /// </summary>
    private Action bossCallBack;
    /// <summary>
    /// Receiver for GetWorldBossTime. ResBossTime reports -99, 0 or a time until start through it,
    /// as traced in ResBossTime.
    /// </summary>
    private Action<float> bossTime;
    /// <summary>
    /// Receiver for CheckNickName. checkName passes it false or true depending on the event name of
    /// the response.
    /// </summary>
    private Action<bool> checkNameCallback;
    /// <summary>
    /// Number of players GetRandomPlayer must collect. RandomPlayer compares the list size against
    /// it with == after each response.
    /// </summary>
    private int getPlayerCount;
    /// <summary>
    /// Arguments from the last InitAttackBoss call. GetBossScore and AttackBoss resend its first
    /// three entries, so they need InitAttackBoss to have run with at least three arguments.
    /// </summary>
    public object[] worldBossArg;
    /// <summary>
    /// Players collected for CreateOtherPlayer. LoadArenaPlayer and GetRandomPlayer each assign a
    /// new list to it before adding entries.
    /// </summary>
    private List<PlayerPackage_R2> players;
    /// <summary>
    /// 发送属性
    /// </summary>
    /// <param name="sendBack"></param>
    public void SendProperty(Action<ResponsePackage> sendBack = null)
    {
        // ResetCurrentPro runs before GetCurrentPro, so the values sent are recalculated now and
        // not left over from an earlier calculation.
        RoleInfo roleInfo = Singleton<PlayerData>.Instance.selfData.GetRoleInfo();
        roleInfo.ResetCurrentPro();
        BaseProperty baseProperty = roleInfo.GetCurrentPro();
        // In both lineups, slots 0 and 1 go through CalcMercenary and slot 2 goes through
        // CalcMercenary2. Each lineup array must therefore have at least three entries.
        int mer1 = Singleton<PlayerData>.Instance.CalcMercenary(Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar()[0]);
        int mer2 = Singleton<PlayerData>.Instance.CalcMercenary(Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar()[1]);
        int mer3 = Singleton<PlayerData>.Instance.CalcMercenary2(Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar()[2]);
        int arenaMer1 = Singleton<PlayerData>.Instance.CalcMercenary(Singleton<PlayerData>.Instance.selfData.GetArenaCurrentMercenar()[0]);
        int arenaMer2 = Singleton<PlayerData>.Instance.CalcMercenary(Singleton<PlayerData>.Instance.selfData.GetArenaCurrentMercenar()[1]);
        int arenaMer3 = Singleton<PlayerData>.Instance.CalcMercenary2(Singleton<PlayerData>.Instance.selfData.GetArenaCurrentMercenar()[2]);
        // Fractional stats are multiplied by 10000 and cast to int, which truncates: a dodge of
        // 0.12345 becomes 1234. Integer stats are sent as they are. The server reads these
        // arguments by position, so their order must not change.
        Singleton<HttpConnection>.Instance.Request("combatPval", sendBack, true, Singleton<PlayerData>.Instance.pids,
                                                        baseProperty.GetHp(false), baseProperty.GetMp(false), baseProperty.GetAtk(false), baseProperty.GetDef(false),
                                                        (int)(baseProperty.GetSpeed(false) * 10000f), (int)(baseProperty.GetAccuracy() * 10000f),
                                                        (int)(baseProperty.GetDodge() * 10000f), (int)(baseProperty.GetCritOdds() * 10000f),
                                                        (int)(baseProperty.GetCrit() * 10000f), (int)(baseProperty.GetVertigo() * 10000f),
                                                        Singleton<PlayerData>.Instance.GetSelfDataBattleNum(), mer1, mer2, mer3, arenaMer1, arenaMer2, arenaMer3);
    }
    /// <summary>
    /// 获取竞赛排行
    /// </summary>
    /// <param name="res"></param>
    public void GetPassRank(Action<ResponsePackage> res, int level)
    {
        // The response goes unparsed to the caller. The loading flag is false, unlike most of the
        // rank requests in this class.
        Singleton<HttpConnection>.Instance.Request("passRank", res, false, level);
    }
    /// <summary>
    /// 过关上报
    /// </summary>
    /// <param name="level"></param>
    /// <param name="icon"></param>
    /// <param name="usetime"></param>
    public void UpPass(int level, string icon, int usetime)
    {
        // The three values are kept in fields because upPassBack resends exactly these values when
        // the report is not accepted.
        LevelID = level;
        PlayerIcon = icon;
        LevelUseTime = usetime;
        Singleton<HttpConnection>.Instance.Request("upPass", upPassBack, false, LevelID, PlayerIcon, LevelUseTime);
    }
    /// <summary>
    /// The last values passed to UpPass. Only upPassBack reads them again.
    /// </summary>
    private int LevelID;
    private string PlayerIcon;
    private int LevelUseTime;
    /// <summary>
    /// A response with code 200 only produces a log entry. Any other code sends upPass again with
    /// the stored fields and this same handler, so the report repeats until a response carries 200.
    /// </summary>
    private void upPassBack(ResponsePackage res)
    {
        UseKeyData data = res.GetResData<UseKeyData>();
        if (data.code == 200)
        {            
            Debug.Log("level upPass code " + data.code);
        }
        else
        {
            Singleton<HttpConnection>.Instance.Request("upPass", upPassBack, false, LevelID, PlayerIcon, LevelUseTime);
        }
    }

    /// <summary>
    /// The callback is kept in arenaCallBack because the response goes to LoadArenaPlayer first and
    /// the caller is only told once the opponent exists.
    /// </summary>
    public void LoadPlayer(Action callBack,String id)
    {
        this.arenaCallBack = callBack;
        Singleton<HttpConnection>.Instance.Request("usePidLoadPlayer", LoadArenaPlayer, true, id);
    }
    /// <summary>
    /// 生成竞技场对手
    /// </summary>
    private void LoadArenaPlayer(ResponsePackage rp)
    {
        // A new list is made on every response, so CreateOtherPlayer receives exactly one player,
        // the one parsed here.
        players = new List<PlayerPackage_R2>();
        PlayerPackage_R2 player = rp.GetResData<PlayerPackage_R2>();
        players.Add(player);
        Singleton<PlayerData>.Instance.CreateOtherPlayer(players);
        // The callback runs only after CreateOtherPlayer, so the caller can use the opponent it
        // built. The field is then cleared, so a later response without a new LoadPlayer call runs
        // nothing.
        if (this.arenaCallBack != null)
        {
            this.arenaCallBack();
        }
        this.arenaCallBack = null;
    }


    /// <summary>
    /// 验证苹果支付
    /// </summary>
    /// <param name="receipt"></param>
    public void IapVerify(string transaction_id, string receipt)
    {
        // The callback is null, so the verification result is not processed by this class. The
        // transaction id and receipt are sent as they are given.
        Singleton<HttpConnection>.Instance.Request("iapVerify", null, false, transaction_id, receipt);
    }
    /// <summary>
    /// 获取领取列表
    /// </summary>
    /// <param name="res"></param>
    public void GetSvrList(Action<ResponsePackage> res)
    {
        // The response is handed straight to the caller with the loading flag on.
        Singleton<HttpConnection>.Instance.Request("svrList", res, true);
    }
    /// <summary>
    /// 随机获得商城玩家
    /// </summary>
    /// <param name="res"></param>
    public void GetArenaPlayer(Action<ResponsePackage> res)
    {
        // The player's pids is sent with the request. Picking and parsing the returned players is
        // left to the caller.
        Singleton<HttpConnection>.Instance.Request("arenaListPlayer", res, true, Singleton<PlayerData>.Instance.pids);
    }
    /// <summary>
    /// 获取竞技场排行榜
    /// </summary>
    /// <param name="res"></param>
    public void GetArenaPlayerRank(Action<ResponsePackage> res)
    {
        Singleton<HttpConnection>.Instance.Request("arenaPlayerRank", res, true);
    }
    /// <summary>
    /// 获取排名
    /// </summary>
    /// <param name="res"></param>
    public void GetArenaRank(Action<ResponsePackage> res, int start = 1, int end = 50)
    {
        // Defaults ask for positions 1 to 50. Both bounds are sent next to the player's pids, and
        // other ranges pass through unchanged.
        Singleton<HttpConnection>.Instance.Request("arenaRank", res, true, Singleton<PlayerData>.Instance.pids, start, end);
    }
    /// <summary>
    /// 上报输赢
    /// </summary>
    /// <param name="res"></param>
    /// <param name="score"></param>
    public void ArenaWiner(Action<ResponsePackage> res, string vsPid, string score)
    {
        // The opponent id and the score string are sent as given. No conversion or check happens
        // here.
        Singleton<HttpConnection>.Instance.Request("arenaScore", res, true, vsPid, score);
    }
    /// <summary>
    /// 获取竞技场战报
    /// </summary>
    /// <param name="res"></param>
    public void ArenaLogs(Action<ResponsePackage> res)
    {
        // The event name is sent as spelled here. Changing the spelling changes the event the
        // server receives.
        Singleton<HttpConnection>.Instance.Request("araneLogs", res, true);
    }
    /// <summary>
    /// 得到排行榜
    /// </summary>
    /// <param name="res"></param>
    public void GetRank(Action<ResponsePackage> res)
    {
        // The player's battle number is sent as the only argument. The ranking is handed back to
        // the caller unparsed.
        Singleton<HttpConnection>.Instance.Request("combatPvalRank", res, true, Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
    }
    /// <summary>
    /// 世界boss排行
    /// </summary>
    /// <param name="res"></param>
    public void GetBossRank(Action<ResponsePackage> res)
    {
        // Both the player's pids and nickname are sent, so both must be set before this is called.
        Singleton<HttpConnection>.Instance.Request("bossRank", res, true, Singleton<PlayerData>.Instance.pids, Singleton<PlayerData>.Instance.GetNickName());
    }

    /// <summary>
    /// 发送广播
    /// </summary>
    /// <param name="res"></param>
    public void SendBorderCast(string s)
    {
        // This is fire-and-forget: the callback is null and the loading flag is off.
        Singleton<HttpConnection>.Instance.Request("sendBroadcast", null, false, s);

    }
    /// <summary>
    /// 首购礼包
    /// </summary>
    /// <param name="res"></param>
    public void FirstShopping(Action<ResponsePackage> res)
    {
        // The player's pids is sent and the response goes back to the caller.
        Singleton<HttpConnection>.Instance.Request("surefr", res, true, Singleton<PlayerData>.Instance.pids);
    }
    /// <summary>
    /// 获取签到数
    /// </summary>
    public void GetSignReward()
    {
        // The callback is null, so any response to this request is not handled by this class.
        Singleton<HttpConnection>.Instance.Request("MainichiConfig", null, true, "1");
    }
    /// <summary>
    /// 得到更新
    /// </summary>
    /// <param name="res"></param>
    public void GetUpgrade(Action<ResponsePackage> res)
    {
        // The constant argument is sent as it stands, and the reply goes to the caller.
        Singleton<HttpConnection>.Instance.Request("upgrade", res, true, "1");
    }
    /// <summary>
    /// 得到全服
    /// </summary>
    /// <param name="res"></param>
    public void GetLegend(Action<ResponsePackage> res)
    {
        // Same shape as GetUpgrade: a constant argument and a direct callback.
        Singleton<HttpConnection>.Instance.Request("legend", res, true, "1");
    }
    /// <summary>
    /// 得到总的钻石数
    /// </summary>
    /// <param name="res"></param>
    public void GetTotalUseDiamond(Action<ResponsePackage> res, long startTime, long endingTime)
    {
        // Both bounds are converted to decimal strings before sending, so the server receives text
        // and not numbers.
        Singleton<HttpConnection>.Instance.Request("aggregateConsumption", res, true, startTime.ToString(), endingTime.ToString());
    }
    /// <summary>
    /// 等级排行榜
    /// </summary>
    /// <param name="res"></param>
    public void GetPlayerRank(Action<ResponsePackage> res)
    {
        // The level from GetLv(false) is sent. The same call is used for the level in OnWorldMap.
        Singleton<HttpConnection>.Instance.Request("playerRank", res, true, Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetLv(false));
    }

    /// <summary>
    /// 获取公告广播
    /// </summary>
    /// <param name="broadcast"></param>
    public void GetBroadcast(Action<ResponsePackage> broadcast)
    {        
        // tid is the id that GetOnWorldMap stores, so it only holds a value from the server after
        // an OnWorldMap response has been handled.
        Singleton<HttpConnection>.Instance.Request("defaultEvent", broadcast,false, Singleton<PlayerData>.Instance.tid);
    }
    
    /// <summary>
    /// 发送战报
    /// </summary>
    public void SendReflog()
    {
        // Sends tid with no callback and no loading indicator. Like GetBroadcast, it depends on
        // GetOnWorldMap having set tid.
        Singleton<HttpConnection>.Instance.Request("reflogs", null, false, Singleton<PlayerData>.Instance.tid);
    }
    public void OnWorldMap()
    {
        // The player's pids, level and nickname are sent. GetOnWorldMap then keeps the returned
        // record id in PlayerData.tid.
        Singleton<HttpConnection>.Instance.Request("onWorldMap", GetOnWorldMap, true, Singleton<PlayerData>.Instance.pids, Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetLv(false), Singleton<PlayerData>.Instance.selfData.GetNickName());
    }
    /// <summary>
    /// 版本号
    /// </summary>
    public void GetVersion(Action<ResponsePackage> proc)
    {
        // The current version comes back to the caller with the loading flag on.
        Singleton<HttpConnection>.Instance.Request("currVersion", proc, true, "1");
    }
    /// <summary>
    /// 上传世界地址
    /// </summary>
    /// <param name="rq"></param>
    private void GetOnWorldMap(ResponsePackage rp)
    {
        // Only _id is taken from the parsed WorldMapData and it overwrites tid. The other fields
        // of the response are not used here.
        WorldMapData data = rp.GetResData<WorldMapData>();
        Singleton<PlayerData>.Instance.tid = data._id;
    }
    /// <summary>
    /// 副本 列表数据
    /// </summary>
    /// <param name="EctypeConfig"></param>
    public void EctypeConfig(Action<ResponsePackage> proc)
    {
        // The response goes to the caller unparsed, and no arguments are sent.
        Singleton<HttpConnection>.Instance.Request("EctypeConfig", proc, true);
    }
    /// <summary>
    /// call 创建账号
    /// </summary>
    /// <param name="regist"></param>
    /// <param name="arg"></param>
    public void CreateAvata(Action<ResponsePackage> proc, params object[] arg)
    {

        // The arguments the caller passes are forwarded in the order given. This method does not
        // check or add any of them.
        Singleton<HttpConnection>.Instance.Request("createAvatar", proc, true, arg);
    }
    /// <summary>
    /// 兑换兑换码
    /// </summary>
    /// <param name="key"></param>
    public void UseKey(Action<ResponsePackage> proc, string key)
    {
        // The key string is sent unchanged. The caller reads the result from the response.
        Singleton<HttpConnection>.Instance.Request("useKey", proc, true, key);
    }
    /// <summary>
    /// 检查角色名
    /// </summary>
    /// <param name="check"></param>
    /// <param name="id"></param>
    public void CheckNickName(Action<bool> check, string name)
    {
        // The callback waits in checkNameCallback until checkName runs. A second call before the
        // first response replaces it.
        this.checkNameCallback = check;
        Singleton<HttpConnection>.Instance.Request("existPlayer", checkName, true, name);
    }
    /// <summary>
    /// 检查角色返回
    /// </summary>
    /// <param name="check"></param>
    private void checkName(ResponsePackage rp)
    {
        // Only the event name onExistNickname gives false. Any other event name gives true, so
        // true means no existing-name event came back, not that a success event did.
        if (rp.eventname == "onExistNickname")
        {
            this.checkNameCallback(false);
        }
        else
        {
            this.checkNameCallback(true);
        }
    }

    /// <summary>
    /// 保存角色
    /// </summary>
    /// <param name="save"></param>
    /// <param name="pr"></param>
    public void SavePlayer(Action<ResponsePackage> save, params object[] pr)
    {
        // The caller's arguments are forwarded as they are. This differs from the Save methods
        // below, which each build one dictionary.
        Singleton<HttpConnection>.Instance.Request("savePlayer", save,true, pr);
    }

    /// <summary>
    /// 登录
    /// </summary>
    /// <param name="login"></param>
    /// <param name="arg"></param>
    public void LoginLumi(Action<ResponsePackage> login, params object[] arg)
    {
        // The three login variants differ only in the event name. Each forwards its arguments
        // unchanged and hands the response to the caller.
        Singleton<HttpConnection>.Instance.Request("lumiSign", login, true, arg);
    }
    /// <summary>
    /// A游登录
    /// </summary>
    /// <param name="login"></param>
    /// <param name="arg"></param>
    public void LoginAGame(Action<ResponsePackage> login, params object[] arg)
    {
        Singleton<HttpConnection>.Instance.Request("asdkLogin", login, true, arg);
    }
    /// <summary>
    /// 登录
    /// </summary>
    /// <param name="login"></param>
    /// <param name="arg"></param>
    public void Login(Action<ResponsePackage> login, params object[] arg)
    {
        Singleton<HttpConnection>.Instance.Request("login", login, true, arg);
    }

    /// <summary>
    /// 注册
    /// </summary>
    /// <param name="regist"></param>
    /// <param name="arg"></param>
    public void Regist(Action<ResponsePackage> regist, params object[] arg)
    {
        // Registration arguments are forwarded in caller order with the loading flag on.
        Singleton<HttpConnection>.Instance.Request("register", regist, true, arg);
    }
    /// <summary>
    /// 请求账号
    /// </summary>
    /// <param name="req"></param>
    public void ReqAvata(Action<ResponsePackage> req)
    {
        // No arguments are sent, and the avatar list goes back to the caller unparsed.
        Singleton<HttpConnection>.Instance.Request("reqAvatarList", req, true);
    }
    /// <summary>
    /// 服务器配置获取
    /// </summary>
    public void GetServerConfig()
    {
        // Starts a two-step chain. Dropout handles this response and only then asks for the exp
        // config, so the exp settings are never fetched without a drop config response first.
        Singleton<HttpConnection>.Instance.Request("DropoutConfig", Dropout, true, "11");
    }
    /// <summary>
    /// 掉落翻倍
    /// </summary>
    /// <param name="rq"></param>
    private void Dropout(ResponsePackage rp)
    {
        // The multiple from the drop config becomes the reward multiplier. The exp request that
        // follows reuses the same ConfigRevData shape.
        ConfigRevData data = rp.GetResData<ConfigRevData>();
        Singleton<PlayerData>.Instance.SetMultReward(data.multiple);
        // The event name is sent as spelled here. Exp handles its response.
        Singleton<HttpConnection>.Instance.Request("EpxConfg", Exp, true, "11");
    }
    private void Exp(ResponsePackage rp)
    {
        ConfigRevData data = rp.GetResData<ConfigRevData>();
        // The double-exp window goes into the DynParty from the StartDate and EndtDate fields, and
        // the multiple becomes the exp multiplier.
        Singleton<PlayerData>.Instance.GetDynParty().SetDoubleExpTime(data.StartDate, data.EndtDate);
        Singleton<PlayerData>.Instance.SetMultExp(data.multiple);
    }

    /// <summary>
    /// 获取充值饿的钻石
    /// </summary>
    public void GetRecharge(Action<ResponsePackage> req)
    {
        // The reply comes straight back to the caller with the loading flag on.
        Singleton<HttpConnection>.Instance.Request("recharge", req, true, "11");
    }

    /// <summary>
    /// 获取活动时间
    /// </summary>
    public void GetWorldBossTime(Action<float> cb)
    {
        // bossTime is stored before the request. GetBossInfo is then reused with ResBossTime as
        // its handler and the loading flag on.
        bossTime = cb;
        GetBossInfo(ResBossTime, true);
    }
    private void ResBossTime(ResponsePackage rp)
    {
        BossInfo bossInfo = rp.GetResData<BossInfo>();
        if (bossTime != null)
        {
            // ComputeUseTime measures from startTime, and a positive result means the start has
            // passed. Then a chp of zero or less reports -99, and otherwise 0. A result of zero or
            // less reports its absolute value, so a start 300 units ahead reports 300. Exactly
            // zero also reports 0.
            int timePass = GameTimer.ComputeUseTime(long.Parse(bossInfo.startTime));
            //开始计时的时间比当前时间还大证明，boss活动已经开启
            if (timePass > 0)
            {                
                if (bossInfo.chp <= 0)
                {
                    bossTime(-99);
                }
                else
                {
                    bossTime(0);
                }

            }
            else
            {
                //活动未开启
                bossTime((Mathf.Abs(timePass)));
            }            
        }
    }

    /// <summary>
    /// 获取活动Boss信息
    /// </summary>
    public void GetBossInfo(Action<ResponsePackage> boss, bool showLoading)
    {
        // This serves both callers with their own handlers and loading flag, and ResBossTime is
        // one of them.
        Singleton<HttpConnection>.Instance.Request("reqBossInfo", boss, showLoading, "11");
    }
    /// <summary>
    /// 获取Boss雷达
    /// </summary>
    /// <param name="score"></param>
    public void GetBossScore(Action<ResponsePackage> score, bool showLoading = false)
    {
        // Resends the first three InitAttackBoss arguments with a final 0, where AttackBoss sends
        // the damage.
        Singleton<HttpConnection>.Instance.Request("bossScore", score, showLoading, worldBossArg[0], worldBossArg[1], worldBossArg[2], 0);
    }
    /// <summary>
    /// 屠Boss
    /// </summary>
    /// <param name="atk"></param>
    public void InitAttackBoss(Action<ResponsePackage> atk, params object[] arg)
    {
        // The arguments are kept before the request, so GetBossScore and AttackBoss can resend
        // them even while this request is in flight.
        worldBossArg = arg;
        Singleton<HttpConnection>.Instance.Request("attackBoss", atk, true, arg);
    }
    /// <summary>
    /// 获取活动排名奖励
    /// </summary>
    /// <param name="rewards"></param>
    public void GetBossReward(Action<ResponsePackage> rewards)
    {
        // The reward list goes to the caller unparsed.
        Singleton<HttpConnection>.Instance.Request("bossRewardList", rewards, true, "1");
    }
    /// <summary>
    /// 刷新掉血
    /// </summary>
    /// <param name="boss"></param>
    /// <param name="atk"></param>
    public void AttackBoss(Action<ResponsePackage> boss, long atk)
    {
        // When isAtkBoss is false nothing is sent and the callback never runs. Otherwise the first
        // three stored boss arguments are sent with the damage value, without the loading
        // indicator.
        if (Singleton<PlayerData>.Instance.isAtkBoss)
            Singleton<HttpConnection>.Instance.Request("attackBoss", boss, false, worldBossArg[0], worldBossArg[1], worldBossArg[2], atk);
    }
    /// <summary>
    /// 道具上报 - 道具开启
    /// </summary>
    /// <param name="nickName"></param>
    /// <param name="propsId"></param>
    /// <param name="propsName"></param>
    /// <param name="count"></param>
    public void PropsOut(string nickName, string propsId, string propsName, int count)
    {
        // A count of zero sends nothing. Any other count, negative ones included, is reported.
        if (count == 0) return;
        Singleton<HttpConnection>.Instance.Request("propsOut", null, false, nickName, propsId, propsName, count);
    }
    /// <summary>
    /// 道具上报 - 道具使用
    /// </summary>
    /// <param name="nickName"></param>
    /// <param name="propsId"></param>
    /// <param name="propsName"></param>
    /// <param name="count"></param>
    public void PropsUse(string nickName, string propsId, string propsName, int count)
    {
        // Like PropsOut, only a count of exactly zero is skipped.
        if (count == 0) return;
        Singleton<HttpConnection>.Instance.Request("propsUse", null, false, nickName, propsId, propsName, count);
    }

    /// <summary>
    /// 获取签到信息
    /// </summary>
    /// <param name="back"></param>
    public void GetSignConfig(Action<ResponsePackage> back)
    {
        // The sign-in config comes back to the caller with the loading flag on.
        Singleton<HttpConnection>.Instance.Request("signConfig", back, true);
    }

    /// <summary>
    /// 获取符合条件随机玩家 - 翻牌数据
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="count"></param> 需要的玩家数
    public void GetRandomPlayer(Action callback, int count)
    {
        // The callback, the target count and a fresh list are set before the first request,
        // because RandomPlayer keeps requesting until the list reaches the count.
        bossCallBack = callback;
        getPlayerCount = count;
        players = new List<PlayerPackage_R2>();
        // The mask loading indicator is shown here before the first request. No line in this class
        // hides it.
        TipTools.ShowMaskLoading();
        Singleton<HttpConnection>.Instance.Request("randomPlayer", RandomPlayer, true, "11");
    }

    /// <summary>
    /// 随机玩家创建
    /// </summary>
    /// <param name="rp"></param>
    private void RandomPlayer(ResponsePackage rp)
    {
        // A response that fails to parse as PlayerPackage_R2 is dropped and is not counted, but
        // the loop still asks for another player.
        PlayerPackage_R2 player = null;
        bool fromServer = true;
        try
        {
            player = rp.GetResData<PlayerPackage_R2>();
        }
        catch (Exception)
        {
            fromServer = false;
        }
        if (fromServer)
        {
            players.Add(player);
        }
        // Example with a count of 3: after two good responses and one that fails to parse, the
        // list holds 2 and another request goes out. The next good response makes 3, so the
        // players are created and the callback runs.
        if (players.Count == getPlayerCount)
        {
            Singleton<PlayerData>.Instance.CreateOtherPlayer(players);
            if (bossCallBack != null)
            {
                bossCallBack();
            }
            bossCallBack = null;
        }
        else
        {
            // The follow-up request reuses this method as its handler. That is what makes each
            // response trigger the next request until the count matches.
            Singleton<HttpConnection>.Instance.Request("randomPlayer", RandomPlayer, true, "11");
        }
    }

    /// <summary>
    /// 获取各服状态
    /// </summary>
    /// <param name="back"></param>
    public void SvrStatus(Action<ResponsePackage> back)
    {
        // The loading flag is off, so the request runs without the loading indicator.
        Singleton<HttpConnection>.Instance.Request("svrStatus", back, false);
    }

    /// <summary>
    /// 序列码判断
    /// </summary>
    /// <param name="RepeatBack"></param>
    public void RepeatEquipment(Action<ResponsePackage> RepeatBack)
    {
        // The device's unique identifier is sent with the request. The caller reads the response.
        Singleton<HttpConnection>.Instance.Request("repeatEquipment", RepeatBack, false, SystemInfo.deviceUniqueIdentifier);
    }
    /// <summary>
    /// 序列码绑定账号
    /// </summary>
    public void BindEquipment()
    {

        // BindBack handles the response, and only a bindFail event makes it send the request
        // again.
        Singleton<HttpConnection>.Instance.Request("bindEquipment", BindBack, false, SystemInfo.deviceUniqueIdentifier);
    }

    private void BindBack(ResponsePackage rp)
    {
        // bindFail resends the same request with this handler, so it repeats while the server
        // keeps answering bindFail. bindSuccess and any other event name end the chain with
        // nothing done.
        if (rp.eventname == "bindFail")
        {
            Singleton<HttpConnection>.Instance.Request("bindEquipment", BindBack, false, SystemInfo.deviceUniqueIdentifier);
        }
        else if (rp.eventname == "bindSuccess")
        {
        }
    }
    /// <summary>
    /// Unlike the other callback fields, this one is not cleared after it runs. It stays until the
    /// next SynServerTime call replaces it.
    /// </summary>
    Action synTimeBack;
    /// <summary>
    /// 同步服务器时间
    /// </summary>
    public void SynServerTime(Action back)
    {
        // The callback is stored first, and SynTime runs it after the clock is synced.
        this.synTimeBack = back;
        Singleton<HttpConnection>.Instance.Request("timestamp", SynTime, true);
    }
    /// <summary>
    /// 同步服务器
    /// </summary>
    /// <param name="rp"></param>
    private void SynTime(ResponsePackage rp)
    {
        // GameTimer.SynTime runs before the callback, so code in the callback already sees the
        // synced server time.
        TimeStamp timeStamp = rp.GetResData<TimeStamp>();
        GameTimer.SynTime(timeStamp.timestamp);
        if (this.synTimeBack != null)
            synTimeBack();
    }
    /// <summary>
    /// 获取游戏公告
    /// </summary>
    /// <param name="back"></param>
    public void GetNotice(Action<ResponsePackage> callBack)
    {
        // The notice comes back to the caller with the loading flag on.
        Singleton<HttpConnection>.Instance.Request("notice", callBack, true, "11");
    }
    /// <summary>
    /// 获取账户时间戳
    /// </summary>
    /// <param name="rp"></param>
    public void GetSeverTimeStamp(Action<ResponsePackage> rp)
    {
        // Uses the same event as SynServerTime but hands the raw response to the caller, so
        // GameTimer is not synced by this path.
        Singleton<HttpConnection>.Instance.Request("timestamp", rp, false);
    }
    /// <summary>
    /// 更新GM等级
    /// </summary>
    /// <param name="rp"></param>
    public void UpLv(Action<ResponsePackage> rp)
    {
        // No arguments are sent, and the response goes back to the caller.
        Singleton<HttpConnection>.Instance.Request("uplv", rp, true);
    }
    /// <summary>
    /// 获取服务器时间戳
    /// </summary>
    public void GetTimeStamp(Action callback)
    {
        // DefaultTimeStamp handles the response. It applies the month, day and hour resets and
        // then runs this callback once.
        this.timeCallBack = callback;
        Singleton<HttpConnection>.Instance.Request("timestamp", DefaultTimeStamp, true, "11");
    }
    /// <summary>
    /// 得到默认时间戳
    /// </summary>
    /// <param name="rp"></param>
    private void DefaultTimeStamp(ResponsePackage rp)
    {
        // The previous time comes from tempLoginTime and the server time from this response. Both
        // are turned into DateTime with the same GameTimer call, so the comparison is done in one
        // time base.
        TimeStamp data = rp.GetResData<TimeStamp>();
        //上次登录时间
        DateTime preTime = GameTimer.CreateServerDataTime(Singleton<PlayerData>.Instance.tempLoginTime);
        //服务器时间
        DateTime serverTime = GameTimer.CreateServerDataTime(data.timestamp);
        Debug.Log("上一次登录时间:" + preTime);
        Debug.Log("服务器当前时间:" + serverTime);

        //月被重置了
        if (preTime.Month != serverTime.Month || preTime.Year != serverTime.Year)
        {
            Singleton<PlayerData>.Instance.ResetMonthSys();
        }
        //天重置了
        if (preTime.Day != serverTime.Day)
        {
            Singleton<PlayerData>.Instance.ResetDaySys();
            // The server hour is moved up by 24 so the count goes across midnight. For example, a
            // previous hour of 22 and a server hour of 3 give 27 - 22 = 5, so ResetHourSys gets
            // 23, 24, 25, 26 and 27. Values above 23 are passed on as they are. The count assumes
            // a gap of one day, whatever the actual gap is.
            int svrTime = serverTime.Hour;
            //跨天的时间要手动增加24小时
            svrTime += 24;
            //获取经过了多少小时，循环计算重置小时计算器
            int passHour = (svrTime- preTime.Hour);
            for (int i = 0; i <passHour; i++)
            {
                Singleton<PlayerData>.Instance.ResetHourSys(preTime.Hour + (i + 1));
            }
        }
        else
        {
            //小时被重置了
            if (preTime.Hour != serverTime.Hour)
            {
                // On the same day, a previous hour of 8 and a server hour of 11 call ResetHourSys
                // with 9, 10 and 11. If the server hour is below the previous one, passHour is
                // negative and the loop does not run.
                int svrTime = serverTime.Hour;
                int passHour = (svrTime- preTime.Hour);
                for (int i = 0; i < passHour; i++)
                {
                    Singleton<PlayerData>.Instance.ResetHourSys(preTime.Hour + (i + 1));
                }
            }
        }

        
        
        
        // The new timestamp becomes the baseline for the next comparison. SetPreLoginTime runs
        // before the SavePlayerData call at the end, and that call sends PlayerData.preLoginTime
        // to the server.
        Singleton<PlayerData>.Instance.tempLoginTime = data.timestamp;
        Singleton<PlayerData>.Instance.SetPreLoginTime(data.timestamp);
        if (this.timeCallBack != null)
        {
            // The callback runs once and is cleared, and only then is the player data saved.
            this.timeCallBack();
            this.timeCallBack = null;
        }
        //保存一次 防止因为异常登录导致的玩家数据没有更新的问题
        Singleton<BatNet>.Instance.SavePlayerData();
    }
    /// <summary>
    /// 获取体验佣兵
    /// </summary>
    /// <param name="callback"></param>
    public void GetTryMercenary(Action callback)
    {
        // TryMercenary handles the response. It runs mercenaryCallBack whether or not the parsing
        // and placement succeed.
        mercenaryCallBack = callback;
        Singleton<HttpConnection>.Instance.Request("MercenaryConfig", TryMercenary, true, "11");
    }

    /// <summary>
    /// 体验佣兵
    /// </summary>
    /// <param name="rp"></param>
    private void TryMercenary(ResponsePackage rp)
    {
        try
        {

            // The whole handler is inside the try, so any exception here, from parsing or from
            // int.Parse on a mid, goes to the catch. The callback still runs after it.
            List<TryMerRevData> datas = rp.GetResData<List<TryMerRevData>>();
            List<MercenarInfo> mInfos = Singleton<PlayerData>.Instance.GetAllMercenarInfo();
            if (datas.Count == 0) UnloadMercenar();

            // Any mercenary in state 6 whose id is not the first entry's mid causes
            // UnloadMercenar. That removes every state-6 mercenary from the lineup and closes them
            // before the new trial one is set.
            for (int j = 0; j < mInfos.Count; j++)
            {
                if (mInfos[j].GetState() == 6 && mInfos[j].GetId() != int.Parse(datas[0].mid))
                {
                    UnloadMercenar();
                }
            }
            // Only the first entry's mid is stored as the trial mercenary id. Later entries can
            // still be set up by the loop below.
            Singleton<PlayerData>.Instance.SetTryMercanaryID(int.Parse(datas[0].mid));

            for (int i = 0; i < datas.Count; i++)
            {
                //设置体验开始结束时间 只能有一个
                if (i == 0)
                    Singleton<PlayerData>.Instance.GetDynParty().SetMerTryTime(datas[i].Start, datas[i].End);

                // Entries still inside their window are set up, and expired ones cause
                // UnloadMercenar. For example, a Start of 1000 and an End of 1600 give a duration
                // of 600: a passTime of 200 keeps it, and 700 unloads.
                int passTime = GameTimer.ComputeUseTime(datas[i].Start);
                int tryDuration = datas[i].End - datas[i].Start;
                if (passTime < tryDuration)
                {
                    var mInfo = Singleton<PlayerData>.Instance.GetMercenaryById(int.Parse(datas[i].mid));
                    if (mInfo == null)
                    {
                        Debug.LogError("server congig mercenreinfo id is not find  id = " + datas[i].mid);
                    }
                    else if (mInfo.GetState() == 0)
                    {
                        // Only a mercenary in state 0 is switched to trial, at the player's
                        // current level. A mercenary in any other state is left as it is.
                        mInfo.SetTry(Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetLv());
                        // Auto-placement happens only when fewer than three mercenaries are in use
                        // and the mercenary guide is no longer needed.
                        if (Singleton<PlayerData>.Instance.selfData.GetUseMercenarCount() < 3 && !Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.Mercenary))
                        {
                            var currMercenarInfo = Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar();

                            // A BOSS-type mercenary can only take slot 2, and only if the slot is
                            // empty and the player's level reaches that slot's unlock level. Other
                            // types take the first empty unlocked slot of 0 and 1, and break stops
                            // them from filling both.
                            if (mInfo.GetMercanarType() == MercenarType.BOSS)
                            {
                                if (currMercenarInfo[2] == null && Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetLv() >= GameDB.GetSettings().GetMerUnloack(2))
                                {
                                    Singleton<PlayerData>.Instance.selfData.SetCurrentMercenar(2, mInfo);
                                }

                            }
                            else
                            {
                                for (int c = 0; c < 2; c++)
                                {
                                    if (currMercenarInfo[c] == null && Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetLv() >= GameDB.GetSettings().GetMerUnloack(c))
                                    {
                                        Singleton<PlayerData>.Instance.selfData.SetCurrentMercenar(c, mInfo);
                                        break;
                                    }

                                }
                            }
                        }                    
                    }
                }
                else
                {
                    UnloadMercenar();
                }
            }
        }
        catch (Exception)
        {
            // The exception is only logged. Any state changed before the failing line stays
            // changed, and the callback below still runs.
            Debug.Log("isbaset sererer........ new exceiton...............");
        }
        if (mercenaryCallBack != null)
        {
            mercenaryCallBack();
            mercenaryCallBack = null;
        }
    }

    /// <summary>
    /// 卸下佣兵
    /// </summary>
    private void UnloadMercenar()
    {
        // First every lineup slot holding a state-6 mercenary is set to null. Then every state-6
        // mercenary in the full list gets SetClose, so both the lineup and the list are updated.
        for (int i = 0; i < Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar().Length; i++)
        {

            var mInfo = Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar()[i];
            if (mInfo != null && mInfo.GetState() == 6)
            {
                Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar()[i] = null;
            }
        }



        var core_list = Singleton<PlayerData>.Instance.GetAllMercenarInfo();
        for (int h = 0; h < core_list.Count; h++)
        {
            if (core_list[h] != null && core_list[h].GetState() == 6)
            {
                core_list[h].SetClose();
            }
        }
    }




    /// <summary>
    /// level
    /// </summary>
    public void SaveLevels()
    {
        // Each level info is copied into an nLevelData snapshot. This save and the two shop saves
        // send savePlayer with the loading flag off.
        List<nLevelData> levelData = new List<nLevelData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetAllLevelInfo().Count; i++)
        {
            levelData.Add(new nLevelData(Singleton<PlayerData>.Instance.GetAllLevelInfo()[i]));
        }
        Dictionary<string, object> vs = new Dictionary<string, object>();
        // Dictionary keys are the field names the server stores, spelled as they are sent, so
        // renaming a key changes which field gets saved.
        vs.Add("nLevelList", levelData);
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, false, vs);
    }

    /// <summary>
    /// merance
    /// </summary>
    public void SaveMercanars()
    {
        // The full mercenary list and the current lineup go in one request, so the saved lineup
        // matches the saved list.
        List<nMercenarData> mercenarData = new List<nMercenarData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetAllMercenarInfo().Count; i++)
        {
            mercenarData.Add(new nMercenarData(Singleton<PlayerData>.Instance.GetAllMercenarInfo()[i]));
        }
        Dictionary<string, object> vs = new Dictionary<string, object>();
        vs.Add("nMercanarList", mercenarData);
        vs.Add("currentMercanar", Singleton<PlayerData>.Instance.selfData.GetCurrentMercenarSave());
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }

    /// <summary>
    /// /equip
    /// </summary>
    public void SaveEquip()
    {
        // The equipment list, both equipment sets, the fashion set and the two flags that choose
        // between them are saved together. SaveAllItem sends the same keys.
        Dictionary<string, object> vs = new Dictionary<string, object>();
        List<nItemData> equipData = new List<nItemData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetBag().equipList.Count; i++)
        {
            equipData.Add(new nItemData(Singleton<PlayerData>.Instance.GetBag().equipList[i]));
        }
        vs.Add("equipItems", equipData);
        vs.Add("currentEquips", Singleton<PlayerData>.Instance.GetEquipsSaveData());
        vs.Add("currentEquips2", Singleton<PlayerData>.Instance.GetEquips2SaveData());
        vs.Add("currentFashion", Singleton<PlayerData>.Instance.GetCurrentFashionSaveData());
        vs.Add("isFashion", Singleton<PlayerData>.Instance.selfData.UseFashion());
        vs.Add("isEquip2", Singleton<PlayerData>.Instance.selfData.UseEquip2());
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }

    /// <summary>
    /// achievement 成就
    /// </summary>
    public void SaveAchievements()
    {
        // The key is sent as spelled here, and renaming it breaks the match with the stored field.
        List<nAchieveData> achieveData = new List<nAchieveData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetAllAchieve().Count; i++)
        {
            achieveData.Add(new nAchieveData(Singleton<PlayerData>.Instance.GetAllAchieve()[i]));
        }
        Dictionary<string, object> vs = new Dictionary<string, object>();
        vs.Add("nAcheiveList", achieveData);
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);

    }

    /// <summary>
    /// task 任务
    /// </summary>
    public void SaveTasks()
    {
        // Liveness and the task box state are sent with the task list, so one save keeps all three
        // consistent.
        List<nTaskData> taskData = new List<nTaskData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetAllTask().Count; i++)
        {
            taskData.Add(new nTaskData(Singleton<PlayerData>.Instance.GetAllTask()[i]));
        }
        Dictionary<string, object> vs = new Dictionary<string, object>();
        vs.Add("nTaskList", taskData);
        vs.Add("taskLiveness", Singleton<PlayerData>.Instance.GetTaskLiveness());
        vs.Add("taskBox", Singleton<PlayerData>.Instance.GetTaskBoxState());
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }

    /// <summary>
    /// skill
    /// </summary>
    public void SaveSkills()
    {

        // The skills come from selfData, not from PlayerData itself.
        List<nSkilldata> skillData = new List<nSkilldata>();

        for (int i = 0; i < Singleton<PlayerData>.Instance.selfData.GetAllSkill().Count; i++)
        {
            skillData.Add(new nSkilldata(Singleton<PlayerData>.Instance.selfData.GetAllSkill()[i]));
        }
        Dictionary<string, object> vs = new Dictionary<string, object>();
        vs.Add("nSkillList", skillData);

        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }

    /// <summary>
    /// exercise
    /// </summary>
    public void SaveExecises()
    {

        // SaveAllItem sends the same list under the same key.
        List<nExerciseData> exreciseData = new List<nExerciseData>();

        for (int i = 0; i < Singleton<PlayerData>.Instance.selfData.GetAllExrecises().Count; i++)
        {
            exreciseData.Add(new nExerciseData(Singleton<PlayerData>.Instance.selfData.GetAllExrecises()[i]));
        }
        Dictionary<string, object> vs = new Dictionary<string, object>();
        vs.Add("nExreciseList", exreciseData);

        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }

    /// <summary>
    /// 引导
    /// </summary>
    public void SaveGuides(bool[] GuideState)
    {
        // The guide flags are sent as the array passed in, without any copy or check.
        Dictionary<string, object> vs = new Dictionary<string, object>();
        vs.Add("GuideState", GuideState);
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }

    /// <summary>
    /// 保存已经使用的技能
    /// </summary>
    public void SaveArenaUsedSkillList(List<int> saveList)
    {
        // The arena and battle skill lists are saved under separate keys from the lists passed in.
        Dictionary<string, object> vs = new Dictionary<string, object>();
        vs.Add("arenaUsedSkillList", saveList);
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }
    /// <summary>
    /// 保存已经使用的技能
    /// </summary>
    public void SaveBattleUsedSkillList(List<int> GetBattleUsedSkillList)
    {
        Dictionary<string, object> vs = new Dictionary<string, object>();
        vs.Add("battleUsedSkillList", GetBattleUsedSkillList);
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }


    /// <summary>
    /// 宝箱
    /// </summary>
    public void SaveTreasure()
    {
        // The chest odds go with the treasure list in the same request.
        List<nTreasureData> TreasureData = new List<nTreasureData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetTreasureList().Count; i++)
        {
            TreasureData.Add(new nTreasureData(Singleton<PlayerData>.Instance.GetTreasureList()[i]));
        }
        Dictionary<string, object> vs = new Dictionary<string, object>();
        vs.Add("nTreasureList", TreasureData);
        vs.Add("chestOdds", Singleton<PlayerData>.Instance.GetChestOdds());
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }

    /// <summary>
    /// 签到奖励次数
    /// </summary>
    public void SaveSignReward()
    {
        Dictionary<string, object> vs = new Dictionary<string, object>();
        // The sign-in info is wrapped in nSignRewardInfo before sending.
        vs.Add("signInfo", new nSignRewardInfo(Singleton<PlayerData>.Instance.GetSignInfo()));
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }

    /// <summary>
    /// 保存商店
    /// </summary>
    public void SaveShopItem()
    {
        // Each shop item is turned into nItemData, the same type used for the bag lists. Like
        // SaveLevels, this save runs without the loading indicator.
        List<nItemData> shopItemList = new List<nItemData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetShopItemList().Count; i++)
        {
            shopItemList.Add(new nItemData(Singleton<PlayerData>.Instance.GetShopItemList()[i]));
        }
        Dictionary<string, object> vs = new Dictionary<string, object>();
        vs.Add("shopItemList", shopItemList);

        Singleton<HttpConnection>.Instance.Request("savePlayer", null, false, vs);
    }

    /// <summary>
    /// 保存水果机
    /// </summary>
    /// <param name="luckCounts"></param>
    public void SaveFruitLuck()
    {
        Dictionary<string, object> vs = new Dictionary<string, object>();
        // The fruit-machine luck counts are sent as PlayerData returns them.
        vs.Add("luckCounts", Singleton<PlayerData>.Instance.GetFruitLuck());
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }

    /// <summary>
    /// 保存竞技场商店
    /// </summary>
    public void SaveArenaShopItem()
    {
        // Same shape as SaveShopItem, but under the arena shop key and from the arena list.
        List<nItemData> arenShopItemList = new List<nItemData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetArenaShopItemList().Count; i++)
        {
            arenShopItemList.Add(new nItemData(Singleton<PlayerData>.Instance.GetArenaShopItemList()[i]));
        }
        Dictionary<string, object> vs = new Dictionary<string, object>();
        vs.Add("arenaShopItemList", arenShopItemList);

        Singleton<HttpConnection>.Instance.Request("savePlayer", null, false, vs);
    }

    /// <summary>
    /// 保存月卡
    /// </summary>
    public void SaveMonthCard()
    {
        Dictionary<string, object> vs = new Dictionary<string, object>();
        // These two keys are also sent by SavePlayerData, so either save updates the month card
        // fields.
        vs.Add("hasMonthCard", Singleton<PlayerData>.Instance.HasMonthCard());
        vs.Add("monthCardCount", Singleton<PlayerData>.Instance.GetMonthCardCount());
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }

    /// <summary>
    /// 保存竞技场次数
    /// </summary>
    public void SaveArenaCounts()
    {
        Dictionary<string, object> vs = new Dictionary<string, object>();
        // The arena times, counts and arena lineup are saved together.
        vs.Add("arenaTimes", Singleton<PlayerData>.Instance.GetArenaTimes());
        vs.Add("arenaCounts", Singleton<PlayerData>.Instance.GetArenaCounts());
        vs.Add("arenaCurrentMercanar", Singleton<PlayerData>.Instance.selfData.GetArenaCurrentMercenarSave());
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }

    /// <summary>
    /// 保存诅咒抽奖
    /// </summary>
    public void SaveLuckData()
    {
        Dictionary<string, object> vs = new Dictionary<string, object>();
        // The draw data is wrapped in nLuckDrawData before sending.
        vs.Add("luckDrawData", new nLuckDrawData(Singleton<PlayerData>.Instance.GetLuckDraw()));
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }
    /// <summary>
    /// Sends the value from GetMerPuzzle under its own key, with the loading flag on.
    /// </summary>
    public void SaveMerPuzzle()
    {
        Dictionary<string, object> vs = new Dictionary<string, object>();
        vs.Add("isMerPuzzle", Singleton<PlayerData>.Instance.GetMerPuzzle());
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }
    /// <summary>
    /// Sends the value from GetBuyState under its own key.
    /// </summary>
    public void SaveBuyState()
    {
        Dictionary<string, object> vs = new Dictionary<string, object>();
        vs.Add("BuyState", Singleton<PlayerData>.Instance.GetBuyState());
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }

    /// <summary>
    /// 七日签到
    /// </summary>
    public void SaveSevenCount()
    {
        // The count and the show flag of the seven-day sign-in are saved together.
        Dictionary<string, object> vs = new Dictionary<string, object>();
        vs.Add("SevenCount", Singleton<PlayerData>.Instance.GetSevenCount());
        vs.Add("SevenIsShow", Singleton<PlayerData>.Instance.GetSevenIsShow());
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }
    /// <summary>
    /// 玩家数据保存 
    /// </summary>
    public void SavePlayerData()
    {
        // This is the broadest non-item save. SaveItemByType uses it for currency-like types, and
        // DefaultTimeStamp calls it after every time check.
        Dictionary<string, object> vs = new Dictionary<string, object>();
        vs.Add("nickName", Singleton<PlayerData>.Instance.GetNickName());
        vs.Add("killCount", Singleton<PlayerData>.Instance.GetKillCount());
        // The explicit casts to long and bool fix the types placed in the object dictionary, and
        // so the form sent to the server.
        vs.Add("preLoginTime", (long)Singleton<PlayerData>.Instance.preLoginTime);
        vs.Add("worldBossHurt", Singleton<PlayerData>.Instance.GetWorldBossHurt());
        vs.Add("vip", Singleton<PlayerData>.Instance.GetVip());
        vs.Add("vipExp", Singleton<PlayerData>.Instance.GetVipExp());
        vs.Add("autoFight", Singleton<PlayerData>.Instance.AutoFight());
        vs.Add("mopUp", Singleton<PlayerData>.Instance.MopUp());
        vs.Add("force", new nForceData(Singleton<PlayerData>.Instance.selfData.GetForceInfo()));
        vs.Add("fight", new nFightData(Singleton<PlayerData>.Instance.selfData.GetFight()));
        vs.Add("firstPay", Singleton<PlayerData>.Instance.FirstPays());
        vs.Add("mails", Singleton<PlayerData>.Instance.GetMails());
        vs.Add("role", new nRoleDate(Singleton<PlayerData>.Instance.selfData.GetRoleInfo()));
        vs.Add("power", new nPowerInfo(Singleton<PlayerData>.Instance.GetPowerInfo()));
        vs.Add("freeRelive", Singleton<PlayerData>.Instance.GetFreeRelive());
        vs.Add("shopRefreshCount", Singleton<PlayerData>.Instance.GetRefreshShopcount());
        vs.Add("arenaShopRefreshCount", Singleton<PlayerData>.Instance.GetArenaRefreshShopcount());
        vs.Add("DToMCount", Singleton<PlayerData>.Instance.GetDToMCount());
        vs.Add("hasMonthCard", Singleton<PlayerData>.Instance.HasMonthCard());
        vs.Add("monthCardCount", Singleton<PlayerData>.Instance.GetMonthCardCount());
        vs.Add("startBossCdTime", (long)Singleton<PlayerData>.Instance.startBossCdTime);
        vs.Add("isTutoria", (bool)Singleton<PlayerData>.Instance.isTutoria);
        vs.Add("buyMonthCardTime", Singleton<PlayerData>.Instance.GetBuyMonthCardTime());
        vs.Add("teamBatCount", Singleton<PlayerData>.Instance.GetTeamBatCount());

        vs.Add("merShop", new nMerShopInfo(Singleton<PlayerData>.Instance.GetMerShop()));
        vs.Add("language", TextTool.currentLanguage);
        // Language, a fixed version string and GameConst.Platform are sent with every save from
        // this method.
        vs.Add("version", "1.4.0");
        vs.Add("platform", GameConst.Platform);
        // The game money bag list is included here as well as in SaveAllItem, so the currency
        // types routed here by SaveItemByType get their bag entries saved.
        List<nItemData> gameMoneyData = new List<nItemData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetBag().gameMoneyList.Count; i++)
        {
            gameMoneyData.Add(new nItemData(Singleton<PlayerData>.Instance.GetBag().gameMoneyList[i]));
        }
        vs.Add("gameMoneyItems", gameMoneyData);
        Singleton<HttpConnection>.Instance.Request("savePlayer", null,true, vs);
    }

    /// <summary>
    /// 單獨保存芯片
    /// </summary>
    public void SaveEquipMercanarChip()
    {
        // Saves only the mercenary chip bag list. SaveItemByType calls it for MERCENARY_CHIP
        // items.
        Dictionary<string, object> vs = new Dictionary<string, object>();
        List<nItemData> equipMercanarChipData = new List<nItemData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetBag().mercanarChipList.Count; i++)
        {
            equipMercanarChipData.Add(new nItemData(Singleton<PlayerData>.Instance.GetBag().mercanarChipList[i]));
        }
        vs.Add("mercanarChipItems", equipMercanarChipData);
        Singleton<HttpConnection>.Instance.Request("savePlayer",null, true, vs);
    }
    /// <summary>
    /// 保存装备的芯片
    /// </summary>
    public void SaveEquipAdvList()
    {
        // Saves only the equipment advance list. SaveItemByType sends every item type without its
        // own case here.
        Dictionary<string, object> vs = new Dictionary<string, object>();
        List<nItemData> equipAdvanceData = new List<nItemData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetBag().equipAdvanceList.Count; i++)
        {
            equipAdvanceData.Add(new nItemData(Singleton<PlayerData>.Instance.GetBag().equipAdvanceList[i]));
        }
        vs.Add("equipAdvanceItems", equipAdvanceData);
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }
    /// <summary>
    /// 保存锻炼的芯片列表
    /// </summary>
    public void SaveExreciseChipList()
    {
        // Exercise chips are saved apart from the exercises themselves, which SaveExecises sends.
        Dictionary<string, object> vs = new Dictionary<string, object>();
        List<nItemData> exreciseChipData = new List<nItemData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetBag().exreciseChipList.Count; i++)
        {
            exreciseChipData.Add(new nItemData(Singleton<PlayerData>.Instance.GetBag().exreciseChipList[i]));
        }
        vs.Add("exreciseChipItems", exreciseChipData);
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }
    /// <summary>
    /// 保存装备的芯片
    /// </summary>
    public void SaveEquipChips()
    {
        // Equipment chips are saved apart from the equipment list, which SaveEquip sends.
        Dictionary<string, object> vs = new Dictionary<string, object>();
        List<nItemData> equipChipData = new List<nItemData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetBag().equipChipList.Count; i++)
        {
            equipChipData.Add(new nItemData(Singleton<PlayerData>.Instance.GetBag().equipChipList[i]));
        }
        vs.Add("equipChipItems", equipChipData);
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }

    /// <summary>
    /// 保存道具
    /// </summary>
    public void SaveAllItem()
    {

        // Sends in a single savePlayer request the same keys that SaveEquip, SaveEquipChips,
        // SaveExecises, SaveExreciseChipList, SaveMercanars, SaveEquipMercanarChip,
        // SaveEquipAdvList and the game money part of SavePlayerData send separately.
        Dictionary<string, object> vs = new Dictionary<string, object>();
        List<nItemData> equipData = new List<nItemData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetBag().equipList.Count; i++)
        {
            equipData.Add(new nItemData(Singleton<PlayerData>.Instance.GetBag().equipList[i]));
        }
        vs.Add("equipItems", equipData);
        vs.Add("currentEquips", Singleton<PlayerData>.Instance.GetEquipsSaveData());
        vs.Add("currentEquips2", Singleton<PlayerData>.Instance.GetEquips2SaveData());
        vs.Add("currentFashion", Singleton<PlayerData>.Instance.GetCurrentFashionSaveData());
        vs.Add("isFashion", Singleton<PlayerData>.Instance.selfData.UseFashion());
        vs.Add("isEquip2", Singleton<PlayerData>.Instance.selfData.UseEquip2());


        List<nItemData> equipChipData = new List<nItemData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetBag().equipChipList.Count; i++)
        {
            equipChipData.Add(new nItemData(Singleton<PlayerData>.Instance.GetBag().equipChipList[i]));
        }
        vs.Add("equipChipItems", equipChipData);


        List<nExerciseData> exreciseData = new List<nExerciseData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.selfData.GetAllExrecises().Count; i++)
        {
            exreciseData.Add(new nExerciseData(Singleton<PlayerData>.Instance.selfData.GetAllExrecises()[i]));
        }
        vs.Add("nExreciseList", exreciseData);


        List<nItemData> exreciseChipData = new List<nItemData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetBag().exreciseChipList.Count; i++)
        {
            exreciseChipData.Add(new nItemData(Singleton<PlayerData>.Instance.GetBag().exreciseChipList[i]));
        }
        vs.Add("exreciseChipItems", exreciseChipData);


        List<nMercenarData> mercenarData = new List<nMercenarData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetAllMercenarInfo().Count; i++)
        {
            mercenarData.Add(new nMercenarData(Singleton<PlayerData>.Instance.GetAllMercenarInfo()[i]));
        }
        vs.Add("nMercanarList", mercenarData);
        vs.Add("currentMercanar", Singleton<PlayerData>.Instance.selfData.GetCurrentMercenarSave());


        List<nItemData> equipMercanarChipData = new List<nItemData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetBag().mercanarChipList.Count; i++)
        {
            equipMercanarChipData.Add(new nItemData(Singleton<PlayerData>.Instance.GetBag().mercanarChipList[i]));
        }
        vs.Add("mercanarChipItems", equipMercanarChipData);
        List<nItemData> equipAdvanceData = new List<nItemData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetBag().equipAdvanceList.Count; i++)
        {
            equipAdvanceData.Add(new nItemData(Singleton<PlayerData>.Instance.GetBag().equipAdvanceList[i]));
        }
        vs.Add("equipAdvanceItems", equipAdvanceData);

        List<nItemData> gameMoneyData = new List<nItemData>();
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetBag().gameMoneyList.Count; i++)
        {
            gameMoneyData.Add(new nItemData(Singleton<PlayerData>.Instance.GetBag().gameMoneyList[i]));
        }
        vs.Add("gameMoneyItems", gameMoneyData);

        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }
    /// <summary>
    /// 保存飞船信息
    /// </summary>
    public void SaveDynParty()
    {
        // The DynParty, which also holds the double-exp and trial-mercenary windows set by the
        // handlers above, is wrapped in nDynPartyInfo.
        Dictionary<string, object> vs = new Dictionary<string, object>();
        vs.Add("dInfo", new nDynPartyInfo(Singleton<PlayerData>.Instance.GetDynParty()));
        Singleton<HttpConnection>.Instance.Request("savePlayer", null, true, vs);
    }
    /// <summary>
    /// 通过类型保存道具
    /// </summary>
    /// <param name="item"></param>
    public void SaveItemByType(ItemInfo item)
    {
        // Each item type maps to the save that holds its list. SKILL_STONE, GOLD, DAIMOND,
        // FIGHTSOURCE, POWER and VS_MONEY share SavePlayerData. Any type not listed falls to
        // SaveEquipAdvList, so a new type needs its own case to be saved anywhere else.
        switch (item.GetItemType())
        {
            case ItemType.EQUIP:
                SaveEquip();
                break;
            case ItemType.EQUIP_CHIP:
                SaveEquipChips();
                break;
            case ItemType.EXERCISE:
                SaveExecises();
                break;
            case ItemType.EXERCISE_CHIP:
                SaveExreciseChipList();
                break;
            case ItemType.MERCENARY:
                SaveMercanars();
                break;
            case ItemType.MERCENARY_CHIP:
                Debug.Log("======================================== mercenary chip....");
                SaveEquipMercanarChip();
                break;
            case ItemType.SKILL_STONE:
            case ItemType.GOLD:
            case ItemType.DAIMOND:
            case ItemType.FIGHTSOURCE:
            case ItemType.POWER:
            case ItemType.VS_MONEY:
                SavePlayerData();
                break;
            default:
                SaveEquipAdvList();
                break;
        }
    }

}
