/*
 * Shows the settings panel as a world-map FSM state. On state 0 it creates the SettingPanel prefab
 * under the map's UI root and passes it the inherited ProcBack as its callback, then idles at
 * state 1.
 */
using UnityEngine;

public class SettingPanelState : FSMState{
    private UISettingPanel ui;

    public SettingPanelState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.SettingPanel;

    }

    public override void RunState()
    {
        switch (state)
        {
            case 0:
                gameObject = PrefabManager.instance.CreateObject("SettingPanel", world.GetUIRoot());
                ui = gameObject.GetComponent<UISettingPanel>();
                ui.Init(ProcBack);
                state = 1;
                break;
            default:

                break;
        }

    }
}
