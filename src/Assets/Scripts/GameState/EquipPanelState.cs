// 装备状态：打开装备面板（UIEquipPanel），返回时回到世界地图。
using UnityEngine;

public class EquipPanelState : FSMState
{
    private UIEquipPanel ui;

    public EquipPanelState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.EquipPanel;
    }

    public override void RunState()
    {
        switch (state)
        {
            // Step 0 instantiates EquipPanel under the world UI root and passes ProcBack for
            // closing. Step 1 keeps it from being rebuilt until ProcBack resets the step.
            case 0:
                gameObject = PrefabManager.instance.CreateObject("EquipPanel", world.GetUIRoot());
                ui = gameObject.GetComponent<UIEquipPanel>();
                ui.Init(ProcBack);
                state = 1;
                break;
            default:

                break;
        }
    }
}
