/*
 * Drives the world boss overlay. It shows ranking, damage, rewards, the boss timer and a revive
 * countdown, and offers incentive boosts, challenge, revive, pause and exit. Start builds the
 * reward list, scales the player by the incentive bonus and requests scores. FixedUpdate then
 * polls scores every 5 seconds and switches the revive and challenge widgets from the relive and
 * boss timers. isAttack, isPause and isSetRevive are shared by the touch handlers and FixedUpdate.
 * ResetWorldBossPlayer re-applies the incentive scale whenever a revive or a boost changes the
 * player.
 */
using UnityEngine;
using System;
public class UIWorldBossPanel : ButtonInterface
{
    public UILabel TimeBorder;
    public UILabel RanklingListLabel;
    public UILabel HurtLabel;
    public UILabel BossTimeLabel;
    public GameObject RankListPanel;
    public TweenTransform RankListPanelTweenTrans;
    public UIWorldBossRankListPanel WorldBossRankListPanel;
    public TweenTransform RewardListPanelTT;
    public UIGrid rewardListPanelGrid;
    public Transform RewardList;
    public UIGrid SelfRewardListGrid;
    public GameObject InfoPanel;
    public UILabel DekaronLabel;
    public GameObject DekaronBtn;
    public UILabel IncentiveLabel;
    public UILabel IncentiveDiamondLabel;
    public GameObject Revive;
    /// <summary>
    /// Set on every step of a revive countdown. The first step after the countdown ends sees it,
    /// clears it, and resets and revives the player exactly once.
    /// </summary>
    bool isSetRevive;
    /// <summary>
    /// 复活价格
    /// </summary>
    public UILabel RelivePrice;
    public UILabel ReliveTime;
    /// <summary>
    /// Set when a challenge starts and cleared by ShowLose. It picks the exit warning and decides
    /// whether leaving resets the boss cooldown.
    /// </summary>
    bool isAttack;
    /// <summary>
    /// Set by PauseBtn and cleared by ShowLose. While it is set, the challenge button resumes the
    /// paused fight instead of reviving. ResetWorldBossPlayer also adds any max HP/MP gain to the
    /// current values.
    /// </summary>
    bool isPause;
    /// <summary>
    /// Shared by both list panels. It is true while an opening tween runs, so the TweenEnd handlers
    /// can tell opening from closing.
    /// </summary>
    bool isTween;
    Action backAction;


