/*
 * Runs both mercenaries and monsters, chosen by MonType. That field defaults to Monster and is set
 * to Mer only by the three-argument Init overloads and by Reset. A mercenary picks targets by its
 * AI style, with separate rules for PK and other modes, and wanders within FollowDis of the
 * player. A monster follows a taunter, or else a random mercenary or the player, and sometimes
 * breaks off its attack to patrol. DoBossSkill plays a timed summon sequence built from shader
 * fill and alpha tweens, then deactivates the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using DG.Tweening;

public class ControllerEnemy : ControllerBase
{
    public GameObject EffectBossShow;

    [HideInInspector]
    public MerAI AI;
    [HideInInspector]
    public EMerType MerType;
    [HideInInspector]
    public int Idx;

    /// <summary>
    /// Set in DoBossSkill and reused by the fill tween in StartBossSkill.
    /// </summary>
    MeshRenderer meshRenderer;
    MaterialPropertyBlock block;

    [HideInInspector]
    public bool isBoss = false;

    /// <summary>
    /// Radius around the player for mercenary wandering. SetAI overwrites it to 6, 4 or 8.
    /// </summary>
    [HideInInspector]
    public float FollowDis = 4.0f;

    [HideInInspector]
    public EType MonType =  EType.Monster;


    /// <summary>
    /// Animator trigger fired in the middle of the boss sequence. It is protected so that
    /// subclasses can substitute their own.
    /// </summary>
    protected string SummonBossSkill = KeySkill2;

    /// <summary>
    /// Unlike the other two mercenary overloads, this one does not apply SetAI or enable the
    /// behavior tree.
    /// </summary>
    public void Init(BaseInfo info, EGroup group, EMerType type)
    {
        // MonType is set before base initialization, so any of this class's type-dependent
        // overrides that the base may call already see a mercenary.
        this.MonType = EType.Mer;

        base.Init(info, group);
        MerType = type;

        base.GetComponentInChildren<PlayerHealth>().UpdateHealthBar(0);

        // The BuffYB marker stays hidden in PK mode.
        if (this.BuffYB != null && Singleton<GameManager>.Instance.GameType != GameManager.EGameType.PK)
               this.BuffYB.SetActive(true);
    }

    public virtual void Init(MercenarInfo info, EGroup group, EMerType type)
    {
        this.MonType = EType.Mer;

        // The given info becomes the attributes directly, so the id and level of 0 passed to the
        // base do not describe this mercenary.
        this.AttrInfo = info;
        AttrInfo.ResetCurrentPro();

        base.Init(0, 0, group);
        MerType = type;

        // Reapplying the current AI keeps FollowDis and the overhead mark in step with it.
        this.SetAI(this.AI);

        GetComponent<BehaviorTree>().EnableBehavior();

        base.GetComponentInChildren<PlayerHealth>().UpdateHealthBar(0);

        if (this.BuffYB != null && Singleton<GameManager>.Instance.GameType != GameManager.EGameType.PK)
            this.BuffYB.SetActive(true);
    }

    public void Init(int id, int lvl, EGroup group, EMerType type)
    {
        this.MonType = EType.Mer;

        base.Init(id, lvl, group);

        MerType = type;

        this.SetAI(this.AI);

        GetComponent<BehaviorTree>().EnableBehavior();

        base.GetComponentInChildren<PlayerHealth>().UpdateHealthBar(0);

        if (this.BuffYB != null && Singleton<GameManager>.Instance.GameType != GameManager.EGameType.PK)
            this.BuffYB.SetActive(true);
    }

    /// <summary>
    /// Revives a mercenary at a random point within 3 units of the player and restarts its behavior
    /// tree from the root.
    /// </summary>
    public void Reset()
    {
        this.MonType = EType.Mer;

        this.AttrInfo.ResetCurrentPro();

        isRecoveryed = false;
        if (animator != null)
        {
            animator.Play(IdelAnim);
        }

        if (sAnimator != null)
        {
            sAnimator.skeleton.a = 1.0f;
        }

        isDie = false;

        base.SetPosition(Singleton<GameManager>.Instance.PlayerCtrl.GetPosition() + UnityEngine.Random.insideUnitCircle*3);
        gameObject.SetActive(true);
        GetComponent<BehaviorTree>().DORestart(true);
        SetAI(this.AI);
        UpdateHealthBar();
    }

    /// <summary>
    /// Measures from the player to WanderPos, not from this unit, so it asks whether the chosen
    /// wander point has drifted out of the follow radius.
    /// </summary>
    public virtual bool isWanderOutFollowDis()
    {
        return Vector2.Distance(Singleton<GameManager>.Instance.PlayerCtrl.GetPosition(), WanderPos) > FollowDis;
    }

    /// <summary>
    /// Any other value leaves FollowDis and the mark as they were.
    /// </summary>
    public void SetAI(MerAI ai)
    {
        this.AI = ai;

        switch (this.AI)
        {
            case MerAI.Bold:
                FollowDis = 6.0f;
                base.GetComponentInChildren<PlayerHealth>().SetMark(PlayerHealth.MarkType.MerBold);
                break;
            case MerAI.Protect:
                FollowDis = 4.0f;
                base.GetComponentInChildren<PlayerHealth>().SetMark(PlayerHealth.MarkType.MerProtect);
                break;
            case MerAI.Guerrilla:
                FollowDis = 8.0f;
                base.GetComponentInChildren<PlayerHealth>().SetMark(PlayerHealth.MarkType.MerGuerrilla);
                break;
            default:
                break;
        }
    }

    public void SetMerTarget()
    {
        switch (this.AI)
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
        if (Singleton<GameManager>.Instance.GameType == GameManager.EGameType.PK)
        {
            SetTargetBoldPVP();
        }
        else
        {
            SetTargetBoldPVE();
        }
    }

    /// <summary>
    /// A registered boss always wins. Without one, a still-valid target is kept; otherwise a random
    /// enemy is picked. With an empty enemy list, TargetCtrl is left as it is.
    /// </summary>
    void SetTargetBoldPVE()
    {
        if (Singleton<GameManager>.Instance.Boss != null)
        {
            if (!object.ReferenceEquals(this.TargetCtrl, Singleton<GameManager>.Instance.Boss))
            {
                this.TargetCtrl = Singleton<GameManager>.Instance.Boss;
            }
        }
        else if(!isTargetEnable())
        {
            if (Singleton<GameManager>.Instance.EnemyList.Count != 0)
            {
                int idx = UnityEngine.Random.Range(0, Singleton<GameManager>.Instance.EnemyList.Count);

                TargetCtrl = Singleton<GameManager>.Instance.EnemyList[idx];
            }
        }
    }

    /// <summary>
    /// The opposing player is preferred: Red targets EnemyPlayerCtrl and the other group targets
    /// PlayerCtrl. That choice is only replaced when the current target is null or not a player.
    /// The nearest enemy is the fallback when the chosen target is not enabled.
    /// </summary>
    void SetTargetBoldPVP()
    {
        if (TargetCtrl == null || !(TargetCtrl is ControllerPlayer))
        {
            if (Group == EGroup.Red)
                TargetCtrl = Singleton<GameManager>.Instance.EnemyPlayerCtrl;
            else
                TargetCtrl = Singleton<GameManager>.Instance.PlayerCtrl;
        }

        if (!isTargetEnable())
        {
            this.TargetCtrl = GetNearstEnemy();
        }
    }

    void SetTargetProtect()
    {
        if (Singleton<GameManager>.Instance.GameType == GameManager.EGameType.PK)
        {
            SetTargetProtectPVP();
        }
        else
        {
            SetTargetProtectPVE();
        }
    }

    /// <summary>
    /// An enemy already attacking the player is kept. Otherwise the first enemy in the list aimed
    /// at the player is taken, and if none is found the current target stays. The search happens
    /// only while a valid target exists; with no valid target a random enemy is chosen straight
    /// away.
    /// </summary>
    void SetTargetProtectPVE()
    {
        if (isTargetEnable() && object.ReferenceEquals(TargetCtrl.TargetCtrl, Singleton<GameManager>.Instance.PlayerCtrl))
        {
            return;
        }

        if (isTargetEnable())
        {
            foreach (var ctrl in  Singleton<GameManager>.Instance.EnemyList)
            {
                if (object.ReferenceEquals(ctrl.TargetCtrl, Singleton<GameManager>.Instance.PlayerCtrl))
                {
                    TargetCtrl = ctrl;
                    return;
                }
            }
        }

        if (!isTargetEnable() && Singleton<GameManager>.Instance.EnemyList.Count != 0)
        {
            int idx = UnityEngine.Random.Range(0, Singleton<GameManager>.Instance.EnemyList.Count);

            this.TargetCtrl = Singleton<GameManager>.Instance.EnemyList[idx];
        }
    }

    /// <summary>
    /// Same rules as in PVE, but any player controller counts as the one to protect. Enemies come
    /// from this group's enemy list, and the nearest enemy is the fallback.
    /// </summary>
    void SetTargetProtectPVP()
    {
        if (isTargetEnable() && TargetCtrl.TargetCtrl is ControllerPlayer)
        {
            return;
        }

        if (isTargetEnable())
        {
            foreach (ControllerBase ctrl in  Singleton<GameManager>.Instance.GetEnemyList(this.Group))
            {
                if (ctrl.TargetCtrl is ControllerPlayer)
                {
                    this.TargetCtrl = ctrl;
                    return;
                }
            }
        }

        if (!isTargetEnable())
        {
            TargetCtrl = GetNearstEnemy();
        }
    }

    void SetTargetGuerrilla()
    {
        if (Singleton<GameManager>.Instance.GameType == GameManager.EGameType.PK)
        {
            SetTargetGuerrillaPVP();
        }
        else
        {
            SetTargetGuerrillaPVE();
        }
    }

    /// <summary>
    /// Keeps or switches to an enemy that is targeting this mercenary, so this unit fights whoever
    /// is chasing it.
    /// </summary>
    void SetTargetGuerrillaPVE()
    {
        if (isTargetEnable() && object.ReferenceEquals(TargetCtrl.TargetCtrl, this))
        {
            return;
        }

        if (isTargetEnable())
        {
            foreach (ControllerBase ctrl in  Singleton<GameManager>.Instance.EnemyList)
            {
                if (object.ReferenceEquals(ctrl.TargetCtrl, this))
                {
                    TargetCtrl = ctrl;
                    return;
                }
            }
        }

        if (!isTargetEnable() && Singleton<GameManager>.Instance.EnemyList.Count != 0) 
        {
            int idx = UnityEngine.Random.Range(0, Singleton<GameManager>.Instance.EnemyList.Count);

            this.TargetCtrl = Singleton<GameManager>.Instance.EnemyList[idx];
        }
    }

    void SetTargetGuerrillaPVP()
    {
        if (isTargetEnable() && object.ReferenceEquals(TargetCtrl.TargetCtrl, this))
        {
            return;
        }

        if (isTargetEnable())
        {
            foreach(ControllerBase ctrl in  Singleton<GameManager>.Instance.GetEnemyList(this.Group))
            {
                if (object.ReferenceEquals(ctrl.TargetCtrl, this))
                {
                    TargetCtrl = ctrl;
                    return;
                }
            }
        }

        if (!isTargetEnable())
        {
            TargetCtrl = GetNearstEnemy();
        }
    }

    /// <summary>
    /// The state machine behaviour is pointed back at this controller. The unit is made invincible
    /// and its behavior tree is stopped so the AI cannot move it. The fill settings of 1 with
    /// white, together with a skeleton alpha of 0, start it hidden, to appear later as a white
    /// silhouette.
    /// </summary>
    public void DoBossSkill()
    {
        BaseSmb = animator.GetBehaviour<BaseBehaviour>();
        BaseSmb.BaseMb = this;

        EnableInvincible();

        GetComponent<BehaviorTree>().DisableBehavior();

        if (BuffYB != null)
            BuffYB.SetActive(false);

       if (EffectBossShow != null)
            EffectBossShow.SetActive(true);

        meshRenderer = GetComponent<MeshRenderer>();

        block = new MaterialPropertyBlock();

        // These property names must match the shader on the mesh. Otherwise the fill does nothing.
        int id1 = Shader.PropertyToID("_FillPhase");
        int id2 = Shader.PropertyToID("_FillColor");

        block.SetFloat(id1, 1.0f);
        block.SetColor(id2, Color.white);

        (meshRenderer).SetPropertyBlock(block);

        sAnimator.skeleton.a = 0.0f;

        StartCoroutine(StartBossSkill());
    }

    /// <summary>
    /// The timeline runs as follows. At 1.0 s the white silhouette appears. From 1.2 s the fill
    /// fades to 0 over 1.5 s. At 2.0 s the summon trigger fires, while the fade is still running.
    /// From 5.0 s the alpha fades out over 0.5 s. At 5.5 s the sequence ends.
    /// </summary>
    System.Collections.IEnumerator StartBossSkill()
    {
        yield return new WaitForSeconds(1.0f);

        sAnimator.skeleton.a = 1.0f;

        yield return new WaitForSeconds(0.2f);

        DOTween.To(
       () => {
           return block.GetFloat("_FillPhase");
       },
       x =>
       {
           block.SetFloat("_FillPhase", x);
       },
       0,
       1.5f).OnUpdate(()=> {

           (meshRenderer).SetPropertyBlock(block);
       });

        yield return new WaitForSeconds(0.8f);

        animator.SetTrigger(SummonBossSkill);

        yield return new WaitForSeconds(3.0f);

        DOTween.To(
       () => {
           return sAnimator.skeleton.a;
       },
       x =>
       {
           sAnimator.skeleton.a = x;
       },
       0,
       0.5f);

        yield return new WaitForSeconds(0.5f);

        EndBossSkill();
    }

    /// <summary>
    /// The object is deactivated rather than destroyed.
    /// </summary>
    void EndBossSkill()
    {
        if (EffectBossShow != null)
            EffectBossShow.SetActive(false);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// The flag is read by isNeedPatrol and is not cleared here.
    /// </summary>
    void ForcePatrol()
    {
        isForcePatrol = true;
    }

    public override void Init(BaseInfo info, EGroup group)
    {
        base.Init(info, group);

        if (animator != null)
            animator.Play(IdelAnim);

        if (sAnimator != null)
        {
            sAnimator.skeleton.a = 1.0f;
        }

        isDie = false;

        this.WanderType = ControllerBase.EWanderType.Normal;

        Continue();

        UpdateHealthBar();

        // The BuffJY marker shows only for ids 101 to 199, so 150 shows it while 100 and 200 do
        // not.
        if (info.GetId() > 100 && info.GetId() < 200 && BuffJY != null)
            BuffJY.SetActive(true);
    }

    /// <summary>
    /// Besides the revive steps, this overload turns the body colliders back on and resets the aura
    /// components, so a pooled monster comes back able to be hit.
    /// </summary>
    public override void Init(int id, int lvl, EGroup group)
    {
        base.Init(id, lvl, group);

        if(animator != null)
            animator.Play(IdelAnim);

        if (sAnimator != null)
        {
            sAnimator.skeleton.a = 1.0f;
        }

        isDie = false;

        this.WanderType = ControllerBase.EWanderType.Normal;

        Continue();

        UpdateHealthBar();

        if (id > 100 && id < 200 && BuffJY != null)
            BuffJY.SetActive(true);

        this.EnableBodyBox();

        var health = this.GetComponent<AuraHP>();
        if (health != null)
            health.Reset();
        var speedDown = this.GetComponent<AuraSpeedDown>();
        if (speedDown != null)
            speedDown.Reset();
    }

    /// <summary>
    /// Only followers whose current attachment name contains "Body" are touched, and those with a
    /// null name are skipped. For each match, every collider keyed by its attachment table is
    /// enabled.
    /// </summary>
    void EnableBodyBox()
    {
        var heros = this.GetComponentsInChildren<BoundingBoxFollower>();

        foreach(var hero in heros)
        {
            if(hero.CurrentAttachmentName != null && hero.CurrentAttachmentName.Contains("Body"))
            {
                foreach (var item in hero.attachmentNameTable)
                {
                    var col = hero.colliderTable[item.Key];

                    col.enabled = true;
                }
            }
        }
    }

    public void SetBoss()
    {
        this.isBoss = true;
        // Registering the boss globally makes PVE Bold mercenaries switch to it. From then on
        // UpdateHealthBar feeds the boss panel, and the overhead bar is hidden.
        Singleton<GameManager>.Instance.Boss = this;

        if (BuffBoss != null)
            BuffBoss.SetActive(true);

        PlayerHealth health = GetComponentInChildren<PlayerHealth>();

        if(health != null)
            health.gameObject.SetActive(false);

        Singleton<GameManager>.Instance.Scene.gameScenePanel.ShowBossWaring(AttrInfo);
    }

    /// <summary>
    /// A taunt overrides even a valid current target. Otherwise a valid target is kept. With none,
    /// Random.Range(0, 2) gives 0 or 1: on 0 a living random mercenary is taken, and on 1, or when
    /// no living mercenary is found, the player is taken.
    /// </summary>
    public void SetEnemyTarget()
    {
        if (TauntedTarget != null)
        {
            TargetCtrl = TauntedTarget;
        }
        else if (!isTargetEnable())
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                var merct = Singleton<GameManager>.Instance.GetRandomMer();

                if (merct != null && !merct.isDie)
                {
                    TargetCtrl = merct;
                }
                else
                {
                    TargetCtrl = Singleton<GameManager>.Instance.PlayerCtrl;
                }
            }
            else
            {
                TargetCtrl = Singleton<GameManager>.Instance.PlayerCtrl;
            }
        }
    }


    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Mercenaries skip this step. For a monster with isFengYining set, the speed is cleared before
    /// the base applies movement, which holds it in place.
    /// </summary>
    protected override void FixedUpdate()
    {
        if (this.MonType == EType.Mer)
        {
        }
        else if (this.isFengYining)
        {
            currentSpeed = Vector2.zero;
        }
       
        base.FixedUpdate();
    }

    /// <summary>
    /// Only monsters build MonsterInfo from id and level. Mercenaries leave AttrInfo as it is.
    /// </summary>
    public override void InitAttrInfo(int id, int lvl)
    {
        if (MonType == EType.Mer)
        {

        }
        else
        {
            AttrInfo = new MonsterInfo(id, lvl);
        }
    }

    /// <summary>
    /// A boss updates the boss panel in addition to its normal bar. Mercenaries report to the Mer1
    /// or Mer2 panel slot for their group, and the Boss mercenary type reports nowhere. Monsters
    /// use the base overhead bar.
    /// </summary>
    public override void UpdateHealthBar()
    {
        if (isBoss)
        {
            Singleton<GameManager>.Instance.Scene.gameScenePanel.UpdateBossHP(AttrInfo.GetHPCurr());
        }

        if (this.MonType == EType.Mer)
        {
            if (this.MerType == EMerType.Mer1)
            {
                if (Singleton<GameManager>.Instance.Scene != null)
                {
                    Singleton<GameManager>.Instance.Scene.gameScenePanel.UpdateMer1HP(AttrInfo.GetHPCurr(), this.Group);
                }
            }
            else if (MerType == EMerType.Mer2)
            {
                if (Singleton<GameManager>.Instance.Scene != null)
                {
                    Singleton<GameManager>.Instance.Scene.gameScenePanel.UpdateMer2HP(AttrInfo.GetHPCurr(), this.Group);
                }
            }
        }
        else
        {
            base.UpdateHealthBar();
        }
    }

    /// <summary>
    /// Only a monster's death counts as a kill. A boss death ends the stage with a win.
    /// </summary>
    public override void DoDie()
    {
        base.DoDie();

        AudioTools.instance.GetAudioManager().PlaySEDie(AttrInfo.GetPortrait());

        if (MonType == EType.Mer)
        {
            base.GetComponentInChildren<PlayerHealth>().HideMark();
        }
        else
        {
            Singleton<GameManager>.Instance.Scene.AddKillCount();

            if (isBoss)
            {
                //Win
                Singleton<GameManager>.Instance.Scene.Win();
            }
        }
    }

    /// <summary>
    /// A monster is removed from the manager's enemy list and deactivated before base cleanup. A
    /// mercenary gets only the base cleanup.
    /// </summary>
    public override void DieEnd()
    {
        if (MonType == EType.Mer)
        {
            base.DieEnd();
        }
        else
        {
            Singleton<GameManager>.Instance.RemoveEnemy(this);
            gameObject.SetActive(false);
            base.DieEnd();
        }
    }

    public override void SetTarget()
    {
        if (MonType == EType.Mer)
        {
            SetMerTarget();
        }
        else
        {
            SetEnemyTarget();
        }
    }

    /// <summary>
    /// A forced patrol applies only to monsters that still have a valid target. All other cases use
    /// the base rule.
    /// </summary>
    public override bool isNeedPatrol()
    {
        if (this.MonType == EType.Monster && isForcePatrol && isTargetEnable())
        {
            return true;
        }
        else
        {
            return base.isNeedPatrol();
        }
    }

    /// <summary>
    /// A mercenary picks a random point within FollowDis of the player. A monster with a target has
    /// four equal 25% chances: 2 up, 2 down, the point mirrored past the target (self at (0,0) and
    /// target at (3,1) give (6,2)), or 4 units further away on its side. Without a target, a
    /// monster keeps its old WanderPos.
    /// </summary>
    public virtual void ChoosePatrolWanderPos()
    {
        if (MonType == EType.Mer)
        {
            WanderPos = UnityEngine.Random.insideUnitCircle * FollowDis + Singleton<GameManager>.Instance.PlayerCtrl.GetPosition();
        }
        else
        {
            if (isTargetEnable())
            {
                int randomV = UnityEngine.Random.Range(0, 100);

                if (randomV < 25)
                {
                    WanderPos = GetPosition() + new Vector2(0, 2.0f);
                }
                else if (randomV < 50)
                {
                    WanderPos = GetPosition() + new Vector2(0, -2.0f);
                }
                else if (randomV < 75)
                {
                    WanderPos = TargetCtrl.GetPosition() + (TargetCtrl.GetPosition() - GetPosition());
                }
                else
                {
                    if (GetPosition().x > TargetCtrl.GetPosition().x)
                    {
                        WanderPos = GetPosition() + new Vector2(4.0f, 0);
                    }
                    else
                    {
                        WanderPos = GetPosition() + new Vector2(-4.0f, 0);
                    }
                }
            }
        }


        CheckWanderPos();
    }

    /// <summary>
    /// A monster running the "NewMonster" tree with a valid target skips 40% of its attacks and
    /// starts a forced patrol instead. The random roll happens only when every earlier condition
    /// holds.
    /// </summary>
    public override void DoAtk()
    {
        if(this.GetComponent<BehaviorTree>().ExternalBehavior != null && this.GetComponent<BehaviorTree>().ExternalBehavior.name == "NewMonster" && this.MonType == EType.Monster && this.isTargetEnable() && UnityEngine.Random.Range(0, 100) < 40)
        {
            ForcePatrol();
            return;
        }

        base.DoAtk();
    }

    /// <summary>
    /// Mer1 and Mer2 choose which HP panel slot a mercenary updates.
    /// </summary>
    public enum EMerType
    {
        Mer1,
        Mer2,
        Boss,
    }

    public enum EType
    {
        Mer,
        Monster,
    }

    public enum MerAI
    {
        Bold,
        Protect,
        Guerrilla,
    }
}
