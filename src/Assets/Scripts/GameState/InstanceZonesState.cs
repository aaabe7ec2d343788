// 副本状态：打开副本面板（UIInstanceZones，面板自己向服务器取开放的副本），返回时回到世界地图。
using UnityEngine;

public class InstanceZonesState : FSMState
{
    private UIInstanceZones ui;

    public InstanceZonesState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.InstanceZones;
    }

    public override void RunState()
    {
        switch (state)
        {
            // Step 0 instantiates InstanceZones and passes ProcBack. Once at step 1, RunState does
            // nothing until closing the panel sets the step back to 0.
            case 0:
                gameObject = PrefabManager.instance.CreateObject("InstanceZones", world.GetUIRoot());
                ui = gameObject.GetComponent<UIInstanceZones>();
                ui.Init(ProcBack);
                state = 1;
                break;
            default:

                break;
        }
    }
}
