/*
 * Runs the shop panel as a world-map FSM state. State 0 builds the ShopPanel prefab once and hands
 * it ReProc as its close callback.
 */
using UnityEngine;

public class ShopPanelState :FSMState{
    private UIShopPanel ui;

    public ShopPanelState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.ShopPanel;

    }

    public override void RunState()
    {
        switch(state)
        {
            case 0:
                gameObject = PrefabManager.instance.CreateObject("ShopPanel", world.GetUIRoot());
                ui = gameObject.GetComponent<UIShopPanel>();
                ui.Init(ReProc);
                state = 1;
                break;
            default:

                break;
        }

    }

    /// <summary>
    /// Close callback for the shop: player data is saved through BatNet before control goes to the
    /// inherited ProcBack.
    /// </summary>
    public void ReProc()
    {
        Singleton<BatNet>.Instance.SavePlayerData();
        ProcBack();
    }
}
