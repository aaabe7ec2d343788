/*
 * Shows the player's force training state and lets them train once per press. Init hides the
 * effect panel, shows battle power, calls Refresh and starts the guide if PlayerData still needs
 * it. A ResetBtn press below level 8 with daily uses left plays a Spine effect, calls AddForceExp
 * and refreshes. During the guide, the effect's end callback moves the highlight to BackBtn, and
 * BackBtn then ends the guide before calling back.
 */
using System;
using UnityEngine;
using Spine;

public class UIInternalForce : ButtonInterface
{
    public UILabel levupCount;
    public UILabel exp;
    public UILabel cTime;
    public UILabel lockTime;

    public Transform ResetBtn;
    public Transform BackBtn;

    public UISprite ExeSprite;
    public UISprite ForceIcon;
    public GameObject Force;
    public GameObject EffetPanel;
    public SkeletonAnimation EffetAnim;

    private bool isSetEnd;

    /// <summary>
    /// Pixel width of a full experience bar; Refresh scales it by exp over max exp, so 50 of 200
    /// gives 370 * 0.25 = 92.
    /// </summary>
    private int exeMaxLength = 370;

    private Action backAction;

    private bool isGuide;

    public void Init(Action back)
    {
        EffetPanel.SetActive(false);
        WorldMapView.InitBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
        backAction = back;
        Refresh();
        OpenNoviceGuide();
    }
    void EffetAnimEnd(Spine.AnimationState state, int trackIndex)
    {
        EffetPanel.SetActive(false);
        if (isGuide)
        {
            NoviceGuide.ClearHightLight();
            NoviceGuide.SetHightLight(BackBtn, "退出", -1);
        }
    }

    public void Refresh()
    {
        // Remaining daily trainings are max minus used, so a max of 10 with 3 used shows 7; adding
        // String.Empty turns the number into text.
        levupCount.text = Singleton<PlayerData>.Instance.GetMaxInforceCount() - Singleton<PlayerData>.Instance.selfData.GetForceInfo().GetLevupCount() + String.Empty;
        exp.color = Color.white;
        // Experience shows in gold once it reaches the maximum, and in red below it.
        string upStr = Singleton<PlayerData>.Instance.selfData.GetForceInfo().GetExp() >= Singleton<PlayerData>.Instance.selfData.GetForceInfo().GetMaxExp() ? "[DEDA78]" : "[FF0000]";
        exp.text = upStr + Singleton<PlayerData>.Instance.selfData.GetForceInfo().GetExp() + "[-][99792E]/" + Singleton<PlayerData>.Instance.selfData.GetForceInfo().GetMaxExp();
        cTime.text = Singleton<PlayerData>.Instance.selfData.GetForceInfo().GetLockTime() + String.Empty;
        lockTime.text = Singleton<PlayerData>.Instance.selfData.GetForceInfo().GetLockTime() + String.Empty;

        ForceIcon.spriteName = "ForceIcon" + Singleton<PlayerData>.Instance.selfData.GetForceInfo().GetLv();
        ForceIcon.MakePixelPerfect();

        // Float division keeps the fraction; integer division would give 0 for any exp below max.
        ExeSprite.width =(int)(exeMaxLength * ((float)Singleton<PlayerData>.Instance.selfData.GetForceInfo().GetExp() / (float)Singleton<PlayerData>.Instance.selfData.GetForceInfo().GetMaxExp()));
        WorldMapView.SetBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
    }

	public override void procTouchUp (GameObject n)
	{
        switch(n.name)
        {
            case "BackBtn":
                if (isGuide)
                {
                    EndNoviceGuide();
                }
                if (backAction != null)
                {
                    backAction();
                }
            break;
            case "ResetBtn":
                if(isGuide)
                {
                     // The guide highlight is cleared on press and set again on BackBtn by
                     // EffetAnimEnd.
                     NoviceGuide.ClearHightLight();
                }
                // The level cap of 8 is checked before the daily count, so a capped player sees
                // the cap tip even with trainings left.
                if (Singleton<PlayerData>.Instance.selfData.GetForceInfo().GetLv() >= 8)
                {
                    TipTools.ShowTip("已达到修炼上限！",2.0f);
                }
                else if(Singleton<PlayerData>.Instance.selfData.GetForceInfo().GetLevupCount() < Singleton<PlayerData>.Instance.GetMaxInforceCount())
                {
                    EffetPanel.SetActive(true);
                    // EffetAnimEnd, passed here, hides the panel again and, during the guide,
                    // highlights BackBtn.
                    SkeletonAnimationController.SetEnd(EffetAnim, EffetAnimEnd, 0, "Practicing the end", false);
                    AudioTools.instance.GetAudioManager().PlaySE("Upgrade", 0f);
                    Singleton<PlayerData>.Instance.AddForceExp();
                    Refresh();
                }
                else
                {
                    TipTools.ShowTip("今天修炼次数已用完！", 2.0f);
                }
            break;
            case "ForceBtn":
                Force.SetActive(true);
            break;
            case "ForceBG":
                Force.SetActive(false);
            break;
        }
	}

    /// <summary>
    /// 开启新手
    /// </summary>
    public void OpenNoviceGuide()
    {
        if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.InternalForce))
        {
            isGuide = true;
            NoviceGuide.SetHightLight(ResetBtn, "点击修炼，消耗每日修炼次数，\n提升封印经验值，当经验值满时自动升级");
        }
    }

    /// <summary>
    /// 关闭新手
    /// </summary>
    public void EndNoviceGuide()
    {
        isGuide = false;
        NoviceGuide.ClearHightLight();
        NoviceGuide.NoviceGuideGameObject.SetActive(false);
        Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.InternalForce);
        
    }
}
