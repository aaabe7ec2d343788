/*
 * Runs the arena battle HUD. Start sets the countdowns and plays the intro animation. When it
 * ends, StartEnd calls RunTimer every 0.1 seconds. RunTimer lowers the boss-skill and enemy
 * fighting-spirit cooldowns while isStart holds. It summons the enemy boss once and counts down
 * the match, calling GameOver when time runs out. GameOver and GameWin each stop the timer, report
 * the result for the first opponent and build the result panel in WinerBack. The HP, MP and skill
 * calls go to the left or right head icon by group.
 */
using UnityEngine;
using Spine;

public class UIGameSceneArena : UIGameScenePanel
{
    #region 动画

    public SkeletonAnimation StartAnim;

    #endregion

    #region Tween

    public TweenAlpha AllUIPanelTA;

    #endregion

    #region 头像组件

    public UIArenaHeadIcon HeadIconLeft;
    public UIArenaHeadIcon HeadIconRight;

    #endregion

    #region Sprite

    public UISprite FightingSprite;

    #endregion

    #region Label

    public UILabel TimerLabel;

    #endregion

    #region Float

    private float fightingTime;//怒气持续时间   

    private float time;//总时间

    private float enemyBossTime;//敌方boss召唤时间

    #endregion

    #region CD Int

    /// <summary>
    /// These are seconds, and each RunTimer tick takes 0.1 off, so 12 seconds means 120 ticks.
    /// </summary>
    private int bossCD = 12;
    private int fightingCD = 8;

    #endregion

    #region Bool

    private bool isPause;
    private bool isStart = true;

    /// <summary>
    /// Cleared after the first release, so ReleaseFightEnemy runs at most once.
    /// </summary>
    private bool isEnemyFighting = true;

    private bool isEnemyBoss = true;


    private int MaxHurt;  

    #endregion

    void Awake()
    {
        // A combo animation with no state is reset, and "lianji" is queued on track 0.
        if (ComboAnim.state == null)
        {
            ComboAnim.Reset();
            ComboAnim.state.AddAnimation(0, "lianji", false, 0);
        }
    }
    protected override void Start()
    {
        isPause = false;
        //初始化数据
        time = GameConfig.ARENA_TIME;
        // The player's boss cooldown and the enemy boss summon timer both start at 12 seconds.
        bossSkillTime = bossCD;
        enemyBossTime = bossCD;
        fightingTime = 8; //怒气持续时间  
        AllUIPanelTA.gameObject.SetActive(false);
        FightingSpriteAnim.SetActive(false);
        SkeletonAnimationController.SetEnd(StartAnim, StartEnd, 0, "animation", false);
        AudioTools.instance.GetAudioManager().PlaySE("ArenaStart", 0);

        // The boss button is active only when the third arena mercenary slot (index 2) is filled.
        // Otherwise it is greyed and its animation is off.
        bool isEnable = Singleton<PlayerData>.Instance.selfData.GetArenaCurrentMercenar()[2] != null;       

        GreyUIController.GetInstance().ChangeObjectsToGray(BossBtn, !isEnable, GreyUIController.AtlasName.GameScene);
        BossBtnAnim.SetActive(isEnable);

        // Both values are 12 at this point, so the cooldown image starts full.
        BossBtnCDImage.fillAmount = bossSkillTime / bossCD;
        FightingSprite.fillAmount = 1;

        HeadIconLeft.Init(Singleton<PlayerData>.Instance.selfData, false);
        HeadIconRight.Init(Singleton<PlayerData>.Instance.otherData[0], true);

        FightingSpiritTimeLabel.text = string.Empty;
    }

