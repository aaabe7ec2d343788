/*
 * Runs the arena main screen: it shows the player's rank and remaining challenges, two per-second
 * countdowns, and the list of opponents to challenge. Init plays the arena music and starts a
 * chain of two server requests: GetRankRes fills in the rank and then asks for opponents, and
 * GetPlayer passes them to ShowArenaPlayers. While that chain runs, isLoading stays true and
 * BackBtn does nothing. RunTimer keeps isCD current, and procTouchUp reads it to choose between
 * the reset-count dialog, the skip-CD dialog or the challenge panel. The dialog callbacks spend
 * diamonds through PlayerData and save to BatNet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 竞技场主面板
/// </summary>
public class UIArenaPanel : ButtonInterface
{
    #region
    /// <summary>
    /// 玩家
    /// </summary>
    public Transform ArenaPlayers;
    /// <summary>
    /// 玩家
    /// </summary>
    public UIGrid ArenaPlayersGrid;
    /// <summary>
    /// 玩法Panel
    /// </summary>
    public GameObject RulePanel;
    /// <summary>
    /// 排名
    /// </summary>
    public UILabel RankNumLabel;
    /// <summary>
    /// 剩余挑战次数
    /// </summary>
    public UILabel CountLabel;
    /// <summary>
    /// 倒计时
    /// </summary>
    public UILabel TimeLabel;
    /// <summary>
    /// 距离结算时间
    /// </summary>
    public UILabel RankTimeLabel;
    #endregion

    #region 属性

    /// <summary>
    /// 是否是挑战CD
    /// </summary>
    private bool isCD;
    /// <summary>
    /// 返回按钮按钮回调
    /// </summary>
    private Action backAction;
    /// <summary>
    /// 竞技场对手对象
    /// </summary>
    private GameObject[] players;
    /// <summary>
    /// 临时的对手信息集合
    /// </summary>
    List<RankInfo> tempPlayer;
    /// <summary>
    /// 临时对手玩家ID
    /// </summary>
    private string arenaPlayerID;
    /// <summary>
    /// 是否需返回按钮，刷新，竞技排行
    /// </summary>
    private bool isLoading = false;
    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="back">Back.</param>
    public void Init(Action back)
    {

        // Stored for the BackBtn case of procTouchUp, which calls it only when no load is in
        // progress.
        backAction = back;
        // Opening the panel is enough to close the arena guide step, so it is closed here the
        // first time it is still pending.
        if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.Arena))
        {
            Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.Arena);
        }

        AudioTools.instance.GetAudioManager().PlaySE("Arena", 0f);


        ShowLoading.Soon();
        // Cleared only at the start of ShowArenaPlayers, after both requests have returned, so
        // BackBtn is ignored until then.
        isLoading = true;
        Singleton<BatNet>.Instance.GetArenaPlayerRank(GetRankRes);

        // Both timers fire at once and then every second. RunTimer cancels itself when no
        // countdown is needed, while RunRankTimer keeps running for the panel's lifetime.
        InvokeRepeating("RunTimer", 0, 1);
        InvokeRepeating("RunRankTimer", 0, 1);

        // Shows remaining over total challenges; for example 5 tickets with 2 used gives "3/5".
        CountLabel.text = (Singleton<PlayerData>.Instance.ComputeVsTicket() - Singleton<PlayerData>.Instance.GetArenaCounts()) + "/" + Singleton<PlayerData>.Instance.ComputeVsTicket();

    }

    /// <summary>
    /// 获取自己排名的回调
    /// </summary>
    private void GetRankRes(ResponsePackage res)
    {
        // The opponent request is chained here, so it starts only after the rank reply arrives.
        isLoading = true;
        Singleton<BatNet>.Instance.GetArenaPlayer(GetPlayer);

        ArenaPlayerRank ap = res.GetResData<ArenaPlayerRank>();
        RankNumLabel.text = ap.svr_arenaRank.ToString();
    }

    /// <summary>
    /// 距离结算的计时器
    /// </summary>
    private void RunRankTimer()
    {

        // The settlement time is 21:00 server time each day; the countdown targets today's 21:00,
        // or tomorrow's once the hour is 21 or later.
        DateTime startTime = GameTimer.GetServerDataTime();
        DateTime endTime = startTime.Date;
        // For example, at 22:30 the target is tomorrow 21:00 (22.5 hours away); at 10:00 it is
        // today 21:00 (11 hours away).
        if (startTime.Hour >= 21)
        {
            endTime = endTime.AddDays(1);
            endTime = endTime.AddHours(21);
        }
        else
        {
            endTime = endTime.AddHours(21);
        }
        RankTimeLabel.SetText("距离结算还有：{0}", Utils.GetTimeString((int)(endTime - startTime).TotalSeconds));
       
    }

    /// <summary>
    /// 计时器
    /// </summary>
    private void RunTimer()
    {
        // Elapsed time since the stored arena time is compared against a CD of GameConfig.ARENA_CD
        // minutes.
        DateTime lastChallgeD = GameTimer.CreateServerDataTime(Singleton<PlayerData>.Instance.GetArenaTimes());

        DateTime nowTime = GameTimer.GetServerDataTime();

        TimeSpan st = nowTime - lastChallgeD;
        TimeSpan cd = new TimeSpan(0, GameConfig.ARENA_CD, 0);
        // If the CD were 10 minutes and 3 min 20 s had passed, this would be 6 min 40 s.
        TimeSpan cdto = cd - st;  //还剩下的cd
        // The countdown ends either when the CD has passed or when no challenges remain, since the
        // reset-count path then takes over in procTouchUp.
        if (st.TotalMinutes > GameConfig.ARENA_CD || Singleton<PlayerData>.Instance.GetArenaCounts() >= Singleton<PlayerData>.Instance.ComputeVsTicket())
        {
            // Only the CD countdown stops; isCD then stays false because nothing in this class
            // restarts it.
            CancelInvoke("RunTimer");

            TimeLabel.parent.gameObject.SetActive(false);

            isCD = false;
            return;
        }
        else
        {
            isCD = true;
            TimeLabel.parent.gameObject.SetActive(true);
            // Minutes get a leading "0" and seconds are zero-padded, so 6 min 5 s shows as
            // "06:05". procTouchUp also puts this text into the skip-CD dialog.
            TimeLabel.text = "0" + cdto.Minutes + ":" + (cdto.Seconds > 9 ? "" + cdto.Seconds : "0" + cdto.Seconds);
        }
    }


    /// <summary>
    /// 获取 竞技场前*个玩家的数据
    /// </summary>
    private void GetPlayer(ResponsePackage res)
    {
        // Kept in a field because ShowArenaPlayers reads it by index.
        tempPlayer = res.GetResData<List<RankInfo>>();
        ShowLoading.Reset();

        TipTools.DisMaskLoading();
        ShowArenaPlayers();
    }
    /// <summary>
    /// 获取玩家数据的回调
    /// </summary>
    private void GetPlayerDataInfo(ResponsePackage rp)
    {
        PlayerPackage_R2 pk2 = rp.GetResData<PlayerPackage_R2>();
        Debug.Log("p2.name ================= " + pk2.nickName);
    }

    /// <summary>
    /// 显示玩家
    /// </summary>
    private void ShowArenaPlayers()
    {
        // Clearing this re-enables BackBtn.
        isLoading = false;
        if (players != null)
        {
            foreach (GameObject obj in players)
            {
                // Destroy only takes effect at the end of the frame, so old entries are moved out
                // of the grid and deactivated first. That way the Reposition below does not lay
                // them out.
                obj.transform.SetParent(transform);
                obj.SetActive(false);
                Destroy(obj);
            }
        }

        players = new GameObject[GameConfig.VS_COUNT];

        // tempPlayer must hold at least GameConfig.VS_COUNT entries, or the indexing below throws.
        for (int i = 0; i < GameConfig.VS_COUNT; i++)
        {
            GameObject obj = PrefabManager.instance.CreateObject("ArenaPlayer", ArenaPlayers);
            obj.SetActive(true);
            // The name matters: procTouchUp dispatches on it to handle a tap on an opponent.
            obj.name = "ArenaPlayer";
            // 设置Dekaron 回调 和 传入ID
            obj.GetComponent<ArenaPlayer>().SetDekaronBtnBin(gameObject, tempPlayer[i]);
            players[i] = obj;
        }
        //排版
        ArenaPlayersGrid.Reposition();
    }



    /// <summary>
    /// 更换技能回调
    /// </summary>
    /// <param name="list">List.</param>
    private void ChangeSkillBackAction(System.Collections.Generic.List<int> list)
    {
        //保存使用技能
        string str = string.Empty;
        // IDs are joined with no separator, only for the log line; for example [3, 12] logs "312".
        for (int i = 0; i < list.Count; i++)
        {
            str += list[i].ToString();
        }
        Singleton<PlayerData>.Instance.selfData.SetArenaUsedSkillList(list);
        Debug.Log("竞技场使用SkillID：" + str);
    }

    #region 触摸回调

    /// <summary>
    /// 触摸弹起
    /// </summary>
    public override void procTouchUp(GameObject n)
    {
        // Each button is identified only by its GameObject name, so renaming a button in the
        // prefab breaks its case here.
        switch (n.name)
        {
            case "ArenaPlayer":
                Debug.Log("人物挑战");
                arenaPlayerID = n.GetComponent<ArenaPlayer>().GetArenaPlayerID();
                // The challenge count is checked before the CD, so with no challenges left the
                // reset dialog is shown even during a CD.
                if (Singleton<PlayerData>.Instance.GetArenaCounts() >= Singleton<PlayerData>.Instance.ComputeVsTicket())
                {
                    // The reset price scales with the ticket count; for example 5 tickets at 10
                    // diamonds each costs 50. ResetArenaCount charges the same amount.
                    string str = string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("竞技场次数已用完！ \n是否花费{0}钻石重置次数？"), (Singleton<PlayerData>.Instance.ComputeVsTicket()) * GameConfig.ARENA_RESET_DIAMOND);
                    TipTools.ShowDailog(str, true, ResetArenaCount, Cancel);
                }
                else if (isCD)
                {
                    // Quotes the live countdown text. The 50 diamonds in the message match the
                    // amount ResetCD charges.
                    string str = string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("距离挑战时间还有{0}，请耐心等待！ \n是否花费50钻石立即挑战？"), TimeLabel.text);
                    TipTools.ShowDailog(str, true, ResetCD, Cancel);
                }
                else
                {
                    GameObject obj = PrefabManager.instance.CreateObject("ArenaChallengePanel", transform);
                    obj.GetComponent<ArenaChallengePanel>().Init(arenaPlayerID);
                }

                break;
            case "RefreshBtn":
                // The refresh repeats only the second half of the Init chain, so GetPlayer
                // rebuilds the opponents without asking for the rank again.
                ShowLoading.Soon();
                isLoading = true;
                Singleton<BatNet>.Instance.GetArenaPlayer(GetPlayer);
                break;
            case "RuleBtn":
                RulePanel.SetActive(true);
                break;
            case "RulePanelBackBtn":
                RulePanel.SetActive(false);
                break;
            case "RankingListBtn":
                GameObject obj1 = PrefabManager.instance.CreateObject("ArenaRankListPanel", transform);
                obj1.GetComponent<UIArenaRankList>().Init();
                break;
            case "RecordBtn":
                GameObject obj2 = PrefabManager.instance.CreateObject("ArenaRecordPanel", transform);
                obj2.GetComponent<UIArenaRecord>().Init();
                break;
            case "RewardBtn":
                GameObject obj3 = PrefabManager.instance.CreateObject("RewardShopPanel", transform);
                obj3.GetComponent<UIRewardShop>().Init();
                break;
            case "BackBtn":
                // Back is ignored while a request chain is pending. It stops the arena sound
                // effect started in Init before handing control to the caller.
                if (!isLoading)
                {
                    AudioTools.instance.GetAudioManager().StopSE("Arena");
                    if (backAction != null)
                    {
                        backAction();
                    }
                }
                break;
            default: break;
        }
    }
    #endregion

    #region 弹出Diallog选项

    /// <summary>
    /// 重置挑战次数
    /// </summary>
    public void ResetArenaCount()
    {
        //检查钻石是否足够，如果足够则恢复挑战次数，不够则弹出钻石界面
        if (Singleton<PlayerData>.Instance.UseDaimond(Singleton<PlayerData>.Instance.ComputeVsTicket() * GameConfig.ARENA_RESET_DIAMOND))
        {
            //刷新计数
            Singleton<PlayerData>.Instance.ResetArenaCount();
            //保存计数
            Singleton<BatNet>.Instance.SaveArenaCounts();
            //刷新挑战次数的显示
            CountLabel.text = (Singleton<PlayerData>.Instance.ComputeVsTicket() - Singleton<PlayerData>.Instance.GetArenaCounts()) + "/" + Singleton<PlayerData>.Instance.ComputeVsTicket();
        }
        else
        {
            // Shown when UseDaimond reports a shortfall; nothing is reset or saved on this path.
            TipTools.ShowDailog("钻石不足，请充值钻石!", true, SureBuyDaimond, CancelBuy);

        }

    }

    /// <summary>
    /// 重置挑战CD
    /// </summary>
    public void ResetCD()
    {
        //检查钻石是否足够，如果足够则立即挑战，不够则弹出钻石界面
        if (Singleton<PlayerData>.Instance.UseDaimond(50))
        {
            // Writes a fixed arena time value and saves arena counts. The challenge panel is then
            // opened directly, so the isCD check in procTouchUp is not consulted again.
            Singleton<PlayerData>.Instance.SetArenaTimes(1000);
            Singleton<BatNet>.Instance.SaveArenaCounts();
            GameObject obj = PrefabManager.instance.CreateObject("ArenaChallengePanel", transform);
            obj.GetComponent<ArenaChallengePanel>().Init(arenaPlayerID);

        }
        else
        {

            TipTools.ShowDailog("钻石不足，请充值钻石!", true, SureBuyDaimond, CancelBuy);

        }
    }

    /// <summary>
    /// 购买钻石回调
    /// </summary>
    private void SureBuyDaimond()
    {
        // Created under the parent rather than this panel, so the store is a sibling of the arena
        // screen.
        GameObject obj = ResourceLoader.CreateCommonObj("RechargeStorePanel", transform.parent);
        obj.GetComponent<UIRechargeStorePanel>().Init(null, true);
    }
    /// <summary>
    /// 取消回调
    /// </summary>
    private void CancelBuy()
    {
    }

    /// <summary>
    /// 取消回调
    /// </summary>
    public void Cancel()
    {
    }
    #endregion
}
