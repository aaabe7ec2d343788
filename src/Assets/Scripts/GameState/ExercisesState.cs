// 修炼状态：打开修炼面板（UIExercises），返回时回到世界地图。
using UnityEngine;

public class ExercisesState : FSMState
{
    private UIExercises ui;

    public ExercisesState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.Exercises;
    }

    public override void RunState()
    {
        switch (state)
        {
            // Step 0 creates the Exercises prefab and gives it ProcBack. The default branch leaves
            // it alone until closing resets the step to 0.
            case 0:
                gameObject = PrefabManager.instance.CreateObject("Exercises", world.GetUIRoot());
                ui = gameObject.GetComponent<UIExercises>();
                ui.Init(ProcBack);
                state = 1;
                break;
            default:

                break;
        }
    }
}
