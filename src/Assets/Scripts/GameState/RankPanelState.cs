// 排行榜状态：先向服务器取战力、世界BOSS伤害、竞技场三个排行榜，再打开排行榜面板（UIRankPanel），返回时回到世界地图。
using UnityEngine;

public class RankPanelState : FSMState
{
    private UIRankPanel ui;
    private RankData batRank;
    private BossRankData bossRank;
    private ArenaRankData arenaRank;

    public RankPanelState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.RankPanel;
    }

    public override void RunState()
    {
        switch (state)
        {
            case 0:
                // Starts a chain of three requests: RankBack asks for the boss rank, BossRankBack
                // asks for the arena rank, and ArenaRankBack sets step 2. Step 9 idles in the
                // meantime.
                Singleton<BatNet>.Instance.GetRank(RankBack);
                state = 9;
                break;
            case 2:
                gameObject = PrefabManager.instance.CreateObject("RankPanel", world.GetUIRoot());
                ui = gameObject.GetComponent<UIRankPanel>();
                // Reached only after ArenaRankBack, the last callback of the chain, has run.
                ui.Init(ProcBack, batRank, bossRank, arenaRank);
                state = 1;
                break;
            default:

                break;
        }
    }

    void RankBack(ResponsePackage rp)
    {
        // Each callback stores its result and only then starts the next request, so the three
        // requests run one after another.
        batRank = rp.GetResData<RankData>();
        Singleton<BatNet>.Instance.GetBossRank(BossRankBack);
    }

    void BossRankBack(ResponsePackage rp)
    {
        bossRank = rp.GetResData<BossRankData>();
        Singleton<BatNet>.Instance.GetArenaRank(ArenaRankBack);
    }

    void ArenaRankBack(ResponsePackage rp)
    {
        arenaRank = rp.GetResData<ArenaRankData>();
        state = 2;
    }
}
