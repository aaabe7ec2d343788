/*
 * Controls a mercenary ally whose AI mode sets how far it roams from the player, which mark its
 * health display shows and how it picks an enemy. SetAI stores the mode and applies the distance
 * and mark, and Start applies the stored mode again. Patrol points are drawn around the player and
 * tested against FollowDis. SetTarget sends the choice to one of three target rules, and each rule
 * reads the game manager's shared enemy list and player; the Bold rule also reads the boss.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;


public class ControllerMer : ControllerBase
{
    public enum MerAI
    {
        Bold,//勇敢
        Protect,//守护
        Guerrilla,//游击
    }
    public enum EMerType
    {
        Mer1,
        Mer2,
        Boss,
    }

    [HideInInspector]
    public MerAI AI;
    [HideInInspector]
    public EMerType MerType;
    [HideInInspector]
    public int Idx;

    [HideInInspector]
    public float FollowDis = 4;

    protected override void Awake()
    {
        base.Awake();
    }
    protected override void Start()
    {
        base.Start();
        // Applies AI again so FollowDis and the mark match whatever mode was set before Start.
        SetAI(AI);
    }

    public void Init(BaseInfo info, EGroup group, EMerType type)
    {
        base.Init(info, group);
        MerType = type;
    }

    public void Init(int id, int lvl, EGroup group, EMerType type)
    {
        base.Init(id, lvl, group);
        MerType = type;
        // Only this overload enables the behaviour tree; the BaseInfo overload leaves it as it is.
        GetComponent<BehaviorTree>().EnableBehavior();
    }
    
    // 表现也要用到
    public override void InitAttrInfo(int id, int lvl)
    {
        AttrInfo = new MercenarInfo(id, lvl, 1);
    }

    public override void UpdateHealthBar()
    {
    }

    public void ChoosePatrolWanderPos()
    {
        // Picks a random point within FollowDis of the player, up to 4 units away in Protect mode,
        // then passes it through CheckWanderPos.
        WanderPos = UnityEngine.Random.insideUnitCircle * FollowDis + Singleton<GameManager>.Instance.PlayerCtrl.GetPosition();
        CheckWanderPos();
    }
    public bool isWanderOutFollowDis()
    {
        // Strictly greater, so a point exactly at FollowDis counts as inside.
        return Vector2.Distance(Singleton<GameManager>.Instance.PlayerCtrl.GetPosition(), WanderPos) > FollowDis;
    }

    public void SetAI(MerAI ai)
    {
        AI = ai;
        // Bold roams up to 6 units, Protect up to 4 and Guerrilla up to 8, and each mode also sets
        // its matching health mark.
        switch (AI)
        {
            case MerAI.Bold:
                FollowDis = 6.0f;
                GetComponentInChildren<PlayerHealth>().SetMark(PlayerHealth.MarkType.MerBold);
                break;
            case MerAI.Protect:
                FollowDis = 4.0f;
                GetComponentInChildren<PlayerHealth>().SetMark(PlayerHealth.MarkType.MerProtect);
                break;
            case MerAI.Guerrilla:
                FollowDis = 8.0f;
                GetComponentInChildren<PlayerHealth>().SetMark(PlayerHealth.MarkType.MerGuerrilla);
                break;
            default:
                break;
        }
    }

    public override void SetTarget()
    {
        switch (AI)
        {
            case MerAI.Bold:
                SetTargetBold();
                break;
            case MerAI.Protect:
                SetTargetProtect();
                break;
            case MerAI.Guerrilla:
                SetTargetGuerrilla();
                break;
            default:
                break;
        }
    }
    void SetTargetBold()
    {
        // A non-null boss overrides everything: the mercenary switches to it and never looks at
        // the enemy list.
        if (Singleton<GameManager>.Instance.Boss != null)
        {
            if (!ReferenceEquals(TargetCtrl, Singleton<GameManager>.Instance.Boss))
            {
                TargetCtrl = Singleton<GameManager>.Instance.Boss;
            }
            return;
        }
        // With no usable target, pick a random enemy; if the list is empty, TargetCtrl stays
        // unchanged.
        if (!isTargetEnable())
        {
            //攻击一只敌人
            if (Singleton<GameManager>.Instance.EnemyList.Count != 0)
            {
                int idx = UnityEngine.Random.Range(0, Singleton<GameManager>.Instance.EnemyList.Count);
                TargetCtrl = Singleton<GameManager>.Instance.EnemyList[idx];
            }
        }
    }
    void SetTargetProtect()
    {
        // 如果当前目标在攻击玩家，保持目标
        if (isTargetEnable())
        {
            if (ReferenceEquals(TargetCtrl.TargetCtrl, Singleton<GameManager>.Instance.PlayerCtrl))
            {
                return;
            }
        }

        // 0. 查询是否有敌人在攻击玩家
        if (isTargetEnable())
        {
            // The scan for an enemy attacking the player runs only while the current target is
            // still enabled, and it takes the first match in list order.
            foreach (var item in Singleton<GameManager>.Instance.EnemyList)
            {
                if (ReferenceEquals(item.TargetCtrl, Singleton<GameManager>.Instance.PlayerCtrl))
                {
                    TargetCtrl = item;
                    return;
                }
            }
        }
        // 1. 选出一个敌人
        if (!isTargetEnable())
        {
            //攻击一只敌人
            if (Singleton<GameManager>.Instance.EnemyList.Count != 0)
            {
                // Reached when no target is enabled; any enemy in the list is equally likely.
                int idx = UnityEngine.Random.Range(0, Singleton<GameManager>.Instance.EnemyList.Count);
                TargetCtrl = Singleton<GameManager>.Instance.EnemyList[idx];
            }
        }
    }
    void SetTargetGuerrilla()
    {
        // 如果当前目标在攻击自己，保持目标
        if (isTargetEnable())
        {
            if (ReferenceEquals(TargetCtrl.TargetCtrl, this))
            {
                return;
            }
        }

        // 0. 查询是否有敌人在攻击自己
        if (isTargetEnable())
        {
            // Works like Protect, but looks for the first enemy whose target is this mercenary.
            foreach (var item in Singleton<GameManager>.Instance.EnemyList)
            {
                if (ReferenceEquals(item.TargetCtrl, this))
                {
                    TargetCtrl = item;
                    return;
                }
            }
        }
        // 1. 选出一个敌人
        if (!isTargetEnable())
        {
            //攻击一只敌人
            if (Singleton<GameManager>.Instance.EnemyList.Count != 0)
            {
                int idx = UnityEngine.Random.Range(0, Singleton<GameManager>.Instance.EnemyList.Count);
                TargetCtrl = Singleton<GameManager>.Instance.EnemyList[idx];
            }
        }
    }
}
