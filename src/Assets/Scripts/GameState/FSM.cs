// 有限状态机：保存各个状态（按 FSMStateID），按当前状态的跳转表（Transition）切换状态；WorldMapFSM 继承它。
using UnityEngine;
using System.Collections.Generic;

public class FSM : MonoBehaviour
{
    // 当前状态的ID，面板用它判断自己是否在最上层
    public static FSMStateID GetCrtID { get; set; }

    /// <summary>
    /// Registered states in the order they were added. IDs are unique because AddFSMState rejects
    /// duplicates, and every lookup is a linear scan.
    /// </summary>
    private List<FSMState> fsmStates = new List<FSMState>();

    /// <summary>
    /// Starts as null and becomes the first registered state. AddFSMState and PerformTransition
    /// also update GetCrtID whenever they change it.
    /// </summary>
    public FSMState CurrentState { get; private set; }

    // 子类在这里创建并注册状态
    protected virtual void Initialize()
    {
    }

    protected virtual void FSMUpdate()
    {
    }

    protected virtual void FSMFixedUpdate()
    {
    }

    void Start()
    {
        // Unity calls Start before this object's first Update, so subclasses register their states
        // before FSMUpdate first runs.
        Initialize();
    }

    void Update()
    {
        FSMUpdate();
    }

    void FixedUpdate()
    {
        FSMFixedUpdate();
    }

    /// <summary>
    /// 注册状态，第一个注册的状态就是初始状态
    /// </summary>
    public void AddFSMState(FSMState s)
    {
        if (s == null)
        {
            Debug.LogError("FSM: 不能添加空状态");
            return;
        }
        // A second state with the same ID is logged and dropped, and the first one stays
        // registered.
        for (int i = 0; i < fsmStates.Count; i++)
        {
            if (fsmStates[i].ID == s.ID)
            {
                Debug.LogError("FSM: 状态 " + s.ID + " 已经添加过了");
                return;
            }
        }
        fsmStates.Add(s);
        if (CurrentState == null)
        {
            CurrentState = s;
            GetCrtID = s.ID;
        }
    }

    /// <summary>
    /// 按当前状态的跳转表切换到目标状态
    /// </summary>
    public void PerformTransition(Transition trans)
    {
        if (CurrentState == null)
        {
            Debug.LogError("FSM: 还没有状态");
            return;
        }
        // For example, if the current state maps ToWorldMap to WorldMap, passing ToWorldMap
        // switches there. A transition missing from its table gives None and leaves CurrentState
        // unchanged.
        FSMStateID id = CurrentState.GetOutputState(trans);
        if (id == FSMStateID.None)
        {
            Debug.LogError("FSM: 状态 " + CurrentState.ID + " 没有跳转 " + trans);
            return;
        }
        for (int i = 0; i < fsmStates.Count; i++)
        {
            if (fsmStates[i].ID == id)
            {
                CurrentState = fsmStates[i];
                GetCrtID = id;
                return;
            }
        }
        // The table names a target ID that no registered state has. CurrentState and GetCrtID are
        // left as they were.
        Debug.LogError("FSM: 没有注册状态 " + id);
    }
}