    /// <summary>
    /// Seconds since the last score request; FixedUpdate resets it after each 5-second poll.
    /// </summary>
    float tempTime;
    /// <summary>
    /// Set by BackAction so that a score response arriving during the scene change is ignored.
    /// </summary>
    bool readyExit = false;
    void Start()
    {
        readyExit = false;
        if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.WorldBOSS))
        {
            Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.WorldBOSS);
        }
        AudioTools.instance.GetAudioManager().PlaySE("WorldBOSS", 0);
        InfoPanel.SetActive(true);
        isTween = false;
        RankListPanel.SetActive(false);
        // Rewinds the rank list tween so that the first PlayForward starts from the closed
        // position.
        RankListPanelTweenTrans.ResetToBeginning();
        Revive.SetActive(false);
        DekaronBtn.SetActive(false);
        DekaronLabel.SetText("挑战");
        InitRewardList();

        Singleton<BatNet>.Instance.GetBossScore(Score);

        ResetWorldBossPlayer();
        // The bonus is stored as a fraction and shown as a whole percent, so 0.3 displays as 30.
        IncentiveLabel.SetText("当前属性加成{0}%", (int)(Singleton<PlayerData>.Instance.boss.GetWorldBossPro() * 100));
        IncentiveDiamondLabel.text = GameConfig.GetDaimond(30).ToString();

    }



    void RefreshCurrentReward(BossReward rd)
    {
        // Children are unparented before Destroy because Destroy is deferred to the end of the
        // frame. Otherwise childCount would never fall.
        while (SelfRewardListGrid.transform.childCount > 0)
        {
            Transform g = SelfRewardListGrid.transform.GetChild(0);
            g.parent = null;
            GameObject.Destroy(g.gameObject);
        }
        // Ids and counts are parallel string arrays indexed together. Ids must have at least as
        // many entries as counts, and int.Parse throws on any non-numeric entry.
        for (int i = 0; i < rd.GetRewardCount().Length; i++)
        {
            GameObject g = ResourceLoader.CreateCommonObj("LevelRewardItem", SelfRewardListGrid.transform);
            g.transform.localScale = Vector3.one;
            g.GetComponent<LevelRewardItem>().Init(new ItemInfo(int.Parse(rd.GetRewardIds()[i]), int.Parse(rd.GetRewardCount()[i]), true));
        }
        SelfRewardListGrid.Reposition();
    }

    void InitRewardList()
    {
        // Called only from Start, so the reward table is built once per panel.
        var rewardlist = Singleton<PlayerData>.Instance.boss.bossRewardList;
        for (int i = 0; i < rewardlist.Count; i++)
        {
            GameObject go = ResourceLoader.CreateCommonObj("WorldBossRewardListItem", rewardListPanelGrid.transform);
            go.GetComponent<WorldBossRewardListItem>().Init(rewardlist[i]);
        }
        rewardListPanelGrid.Reposition();
    }

    void Score(ResponsePackage rp)
    {
        // Responses that arrive after exit has begun are dropped, because the panel's widgets are
        // about to go away with the scene.
        if (!readyExit)
        {
            BossScores bs = rp.GetResData<BossScores>();
            RefreshSelf(bs.cNum, bs.attack);
            WorldBossRankListPanel.Init(bs.px);
            RefreshCurrentReward(bs.reward);
        }
    }

    /// <summary>
    /// Re-applies the incentive scale to the player's properties. It keeps the four stat
    /// multipliers, saving them before ResetCurrentPro and restoring them after it. When paused, it
    /// also adds the rise in max HP/MP to the current values: a max of 1000 that becomes 1100 turns
    /// a current HP of 400 into 500.
    /// </summary>
    public void ResetWorldBossPlayer()
    {
        int hp = Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().GetHp(false);
        int mp = Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().GetMp(false);
        float hpm = Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().GetHpMult();
        float mpm = Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().GetMpMult();
        float atkm = Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().GetAtkMult();
        float defm = Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().GetDefMult();
        // The maximums must be read before SetScale so the difference can be taken after it.
        int hp1 = 0, mp2 = 0;
        hp1 = Singleton<PlayerData>.Instance.selfData.GetMaxHp();
        mp2 = Singleton<PlayerData>.Instance.selfData.GetMaxMp();
        Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetProperty().SetScale(Singleton<PlayerData>.Instance.boss.GetWorldBossPro());
        Singleton<PlayerData>.Instance.selfData.GetRoleInfo().ResetCurrentPro();
        Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().SetHpMult(hpm);
        Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().SetMpMult(mpm);
        Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().SetAtkMult(atkm);
        Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().SetDefMult(defm);
        if (isPause)
        {
            hp1 = Singleton<PlayerData>.Instance.selfData.GetMaxHp() - hp1;
            mp2 = Singleton<PlayerData>.Instance.selfData.GetMaxMp() - mp2;
            Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().SetHp(hp + hp1);
            Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().SetMp(mp + mp2);
        }
        // During a relive countdown, HP and MP are forced to 0 so that scaling cannot bring a dead
        // player back.
        if (Singleton<PlayerData>.Instance.GetReliveTime() > 0)
        {
            Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().SetHp(0);
            Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().SetMp(0);
        }
    }
    public void FixedUpdate()
    {
        // Nothing updates until the boss data exists.
        if (Singleton<PlayerData>.Instance.boss != null)
        {
            tempTime += Time.fixedDeltaTime;//5秒刷新排名列表
            // While the relive timer runs, the revive box shows the price and the remaining time
            // on every step.
            if (Singleton<PlayerData>.Instance.GetReliveTime() > 0)//倒计时
            {
                Revive.SetActive(true);
                RelivePrice.text = Singleton<PlayerData>.Instance.boss.GetRelivePrice() + ((char)21 + "");
                ReliveTime.SetText("{0}后复活", GameTimer.GetTimeToString(Singleton<PlayerData>.Instance.GetReliveTime()));
                isSetRevive = true;
            }
            else
            {
                Revive.SetActive(false);

                if (isPause)
                {
                    DekaronLabel.SetText("继续挑战");
                }
                else
                {
                    // This runs only on the first step after a countdown ends while not paused,
                    // which clears the dead state set during the countdown.
                    if (isSetRevive)
                    {
                        isSetRevive = false;
                        ResetWorldBossPlayer();
                        Singleton<GameManager>.Instance.Scene.gameScenePanel.WorldBossSetReLive();
                    }
                    DekaronLabel.SetText("挑战");
                }
            }
            if (tempTime >= 5)
            {
                tempTime = 0;
                Singleton<BatNet>.Instance.GetBossScore(Score);
            }
            BossInfo boss = Singleton<PlayerData>.Instance.boss.GetWorldBoss();

            // Once the boss time reaches 0, the challenge button appears and the timer frame is
            // hidden.
            if (Singleton<PlayerData>.Instance.boss.GetBossTime() > 0)
            {
                BossTimeLabel.text = GameTimer.GetTimeToString(Singleton<PlayerData>.Instance.boss.GetBossTime());
            }
            else
            {
                DekaronBtn.SetActive(true);
                TimeBorder.gameObject.SetActive(false);
            }
        }
    }
    public void RefreshSelf(int rank, string maxAtk)
    {
        // Rank 0 is shown as no ranking rather than as a number.
        if (rank == 0) RanklingListLabel.SetText("无排名");
        else RanklingListLabel.text = rank + "";

        if (maxAtk == null)
        {
            maxAtk = "0";
            Debug.Log("Rset maxAtk.....");
        }

        HurtLabel.text = maxAtk + "";

        // The damage text is stored as a long. A null value becomes 0, but a non-numeric string
        // makes long.Parse throw a FormatException.
        Singleton<PlayerData>.Instance.boss.SetTotalAtk(long.Parse(maxAtk));
    }
    public override void procTouchUp(GameObject n)
    {
        Debug.Log("btn name = " + n.name);
        switch (n.name)
        {
            case "RankingListBtn":
                RankListPanel.SetActive(true);
                // Each open sets isTween, so TweenEnd keeps the panel visible after the forward
                // play. It then clears the flag, so the call after PlayReverse hides the panel.
                isTween = true;
                RankListPanelTweenTrans.PlayForward();
                break;

            case "RankListPanel":
                RankListPanelTweenTrans.PlayReverse();
                break;
            case "RankingRewardBtn":
                isTween = true;
                RewardListPanelTT.gameObject.SetActive(true);
                RewardListPanelTT.PlayForward();
                break;
            case "RewardListPanel":
                RewardListPanelTT.PlayReverse();
                break;
            case "BackBtn":
                // The warning text depends on whether a challenge is running and whether a paid
                // boost would be lost. With neither, the panel exits at once.
                if (isAttack && Singleton<PlayerData>.Instance.boss.GetWorldBossPro() > 0)
                    TipTools.ShowDailog("如退出当前界面，挑战结束，并且激励效果消失，是否退出？", true, BackAction, BackCancel);
                else if (isAttack)
                    TipTools.ShowDailog("如退出当前界面，挑战结束，是否退出？", true, BackAction, BackCancel);
                else if (Singleton<PlayerData>.Instance.boss.GetWorldBossPro() > 0)
                    TipTools.ShowDailog("您已激励，如退出当前界面，激励效果消失，是否退出？", true, BackAction, BackCancel);
                else BackAction();
                    
                break;
            case "IncentiveBtn":
                // A purchase is allowed only while the bonus is below 1. Each success spends
                // GetDaimond(30) diamonds, adds 0.1, rescales the player and refreshes the health
                // and mana bars. Too few diamonds opens a recharge offer instead.
                if (Singleton<PlayerData>.Instance.boss.GetWorldBossPro() < 1)
                {
                    if (Singleton<PlayerData>.Instance.UseDaimond(GameConfig.GetDaimond(30)))
                    {
                        Singleton<PlayerData>.Instance.boss.AddWorldBossPro(0.1f);
                        ResetWorldBossPlayer();

                        TipTools.ShowTip("激励成功！全属性增加10%", 2);
                        Singleton<GameManager>.Instance.PlayerCtrl.UpdateHealthBar();
                        (Singleton<GameManager>.Instance.PlayerCtrl as ControllerPlayer).UpdateManaBar();
                        IncentiveLabel.SetText("当前属性加成{0}%", (int)(Singleton<PlayerData>.Instance.boss.GetWorldBossPro() * 100));
                    }
                    else
                    {
                        TipTools.ShowDailog("钻石不足，请充值钻石!", true, SureBuyDaimond, CancelBuy);
                    }
                }
                else
                {
                    TipTools.ShowTip("无法激励，最多提高100%的属性", 2);
                }

                break;
            case "DekaronBtn":
                isAttack = true;
                // A paused fight simply resumes. Otherwise the player is revived and the fight
                // continues only when no relive countdown is running.
                if (isPause)
                {
                    Singleton<GameManager>.Instance.StoryContinue();
                    gameObject.SetActive(false);
                }
                else
                {
                    if (Singleton<PlayerData>.Instance.GetReliveTime() <= 0)
                    {
                        Singleton<GameManager>.Instance.Revive();
                        Singleton<GameManager>.Instance.StoryContinue();
                        gameObject.SetActive(false);
                    }
                }
                break;
            case "ReviveBtn":
                // ResetWorldBossPlayer zeroes HP/MP while GetReliveTime() is positive, so its
                // result depends on Resetrelivetime running before it.
                if (Singleton<PlayerData>.Instance.UseDaimond(Singleton<PlayerData>.Instance.boss.GetRelivePrice()))
                {
                    Singleton<GameManager>.Instance.Scene.gameScenePanel.WorldBossSetReLive();
                    Singleton<PlayerData>.Instance.Resetrelivetime();
                    ResetWorldBossPlayer();
                    Singleton<GameManager>.Instance.Revive();
                    Singleton<PlayerData>.Instance.boss.Relive();
                    Singleton<GameManager>.Instance.StoryContinue();
                    gameObject.SetActive(false);
                }
                else
                {
                    TipTools.ShowDailog("钻石不足，请充值钻石!", true, SureBuyDaimond, CancelBuy);
                }
                break;
            case "StarGameBtn":
                break;
            case "PauseBtn":
                Singleton<GameManager>.Instance.StoryPause();
                // Pausing keeps the panel visible and relabels the challenge button as continue.
                // isPause makes the next challenge press resume the fight instead of reviving.
                isPause = true;
                gameObject.SetActive(true);
                DekaronLabel.text = "继续挑战";
                Debug.Log("暂停");
                break;
            default:
                break;
        }
    }

    void SureBuyDaimond()
    {
        GameObject g = ResourceLoader.CreateCommonObj("RechargeStorePanel", this.transform.parent);
        g.GetComponent<UIRechargeStorePanel>().Init(null, true);
    }
    void CancelBuy()
    {

    }
    void BackAction()
    {
        // The boss cooldown is reset only when a challenge was started. readyExit is set before
        // loading so that late score callbacks do nothing.
        if (isAttack)
        {
            Singleton<PlayerData>.Instance.ResetBossCd();
        }
        readyExit = true;
        AudioTools.instance.GetAudioManager().StopSE("WorldBOSS");
        UILoading.LoadingTo("WorldMap", 0);
    }

    void BackCancel()
    {
        Debug.Log("没有退出");
    }

    /// <summary>
    /// Hides the rank list only when the tween that just finished was not an opening one, then
    /// clears the shared flag. TweenEnd2 does the same for the reward list.
    /// </summary>
    public void TweenEnd()
    {
        if (!isTween)
        {
            RankListPanel.SetActive(false);
        }
        isTween = false;
    }

    public void TweenEnd2()
    {
        if (!isTween)
        {
            RewardListPanelTT.gameObject.SetActive(false);
        }
        isTween = false;
    }

    public void SetHPSprite(float hp, float allHP)
    {

    }

    /// <summary>
    /// Clears both flags so the next challenge press takes the revive path and the exit needs no
    /// challenge warning. It then shows the panel with the revive box and resets the boss cooldown.
    /// </summary>
    public void ShowLose()
    {
        isAttack = false;
        isPause = false;
        gameObject.SetActive(true);
        DekaronLabel.text = "挑战";
        Revive.SetActive(true);
        Singleton<PlayerData>.Instance.ResetBossCd();
        Debug.Log("死亡");
    }
}
