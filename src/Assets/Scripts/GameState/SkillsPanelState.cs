/*
 * Runs the skills panel as a world-map FSM state. State 0 builds the panel with the player's
 * skills, the skill stones and three callbacks, then idles at state 1. The store and exercise
 * buttons use WorldMapFSM's two-argument PerformTransition, which queues this panel as the way
 * back, so the world map can reopen it later.
 */
using UnityEngine;

public class SkillsPanelState :FSMState{

    private UISkillsPanel ui;

    public SkillsPanelState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.SkillsPanel;

    }

    private void OpenStore()
    {
        world.PerformTransition(
            Transition.ToSkillsPanel,
            Transition.ToShopPanel
        );
    }

    private void OpenExe()
    {
        world.PerformTransition(
            Transition.ToSkillsPanel,
            Transition.ToExercises
        );
    }

    public override void RunState()
    {
        switch(state)
        {
            case 0:
                gameObject = PrefabManager.instance.CreateObject("SkillsPanel", world.GetUIRoot());
                ui = gameObject.GetComponent<UISkillsPanel>();
                ui.Init(Singleton<PlayerData>.Instance.selfData.GetSkillByType(),Singleton<PlayerData>.Instance.GetSkillStone(), ReProc,OpenStore,OpenExe);
                state = 1;
                break;
            default:

                break;
        }

    }

    public void ReProc()
    {
        ProcBack();
    }
}
