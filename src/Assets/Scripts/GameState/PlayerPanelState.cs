// 角色状态：打开角色面板（UIPlayerPanel），可从面板转到修炼面板，返回时回到世界地图。
using UnityEngine;

public class PlayerPanelState : FSMState
{
    private UIPlayerPanel ui;

    public PlayerPanelState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.PlayerPanel;
    }

    private void OpenExe()
    {
        // Calls WorldMapFSM's own two-argument PerformTransition with ToPlayerPanel and then
        // ToExercises. This is different from FSM's single-transition version.
        world.PerformTransition(
            Transition.ToPlayerPanel,
            Transition.ToExercises
        );
    }

    public override void RunState()
    {
        switch (state)
        {
            case 0:
                gameObject = PrefabManager.instance.CreateObject("PlayerPanel", world.GetUIRoot());
                ui = gameObject.GetComponent<UIPlayerPanel>();
                // Init receives the player's role info, ProcBack for closing and OpenExe for
                // switching to the exercises panel.
                ui.Init(Singleton<PlayerData>.Instance.selfData.GetRoleInfo(), ProcBack, OpenExe);
                state = 1;
                break;
            default:

                break;
        }
    }
}
