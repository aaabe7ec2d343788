/*
 * Drives the battle-scene HUD: a 0.1-second repeating timer counts down the level clock and the
 * boss-summon cooldown, while game code pushes HP, MP, combo, boss and progress updates into the
 * widgets. Boss arrival unlocks a force mini-game that pauses the game, sweeps an icon across a
 * bar in Update and reports a Perfect, Success or Fail result to the game manager. Win and loss
 * open score or lose panels parented to UIRoot, and the loss path prices revives that rise with
 * each use. Button presses come through procTouchUp, switched on the touched object's name.
 * isPause, isWin and isOver gate the timer and the end-of-game paths.
 */
using UnityEngine;
using Spine.Unity;

/// <summary>
/// Inspector-wired battle HUD; every public widget field is dereferenced without a null check
/// except AutoLabel, FightingSpiritTimeLabel, ForceTimeLabel and FightingSpriteAnim.
/// </summary>
public class UIGameScenePanel : ButtonInterface
{
    #region 红屏
    public GameObject RedMask = null;
    public TweenAlpha RedMaskTA = null;
    #endregion

    #region 警告
    public GameObject WarningLeft = null;
    public GameObject WarningRight = null;
    #endregion

    #region BOSS来了动画
    public GameObject Boss = null;
    public SkeletonAnimation BossAnim = null;
    public TweenAlpha BossTA = null;
    #endregion

    #region GoGoGo动画
    public GameObject Go = null;
    #endregion

    #region 角色血条
    public UILabel HPLabel = null;
    public UISprite HPSprite = null;
    #endregion

    #region 角色蓝条
    public UILabel MPLabel = null;
    public UISprite MPSprite = null;
    #endregion

    #region 玩家头像
    public UISprite PlayerIcon = null;
    #endregion

    #region 连击
    public SkeletonAnimation ComboAnim = null;
    public GameObject Combo = null;
    public GameObject ComboNum = null;
    public TweenScale ComboTS = null;
    #endregion

    #region 佣兵头像
    public Transform MercenaryIcons = null;
    public UIGrid MercenaryIconsGrid = null;
    #endregion

    #region 地图信息
    public UILabel MapTimeLabel = null;
    public Transform MapBar = null;
    /// <summary>
    /// Full pixel width of the map progress bar; UpdateBattleBar scales it by a 0–1 fraction.
    /// </summary>
    private int mapProgressLength = 380;
    public UISprite MapProgress = null;
    #endregion

    #region 战魂
    public GameObject FightingSpiritBtn = null;
    public GameObject FightingSpriteAnim = null;
    /// <summary>
    /// Set by the first press of the button and cleared only by GameStart, so the skill fires once
    /// per start or revive.
    /// </summary>
    private bool isFightingSpirit = false;
    protected bool isShowFSTime = false;
    #endregion

    #region 内力
    public GameObject ForceBtn = null;
    public GameObject ForceBtnAnim = null;
    private bool isForce = false;
    /// <summary>
    /// Remaining effect seconds from the last force result; Update counts it down, and -1 marks the
    /// label as already cleared.
    /// </summary>
    private float forceTime = 0;
    public GameObject Force = null;
    public UISprite ForceBG1 = null;
    public UISprite ForceBG2 = null;
    public Transform ForceIcon = null;
    public GameObject ForceIconObject = null;
    public SkeletonAnimation ForceAnim = null;
    public UISprite ForceResultSprite = null;
    public TweenScale ForceResultSpriteTS = null;
    /// <summary>
    /// Right edge of the icon's sweep in local x; the left edge is 0, and ForceResult normalises
    /// positions against this value.
    /// </summary>
    protected float forceIconMaxX = 680 + 85f;
    /// <summary>
    /// Pixels moved per frame, set by SetForceBar from the boss-to-player level gap.
    /// </summary>
    protected float forceBarSpeed = 1f;
    private float forceLength1 = 1f;
    private float forceLength2 = 1f;
    /// <summary>
    /// Bar width in pixels at a length factor of 1; SetForceBar multiplies the two factors by it.
    /// </summary>
    private int forceLength = 500;
    private bool isForcePlay = false;
    /// <summary>
    /// Number of times the icon has reached an edge; an odd count moves it left, and passing 3 ends
    /// the sweep as a fail.
    /// </summary>
    private int forceCount = 0;
    #endregion

    public Transform UIRoot = null;

    #region Boss召唤
    public UISprite BossBtnCDImage = null;
    public GameObject BossBtn = null;
    public GameObject BossBtnAnim = null;
    #endregion

    public GameObject PausePanel = null;
    public GameObject MPTip = null;
    public Transform MPTips = null;

    public GameObject BOSSHP = null;
    public MonsterInfo BossInfo = null;
    public GameObject Map = null;
    public UISprite BossIcon = null;
    public UISprite BossHPSprite = null;

    public GameObject BossAnger = null;

    public SkeletonAnimation WinAnim = null;

    public GameObject AutoBtnSprite = null;
    public UILabel AutoLabel = null;

    public bool IsWorldBoss;
    public bool IsTutorial;

