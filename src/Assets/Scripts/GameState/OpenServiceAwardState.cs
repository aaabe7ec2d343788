// 开服奖励状态：先向服务器取玩家等级排名和活动期间累计消费的钻石数，再打开开服奖励面板（UIOpenServiceAward），返回时回到世界地图。
using UnityEngine;

public class OpenServiceAwardState : FSMState
{
    private UIOpenServiceAward ui;
    /// <summary>
    /// Both values are filled by the server callbacks before step 2 builds the panel.
    /// </summary>
    private int rank;
    private int useCount;

    public OpenServiceAwardState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.OpenServiceAward;
    }

    public override void RunState()
    {
        switch (state)
        {
            case 0:
                Singleton<BatNet>.Instance.GetPlayerRank(PlayerRankBack);
                // Step 9 matches no case, so RunState idles while the requests run. A callback
                // later sets step 2, which builds the panel.
                state = 9;
                break;
            case 2:
                gameObject = PrefabManager.instance.CreateObject("OpenServiceAward", world.GetUIRoot());
                ui = gameObject.GetComponent<UIOpenServiceAward>();
                ui.Init(ProcBack, rank, useCount);
                state = 1;
                break;
            default:

                break;
        }
    }

    void PlayerRankBack(ResponsePackage rp)
    {
        // After storing the rank, this either requests the diamond total between the event's start
        // and end times or, if there is no such event, records 0 and goes straight to step 2.
        rank = rp.GetResData<OnPlayerRank>().rank;
        // 累计消费活动没开时不用再问
        PartyTime time = Singleton<PlayerData>.Instance.serverData.aggregateConsumption;
        if (time != null)
        {
            Singleton<BatNet>.Instance.GetTotalUseDiamond(UseDiamondBack, time.startTime, time.endingTime);
        }
        else
        {
            useCount = 0;
            state = 2;
        }
    }

    void UseDiamondBack(ResponsePackage rp)
    {
        // Last callback of the chain. It stores the total and lets step 2 build the panel.
        useCount = rp.GetResData<AllUseDiamondData>().useCount;
        state = 2;
    }
}
