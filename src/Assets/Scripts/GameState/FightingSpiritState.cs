// 斗诀状态：打开战魂面板（UIFightingSpirit），返回时保存玩家数据（战魂加点）并回到世界地图。
using UnityEngine;

public class FightingSpiritState : FSMState
{
    private UIFightingSpirit ui;

    public FightingSpiritState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.FightingSpirit;
    }

    public override void RunState()
    {
        switch (state)
        {
            case 0:
                gameObject = PrefabManager.instance.CreateObject("FightingSpirit", world.GetUIRoot());
                ui = gameObject.GetComponent<UIFightingSpirit>();
                // The panel gets the player's current fight data from selfData.GetFight() and
                // closes through ReProc.
                ui.Init(ReProc, Singleton<PlayerData>.Instance.selfData.GetFight());
                state = 1;
                break;
            default:

                break;
        }
    }

    public void ReProc()
    {
        // Player data is saved through BatNet before ProcBack destroys the panel and returns to
        // the world map.
        Singleton<BatNet>.Instance.SavePlayerData();
        ProcBack();
    }
}