    /// <summary>
    /// Elapsed battle seconds, advanced in 0.1 steps by RunTimer and reset by GameStart, including
    /// on revive.
    /// </summary>
    private float time = 0;
    private bool isPause = false;
    protected UIGameMercenaryIcon[] GameMercenaryIcons = null;
    /// <summary>
    /// Revives already offered or used; GameOver raises it after pricing the next revive.
    /// </summary>
    private int reviveCount = 0;
    private GameObject gameLose = null;
    private UIPlotPanel Plot = null;
    /// <summary>
    /// Diamond cost of the next revive, recomputed on each GameOver.
    /// </summary>
    private int diamond = 50;

    /// <summary>
    /// Sets up the HUD once. GameStart runs before ForceBtn is hidden, so the force button stays
    /// off even though GameStart may enable it, until ShowBossWaring reveals it. The boss-summon
    /// button appears only when mercenary slot 2 is filled.
    /// </summary>
    protected virtual void Start()
    {
        forceTime = 0;
        isWin = false;

        WinAnim.gameObject.SetActive(false);

        BOSSHP.SetActive(false);
        PausePanel.SetActive(false);

        FightingSpiritBtn.SetActive((Singleton<GameManager>.Instance.GetRoleData().GetLv() >= GameDB.GetOpenConfig(8).Lv));
        FightingSpriteAnim.SetActive(false);
        ForceResultSprite.gameObject.SetActive(false);

        GameStart();

        ForceBtn.SetActive(false);
        Force.SetActive(false);

        UpdateBattleBar(0);
        UpdateRoleHP(Singleton<GameManager>.Instance.GetRoleData().GetRoleInfo().GetHPCurr(), Singleton<GameManager>.Instance.GetRoleData().GetRoleInfo().GetHPInit());

        BossBtn.SetActive(Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar()[2] != null);
        BossBtnAnim.SetActive(Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar()[2] != null);
        bossSkillTime = 0;
        // The cooldown starts at 0, so the CD fill starts empty.
        BossBtnCDImage.fillAmount = bossSkillTime / GameConfig.BOSS_SKILL_CD;

        if (IsWorldBoss)
        {
            Map.SetActive(false);
            MapTimeLabel.gameObject.SetActive(false);
            // The tutorial world-boss fight skips the server boss HP, which is read only outside
            // the tutorial.
            if (!IsTutorial)
            {
                UpdateBossHP(Singleton<PlayerData>.Instance.boss.GetBossHp());
            }
        }

        if (AutoLabel != null)
        {
            AutoLabel.SetText("自动战斗");
        }
        Init();
    }

    protected float bossSkillTime = 0;

