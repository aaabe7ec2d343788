// 充值商店状态：打开充值商店面板（UIRechargeStorePanel，和其他地方一样从 Prefab/UI/Common 创建），返回时回到世界地图。
using UnityEngine;

public class RechargeStorePanelState : FSMState
{
    private UIRechargeStorePanel ui;

    public RechargeStorePanelState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.PechargeStorePanel;
    }

    public override void RunState()
    {
        switch (state)
        {
            case 0:
                // Unlike the other panels, this one is created by ResourceLoader.CreateCommonObj
                // rather than PrefabManager. ProcBack still closes it and returns to the world
                // map.
                gameObject = ResourceLoader.CreateCommonObj("RechargeStorePanel", world.GetUIRoot());
                ui = gameObject.GetComponent<UIRechargeStorePanel>();
                ui.Init(ProcBack);
                state = 1;
                break;
            default:

                break;
        }
    }
}
