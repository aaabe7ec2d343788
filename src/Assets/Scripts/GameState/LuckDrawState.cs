// 抽卡状态：打开抽卡面板（UILuckDraw），返回时回到世界地图。
using UnityEngine;

public class LuckDrawState : FSMState
{
    private UILuckDraw ui;

    public LuckDrawState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.LuckDraw;
    }

    public override void RunState()
    {
        switch (state)
        {
            // Step 0 creates the LuckDraw prefab with ProcBack for closing. The step becomes 1 so
            // no second panel is created on later calls.
            case 0:
                gameObject = PrefabManager.instance.CreateObject("LuckDraw", world.GetUIRoot());
                ui = gameObject.GetComponent<UILuckDraw>();
                ui.Init(ProcBack);
                state = 1;
                break;
            default:

                break;
        }
    }
}
