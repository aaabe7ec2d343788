/*
 * Writes rank entries, in order, into the grid's existing row objects. The grid must already have
 * at least as many child rows as there are entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIWorldBossRankListPanel : MonoBehaviour
{
    public Transform RankListPanelItems;
    public GameObject RankLiatPanelItem;
    public UIGrid RankListGrid;

    public void Init(List<Ranks> abp)
    {
        for (int i = 0; i < abp.Count; i++)
        {
            RankListGrid.transform.GetChild(i).GetComponent<WorldBossRankLiatPanelItem>().Init(abp[i]);
        }
    }
}
