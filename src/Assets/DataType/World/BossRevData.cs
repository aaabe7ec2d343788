/*
 * Nests reply data: a code string wraps a BossInfo, which holds id, startTime, lv, hp, chp,
 * Countdown and a BossKiiler holding pid and nickName.
 */
using System;
using System.Web;
[Serializable]
public class BossRevData
{
    public string code;
    public BossInfo boss;
}


[Serializable]
public class BossInfo
{
    public int id;
    public string startTime;
    public int lv;
    public int hp;
    public int chp;
    public int Countdown;
    public BossKiiler killer;
}
[Serializable]
public class BossKiiler
{
    public string pid;//击杀者的pid
    public string nickName;
}
