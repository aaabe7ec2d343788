/*
 * Runs the VIP panel as a world-map FSM state. Its Change callback goes to the recharge store
 * through the world map's queued transitions and marks state 9. A later RunState that sees 9
 * refreshes the existing panel instead of building a new one.
 */
using UnityEngine;

public class VIPPanelState : FSMState
{
    public VIPPanelState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.VIPPanel;

    }

    UIVIPPanel ui;

    public void Change()
    {
        state = 9;
        world.PerformTransition(
            Transition.ToVIPPanel,
            Transition.ToPechargeStorePanel
            );
    }
    public override void RunState()
    {
        switch (state)
        {
            case 0:
                Debug.Log("init vip pandne =================");
                gameObject = PrefabManager.instance.CreateObject("VIPPanel", world.GetUIRoot());
                ui = gameObject.GetComponent<UIVIPPanel>();

                ui.Init(ProcBack,Change);
                state = 1;
                break;
            case 9:
                ui.Refresh();
                state = 1;
                break;
            default:

                break;
        }
    }
}
