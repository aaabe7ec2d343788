// 邮箱状态：打开邮箱面板（UIEmailPanel），返回时回到世界地图。
using UnityEngine;

public class EmailPanelState : FSMState
{
    private UIEmailPanel ui;

    public EmailPanelState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.EmailPanel;
    }

    public override void RunState()
    {
        switch (state)
        {
            // Step 0 builds the EmailPanel prefab once and hands it ProcBack. The default branch
            // idles while it is open, and ProcBack sets the step back to 0.
            case 0:
                gameObject = PrefabManager.instance.CreateObject("EmailPanel", world.GetUIRoot());
                ui = gameObject.GetComponent<UIEmailPanel>();
                ui.Init(ProcBack);
                state = 1;
                break;
            default:

                break;
        }
    }
}
