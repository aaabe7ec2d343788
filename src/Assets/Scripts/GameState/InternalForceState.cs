// 心法状态：打开心法面板（UIInternalForce），返回时保存玩家数据（心法修炼）并回到世界地图。
using UnityEngine;

public class InternalForceState : FSMState
{
    private UIInternalForce ui;

    public InternalForceState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.InternalForce;
    }

    public override void RunState()
    {
        switch (state)
        {
            case 0:
                gameObject = PrefabManager.instance.CreateObject("InternalForce", world.GetUIRoot());
                ui = gameObject.GetComponent<UIInternalForce>();
                // Closing goes through ReProc, so player data is saved before the panel is
                // destroyed.
                ui.Init(ReProc);
                state = 1;
                break;
            default:

                break;
        }
    }

    public void ReProc()
    {
        // The save comes before ProcBack, which destroys the panel and moves to the world map.
        Singleton<BatNet>.Instance.SavePlayerData();
        ProcBack();
    }
}
