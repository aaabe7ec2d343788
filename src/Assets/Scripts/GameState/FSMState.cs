// 世界地图状态机的状态基类：状态ID、跳转表（Transition → 目标状态ID）、每帧运行的 RunState，以及返回世界地图的 ProcBack。
using UnityEngine;
using System.Collections.Generic;

public abstract class FSMState
{
    /// <summary>
    /// Each Transition maps to at most one target state, as AddTransition enforces.
    /// </summary>
    private Dictionary<Transition, FSMStateID> map = new Dictionary<Transition, FSMStateID>();

    protected FSMStateID stateID;
    protected WorldMapFSM world;
    // 状态内的步骤：0 打开面板，1 面板显示中，其他值由各状态自己定义（如等待服务器返回）
    protected int state;
    // 本状态打开的面板
    protected GameObject gameObject;

    public FSMStateID ID
    {
        get { return stateID; }
    }

    public void AddTransition(Transition trans, FSMStateID id)
    {
        // A None on either side, or a second target for an existing transition, is logged and
        // ignored, so the first mapping wins.
        if (trans == Transition.None || id == FSMStateID.None)
        {
            Debug.LogError("FSMState: 跳转和目标状态都不能是 None");
            return;
        }
        if (map.ContainsKey(trans))
        {
            Debug.LogError("FSMState: 状态 " + stateID + " 已经有跳转 " + trans);
            return;
        }
        map.Add(trans, id);
    }

    /// <summary>
    /// 跳转 trans 的目标状态，没有这个跳转时返回 None
    /// </summary>
    public FSMStateID GetOutputState(Transition trans)
    {
        FSMStateID id;
        if (map.TryGetValue(trans, out id))
        {
            return id;
        }
        return FSMStateID.None;
    }

    public abstract void RunState();

    /// <summary>
    /// 关闭本状态的面板，回到世界地图
    /// </summary>
    public void ProcBack()
    {
        // The panel is destroyed only if one was created, and the field is cleared. Resetting
        // state to 0 makes RunState build a new panel the next time this state runs.
        if (gameObject != null)
        {
            Object.Destroy(gameObject);
            gameObject = null;
        }
        state = 0;
        // The state needs a ToWorldMap entry in its table. Without it, PerformTransition logs an
        // error and the machine stays on this state.
        world.PerformTransition(Transition.ToWorldMap);
    }
}
