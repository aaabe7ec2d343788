/*
 * Enters the world boss fight. State 0 creates a WorldBossInfo with StartBoss as its callback.
 * StartBoss either loads GameSceneBoss or clears the boss data, shows a tip and goes back.
 */
using UnityEngine;

public class WorldBossState : FSMState
{
    private UIWorldBossPanel ui;
    WorldBoss worldBoss;

    public WorldBossState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.WorldBossPanel;
    }

    public override void RunState()
    {
        switch (state)
        {
            case 0:
                // 世界BOSS面板在BOSS场景里：先向服务器取BOSS信息、奖励列表，登记挑战，找来其他玩家，再进场景
                state = 1;
                Singleton<PlayerData>.Instance.boss = new WorldBossInfo(StartBoss);
                break;
        }
    }

    private void StartBoss(bool ok, string reason)
    {
        if (ok)
        {
            UILoading.LoadingTo("GameSceneBoss", 0);
            return;
        }
        // 进不去：没有在打的BOSS了，计时器也不再给它上报伤害
        Singleton<PlayerData>.Instance.isAtkBoss = false;
        Singleton<PlayerData>.Instance.boss = null;
        // Any reason other than "DEAD" shows the not-yet-appeared tip.
        TipTools.ShowTip(reason == "DEAD" ? "世界BOSS已被击杀，请等待下一次挑战" : "世界BOSS尚未出现，请稍后再来", 2);
        ProcBack();
    }
}
