/*
 * Holds attacker and defense RankInfo entries, the winer string, timestmp and swop.
 */
using UnityEngine;
public class ArenaScoreBackData
{

    public RankInfo attacker;
    public RankInfo defense;
    public string winer;
    public long timestmp;
    public int swop;
    
}
