/*
 * Shows a world boss whose HP is shared on the server. Current HP is the last server HP minus the
 * damage dealt locally since then, and a new server value clears that local damage.
 */
using System;

// 世界BOSS：属性同怪物，血量是服务器上所有玩家共同打的那份(Singleton<PlayerData>.Instance.boss)
public class WBossInfo : MonsterInfo
{
    // 上次从服务器拿到的血量，和那以后本地打掉、还没算进服务器血量的伤害
    private long serverHp = -1;
    private long localHurt;

    public WBossInfo(int _id, int _lv) : base(_id, _lv)
    {
    }

    private WorldBossInfo GetWorldBoss()
    {
        return Singleton<PlayerData>.Instance.boss;
    }

    public override int GetHPInit()
    {
        return ToInt(GetWorldBoss().GetBossAllHp());
    }

    public override int GetHPCurr()
    {
        long hp = GetWorldBoss().GetBossHp();
        if (hp != serverHp)
        {
            serverHp = hp;
            localHurt = 0;
        }
        // For example, server HP 1000 with 300 local damage shows 700. When the server then
        // reports 650, localHurt resets and 650 is shown.
        return ToInt(Math.Max(0L, hp - localHurt));
    }

    public override void KillHp(int damage)
    {
        if (damage <= 0)
        {
            return;
        }
        // Called first so that a changed server HP clears localHurt before this hit is added.
        GetHPCurr();
        GetWorldBoss().AttackBoss(damage);
        localHurt += damage;
    }

    private static int ToInt(long v)
    {
        // Values above int.MaxValue are clamped to it instead of wrapping.
        return v > int.MaxValue ? int.MaxValue : (int)v;
    }
}
