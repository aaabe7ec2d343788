// 佣兵商店状态：打开佣兵商店面板（UIMercenaryShop），返回时回到世界地图。
using UnityEngine;

public class MercenaryShopState : FSMState
{
    private UIMercenaryShop ui;

    public MercenaryShopState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.MercenaryShop;
    }

    public override void RunState()
    {
        switch (state)
        {
            // Step 0 creates MercenaryShop and gives it ProcBack. At step 1, RunState leaves the
            // open panel alone until it is closed.
            case 0:
                gameObject = PrefabManager.instance.CreateObject("MercenaryShop", world.GetUIRoot());
                ui = gameObject.GetComponent<UIMercenaryShop>();
                ui.Init(ProcBack);
                state = 1;
                break;
            default:

                break;
        }
    }
}
