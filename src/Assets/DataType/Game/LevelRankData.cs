/*
 * Holds an integer currNum and a list of LevelRankInfo entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelRankData{

    public int currNum;
    public List<LevelRankInfo> rankList;
}
