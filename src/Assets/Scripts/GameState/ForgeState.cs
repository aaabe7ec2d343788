// 锻造状态：打开锻造面板（UIForgePanel），返回时回到世界地图。
using UnityEngine;

public class ForgeState : FSMState
{
    private UIForgePanel ui;

    public ForgeState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.ForgePanel;
    }

    public override void RunState()
    {
        switch (state)
        {
            // Step 0 creates ForgePanel under the world UI root with ProcBack as its close
            // callback. Step 1 then idles so the panel is not created twice.
            case 0:
                gameObject = PrefabManager.instance.CreateObject("ForgePanel", world.GetUIRoot());
                ui = gameObject.GetComponent<UIForgePanel>();
                ui.Init(ProcBack);
                state = 1;
                break;
            default:

                break;
        }
    }
}
