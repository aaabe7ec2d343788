using UnityEngine;

public class WorldBossState : FSMState
{
    private UIWorldBossPanel ui;
    WorldBoss worldBoss;

    public WorldBossState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.WorldBossPanel;
    }

    public override void RunState()
    {
        switch (state)
        {
            case 0:
                gameObject = PrefabManager.instance.CreateObject("WorldBossPanel", world.GetUIRoot());
                ui = gameObject.GetComponent<UIWorldBossPanel>();
                state = 1;
                break;
        }
    }
}
