// 新手教学关的战斗界面：在普通战斗界面上加教学提示（Tips/TipsLabel），按教学步骤（TutorialManager）依次放出战魂、召唤BOSS佣兵、内力按钮；按下教学要的按钮后进入下一步。
using UnityEngine;

public class UIGameSceneTutorial : UIGameScenePanel
{
    public GameObject Tips;
    public UILabel TipsLabel;

    // 当前教学步骤等玩家按下的按钮，按下后进入下一步
    private string waitBtnName;

    protected override void Start()
    {
        // IsTutorial is set before base.Start, so the base panel already sees tutorial mode while
        // it sets up.
        IsTutorial = true;
        base.Start();
        Tips.SetActive(false);
        // 这些按钮由教学步骤逐个放出
        FightingSpiritBtn.SetActive(false);
        BossBtn.SetActive(false);
        BossBtnAnim.SetActive(false);
        ForceBtn.SetActive(false);
    }

    /// <summary>
    /// 教学：放出战魂按钮，按下后进入下一步
    /// </summary>
    public void ShowFightTutorial()
    {
        FightingSpiritBtn.SetActive(true);
        waitBtnName = "FightingSpiritBtn";
    }

    /// <summary>
    /// 教学：放出召唤BOSS佣兵按钮，按下后进入下一步
    /// </summary>
    public void ShowBossTutorial()
    {
        // Zeroing the cooldown time and its fill makes the button usable at once.
        bossSkillTime = 0;
        BossBtnCDImage.fillAmount = 0;
        BossBtn.SetActive(true);
        BossBtnAnim.SetActive(true);
        waitBtnName = "BossBtn";
    }

    /// <summary>
    /// 教学：放出内力按钮；按下后内力条开始走，走到正中（isForceQTEAtCenter）时进入下一步
    /// </summary>
    public void ShowForceTutorial()
    {
        ForceBtn.SetActive(true);
        ForceBtnAnim.SetActive(true);
        waitBtnName = null;
    }

    /// <summary>
    /// 教学：内力条停在正中，等玩家点击（ForceIcon），点中后进入下一步
    /// </summary>
    public void ShowForceQTETutorial()
    {
        // A speed of 0 freezes the bar's marker where it stands.
        forceBarSpeed = 0;
        waitBtnName = "ForceIcon";
    }

    /// <summary>
    /// 内力条的标记是否走到了正中的完美区
    /// </summary>
    public bool isForceQTEAtCenter()
    {
        // A hidden bar or marker counts as not centered.
        if (!Force.activeSelf || !ForceIconObject.activeSelf)
        {
            return false;
        }
        // rate is half the perfect zone's width as a fraction of the marker's travel, and pos is
        // the marker's distance from the middle in the same units. With ForceBG2.width 40 and
        // forceIconMaxX 200, rate is 0.1. A marker at x 110 gives pos 0.05, which is inside the
        // zone; x 130 gives 0.15, which is outside.
        float rate = ForceBG2.width / forceIconMaxX / 2;
        float pos = Mathf.Abs(0.5f - ForceIcon.localPosition.x / forceIconMaxX);
        return pos <= rate;
    }

    public override void procTouchUp(GameObject n)
    {
        // The base panel handles the tap first.
        base.procTouchUp(n);
        if (waitBtnName != null && n.name == waitBtnName)
        {
            // Cleared before advancing, so a repeated tap on the same button cannot skip a step.
            waitBtnName = null;
            // The as cast relies on the current scene manager being a SceneManagerTutorial.
            SceneManagerTutorial scene = Singleton<GameManager>.Instance.Scene as SceneManagerTutorial;
            scene.Tutorials.ShowNextTutorialTips();
        }
    }
}