    /// <summary>
    /// Builds one head icon per filled, non-BOSS mercenary slot and packs them into the front of
    /// GameMercenaryIcons, so slots left at the end stay null. It records the level's star count
    /// from before this run for EndBat, and on a level's first play with a story it pauses and
    /// opens the plot panel.
    /// </summary>
    public void Init()
    {
        MercenarInfo[] mercen = Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar();
        GameMercenaryIcons = new UIGameMercenaryIcon[mercen.Length];

        PlayerIcon.spriteName = "PlayerIcon" + Singleton<PlayerData>.Instance.GetPlayerIconID();

        int index = 0;
        for (int i = 0; i < mercen.Length; i++)
        {
            // Skipped slots do not advance index; with slots {A, null, BOSS}, only A is created,
            // at index 0.
            if (mercen[i] != null && mercen[i].GetMercanarType() != MercenarType.BOSS)
            {
                GameObject mercenaryObj = ResourceLoader.CreateCommonObj("GameMercenaryIcon", MercenaryIcons);
                mercenaryObj.GetComponent<UIGameMercenaryIcon>().Init(mercen[i], -1);
                GameMercenaryIcons[index] = mercenaryObj.GetComponent<UIGameMercenaryIcon>();
                index++;
            }
        }

        MercenaryIconsGrid.Reposition();

        LevelInfo levelInfo = Singleton<PlayerData>.Instance.GetlevelById(Singleton<GameManager>.Instance.LvlID);
        oldLevelStars = levelInfo.GetStar();

        //关卡对话
        if (levelInfo.GetIsFrist() == 0)
        {
            int storyId = levelInfo.GetStoryId();
            if (storyId != 0)
            {
                // Pausing here stops RunTimer from counting down the level clock while the
                // dialogue is shown.
                isPause = true;
                Singleton<GameManager>.Instance.StoryPause();
                Plot = ResourceLoader.CreateCommonObj("PlotPanel", null).GetComponent<UIPlotPanel>();
                Plot.Init(storyId, StoryEnd, true);
            } 
        }

        levelName = string.Empty;
        if (levelInfo.GetLevelType() == LevelType.NORMAL)
        {
            levelName = string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("第{0}关  "), levelInfo.GetMapID() + "-" + levelInfo.GetLevelID());
        }
        else if (levelInfo.GetLevelType() == LevelType.HARD)
        {
            // Hard maps use IDs offset by 100, so map 103, level 5 is shown as 3-5.
            levelName = string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("第{0}关  "), (levelInfo.GetMapID() - 100) + "-" + levelInfo.GetLevelID());
        }
        
        MapTimeLabel.width = 200;
    }

    /// <summary>
    /// Plot panel callback: marks the level's first play as done so the story won't repeat, resumes
    /// the local timer and the game, and frees the panel's assets.
    /// </summary>
    private void StoryEnd()
    {
        LevelInfo levelInfo = Singleton<PlayerData>.Instance.GetlevelById(Singleton<GameManager>.Instance.LvlID);
        levelInfo.SetFrist(1);
        isPause = false;
        Destroy(this.Plot.gameObject);
        this.Plot = null;
        Resources.UnloadUnusedAssets();
        Singleton<GameManager>.Instance.StoryContinue();
    }

    protected bool isDying = false;
    protected int maxAtkCount = 0;

    /// <summary>
    /// Called every 0.1 s by InvokeRepeating from GameStart, so each call adds 0.1 s of battle
    /// time; nothing advances while isPause is set.
    /// </summary>
    private void RunTimer()
    {
        if (isPause == false)
        {
            time += 0.1f;

            if (bossSkillTime > 0)
            {
                BossBtnAnim.SetActive(false);
                bossSkillTime -= 0.1f;
                BossBtnCDImage.fillAmount = bossSkillTime / GameConfig.BOSS_SKILL_CD;
                // CeilToInt lets a value like 0.0001 left over from repeated float subtraction
                // count as finished. When the cooldown ends, BossBtn is hidden and BossBtnAnim
                // shown; procTouchUp reverses both when the summon is used.
                if (Mathf.CeilToInt(bossSkillTime) == 0)
                {
                    bossSkillTime = 0;
                    BossBtn.SetActive(false);
                    BossBtnAnim.SetActive(true);
                }
            }

            // Shows remaining time as level Time minus elapsed seconds rounded up; with Time 120
            // and time 10.3 it shows 109 seconds.
            MapTimeLabel.text = this.levelName + Utils.GetTimeString(GameDB.GetLevelConfig(Singleton<GameManager>.Instance.LvlID).Time - Mathf.CeilToInt(time));

            // World-boss fights have no time limit; elsewhere, running out ends the fight as a
            // loss and stops this timer.
            if (time >= GameDB.GetLevelConfig(Singleton<GameManager>.Instance.LvlID).Time && (IsWorldBoss) == false)
            {
                TipTools.ShowTip("时间不足，挑战失败!", 2);
                Singleton<GameManager>.Instance.StoryPause();
                GameOver(0);
                CancelInvoke("RunTimer");
            }
        }
    }

    private bool isBoss = false;
    private bool bossIsFound = false;

    /// <summary>
    /// Per-frame work: moves the force icon while the mini-game runs, refreshes the fighting-spirit
    /// countdown, and counts down the force effect label.
    /// </summary>
    private void Update()
    {
        if (isForcePlay)
        {
            // The icon moves right on even counts and left on odd counts, so it goes 0→765→0→765→0
            // before forceCount reaches 4 and the sweep fails by itself.
            ForceIcon.localPosition += new Vector3((forceCount % 2 != 0) ? -forceBarSpeed : forceBarSpeed, 0);
            if (ForceIcon.localPosition.x >= forceIconMaxX || ForceIcon.localPosition.x <= 0)
            {
                forceCount++;
            }
            if (forceCount > 3)
            {
                isForcePlay = false;
                ForceResult();
            }
        }
        if (isShowFSTime)
        {
            if (Singleton<PlayerData>.Instance.selfData.GetFight().GetKeepTime() > 0)
            {
                if (FightingSpiritTimeLabel != null)
                {
                    FightingSpiritTimeLabel.text = Singleton<PlayerData>.Instance.selfData.GetFight().GetKeepTime().ToString("f0");
                }
            }
        }

        if (forceTime > 0)
        {
            forceTime -= Time.deltaTime;
            if (ForceTimeLabel != null)
                ForceTimeLabel.text = forceTime.ToString("f1");
        }
        else if (forceTime > -1)
        {
            forceTime = -1;
            if (ForceTimeLabel != null)
                ForceTimeLabel.text = string.Empty;
        }
    }
    #region 游戏表现

    #region 游戏开始

    public UILabel FightingSpiritTimeLabel = null;
    public UILabel ForceTimeLabel = null;

    /// <summary>
    /// Resets per-attempt state and restarts the clock; also used by SetReLive and
    /// WorldBossSetReLive after a loss, so a revive restarts time at 0. The skill buttons are
    /// re-enabled and un-greyed, and the force button shows only if its unlock level is met and a
    /// boss has already appeared.
    /// </summary>
    public void GameStart()
    {
        if (FightingSpiritTimeLabel != null)
        {
            FightingSpiritTimeLabel.text = string.Empty;
        }
        isOver = false;
        time = 0;
        // GameOver and the timeout path cancel RunTimer before any revive reaches here.
        InvokeRepeating("RunTimer", 0, 0.1f);
        isPause = false;
        isFightingSpirit = false;
        isShowFSTime = false;
        isForce = false;
        MapTimeLabel.text = Utils.GetTimeString(GameDB.GetLevelConfig(Singleton<GameManager>.Instance.LvlID).Time - (int)time);

        FightingSpiritBtn.SetActive((Singleton<GameManager>.Instance.GetRoleData().GetLv() >= GameDB.GetOpenConfig(8).Lv));
        GreyUIController.GetInstance().ChangeObjectsToGray(FightingSpiritBtn, false, GreyUIController.AtlasName.GameScene);
        ForceBtn.SetActive(Singleton<GameManager>.Instance.GetRoleData().GetLv() >= GameDB.GetOpenConfig(9).Lv && bossIsFound);
        ForceBtnAnim.SetActive(true);
        GreyUIController.GetInstance().ChangeObjectsToGray(ForceBtn, false, GreyUIController.AtlasName.GameScene);
    }

    public void EndFightingSpirit()
    {
        if (FightingSpriteAnim != null)
        {
            FightingSpriteAnim.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles only the HUD timer; the game manager's own pause is not touched.
    /// </summary>
    public void GamePause()
    {
        isPause = !isPause;
    }
    #endregion

    #region 红幕
    /// <summary>
    /// Restarts the red-screen fade from the beginning; TweenAlphaFinish hides the mask when the
    /// fade ends.
    /// </summary>
    public void ShowHit()
    {
        RedMask.SetActive(true);
        RedMaskTA.ResetToBeginning();
        RedMaskTA.PlayForward();
    }

    public void WorldBossEndHit()
    {
        isDying = false;
    }

    /// <summary>
    /// Tween end callback. While HP is in the dying range, the flash restarts each time, giving a
    /// pulsing red screen; after a boss appears, isBoss adds one extra flash and then clears
    /// itself.
    /// </summary>
    public void TweenAlphaFinish()
    {
        RedMask.SetActive(false);
        if (isDying)
        {
            ShowHit();
        }
        if (isBoss)
        {
            isBoss = false;
            ShowHit();
        }
    }
    #endregion

    /// <summary>
    /// The check on Boss.activeSelf drops repeated warnings while the banner animation is still
    /// playing; AnimationEnd hides it again.
    /// </summary>
    public void ShowBossWaring(BaseInfo info)
    {
        if (Boss.activeSelf == false)
        {
            bossIsFound = true;

            AudioTools.instance.GetAudioManager().PlaySE("BossWaring", 0);
            ShowBossHP((MonsterInfo)info);
            RedMask.SetActive(false);
            ShowHit();
            Boss.SetActive(true);

            // Plays the banner once; AnimationEnd runs when it finishes.
            SkeletonAnimationController.SetEnd(BossAnim, AnimationEnd, 0, "boss1", false);
            BossTA.ResetToBeginning();
            BossTA.PlayForward();

            if (Singleton<GameManager>.Instance.GetRoleData().GetLv() >= GameDB.GetOpenConfig(9).Lv)
            {
                ForceBtn.SetActive(true);
                ForceBtnAnim.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Stores the boss used by UpdateBossHP in non-world-boss fights and swaps the map progress bar
    /// for the boss bar.
    /// </summary>
    public void ShowBossHP(MonsterInfo info)
    {
        isBoss = true;
        BOSSHP.SetActive(true);
        BossInfo = info;
        BossIcon.spriteName = BossInfo.GetPortrait();
        Map.SetActive(false);
    }

    private void AnimationEnd(Spine.AnimationState state, int trackIndex)
    {
        Boss.SetActive(false);
    }

    #region 前方来敌
    /// <summary>
    /// Each call replaces the shown sides and restarts a 2-second hide timer, so repeated warnings
    /// stay up until 2 s after the last one.
    /// </summary>
    public void ShowEnemyWaring(bool isLeft = false, bool isRight = false)
    {
        WarningLeft.SetActive(isLeft);
        WarningRight.SetActive(isRight);
        CancelInvoke("HideEnemyWaring");
        Invoke("HideEnemyWaring", 2);
    }

    private void HideEnemyWaring()
    {
        CancelInvoke("HideEnemyWaring");
        WarningLeft.SetActive(false);
        WarningRight.SetActive(false);
    }
    #endregion

    #region goGoGo
    public void ShowGoGoGO(bool isShow)
    {
        Go.SetActive(isShow);
    }
    #endregion

    protected float oldHP = -1f;
    #region 英雄血条/蓝条
    /// <summary>
    /// Updates the hero HP bar and picks the red-screen effect. When HP drops below 20% but stays
    /// above 0, a flash starts once and the isDying flag keeps TweenAlphaFinish pulsing it. Outside
    /// that range, a single drop of at least 8% of max HP flashes once: with 1000 max HP, going
    /// from 900 to 820 loses 80 and flashes.
    /// </summary>
    public virtual void UpdateRoleHP(int hp, int allHP, ControllerBase.EGroup group = ControllerBase.EGroup.Self)
    {
        HPLabel.SetText("[FF7900]{0}[-]/{1}", hp, allHP);
        HPSprite.fillAmount = hp / (float)allHP;

        // -1 marks no earlier reading; using allHP means the first damage is measured from full
        // HP.
        if (oldHP == -1)
        {
            oldHP = allHP;
        }

        if (hp / (float)allHP < 0.2f && hp > 0)
        {
            if (!isDying)
            {
                ShowHit();
                isDying = true;
            }
        }
        else
        {
            isDying = false;
        }

        if (oldHP > hp && !isDying && oldHP - hp >= (allHP * 0.08))
        {
            ShowHit();
        }

        oldHP = hp;
    }

    public virtual void UpdateRoleMP(int mp, int allMP, ControllerBase.EGroup group = ControllerBase.EGroup.Self)
    {
        MPLabel.SetText("[FF7900]{0}[-]/{1}", mp, allMP);
        MPSprite.fillAmount = mp / (float)allMP;
    }

    public void ShowMPTip()
    {
        GameObject tip = GameObject.Instantiate(MPTip);
        tip.transform.SetParent(MPTips, false);
        tip.SetActive(true);
    }
    #endregion

    #region 英雄icon
    public virtual void UpdateMer1HP(int hp, ControllerBase.EGroup group = ControllerBase.EGroup.Self)
    {
        GameMercenaryIcons[0].SetHp(hp);
    }

    public virtual void UpdateMer2HP(int hp, ControllerBase.EGroup group = ControllerBase.EGroup.Self)
    {
        GameMercenaryIcons[1].SetHp(hp);
    }
    #endregion

    /// <summary>
    /// A boss HP at or below zero pauses the HUD timer. World-boss fights divide by the shared boss
    /// total from player data; other fights divide by the initial HP of the boss set in ShowBossHP.
    /// </summary>
    public void UpdateBossHP(long hp)
    {
        if (hp <= 0)
        {
            isPause = true;
        }

        if (IsWorldBoss && !IsTutorial)
        {
            BossHPSprite.fillAmount = hp / (float)Singleton<PlayerData>.Instance.boss.GetBossAllHp();
        }
        else
        {
            BossHPSprite.fillAmount = hp / (float)BossInfo.GetHPInit();
        }
    }

    public void SetBossAnger(bool isShow)
    {
        BossAnger.SetActive(isShow);
    }

    #region 连击
    /// <summary>
    /// Each hit raises the combo count and pushes the 2-second CloseCombo timer back, so the combo
    /// ends 2 s after the last hit. The first hit plays the intro animation, and ComboNum appears
    /// only when it ends; later hits replay the scale tween. maxAtkCount keeps the best chain for
    /// the score panels.
    /// </summary>
    public void ShowCombo()
    {
        if (comboCount > 0)
        {
            CancelInvoke("CloseCombo");
        }
        Invoke("CloseCombo", 2);
        comboCount++;
        if (maxAtkCount < comboCount)
        {
            maxAtkCount = comboCount;
        }
        if (Combo.activeSelf == false)
        {
            Combo.SetActive(true);
            SkeletonAnimationController.SetEnd(ComboAnim, ComboEnd, 0, "lianji", false);
        }
        else
        {
            ComboTS.ResetToBeginning();
            ComboTS.PlayForward();
        }
        ComboNum.GetComponent<ComboNum>().SetNum(comboCount);
    }

    /// <summary>
    /// Cancels itself as well, so calling it directly also stops the timer that was queued.
    /// </summary>
    public void CloseCombo()
    {
        CancelInvoke("CloseCombo");
        comboCount = 0;
        Combo.SetActive(false);
        ComboNum.SetActive(false);
    }

    protected void ComboEnd(Spine.AnimationState state, int trackIndex)
    {
        ComboNum.SetActive(true);
    }
    #endregion

    #region gameWin / gameLose
    protected int comboCount = 0;
    private int maxHurt = 0;
    private int killCounts = 0;
    private int star = 0;
    private float hpPct = 0;

    private bool isWin = false;
    private bool isOver = false;
    /// <summary>
    /// Stops the clock and sets isWin, which makes any later GameOver return at once; the
    /// two-argument overload plays the victory presentation.
    /// </summary>
    public void GameWin()
    {
        CancelInvoke("RunTimer");
        isPause = true;
        isWin = true;
    }

    /// <summary>
    /// Plays the win animation and works out stars: 1 base, +1 with no revives, +1 if at least 60 s
    /// of the level time remain. With a 180 s level cleared at time 100 and no revives, that is 3.
    /// HP percent is read from the HP bar fill.
    /// </summary>
    public virtual void GameWin(int maxHurt, int killCounts)
    {
        AudioTools.instance.GetAudioManager().StopBGM();
        AudioTools.instance.GetAudioManager().PlaySE("Victory", 0);

        WinAnim.gameObject.SetActive(true);
        SkeletonAnimationController.SetEnd(WinAnim, WinAnimEnd, 0, "win1", false);

        int count = 1;
        if (reviveCount == 0)
        {
            count++;
        }
        if (GameDB.GetLevelConfig(Singleton<GameManager>.Instance.LvlID).Time - time >= 60f)
        {
            count++;
        }

        this.maxHurt = maxHurt;
        this.killCounts = killCounts;

        star = count;
        hpPct = HPSprite.fillAmount * 100f;
    }

    /// <summary>
    /// Opens the score panel after the win animation with the values saved by GameWin; SetThreeStar
    /// gets the same three conditions separately, with the time one tested as strictly over 60 s.
    /// </summary>
    protected void WinAnimEnd(Spine.AnimationState state, int trackIndex)
    {
        WinAnim.gameObject.SetActive(false);
        GameObject score = ResourceLoader.CreateCommonObj("GameOverScore", UIRoot);
        score.GetComponent<UIGameOverScore>().Init(star, maxHurt, maxAtkCount, killCounts, hpPct, (int)time);
        score.GetComponent<UIGameOverScore>().SetBtnBin(gameObject);
        score.GetComponent<UIGameOverScore>().SetThreeStar(true, GameDB.GetLevelConfig(Singleton<GameManager>.Instance.LvlID).Time - time > 60f, reviveCount == 0);
    }

    public void WorldBossGameWin(long allAtk, long maxAtk)
    {
        GameObject score = ResourceLoader.CreateCommonObj("BossGameOverScore", UIRoot);
        score.GetComponent<BossGameOverScore>().Init(allAtk, maxAtkCount, maxAtk);
    }

    private int oldLevelStars;
    private string levelName;

    /// <summary>
    /// Handles a loss once per attempt, since isOver blocks repeats until GameStart clears it, and
    /// does nothing after a win. It resets the combo and red-screen state, prices the next revive
    /// as 50 + reviveCount² × 50 capped at 200 (0→50, 1→100, 2→250 capped to 200) before
    /// GameConfig.GetDaimond adjusts it, and opens the lose panel.
    /// </summary>
    public virtual void GameOver(int killCounts, int MaxHurt = 0)
    {
        if (isOver)
        {
            return;
        }
        if (isWin)
        {
            return;
        }
        CancelInvoke("RunTimer");
        AudioTools.instance.GetAudioManager().StopBGM();
        AudioTools.instance.GetAudioManager().PlaySE("Lose", 0);
        isPause = true;
        isOver = true;
        isWin = false;
        isDying = false;
        oldHP = -1;
        maxAtkCount = 0;
        isBoss = false;

        diamond = 50 + reviveCount * reviveCount * 50;

        if (diamond > 200)
        {
            diamond = 200;
        }

        diamond = GameConfig.GetDaimond(diamond);

        gameLose = ResourceLoader.CreateCommonObj("GameLose", UIRoot);
        gameLose.GetComponent<UIGameLose>().Init(diamond, killCounts);
        gameLose.GetComponent<UIGameLose>().SetBtnBin(gameObject);

        // Raised after pricing, so the cost shown matches the revive about to be bought.
        reviveCount++;
    }
    #endregion

    #endregion

    #region Btn事件
    /// <summary>
    /// percent is the 0–1 share of the stage covered; 0.5 puts the marker at x 190 and makes the
    /// fill 190 px wide.
    /// </summary>
    public void UpdateBattleBar(float percent)
    {
        MapBar.localPosition = new Vector3(percent * mapProgressLength, 0);
        MapProgress.width = (int)(percent * mapProgressLength);
    }

    /// <summary>
    /// Icon speed is 10 px per frame scaled by 14% for each level the boss has above the player's
    /// force level: boss 5 against force 3 gives 10 × 1.28 = 12.8. length1 and length2 scale the
    /// success and perfect zones against the 500 px bar.
    /// </summary>
    public void SetForceBar(int BossLv, float length1 = 1f, float length2 = 1f)
    {
        float baseIconSpeed = 10f;
        forceBarSpeed = baseIconSpeed * (1f + (BossLv - Singleton<GameManager>.Instance.GetRoleData().GetForceInfo().GetLv(false)) * 0.14f);
        forceLength1 = length1;
        forceLength2 = length2;
        ForceBG1.width = (int)(forceLength1 * forceLength);
        ForceBG2.width = (int)(forceLength2 * forceLength);
    }

    /// <summary>
    /// Starts the mini-game with only the intro animation visible; the bars and icon appear in
    /// ForceAnimEnd.
    /// </summary>
    private void ShowForceBar()
    {
        Force.SetActive(true);
        ForceIconObject.SetActive(false);
        ForceBG1.gameObject.SetActive(false);
        ForceBG2.gameObject.SetActive(false);
        ForceResultSprite.gameObject.SetActive(false);

        SkeletonAnimationController.SetEnd(ForceAnim, ForceAnimEnd, 0, "fengyinjiLine1", false);
    }

    /// <summary>
    /// Queues the looping idle on the next track, reveals the bars, and starts the sweep from the
    /// left edge at x 0.
    /// </summary>
    private void ForceAnimEnd(Spine.AnimationState state, int trackIndex)
    {
        state.AddAnimation(trackIndex + 1, "fengyinjiLine2", true, 0);
        ForceBG1.gameObject.SetActive(true);
        ForceBG2.gameObject.SetActive(true);
        ForceIconObject.SetActive(true);
        ForceIcon.localPosition = Vector3.zero;

        isForcePlay = true;
        forceCount = 0;
    }

    /// <summary>
    /// Grades the sweep by the icon's distance from the bar centre as a fraction of 765, compared
    /// with each zone's half-width. A 250 px zone gives 250/765/2 ≈ 0.163; an icon at x 500 is |0.5
    /// − 0.654| ≈ 0.154 away, so it lands inside. The narrower ForceBG2 zone is tested first for
    /// Perfect. A timeout, where isClick is false, is always Fail.
    /// </summary>
    private void ForceResult(bool isClick = false)
    {
        ForceResultType type = ForceResultType.Fail;
        if (isClick)
        {
            float rate1 = ForceBG1.width / forceIconMaxX / 2;
            float rate2 = ForceBG2.width / forceIconMaxX / 2;
            float currentPos = ForceIcon.localPosition.x / forceIconMaxX;
            currentPos = Mathf.Abs(0.5f - currentPos);
            if (currentPos <= rate2)
            {
                type = ForceResultType.Perfect;
            }
            else if (currentPos <= rate1)
            {
                type = ForceResultType.Success;
            }
        }
        // Perfect grants the full lock time, Success 70% of it, and Fail none, which Update then
        // counts down.
        forceTime = 0;
        switch (type)
        {
            case ForceResultType.Perfect:
                forceTime = Singleton<PlayerData>.Instance.selfData.GetForceInfo().GetLockTime();
                break;
            case ForceResultType.Success:
                forceTime = Singleton<PlayerData>.Instance.selfData.GetForceInfo().GetLockTime() * 0.7f;
                break;
        }
        
        // The result sprite is chosen by the enum's numeric value.
        ForceResultSprite.spriteName = "ForceResult" + (int)type;
        ForceResultSprite.MakePixelPerfect();
        ForceResultSprite.gameObject.SetActive(true);
        ForceResultSpriteTS.to = new Vector3(1.7f, 1.7f);
        ForceResultSpriteTS.ResetToBeginning();
        ForceResultSpriteTS.PlayForward();

        // The closing animation's end callback hides the whole force UI.
        SkeletonAnimationController.SetEnd(ForceAnim, ForceAnimEnd2, 0, "fengyinjiLine3", false);

        Singleton<GameManager>.Instance.ForceResult(type);
    }

    private void ForceAnimEnd2(Spine.AnimationState state, int trackIndex)
    {
        Force.SetActive(false);
        ForceResultSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Dispatches clicks by the touched object's name, so renaming a button in the scene breaks its
    /// case here.
    /// </summary>
    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "FightingSpiritBtn":
                if (!isFightingSpirit)
                {
                    isShowFSTime = true;
                    AudioTools.instance.GetAudioManager().PlaySE("FightingSpiritBtn", 0);
                    GreyUIController.GetInstance().ChangeObjectsToGray(FightingSpiritBtn, true, GreyUIController.AtlasName.GameScene);
                    FightingSpriteAnim.SetActive(true);
                    isFightingSpirit = true;
                    Singleton<GameManager>.Instance.StartFight();
                    Debug.Log("战魂");
                }
                break;
            case "ForceBtn":
                // One use per GameStart; pausing the game manager freezes the fight while the
                // mini-game runs.
                if (!isForce)
                {
                    GreyUIController.GetInstance().ChangeObjectsToGray(ForceBtn, true, GreyUIController.AtlasName.GameScene);
                    ForceBtn.SetActive(true);
                    ForceBtnAnim.SetActive(false);
                    isForce = true;
                    Singleton<GameManager>.Instance.Pause();
                    Debug.Log("内力");
                    ShowForceBar();
                }
                break;
            case "BossBtn":
                // Usable only once RunTimer has brought the cooldown to zero, and the press
                // restarts the full cooldown.
                if (Mathf.CeilToInt(bossSkillTime) == 0)
                {
                    AudioTools.instance.GetAudioManager().PlaySE("BossBtn", 0);
                    Singleton<GameManager>.Instance.SummonBoss();
                    bossSkillTime = GameConfig.BOSS_SKILL_CD;
                    BossBtn.SetActive(true);
                    BossBtnAnim.SetActive(false);
                }
                break;
            case "ForceIcon":
                if (isForcePlay)
                {
                    isForcePlay = false;
                    ForceResult(true);
                }
                break;
            case "SureBtn":
                Debug.Log("确定，返回界面");
                EndBat();
                break;
            case "AgainBtn":
                AudioTools.instance.GetAudioManager().StopSE();
                UsePower();
                UILoading.LoadingTo("GameScene2D");
                Debug.Log("再来一局，重复游戏");
                break;
            case "ReviveBtn":
                gameLose.GetComponent<UIGameLose>().EndNoviceGuide();
                // Checked against the count already raised by GameOver, so revives are refused
                // once a fourth loss has been priced. A free revive is used before diamonds.
                if (reviveCount > 3)
                {
                    TipTools.ShowTip("当前复活次数用完，不可复活", 1);
                    return;
                }
                if (Singleton<PlayerData>.Instance.GetFreeRelive() > 0)
                {
                    SetReLive();
                    Singleton<PlayerData>.Instance.DelFreeRelive();
                    Singleton<BatNet>.Instance.SavePlayerData();
                }
                else
                {
                    if (Singleton<PlayerData>.Instance.UseDaimond(diamond))
                    {
                        SetReLive();
                    }
                    else
                    {
                        TipTools.ShowDailog("钻石不足，无法复活，是否充值？", true, ToRechargeStorePanel, CancelReccharge);
                    }
                }
                break;
            // Pauses both the HUD timer and the game; ContinueGameBtn undoes both.
            case "PauseBtn":
                PausePanel.SetActive(true);
                isPause = true;
                Singleton<GameManager>.Instance.StoryPause();
                break;
            case "AutoBtn":
                // Needs the player data's AutoFight check plus either any VIP level or the
                // auto-fight unlock level.
                if (Singleton<PlayerData>.Instance.AutoFight() && (Singleton<PlayerData>.Instance.GetVip() > 0 || Singleton<PlayerData>.Instance.selfData.GetLv() >= GameConfig.OPEN_AUTO_LV))
                {
                    AutoBtnSprite.SetActive(!AutoBtnSprite.activeSelf);
                    Singleton<GameManager>.Instance.SwitchAutoGame();
                    Debug.Log("自动战斗");
                }
                else
                {
                    TipTools.ShowTip(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("VIP1或到达{0}开启自动战斗"), GameDB.GetRoleTitle(GameConfig.OPEN_AUTO_LV)), 1);
                }
                break;
            case "ContinueGameBtn":
                PausePanel.SetActive(false);
                isPause = false;
                Singleton<GameManager>.Instance.StoryContinue();
                break;
            case "ExitLevelBtn":
                EndBat();
                break;
            case "ReturnToMainMenuBtn":
                UILoading.LoadingTo("WorldMap");
                break;
        }
    }

    /// <summary>
    /// The sprite is shown when the button is not pressed.
    /// </summary>
    public void SetAutoBtn(bool isPress = false)
    {
        AutoBtnSprite.SetActive(!isPress);
    }

    private void ToRechargeStorePanel()
    {
        GameObject rechargePanel = ResourceLoader.CreateCommonObj("RechargeStorePanel", transform);
        rechargePanel.GetComponent<UIRechargeStorePanel>().Init(null, true);
    }

    private void CancelReccharge()
    {

    }

    /// <summary>
    /// Leaves the battle for the world map after spending stamina. Team levels return to the
    /// instance zones; otherwise, winning the last level of a map for the first time (no stars
    /// before this run) moves LvlID forward before the world map opens.
    /// </summary>
    private void EndBat()
    {
        AudioTools.instance.GetAudioManager().StopSE();
        UsePower();

        LevelInfo levelInfo = Singleton<PlayerData>.Instance.GetlevelById(Singleton<GameManager>.Instance.LvlID);

        if (levelInfo.GetLevelType() == LevelType.TEAM)
        {
            WorldMapView.SetNextPanel(Transition.ToInstanceZones);
        }
        else
        {
            if (levelInfo.GetLevelID() == GameConfig.MAP_LEVEL_COUNT && isWin && oldLevelStars == 0)
            {
                Singleton<GameManager>.Instance.LvlID++;
            }
            WorldMapView.SetNextPanel(Transition.ToBattlePanel);
        }
        UILoading.LoadingTo("WorldMap");
    }

    /// <summary>
    /// Restores the HUD after a paid or free revive: resets mercenary icons, removes the lose
    /// panel, restarts the clock through GameStart, then has the game manager revive and resume.
    /// The tip shows GameConfig.MAX_RELIVE minus revives so far.
    /// </summary>
    private void SetReLive()
    {
        for (int i = 0; i < GameMercenaryIcons.Length; i++)
        {
            if (GameMercenaryIcons[i] != null)
            {
                GameMercenaryIcons[i].Reset();
            }
        }

        ForceResultSprite.gameObject.SetActive(false);
        Destroy(gameLose);
        GameStart();
        Singleton<GameManager>.Instance.Revive();
        Singleton<GameManager>.Instance.Continue();
        AudioTools.instance.GetAudioManager().StopSE();
        TipTools.ShowTip(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("英雄满血复活，当前还可以复活{0}次"), GameConfig.MAX_RELIVE - reviveCount), 1);
        Debug.Log("复活成功,给英雄满血复活");
    }

    /// <summary>
    /// World-boss version: resets the HUD and restarts the clock but leaves the game-manager revive
    /// to the caller.
    /// </summary>
    public void WorldBossSetReLive()
    {
        for (int i = 0; i < GameMercenaryIcons.Length; i++)
        {
            if (GameMercenaryIcons[i] != null)
            {
                GameMercenaryIcons[i].Reset();
            }
        }

        ForceResultSprite.gameObject.SetActive(false);
        Destroy(gameLose);
        GameStart();
    }

    /// <summary>
    /// Charges stamina only when the fight was not won, 2 for hard levels and the default amount
    /// otherwise, then saves player data in every case.
    /// </summary>
    private void UsePower()
    {
        if (!isWin)
        {
            if (Singleton<PlayerData>.Instance.GetlevelById(Singleton<GameManager>.Instance.LvlID).GetLevelType() == LevelType.HARD)
            {
                Singleton<PlayerData>.Instance.GetPowerInfo().UsePower(2);
            }
            else
            {
                Singleton<PlayerData>.Instance.GetPowerInfo().UsePower();
            }
        }
        Singleton<BatNet>.Instance.SavePlayerData();
    }
    #endregion
}
