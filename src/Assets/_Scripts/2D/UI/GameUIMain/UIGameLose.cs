/*
 * Shows the defeat screen. Init hides the button panel and shows the revive cost, or the remaining
 * free revives. It also adds the kill count and starts the "lose1" animation. When that animation
 * ends, AnimationEnd hides it and reveals the buttons, and it opens the revive guide while the
 * free-revive count is 3. Each shortcut button loads the WorldMap scene after choosing which panel
 * opens there. EndNoviceGuide undoes the guide only if OpenNoviceGuide actually started it, which
 * the isGuide flag tracks.
 */
using UnityEngine;
using Spine;

public class UIGameLose : ButtonInterface {

    public UILabel DiamondLabel;

    public SkeletonAnimation LoseAnim;

    /// <summary>
    /// Paired by position with PanelBtns: entry i is the config index that decides whether
    /// PanelBtns[i] is shown. It needs at least as many entries as PanelBtns.
    /// </summary>
    public int[] PanelBtnsIndex = { 2, 6, 3, 4 };

    public Btn[] Btns;

    public GameObject BtnsPanel;
    public Transform ReviveBtn;

    public GameObject[] PanelBtns;
    public UIGrid PanelBtnsGrid;

    private bool isGuide;

    public void SetBtnBin(GameObject bin)
    {
        foreach (Btn b in Btns)
        {
            b.bin = bin;
        }
    }

    public void Init(int diamond, int killCount)
    {
        BtnsPanel.SetActive(false);
        AudioTools.instance.GetAudioManager().PlaySE("Lose", 0f);
        // While any free revive remains, the label shows a cost of 0 plus the count, and the
        // diamond argument is ignored.
        if (Singleton<PlayerData>.Instance.GetFreeRelive() > 0)
        {
            DiamondLabel.SetText("0 (免费复活{0}次)", Singleton<PlayerData>.Instance.GetFreeRelive());
        }
        else
        {
            DiamondLabel.text = diamond.ToString();
        }
        Singleton<PlayerData>.Instance.AddKillCount(killCount);
        // AnimationEnd is registered as the end handler, so the buttons stay hidden until "lose1"
        // finishes.
        SkeletonAnimationController.SetEnd(LoseAnim, AnimationEnd, 0, "lose1", false);

        for (int i = 0; i < PanelBtns.Length; i++)
        {
            // A button is shown when the player's level is at least the Lv of its open config. The
            // grid is repositioned afterwards so that hidden buttons leave no gaps.
            PanelBtns[i].SetActive(Singleton<PlayerData>.Instance.selfData.GetLv() >= GameDB.GetOpenConfig(PanelBtnsIndex[i]).Lv);
        }
        PanelBtnsGrid.Reposition();
    }

    private void AnimationEnd(Spine.AnimationState state, int trackIndex)
    {
        LoseAnim.gameObject.SetActive(false);
        BtnsPanel.SetActive(true);
        // The guide opens only when the free-revive count is exactly 3. NeedGuide then decides
        // whether it is still pending.
        if (Singleton<PlayerData>.Instance.GetFreeRelive() == 3)
        {
            OpenNoviceGuide();
        }
    }

    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "PlayerBtn":
                // Each case sets the panel to open first and then loads the WorldMap scene.
                WorldMapView.SetNextPanel(Transition.ToPlayerPanel);
                UILoading.LoadingTo("WorldMap", 0);
                Debug.Log("跳转到人物界面");
                break;
            case "EquipBtn":
                WorldMapView.SetNextPanel(Transition.ToEquipPanel);
                UILoading.LoadingTo("WorldMap", 0);
                Debug.Log("跳转到装备界面");
                break;
            case "MercenaryBtn":
                WorldMapView.SetNextPanel(Transition.ToMercenaryPanel);
                UILoading.LoadingTo("WorldMap", 0);
                Debug.Log("跳转到佣兵界面");
                break;
            case "ExercisesBtn":
                WorldMapView.SetNextPanel(Transition.ToExercises);
                UILoading.LoadingTo("WorldMap", 0);
                Debug.Log("跳转到秘籍界面");
                break;
        }
    }

    public void OpenNoviceGuide()
    {
        // isGuide is set only when the guide is really shown, so EndNoviceGuide clears the
        // highlight and closes the guide only in that case.
        if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.Revive))
        {
            isGuide = true;
            NoviceGuide.SetRootScale();
            NoviceGuide.SetHightLight(ReviveBtn, "点击复活，\n可自动满血满蓝复活，\n并且恢复倒计时时间，\n前三次免费哦！", -1, true);
        }
    }

    public void EndNoviceGuide()
    {
        if (isGuide)
        {
            isGuide = false;
            NoviceGuide.ClearHightLight();
            NoviceGuide.NoviceGuideGameObject.SetActive(false);
            Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.Revive);
        }
    }
}
