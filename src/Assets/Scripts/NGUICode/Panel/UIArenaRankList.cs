/*
 * Shows the arena leaderboard. Init requests ranking data from BatNet with the arguments 1 and 50.
 * The callback clears the loading indicator, shows the player's current rank and adds one
 * ArenaRank row per entry before repositioning the grid. Rows are never cleared, which relies on
 * UIArenaPanel creating a new instance for each press. BackBtn destroys the whole panel.
 */
using UnityEngine;
/// <summary>
/// 竞技场 排行榜
/// </summary>
public class UIArenaRankList : ButtonInterface
{
    public Transform RankList;
    public UIGrid RankListGrid;
    public UILabel RankNumLabel;

    private ArenaRankData rdate;
    public void Init()
    {
        ShowLoading.Soon();
        Singleton<BatNet>.Instance.GetArenaRank(GetRankRes, 1, 50);
    }

    /// <summary>
    /// 获取排行的回调
    /// </summary>
    private void GetRankRes(ResponsePackage res)
    {
        ShowLoading.Reset();
        TipTools.DisMaskLoading();
        rdate = res.GetResData<ArenaRankData>();
        RankNumLabel.text = rdate.currRank;
        // An empty rankList adds no rows, and the grid is still repositioned.
        for (int i = 0; i < rdate.rankList.Count; i++)
        {
            GameObject obj = PrefabManager.instance.CreateObject("ArenaRank", RankList);
            obj.SetActive(true);
            obj.GetComponent<ArenaRank>().Init(rdate.rankList[i]);
                
        }
        RankListGrid.Reposition();
    }

    /// <summary>
    /// 触发回调
    /// </summary>
    /// <param name="n">N.</param>
    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "BackBtn":
                Destroy(gameObject);
                break;
            default: break;
        }
    }
}
