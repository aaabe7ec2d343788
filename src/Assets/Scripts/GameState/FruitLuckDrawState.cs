// 果实抽奖状态：打开果实抽奖面板（FruitsLuckDraw），返回时回到世界地图。
using UnityEngine;

public class FruitLuckDrawState : FSMState
{
    private FruitsLuckDraw ui;

    public FruitLuckDrawState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.FruitLuckDraw;
    }

    public override void RunState()
    {
        switch (state)
        {
            // Step 0 instantiates the FruitLuckDraw prefab, whose component is FruitsLuckDraw, and
            // passes ProcBack. Later steps do nothing until ProcBack resets to 0.
            case 0:
                gameObject = PrefabManager.instance.CreateObject("FruitLuckDraw", world.GetUIRoot());
                ui = gameObject.GetComponent<FruitsLuckDraw>();
                ui.Init(ProcBack);
                state = 1;
                break;
            default:

                break;
        }
    }
}
