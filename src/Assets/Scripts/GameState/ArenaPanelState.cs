// 竞技场状态：打开竞技场面板（UIArenaPanel），返回时回到世界地图。
using UnityEngine;

public class ArenaPanelState : FSMState
{
    private UIArenaPanel ui;

    public ArenaPanelState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.ArenaPanel;
    }

    /// <summary>
    /// Step 0 creates the ArenaPanel prefab under the world UI root and gives it ProcBack as the
    /// close callback. Any other step idles until ProcBack resets it to 0.
    /// </summary>
    public override void RunState()
    {
        switch (state)
        {
            case 0:
                gameObject = PrefabManager.instance.CreateObject("ArenaPanel", world.GetUIRoot());
                ui = gameObject.GetComponent<UIArenaPanel>();
                ui.Init(ProcBack);
                state = 1;
                break;
            default:

                break;
        }
    }
}
