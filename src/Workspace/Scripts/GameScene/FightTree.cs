// 战斗行为树：角色视图上挂在 BehaviorTree 旁边，树开着（EnableBehavior）时每帧按控制器的 AI 接口行动：找目标、巡逻、
// 佣兵跟着主角、走到攻击位置、面向目标、出手；树收到 OnHurt 事件时播放受击、倒地、击飞、眩晕、格挡、死亡的动作。
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class FightTree : MonoBehaviour
{
    /// <summary>
    /// Full Animator state paths in which the tree may act; any other state means an attack, hurt
    /// or fall is still playing.
    /// </summary>
    private const string IdelState = "BaseLayer.Idel";
    private const string RunState = "BaseLayer.Run";
    private const string KeyRun = "StateRun";

    private ControllerBase ctrl;
    private Behavior tree;
    /// <summary>
    /// 出手后等待的时间（控制器的攻击间隔）
    /// </summary>
    private float waitTime;
    /// <summary>
    /// 正走向巡逻点
    /// </summary>
    private bool patrolling;

    void Awake()
    {
        ctrl = GetComponent<ControllerBase>();
        tree = GetComponent<Behavior>();
        // Registered in Awake, so a Behavior must sit on the same object; without one, tree is
        // null and this throws.
        tree.RegisterEvent("OnHurt", OnHurt);
    }

    // 受击的种类（TaskTriggerType）决定播放的动作，没有说明的按普通受击
    private void OnHurt(object type)
    {
        // A non-TaskTriggerType argument, null included, counts as Back; Idle sets no trigger but
        // still stops running and ends any patrol.
        TaskTriggerType kind = type is TaskTriggerType ? (TaskTriggerType)type : TaskTriggerType.Back;
        if (kind != TaskTriggerType.Idle)
        {
            // 动作的名字就是种类的名字，普通受击（Back）是 Hurt
            ctrl.animator.SetTrigger(kind == TaskTriggerType.Back ? "Hurt" : kind.ToString());
        }
        ctrl.animator.SetBool(KeyRun, false);
        patrolling = false;
    }

    void Update()
    {
        if (tree.ExecutionStatus != TaskStatus.Running || ctrl.AttrInfo == null)
        {
            return;
        }
        if (ctrl.isDie || Singleton<GameManager>.Instance.isPause)
        {
            Stop();
            return;
        }
        AnimatorStateInfo state = ctrl.animator.GetCurrentAnimatorStateInfo(0);
        // Acting only from idle or run keeps attack and hurt animations from being cut short;
        // waitTime does not count down meanwhile.
        if (!state.IsName(IdelState) && !state.IsName(RunState))
        {
            // 出手、受击、倒地中：等动作做完
            return;
        }
        if (waitTime > 0)
        {
            // The interval counts down in frame time while the unit stands; e.g. an interval of
            // 1.5 at 60 fps lasts about 90 idle frames.
            waitTime -= Time.deltaTime;
            Stop();
            return;
        }
        ctrl.SetTarget();
        ControllerEnemy enemy = ctrl as ControllerEnemy;
        // patrolling keeps a started patrol going after isNeedPatrol turns false, until the unit
        // reaches the point or OnHurt clears it.
        if (enemy != null && (patrolling || ctrl.isNeedPatrol()))
        {
            // 巡逻：走到巡逻点再说
            if (!patrolling)
            {
                enemy.ChoosePatrolWanderPos();
                patrolling = true;
            }
            if (enemy.AtWander())
            {
                patrolling = false;
                Stop();
                return;
            }
            RunToWanderPos();
            return;
        }
        if (!ctrl.isTargetEnable())
        {
            ControllerBase player = Singleton<GameManager>.Instance.PlayerCtrl;
            // Only mercenaries on the player's side, with the player alive, follow; any other unit
            // without a target just stands.
            if (enemy != null && enemy.MonType == ControllerEnemy.EType.Mer && player != null && player.Group == ctrl.Group && !player.isDie)
            {
                // 没有敌人的佣兵跟在主角身边
                if (enemy.isWanderOutFollowDis())
                {
                    // A new point is picked only when isWanderOutFollowDis reports so; otherwise
                    // the unit keeps heading to its current one.
                    enemy.ChoosePatrolWanderPos();
                }
                if (!enemy.AtWander())
                {
                    RunToWanderPos();
                    return;
                }
            }
            Stop();
            return;
        }
        if (ctrl.isTargetInAtkRange())
        {
            // Movement stops before facing and attacking, and the interval from GetInterval then
            // holds off the next attack.
            Stop();
            ctrl.LookAtPos(ctrl.TargetCtrl.GetPosition());
            ctrl.DoAtk();
            waitTime = ctrl.GetInterval();
            return;
        }
        // A new attack position is chosen only when the current wander point is out of range, so
        // the approach point stays stable while it is still valid.
        if (!ctrl.isWanderInAtkRange())
        {
            ctrl.ChooseAtkPos();
        }
        RunToWanderPos();
    }

    private void RunToWanderPos()
    {
        ctrl.LookAtWanderPos();
        ctrl.MoveToWanderPos();
        ctrl.animator.SetBool(KeyRun, true);
    }

    private void Stop()
    {
        // Stopping is done by moving to the unit's own current position.
        ctrl.MoveTo(ctrl.GetPosition());
        ctrl.animator.SetBool(KeyRun, false);
    }
}
