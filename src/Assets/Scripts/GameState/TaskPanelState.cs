/*
 * Opens the task panel only after a server timestamp arrives. State 0 sends the request and moves
 * to 9, a value the switch ignores while it waits. GetTime then sets 2, and the next RunState
 * builds the panel.
 */
using UnityEngine;

public class TaskPanelState :FSMState{
    public TaskPanelState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.TaskPanel;
    }

    UITaskPanel ui;
    public override void RunState()
    {
        switch (state)
        {
            case 0:
                Singleton<BatNet>.Instance.GetTimeStamp(GetTime);
                state = 9;
                break;
            case 2:
                gameObject = PrefabManager.instance.CreateObject("TaskPanel", world.GetUIRoot());
                ui = gameObject.GetComponent<UITaskPanel>();
                ui.Init(ReProc);
                state = 1;
                break;
            default:

                break;
        }

    }

    /// <summary>
    /// Close callback: tasks are saved before ProcBack runs.
    /// </summary>
    public void ReProc()
    {
        Singleton<BatNet>.Instance.SaveTasks();
        ProcBack();
    }

    void GetTime()
    {
        state = 2;
    }
}
