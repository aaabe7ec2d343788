// 体力状态：打开购买体力面板（UIEnergyPanel），返回时保存玩家数据（购买次数）并回到世界地图。
using UnityEngine;

public class EnergyPanelState : FSMState
{
    private UIEnergyPanel ui;

    public EnergyPanelState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.EnergyPanel;
    }

    public override void RunState()
    {
        switch (state)
        {
            case 0:
                gameObject = PrefabManager.instance.CreateObject("EnergyPanel", world.GetUIRoot());
                ui = gameObject.GetComponent<UIEnergyPanel>();
                // The panel closes through ReProc rather than ProcBack, so the player data is
                // saved before leaving.
                ui.Init(ReProc);
                state = 1;
                break;
            default:

                break;
        }
    }

    public void ReProc()
    {
        // Saving happens first. ProcBack then destroys the panel and moves the machine to the
        // world map.
        Singleton<BatNet>.Instance.SavePlayerData();
        ProcBack();
    }
}
