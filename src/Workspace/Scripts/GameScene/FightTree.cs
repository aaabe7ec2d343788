// 战斗行为树：角色的 BehaviorTree 运行时（自动战斗、佣兵、竞技场对手），每帧按控制器的 AI 接口行动：找目标、走到攻击位置、面向目标、出手。
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class FightTree : MonoBehaviour
{
    private const string IdelState = "BaseLayer.Idel";
    private const string RunState = "BaseLayer.Run";
    private const string KeyRun = "StateRun";

    private ControllerBase ctrl;
    private Behavior tree;
    /// <summary>
    /// 出手后等待的时间（控制器的攻击间隔）
    /// </summary>
    private float waitTime;

    void Awake()
    {
        ctrl = GetComponent<ControllerBase>();
        tree = GetComponent<Behavior>();
    }

    void Update()
    {
        if (tree == null)
        {
            tree = GetComponent<Behavior>();
        }
        // 竞技场和世界BOSS的角色由这棵树驱动（关卡里的行为树由关卡战斗自己处理）
        if (tree == null || tree.ExecutionStatus != TaskStatus.Running || Singleton<GameManager>.Instance.GameType != GameManager.EGameType.PK && Singleton<GameManager>.Instance.GameType != GameManager.EGameType.WorldBoss)
        {
            return;
        }
        if (ctrl.isDie || Singleton<GameManager>.Instance.isPause || ctrl.AttrInfo == null)
        {
            Stop();
            return;
        }
        AnimatorStateInfo state = ctrl.animator.GetCurrentAnimatorStateInfo(0);
        if (!state.IsName(IdelState) && !state.IsName(RunState))
        {
            // 出手、受击、倒地中：等动作做完
            return;
        }
        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
            Stop();
            return;
        }
        ctrl.SetTarget();
        if (!ctrl.isTargetEnable())
        {
            Stop();
            return;
        }
        if (ctrl.isTargetInAtkRange())
        {
            Stop();
            ctrl.LookAtPos(ctrl.TargetCtrl.GetPosition());
            ctrl.DoAtk();
            waitTime = ctrl.GetInterval();
            return;
        }
        if (!ctrl.isWanderInAtkRange())
        {
            ctrl.ChooseAtkPos();
        }
        ctrl.LookAtWanderPos();
        ctrl.MoveToWanderPos();
        ctrl.animator.SetBool(KeyRun, true);
    }

    private void Stop()
    {
        ctrl.MoveTo(ctrl.GetPosition());
        ctrl.animator.SetBool(KeyRun, false);
    }
}
