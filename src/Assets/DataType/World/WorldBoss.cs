/*
 * Groups boss data: WorldBoss pairs a BossInfo with AttackBossPacket entries in px, BossScores
 * holds Ranks entries, cNum, an attack string and a BossReward, and each Ranks holds nickName,
 * attack and num.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;
using System.Web;
public class WorldBoss{

    public BossInfo boss;
    public List<AttackBossPacket> px;
}

public class Ranks
{
    public string nickName;
    public string attack;
    public int num;
    public Ranks()
    { }

    public Ranks(string name, string atk, int n)
    {
        nickName = name;
        attack = atk;
        num = n;
    }
}


public class BossScores
{
    public List<Ranks> px;
    public int cNum;
    public string attack;
    public BossReward reward;
}