    void RunTimer()
    {
        if (isPause)
        {
            return;
        }

        // Clicking BossBtn sets bossSkillTime to -10, which skips this branch entirely.
        if (bossSkillTime > 0)
        {
            // Cooldowns fall only while isStart holds. Once cleared below, they stay frozen.
            if (isStart)
            {
                BossBtnAnim.SetActive(false);
                bossSkillTime -= 0.1f;
                fightingTime -= 0.1f;
                BossBtnCDImage.fillAmount = bossSkillTime / bossCD;
                FightingSprite.fillAmount = fightingTime / fightingCD;
                // The fighting time goes from 8 to 0 in 80 ticks. The flag makes the release and
                // the hiding happen once.
                if (fightingTime <= 0 && isEnemyFighting)
                {
                    isEnemyFighting = false;
                    Singleton<GameManager>.Instance.ReleaseFightEnemy();
                    FightingSprite.gameObject.SetActive(false);
                }
            }

            // The ceiling tolerates float drift after many 0.1 steps: any value in (-1, 0] counts
            // as zero.
            if (Mathf.CeilToInt(bossSkillTime) == 0)
            {
                isStart = false;
                GreyUIController.GetInstance().ChangeObjectsToGray(BossBtn, true, GreyUIController.AtlasName.GameScene);
                BossBtnAnim.SetActive(Singleton<PlayerData>.Instance.selfData.GetArenaCurrentMercenar()[2] != null);
            }
        }

        if (enemyBossTime > 0)
        {
            enemyBossTime -= 0.1f;
            if (Mathf.CeilToInt(enemyBossTime) == 0)
            {
                // Jumping to -100 keeps this branch from firing again, so the boss is summoned
                // once.
                enemyBossTime = -100f;
                Singleton<GameManager>.Instance.SummonBossEnemy();
            }
        }

        if (time > 0)
        {
            time -= 0.1f;
            // The label shows whole seconds rounded up, so 59.95 displays "60 S".
            TimerLabel.text = Mathf.CeilToInt(time) + " S";
        }
        else
        {
            // When time runs out, the story pauses and GameOver runs with zero kills and zero
            // hurt.
            TipTools.ShowTip("时间不足，挑战失败!", 2f);
            Singleton<GameManager>.Instance.StoryPause();
            GameOver(0, 0);
            CancelInvoke("RunTimer");
        }
    }

    void Update()
    {
        // The "f0" format rounds the remaining keep time to a whole number. The label keeps its
        // last text once the time reaches 0.
        if (isShowFSTime && Singleton<PlayerData>.Instance.selfData.GetFight().GetKeepTime() > 0)
        {
            FightingSpiritTimeLabel.text = Singleton<PlayerData>.Instance.selfData.GetFight().GetKeepTime().ToString("f0");
        }
    }

    void StartEnd(Spine.AnimationState aState, int trackIndex)
    {
        StartAnim.gameObject.SetActive(false);
        AllUIPanelTA.gameObject.SetActive(true);
        // The countdowns start only after the intro animation ends.
        InvokeRepeating("RunTimer", 0, 0.1f);
    }

    public override void GameOver(int killCounts, int MaxHurt = 0)
    {
        // GameOver and GameWin both set isPause, so only the first outcome is reported and
        // RunTimer stops.
        if (isPause)
        {
            return;
        }
        isPause = true;
        //停止计时器
        CancelInvoke("RunTimer");
        //关闭音乐
        AudioTools.instance.GetAudioManager().StopBGM();
        AudioTools.instance.GetAudioManager().PlaySE("Lose", 0);
        Singleton<GameManager>.Instance.StoryPause();
        this.MaxHurt = MaxHurt;
        // The first opponent's pid is reported with "lose", and WinerBack builds the result panel
        // from the reply.
        Singleton<BatNet>.Instance.ArenaWiner(WinerBack, Singleton<PlayerData>.Instance.otherData[0].pid, "lose");       
    }

    public override void GameWin(int maxHurt, int killCounts)
    {
        if (isPause)
        {
            return;
        }
        isPause = true;
        CancelInvoke("RunTimer");
        AudioTools.instance.GetAudioManager().StopBGM();
        AudioTools.instance.GetAudioManager().PlaySE("Victory", 0);
        Singleton<GameManager>.Instance.StoryPause();
        this.MaxHurt = maxHurt;
        Singleton<BatNet>.Instance.ArenaWiner(WinerBack, Singleton<PlayerData>.Instance.otherData[0].pid, "win");
    }

