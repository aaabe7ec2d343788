/*
 * Shows the arena result screen: the player's gender model, the final rank, any rank gain, the
 * highest damage and the longest combo, and win or lose art. Init also writes the new rank into
 * the player data. The confirm button returns to the world map and opens the arena panel there.
 */
using UnityEngine;

public class UIArenaGameOverPanel : ButtonInterface {

    public GameObject PlayerMan;
    public GameObject PlayerGril;
    public UILabel RankLabel;
    public UILabel RankUPLabel;
    public GameObject RankUP;
    public UILabel MaxHurtLabel;
    public UILabel MaxComboLabel;
    public UISprite ScoreStar;



    public void Init(bool isWin, int rank,int oldRank, int maxHurt, int maxCombo)
    {
        // A rank of 0 counts as 1001, so a first ranking still produces a gain. Example: old 0 and
        // new 800 show a rise of 201.
        if (oldRank == 0)
        {
            oldRank = 1001;
        }
        PlayerMan.SetActive(PlayerData.Instance.selfData.IsMan());
        PlayerGril.SetActive(!PlayerData.Instance.selfData.IsMan());
        // A win shows the new rank; a loss shows the old one.
        RankLabel.SetText("第{0}名", isWin? rank+"": oldRank+"");
        RankUP.SetActive(isWin && oldRank - rank > 0);
        
            RankUPLabel.SetText("上升{0}名",oldRank - rank);
        MaxHurtLabel.text = maxHurt+"";
        MaxComboLabel.text = maxCombo+"";
        ScoreStar.spriteName = isWin ? "ScoreWin" : "Lose";
        ScoreStar.MakePixelPerfect();
        // The rank passed in is stored whether the fight was won or lost.
        PlayerData.Instance.selfData.svr_arenaRank = rank;
    }

    public override void procTouchUp(GameObject n)
    {
        if (n.name == "SureBtn")
        {
            // The next panel is set before the scene load starts, so the world map opens on the
            // arena panel.
            WorldMapView.SetNextPanel(Transition.ToArenaPanel);
            UILoading.LoadingTo("WorldMap", 0, null);
        }
    }
}
