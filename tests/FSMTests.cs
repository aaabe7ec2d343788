using UnityEngine;
using Xunit;

// The world map's state machine: a panel opens by its transition and goes back by ToWorldMap (job 2).
public class FSMTests
{
    class Panel : FSMState
    {
        public Panel(FSMStateID id)
        {
            stateID = id;
        }

        public override void RunState()
        {
        }
    }

    [Fact]
    public void TransitionsFollowTheCurrentStatesTable()
    {
        FSM fsm = new GameObject("fsm").AddComponent<FSM>();
        Panel map = new Panel(FSMStateID.WorldMap), shop = new Panel(FSMStateID.ShopPanel);
        map.AddTransition(Transition.ToShopPanel, FSMStateID.ShopPanel);
        shop.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);
        fsm.AddFSMState(map);
        fsm.AddFSMState(shop);

        fsm.PerformTransition(Transition.ToSettingPanel);
        Assert.Same(map, fsm.CurrentState);
        fsm.PerformTransition(Transition.ToShopPanel);
        Assert.Equal((FSMStateID.ShopPanel, FSMStateID.ShopPanel), (fsm.CurrentState.ID, FSM.GetCrtID));
        fsm.PerformTransition(Transition.ToShopPanel);
        Assert.Same(shop, fsm.CurrentState);
        fsm.PerformTransition(Transition.ToWorldMap);
        Assert.Same(map, fsm.CurrentState);
    }
}
