/*
 * Pairs an _id string with an integer svr_arenaRank value.
 */
using UnityEngine;
using MiniJSON;

public class ArenaPlayerRank
{
    public int svr_arenaRank;
    public string _id;

}