    private void WinerBack(ResponsePackage res)
    {
        ArenaScoreBackData data = res.GetResData<ArenaScoreBackData>();
        GameObject go = ResourceLoader.CreateCommonObj("ArenaGameOverPanel", UIRoot);
        UIArenaGameOverPanel ugop = go.GetComponent<UIArenaGameOverPanel>();
        int left = data.attacker.svr_arenaRank;
        int right = Singleton<PlayerData>.Instance.selfData.svr_arenaRank;        

        // The panel counts as a win when the reply names the attacker as winner. The left rank
        // comes from the reply's attacker and the right rank from local data.
        ugop.Init(data.winer == "attacker", left, right, MaxHurt, maxAtkCount);
    }

    public override void UpdateRoleHP(int hp, int allHP, ControllerBase.EGroup group = ControllerBase.EGroup.Self)
    {
        if (group == ControllerBase.EGroup.Self)
        {
            HeadIconLeft.UpdateRoleHP(hp, allHP);

            // -1 marks an unset value, so the first update uses the full HP as the previous value.
            if (oldHP == -1)
            {
                oldHP = allHP;
            }

            // Below 20% while still alive, the hit effect plays once on entry. isDying is cleared
            // when HP returns to 20% or more, or reaches 0. With 1000 max HP, 190 triggers it.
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

            // Outside the dying state, a single drop of at least 8% of max HP also shows the hit,
            // e.g. 80 or more of 1000.
            if (oldHP > hp && !isDying && oldHP - hp >= allHP * 0.08)
            {
                ShowHit();
            }
            oldHP = hp;
        }
        else
        {
            HeadIconRight.UpdateRoleHP(hp, allHP);
        }
    }

    public override void UpdateRoleMP(int mp, int allMP, ControllerBase.EGroup group = ControllerBase.EGroup.Self)
    {
        if (group == ControllerBase.EGroup.Self)
        {
            HeadIconLeft.UpdateRoleMP(mp, allMP);
        }
        else
        {
            HeadIconRight.UpdateRoleMP(mp, allMP);
        }
    }

    public void SetSkillCD(int index, ControllerBase.EGroup group = ControllerBase.EGroup.Self)
    {
        if (group == ControllerBase.EGroup.Self)
        {
            HeadIconLeft.SetSkillCD(index);
        }
        else
        {
            HeadIconRight.SetSkillCD(index);
        }
    }

    public bool GetSkillIsEnable(int index, ControllerBase.EGroup group = ControllerBase.EGroup.Self)
    {
        if (group == ControllerBase.EGroup.Self)
        {
            return HeadIconLeft.GetIsCD(index);
        }
        else
        {
            return HeadIconRight.GetIsCD(index);
        }
    }

    public override void UpdateMer1HP(int hp, ControllerBase.EGroup group = ControllerBase.EGroup.Self)
    {
        if (group == ControllerBase.EGroup.Self)
        {
            HeadIconLeft.UpdateMer1HP(hp);
        }
        else
        {
            HeadIconRight.UpdateMer1HP(hp);
        }
    }

    public override void UpdateMer2HP(int hp, ControllerBase.EGroup group = ControllerBase.EGroup.Self)
    {
        if (group == ControllerBase.EGroup.Self)
        {
            HeadIconLeft.UpdateMer2HP(hp);
        }
        else
        {
            HeadIconRight.UpdateMer2HP(hp);
        }
    }

    public override void procTouchUp(GameObject n)
    {
        base.procTouchUp(n);
        switch (n.name)
        {
            default:
                break;
            case "BossBtn":
                // -10 keeps RunTimer's boss branch from running again after the boss button is
                // pressed.
                bossSkillTime = -10;
                break;
        }
    }
}
