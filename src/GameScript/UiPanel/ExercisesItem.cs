/*
 * Drives one UI row for an exercise. Init stores the ExerciseInfo and callbacks, and Refresh then
 * chooses which state objects, labels and buttons show. Touches are routed by button name to a
 * one-key diamond upgrade, a chip source panel, or starting practice, which can swap out another
 * exercise that is already upgrading. FixedUpdate polls the running upgrade, updates the countdown
 * and diamond cost, and on completion marks it complete, checks for newly unlocked skills and
 * refreshes. The ExercisesConfig overload only fills the icon and name and leaves exeInfo unset,
 * so Refresh and the touch handlers depend on the other Init having run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExercisesItem : ButtonInterface {

	public UISprite Icon;
	public UISprite Img;
	public UISprite Name;
	public UILabel NameLabel;
	public GameObject RedPoint;
    public GameObject GreenPoint;
    public UILabel TimeLabel;
    public UILabel PracticeBtnTimeLabel;
	public UILabel NumLabel;
	public UILabel LevelLabel;
	public GameObject NotHasState;
	public GameObject HasState;
	public GameObject State;
	public GameObject MaxState;
	public GameObject PracticeBtn;
	public SkeletonAnimation IconAnimation;
    public UILabel DiamondLabel;

    public bool IsPlayerPanel;

	private ExerciseInfo exeInfo;
	public Action OneKeyBack;
	private Action backAction;
	private Action refreshExer;
	private Action<SkillInfo> showGetSkill;
    private Action completeBack;
    public GameObject Suolian;

    public override void procTouchUp(GameObject n)
    {
        // Dispatches on the touched child object's name; any name not listed is ignored.
        switch (n.name)
        {
            case "OneKeyPracticeBtn":
                Debug.Log("花费钻石一键升级");
                // The cost shown here is read at click time, but OneKeyPracticeOK calls
                // TimeToDiamond again when charging rather than reusing this value.
                TipTools.ShowDailog(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("一键升级秘籍  需要耗费 {0} 钻石"), exeInfo.TimeToDiamond()), true, OneKeyPracticeOK, OneKeyPracticeNO);
                break;
            case "AddBtn":
                Debug.Log("碎片出处");

                // The chip source panel is parented two levels up, and Refresh is passed as its
                // callback so the chip count label can update afterwards.
                var obj = PrefabManager.instance.CreateObject("ClipPathway",base.transform.parent.parent);
                var script = obj.GetComponent<ClipPathway>();

                script.Init(exeInfo, Refresh);
                break;
		case "PracticeBtn":
			// backAction runs first, and it runs whether or not an upgrade then starts.
			ItemClick ();	//移动界面
			// Only one exercise may upgrade at a time, so a non-null result makes the player
			// confirm switching, and StopUpgrade then halts the other before starting this one.
			var upInfo = Singleton<PlayerData>.Instance.GetUpgradeExciseInfo ();
			if (upInfo == null) {
				StartUpgrade ();
			} else if (upInfo!=null) {
				TipTools.ShowDailog ("同一时间，只能修炼一种秘籍，\n是否更换修炼秘籍？", true, StopUpgrade, CancelUpgrade);
			}
                break;
        }
    }
	 
    #region 修炼
    private void OneKeyPracticeOK()
    {
        // A false result from UseDaimond leads to the recharge offer. AddLv comes before
        // SetComplate and CheckSkillOpen so that the unlock check compares skills against the new
        // level.
        if (Singleton<PlayerData>.Instance.UseDaimond(exeInfo.TimeToDiamond()))
        {
            TimeLabel.text = string.Empty;  //时间改为空
            exeInfo.AddLv();

            exeInfo.SetComplate();

            CheckSkillOpen();

            if (OneKeyBack != null) OneKeyBack();

            TipTools.ShowTip(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("恭喜！{0}升级到{1}级"), exeInfo.GetName(), exeInfo.GetLv()));

            if (refreshExer != null) refreshExer();

            Refresh();
        }
        else
        {
            TipTools.ShowDailog("钻石不足，请充值钻石!", true, SureBuyDaimond, CancelBuy);
        }
    }

    private void SureBuyDaimond()
    {
        // Opens the recharge store under this item's parent.
        var panel = ResourceLoader.CreateCommonObj("RechargeStorePanel", transform.parent);
        var script = panel.GetComponent<UIRechargeStorePanel>();

        script.Init(null, true);
    }

    private void CancelBuy()
    {

    }


    private void OneKeyPracticeNO()
    {

    }

    private void StopUpgrade()
    {
        // StartUpgrade runs even if nothing was upgrading; refreshExer lets the owning list redraw
        // the stopped exercise.
        var upInfo = Singleton<PlayerData>.Instance.GetUpgradeExciseInfo();
        if (upInfo != null)
        {
            upInfo.SetStop();
            if (refreshExer != null) refreshExer();
        }
        StartUpgrade();
    }
    private void StartUpgrade()
    {
        // Receives the player's level. On a false result, the message distinguishes the absolute
        // cap (max level at quality 4 or above) from the cap for the current quality.
        if (exeInfo.StartUpgrade(Singleton<PlayerData>.Instance.selfData.GetLv()))
        {
            Refresh();
        }
        else
        {
            if (exeInfo.IsMaxLv() && exeInfo.GetQuality() >= 4)
            {
                TipTools.ShowTip("已经达到最高级别");
            }
            else
            {
                TipTools.ShowTip("已经达到当前品质最高级别，进阶后再修炼");
            }
        }
    }

    private void CancelUpgrade()
    {

    }

    #endregion

    #region 时间

    void FixedUpdate()
    {
        // Items on the player panel show static data and skip the countdown entirely.
        if (IsPlayerPanel) return;

        if (exeInfo == null) return;

        if (exeInfo.IsActive())
        {
            if (exeInfo.IsUpgrading())
            {
                // The countdown and diamond cost are recomputed every step from the remaining
                // time.
                TimeLabel.text = GameTimer.GetTimeToString(exeInfo.GetRemainigTimes());
                if (DiamondLabel != null)
                {
                    DiamondLabel.text = exeInfo.TimeToDiamond().ToString();
                }
            }

            //升级
            if (exeInfo.UpgradeIsComplate())
            {

                // Order on completion: completeBack, then the skill check, then SetComplate; after
                // that the label is cleared and the row refreshed.
                if (completeBack != null) completeBack();
				CheckSkillOpen();	//检查是否开启技能
                exeInfo.SetComplate();
                TimeLabel.text = string.Empty;
                TipTools.ShowTip(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("恭喜！{0}升级到{1}级"), exeInfo.GetName(), exeInfo.GetLv()));
                Refresh();
            }
        }
    }

    /// <summary>
    /// Updates only the UI for an upgrade completed elsewhere; it does not call SetComplate.
    /// </summary>
    public void SetComplete()
    {
        CheckSkillOpen(); //检查是否开启技能
        TimeLabel.text = string.Empty;  //时间改为空
        Refresh();
    }
    #endregion

    #region 技能弹框

    private void CheckSkillOpen()
    {
        List<SkillInfo> skillList = exeInfo.GetSkills();
        foreach (SkillInfo info in skillList)
        {
            // Equality means a skill pops up only at exactly its unlock level, not at later
            // levels. When showGetSkill is null, a GetSkillPanel is created two levels up instead.
            if (info.UnlockLv() == exeInfo.GetLv()) //开启弹框
            {
                if (showGetSkill == null)
                {
                    var obj = PrefabManager.instance.CreateObject("GetSkillPanel", transform.parent.parent);
                    var sc = obj.GetComponent<GetSkillPanel>();
                    sc.Init(info);
                }
                else
                {
                    showGetSkill(info);
                }
            }
        }
    }

    #endregion

    public ExerciseInfo GetExerciseInfo()
    {
        return exeInfo;
    }

    private float oldValue;
    public void PlayAnim(float value)
    {
        // Plays juanzhou1 when the value dropped since the last call, otherwise juanzhou2
        // (including equal values). oldValue starts at 0, so a first call with a positive value
        // plays juanzhou2.
        if (oldValue > value)
        {
            IconAnimation.state.ClearTracks();
            IconAnimation.state.AddAnimation(0, "juanzhou1", false, 0);
        }
        else
        {
            IconAnimation.state.ClearTracks();
            IconAnimation.state.AddAnimation(0, "juanzhou2", false, 0);
        }

        oldValue = value;
    }

    #region 刷新
    public void Refresh()
    {
        NotHasState.SetActive(!exeInfo.IsActive());
        if (Suolian != null)
        {
            // Suolian is optional and mirrors NotHasState.
            Suolian.SetActive(!exeInfo.IsActive());
        }

        if (NotHasState.activeSelf)
        {
            string color = "[FF0000]";

            // The chip count is read from the bag twice. For example, 3 chips with 5 needed
            // displays "[FF0000]3[-]/5"; 5 or more uses the other color tag.
            if (Singleton<PlayerData>.Instance.GetBag().GetExerciseChipCount(exeInfo.GetCompoundChipId()) >= exeInfo.GetNeedChipCount())
            {
                color = "[DEDA78]";
            }
            NumLabel.text = color + Singleton<PlayerData>.Instance.GetBag().GetExerciseChipCount(exeInfo.GetCompoundChipId()) + "[-]/" + exeInfo.GetNeedChipCount();
        }
        HasState.SetActive(exeInfo.IsActive());

        if (PracticeBtnTimeLabel != null)
        {
            // Both time labels are overwritten only when PracticeBtnTimeLabel is assigned.
            PracticeBtnTimeLabel.text = Singleton<TextTool>.Instance.LanguageForNGUI("耗时") + ":" + GameTimer.GetTimeToString(exeInfo.GetRemainigTimes());
            TimeLabel.text = Singleton<TextTool>.Instance.LanguageForNGUI("耗时") + ":" + GameTimer.GetTimeToString(exeInfo.GetRemainigTimes());
        }

		// Hidden by default; only the active, below-max, not-upgrading branch shows it again.
		PracticeBtn.SetActive(false);
        LevelLabel.text = "LV" + exeInfo.GetLv();
        //根据状态刷新
        if (exeInfo.IsActive())
        {
			// The max-level check comes before the upgrading check, so a max-level exercise hides
			// State even while upgrading.
			if (exeInfo.GetLv()>=GameConfig.EXE_MAX_LV) { //达到了最高的LV 上限，这个需要策划根据101设置的最大等级而定
				LevelLabel.text = "MAX";
                PracticeBtn.SetActive(false);
                State.SetActive(false);
			}
			else if (exeInfo.IsUpgrading()) {//升级中
				TimeLabel.gameObject.SetActive(true);
				MaxState.SetActive(false);
				State.SetActive(true);
			} else {
				MaxState.SetActive(false);
				State.SetActive(false);
				PracticeBtn.SetActive(true);
			}
		} else {
			HasState.SetActive(false);
		}

		// Every Refresh also pushes the current battle power to the world map view.
		WorldMapView.SetBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
    }

    /// <summary>
    /// 初始化方法
    /// refexr:刷新回调函数
    /// showGetSkill:获得技能回调函数
    /// </summary>
    public void Init(ExerciseInfo ei, Action refexr = null, Action<SkillInfo> showGetSkill = null, Action completeBack = null)
    {
		GreenPoint.SetActive (false);
		// RedPoint is set only here, from AllowAdvanced; Refresh never updates it.
		RedPoint.SetActive(ei.AllowAdvanced());
        refreshExer = refexr;
        this.showGetSkill = showGetSkill;
        this.completeBack = completeBack;
        exeInfo = ei;

        Icon.spriteName ="SkillBtn" + exeInfo.GetQuality();

        int offset = 0;
        if (Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetRoleId() == GameConfig.WOMAN_PLAYER)
        {
            // For the WOMAN_PLAYER role, 14 is subtracted from the id before building sprite
            // names: id 20 gives "ExerciseIcon6".
            offset = 14;
        }

        Img.spriteName = "ExerciseIcon" + (ei.GetId() - offset);

        if (NameLabel != null)
        {
            // A NameLabel gets text; without one, the Name sprite is set and resized with
            // MakePixelPerfect.
            NameLabel.SetText(exeInfo.GetName());
        }
        else
        {
            Name.spriteName = "ExerciseName" + (ei.GetId() - offset);
            Name.MakePixelPerfect();
        }

        Refresh();
    }

    /// <summary>
    /// Display-only setup from config: it stores no ExerciseInfo or callbacks and does not call
    /// Refresh.
    /// </summary>
    public void Init(ExercisesConfig ec)
    {
        Icon.spriteName = "SkillBtn" + ec.Quality;

        int offset = 0;
        if (Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetRoleId() == GameConfig.WOMAN_PLAYER)
        {
            offset = 14;
        }

        Img.spriteName = "ExerciseIcon" + (ec._id - offset);

        if (NameLabel != null)
        {
            NameLabel.SetText(Singleton<TextTool>.Instance.LanguageForNGUI(ec.Name));
        }
        else
        {
            Name.spriteName = "ExerciseName" + (ec._id - offset);
            Name.MakePixelPerfect();
        }
    }
    #endregion

    //设置回调
    public void SetBackAction(Action backAction)
    {
        // Stored callback that ItemClick invokes when the practice button is pressed.
        this.backAction = backAction;
    }

    private void ItemClick()
    {
        if (backAction != null)
        {
            backAction();
        }
    }
}
