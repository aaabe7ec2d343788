/*
 * Holds a rank string plus a list of RankInfo entries.
 */
using UnityEngine;
using System.Collections.Generic;
public class ArenaRankData
{

    /// <summary>
    /// 玩家自己的排名
    /// </summary>
    public string currRank;
    public List<RankInfo> rankList;
}
