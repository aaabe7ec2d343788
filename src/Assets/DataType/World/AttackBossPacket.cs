/*
 * Carries one boss hit with eid, pid, nickName, attack and a Num field; the four-argument
 * constructor also copies svrName and svrId from PlayerData.serverData, so it needs that set.
 */
using UnityEngine;
public class AttackBossPacket
{

    public int eid;
    public string pid;
	public string nickName;
	public int attack;
    //排行使用
	public int Num;
    public string svrName;
    public string svrId;

    public AttackBossPacket() { }

	public AttackBossPacket(int id,string p,string n,int a)
	{
		eid = id;
		pid = p;
		nickName = n;
		attack = a;
        svrName = Singleton<PlayerData>.Instance.serverData.svrName;
        svrId = Singleton<PlayerData>.Instance.serverData._id;
    }


}
