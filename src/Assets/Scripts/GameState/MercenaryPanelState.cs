// 佣兵状态：打开佣兵面板（UIMercenaryPanel），返回时回到世界地图。
using UnityEngine;

public class MercenaryPanelState : FSMState
{
    private UIMercenaryPanel ui;

    public MercenaryPanelState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.MercenaryPanel;
    }

    public override void RunState()
    {
        switch (state)
        {
            // Step 0 instantiates MercenaryPanel under the world UI root and passes ProcBack. Step
            // 1 idles until ProcBack resets the step to 0.
            case 0:
                gameObject = PrefabManager.instance.CreateObject("MercenaryPanel", world.GetUIRoot());
                ui = gameObject.GetComponent<UIMercenaryPanel>();
                ui.Init(ProcBack);
                state = 1;
                break;
            default:

                break;
        }
    }
}
