/*
 * Drives the panel that advances an exercise's quality. It shows owned versus required chips as
 * text and as a fill bar, and applies the advance when the button is tapped. Init stores the
 * exercise and two callbacks and then refreshes. When the opening animation ends, TweenEnd may
 * start a tutorial highlight; the next button tap closes it through the stored guideEnd callback.
 */
using System;
using UnityEngine;

public class ExercisesAdvanced : ButtonInterface
{
    public UILabel IconCountLabel;
    public UISprite IconCountSprite;

    public Transform AdvancedBtn;
    private Action advancedAction;
    private Action guideEnd;
    private ExerciseInfo info;

    private bool isGuide;

    private void Start()
    {

    }

    public void Init(ExerciseInfo einf, Action action, Action guideEnd)
    {
        this.guideEnd = guideEnd;
        advancedAction = action;
        info = einf;
        Refresh();
    }

    //动画播放完毕调用新手指引
    //===============================================================
    public void TweenEnd()
    {
        OpenNoviceGuide();
    }

    public void Refresh()
    {
        // The chip display is only updated below quality 4. Example: 3 owned of 10 needed gives
        // the text 3/10 in the shortage color and a fill of 0.3.
        if (info.GetQuality() < 4)
        {
            var ownChip = Singleton<PlayerData>.Instance.GetBag().GetExerciseChipCount(info.GetCompoundChipId());

            string color = "[FF0000]";

            if (ownChip >= info.GetAdvancedNeedChip())
            {
                color = "[DEDA78]";
            }
            IconCountLabel.text = color + ownChip + "[-]/" + info.GetAdvancedNeedChip();
            IconCountSprite.fillAmount = ownChip / (float)info.GetAdvancedNeedChip();
        }

    }

    /// <summary>
    /// 按钮按下
    /// </summary>
    public override void procTouchUp(GameObject n)
    {

        switch (n.name)
        {
            case "AdvancedBtn":
                // The tutorial ends on the first tap whether or not the advance then succeeds.
                // guideEnd is called without a null check, so Init must supply it whenever the
                // guide can open.
                if (isGuide)
                {
                    guideEnd();
                    EndNoviceGuide();
                }

                if (info.AllowAdvanced())
                {

                    TipTools.ShowTip("秘籍进阶成功", 1);
                    info.Advanced();
                    Refresh();
                    if (advancedAction != null) advancedAction();
                }
                else
                {
                    TipTools.ShowTip("碎片不足", 2);
                }
                break;
        }
    }

    #region 新手指引

    public void OpenNoviceGuide()
    {
        // isGuide is only set when the player still needs this guide step, so later taps skip the
        // guide branch.
        if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.ExercisesAdvanced))
        {
            isGuide = true;

            NoviceGuide.SetHightLight(AdvancedBtn, "进阶可加强秘籍属性");
        }
    }

    public void EndNoviceGuide()
    {
        isGuide = false;
        NoviceGuide.ClearHightLight();
        NoviceGuide.NoviceGuideGameObject.SetActive(false);
        Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.ExercisesAdvanced);
    }
    #endregion


}
