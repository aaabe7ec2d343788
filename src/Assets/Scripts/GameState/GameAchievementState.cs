// 成就状态：打开成就面板（UIGameAchievement），返回时回到世界地图。
using UnityEngine;

public class GameAchievementState : FSMState
{
    private UIGameAchievement ui;

    public GameAchievementState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.GameAchievement;
    }

    public override void RunState()
    {
        switch (state)
        {
            // Step 0 creates the GameAchievement prefab and hands it ProcBack. The step then moves
            // to 1 so later RunState calls leave the open panel untouched.
            case 0:
                gameObject = PrefabManager.instance.CreateObject("GameAchievement", world.GetUIRoot());
                ui = gameObject.GetComponent<UIGameAchievement>();
                ui.Init(ProcBack);
                state = 1;
                break;
            default:

                break;
        }
    }
}
