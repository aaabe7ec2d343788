/*
 * Runs the sign-in reward panel as one state of the world map state machine. The first RunState
 * asks the server for the sign config and then waits. SignDataBack turns the reply into reward
 * items, stores them on the player's sign info and moves to state 2. The next RunState then builds
 * the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class SignRewardPanelState : FSMState
{

    private UISignRewardPanel ui;
    public SignRewardPanelState(WorldMapFSM w)
    {
        world = w;
        stateID = FSMStateID.SignRewardPanel;

    }

    public override void RunState()
    {
        // States 9 and 1 have no case, so RunState does nothing while the reply is pending or
        // after the panel is built.
        switch (state)
        {
            case 0:
                Singleton<BatNet>.Instance.GetSignConfig(SignDataBack);
                // Moving off 0 at once keeps the request from being sent again on every tick.
                state = 9;
                break;
            case 2:
                gameObject = PrefabManager.instance.CreateObject("SignRewardPanel", world.GetUIRoot());
                ui = gameObject.GetComponent<UISignRewardPanel>();
                ui.Init(ProcBack);
                state = 1;
                break;
        }
    }

    /// <summary>
    /// Any event name other than onSignConfig is treated as a failure, and ProcBack runs without
    /// the panel being shown.
    /// </summary>
    public void SignDataBack(ResponsePackage rp)
    {
        if (rp.eventname == "onSignConfig")
        {
            List<SignConfigData> signDatas = rp.GetResData<List<SignConfigData>>();
            List<ItemInfo> rewardList = new List<ItemInfo>();
            for (int i = 0; i < signDatas.Count; ++i)
            {
                float temp = signDatas[i].Number;
                if (signDatas[i].Prop == GameConfig.DAIMOND_ITEMID)
                {
                    // Diamond amounts go through GameConfig.GetDaimond first and are cut to an int
                    // when the item is made.
                    temp = GameConfig.GetDaimond(temp);
                }
                ItemInfo info = new ItemInfo(signDatas[i].Prop, (int)temp, true);
                if (info.GetItemType() == ItemType.EQUIP || info.GetItemType() == ItemType.EQUIP_CHIP)
                {
                    if (!Singleton<PlayerData>.Instance.selfData.IsMan())
                    {
                        // For equipment or equipment chips, a player who is not male gets the prop
                        // id plus 78, with the same amount.
                        info = new ItemInfo(signDatas[i].Prop + 78, (int)temp, true);
                    }
                }
                rewardList.Add(info);
            }
            Singleton<PlayerData>.Instance.GetSignInfo().SetRewardList(rewardList);
            Debug.Log("GETDATA");
            state = 2;
        }
        else
        {
            Debug.LogError("签到数据返回失败");
            ProcBack();
        }
    }
}
