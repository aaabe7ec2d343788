// 战斗（关卡地图）状态：打开关卡面板（UIBattlePanel）；刚打完一关回来时直接显示那一关所在的地图，返回时回到世界地图。
using UnityEngine;

public class BattlePanelState : FSMState
{
    private UIBattlePanel ui;

    public BattlePanelState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.BattlePanel;
    }

    public override void RunState()
    {
        switch (state)
        {
            case 0:
                gameObject = PrefabManager.instance.CreateObject("BattlePanel", world.GetUIRoot());
                ui = gameObject.GetComponent<UIBattlePanel>();
                // 关卡面板显示地图后会把 LvlID 清零，不为零说明刚从这一关回来
                LevelInfo last = Singleton<PlayerData>.Instance.GetlevelById(Singleton<GameManager>.Instance.LvlID);
                // Init2 opens directly on the map of the level just played. It is used only for a
                // normal or hard level whose map ID is above 0. An unknown ID (null level) or any
                // other level uses Init.
                if (last != null && (last.IsNormalLevel() || last.IsHardLevel()) && last.GetMapID() > 0)
                {
                    ui.Init2(ProcBack);
                }
                else
                {
                    // 不是章节里的关卡（如新手教学关）：当作没有刚打过的关
                    Singleton<GameManager>.Instance.LvlID = 0;
                    ui.Init(ProcBack);
                }
                // Moving to step 1 stops the panel from being created again on the next RunState
                // call.
                state = 1;
                break;
            default:

                break;
        }
    }
}
