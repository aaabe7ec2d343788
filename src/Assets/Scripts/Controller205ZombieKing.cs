/*
 * Runs a boss enemy that picks weighted random attacks, sends itself off to patrol when the target
 * gets too close, and spawns two hidden copies of itself that can be faded in beside it. Init
 * creates the copies through CopyInit, and ShowCopy1/ShowCopy2 later place them and add them to
 * the enemy list. A copy is marked by isCopy. It never queues Skill3 and never runs the 75%-health
 * Skill2 trigger, but it deals 1.5 times the damage. Cooldown flags are raised when a skill or
 * patrol starts, and Invoke clears them by method name, so those methods must keep their names.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using DG.Tweening;
using UnityEngine;

public class Controller205ZombieKing : ControllerEnemy
{
    /// <summary>
    /// Holds the two inactive copies made by CopyInit: index 0 is used by ShowCopy1 and index 1 by
    /// ShowCopy2.
    /// </summary>
    private List<Controller205ZombieKing> CopyList;

    private bool isCopy = false;
    private bool isCDPatrol = false;
    private float CDPatrolTime = 10.0f;
    private bool isCDSkill3 = false;
    private float CDSkill3Time = 10.0f;

    private int skill2Count = 0;
    private bool isDoSkill2 = false;

    /// <summary>
    /// Creates two instances of the boss prefab as siblings of this object, then deactivates them.
    /// Each instance's Controller205ZombieKing is stored in order. Only the Init(int, int, EGroup)
    /// override calls this.
    /// </summary>
    private void CopyInit()
    {
        CopyList = new List<Controller205ZombieKing>();

        var pref = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Monster/205Zombie king");
	    var go = (GameObject) GameObject.Instantiate(pref);
	    go.transform.parent = gameObject.transform.parent;
        CopyList.Add(go.GetComponent<Controller205ZombieKing>());
        go.SetActive(false);

        var pref2 = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Monster/205Zombie king");
	    var go2 = (GameObject) GameObject.Instantiate(pref2);
	    go2.transform.parent = gameObject.transform.parent;
        CopyList.Add(go2.GetComponent<Controller205ZombieKing>());
        go2.SetActive(false);
    }

    /// <summary>
    /// An inactive object is a copy being summoned. It is initialised with the current boss's id
    /// and level through base.Init, which skips the override that would call CopyInit, so copies do
    /// not make copies of their own.
    /// </summary>
    private void ShowAtPosition(Vector2 pos)
    {
        if (!gameObject.activeSelf)
	    {
            isCopy = true;
            base.Init(Singleton<GameManager>.Instance.Boss.AttrInfo.GetId(),
		    Singleton<GameManager>.Instance.Boss.AttrInfo.GetLv(false),
		    ControllerBase.EGroup.Enemy);
	        gameObject.SetActive(true);
	    }
        var health = GetComponentInChildren<PlayerHealth>();
        if (health != null)
        {
            health.gameObject.SetActive(false);
        }


        SetPosition(pos);
        // The body stays invincible and the behaviour tree stays off until the fade-in below
        // completes.
        EnableInvincible();

        GetComponent<BehaviorTree>().DisableBehavior();
        var meshRenderer = GetComponent<MeshRenderer>();

        var block = new MaterialPropertyBlock();
        int id = Shader.PropertyToID("_FillPhase");
        int colorId = Shader.PropertyToID("_FillColor");
        block.SetFloat(id, 1);
        block.SetColor(colorId, Color.black);

        // The body starts fully filled with black and fully transparent.
        meshRenderer.SetPropertyBlock(block);
        sAnimator.skeleton.a = 0;
        // Alpha rises from 0 to 1 over 0.2 s. The fill then fades from 1 to 0 over 1.5 s, so the
        // reveal ends about 1.7 s after the call.
        DOTween.To(() => sAnimator.skeleton.a, x => sAnimator.skeleton.a = x, 1, 0.2f);
        DOTween.To(() => block.GetFloat(id), x => block.SetFloat(id, x), 0, 1.5f).SetDelay(0.2f).OnUpdate(() => {
            // The property block is re-applied on every tween step, because changing the block
            // alone does not update the renderer.
            meshRenderer.SetPropertyBlock(block);
        }).OnComplete(() => {
            DisableInvincible();
            GetComponent<BehaviorTree>().EnableBehavior();
            BuffBoss.SetActive(true);
        });
    }

    /// <summary>
    /// The first copy appears 6 units ahead of the boss in the direction it faces, and the second
    /// copy 6 units behind it.
    /// </summary>
    public void ShowCopy1() {
        var pos = Singleton<GameManager>.Instance.Boss.GetPosition();
        if (Singleton<GameManager>.Instance.Boss.FaceToRight) {
            pos += new Vector2(6, 0);
        }
        else {
            pos += new Vector2(-6, 0);
        }
        CopyList[0].ShowAtPosition(pos);
        Singleton<GameManager>.Instance.EnemyList.Add(CopyList[0].GetComponent<Controller205ZombieKing>());
    }

    public void ShowCopy2() {
        var pos = Singleton<GameManager>.Instance.Boss.GetPosition();
        if (Singleton<GameManager>.Instance.Boss.FaceToRight) {
            pos += new Vector2(-6, 0);
        }
        else {
            pos += new Vector2(6, 0);
        }
        CopyList[1].ShowAtPosition(pos);
        Singleton<GameManager>.Instance.EnemyList.Add(CopyList[1].GetComponent<Controller205ZombieKing>());
    }

    /// <summary>
    /// Replays the fade-in on this same object at its current spot and ends the Skill2 patrol mode
    /// that DoSkill2 began.
    /// </summary>
    public void ShowCopy3() {
        ShowAtPosition(GetPosition());
        isDoSkill2 = false;
    }

    public override void Init(MercenarInfo info, EGroup group, EMerType type)
    {
        SummonBossSkill = KeySkill3;
        isCopy = false;
        base.Init(info, group, type);
    }

    public override void Init(int id, int lvl, EGroup group)
    {
        SummonBossSkill = KeySkill3;
        isCopy = false;
        CopyInit();
        var health = GetComponentInChildren<PlayerHealth>();
        if (health != null)
        {
            health.gameObject.SetActive(false);
        }
        base.Init(id, lvl, group);
    }

    public override void StateEnter(AnimatorStateInfo stateInfo)
    {
        if (stateInfo.IsName(Skill1Anim))
        {
            Singleton<GameManager>.Instance.CameraShake(0.3f, 0.3f);
        }
        else if (stateInfo.IsName(Skill3Anim))
        {
            Singleton<GameManager>.Instance.CameraShakeDuration(1f, 0.3f);
        }
        base.StateEnter(stateInfo);
    }

    /// <summary>
    /// The roll is 0–99: 0–59 gives ATK1 (60%), 60–79 gives Skill1 (20%), and 80–99 gives Skill3
    /// (20%). A copy, or a boss whose Skill3 is cooling down, falls back to ATK1 on that last roll.
    /// </summary>
    public override void SetNextAtk()
    {
        var random = UnityEngine.Random.Range(0, 100);
        if (random < 60)
        {
            var config = AttrInfo.GetASkillConfig(ActiveSkillConfig.ATK1);
            NextAtkName = ActiveSkillConfig.ATK1;
            AtkDis = config.Range;
        }
        else if (random < 80)
        {
            var config = AttrInfo.GetASkillConfig(ActiveSkillConfig.Skill1);
            NextAtkName = ActiveSkillConfig.Skill1;
            AtkDis = config.Range;
        }
        else
        {
            if (!isCopy && !isCDSkill3) {
                var config = AttrInfo.GetASkillConfig(ActiveSkillConfig.Skill3);
                NextAtkName = ActiveSkillConfig.Skill3;
                AtkDis = config.Range;
            }
            else {
                var config = AttrInfo.GetASkillConfig(ActiveSkillConfig.ATK1);
                NextAtkName = ActiveSkillConfig.ATK1;
                AtkDis = config.Range;
            }
        }
    }

    public override void DoAtk()
    {
        // If the target is inside minimum range, the boss retreats into a forced patrol and skips
        // this attack. While that patrol is on cooldown, it attacks anyway, but a queued Skill3 is
        // swapped for Skill1.
        if (Vector2.Distance(TargetCtrl.GetPosition(), GetPosition()) < AttrInfo.GetMinRange()) {
            if (!isCDPatrol) {
                ForcePatrol();
                return;
            }
            else {
                if (NextAtkName == ActiveSkillConfig.Skill3) {
                    NextAtkName = ActiveSkillConfig.Skill1;
                }
            }
        }

        if (NextAtkName == ActiveSkillConfig.Skill3) {
            DoSkill3();
        }

        base.DoAtk();
    }

    void CDPatrol ()
    {
        isCDPatrol = false;
    }

    /// <summary>
    /// Raises speed by 0.5 until AtWander undoes it on arrival, and blocks another forced patrol
    /// for CDPatrolTime seconds.
    /// </summary>
    private void ForcePatrol ()
    {
        isForcePatrol = true;
        AddSpeedPre(0.5f);
        isCDPatrol = true;
        Invoke("CDPatrol", CDPatrolTime);
    }

    void CDSkill3 ()
    {
        isCDSkill3 = false;
    }

    /// <summary>
    /// Starts the Skill3 cooldown: 10 s normally, or 5 s once ballistic mode has started below 30%
    /// health.
    /// </summary>
    void DoSkill3 ()
    {
        isCDSkill3 = true;
        if (isBallistic) {
            Invoke("CDSkill3", CDSkill3Time / 2);
        }
        else {
            Invoke("CDSkill3", CDSkill3Time);
        }
    }

    /// <summary>
    /// Sets the flag that makes the patrol head for screen centre, then forces a patrol with Skill2
    /// queued as the next attack.
    /// </summary>
    void DoSkill2 ()
    {
        isDoSkill2 = true;
        ForcePatrol();
        NextAtkName = ActiveSkillConfig.Skill2;
    }

    protected override void FixedUpdate()
    {
        // Each physics step, an original boss whose target is beyond maximum range and whose
        // Skill3 is ready queues Skill3, overriding the random pick.
        if (!isCopy && isTargetEnable() && Vector2.Distance(TargetCtrl.GetPosition(), GetPosition()) > AttrInfo.GetMaxRange() && !isCDSkill3) {
            var config = AttrInfo.GetASkillConfig(ActiveSkillConfig.Skill3);
            NextAtkName = ActiveSkillConfig.Skill3;
            AtkDis = config.Range;
        }

        base.FixedUpdate();
    }

    public override bool isNeedPatrol()
    {
        if (isForcePatrol) {
            return true;
        }
        else {
            return !isTargetEnable();
        }
    }

    public override void ChoosePatrolWanderPos()
    {
        if (isDoSkill2) {
            // During Skill2, the patrol goal is the world point at the centre of the camera view,
            // taken at the boss's depth along z.
            var dist =  (transform.position - Camera.main.transform.position).z;
            var orgPoint = Camera.main.ViewportToWorldPoint(new Vector3(0.5f,0.5f,dist));
            WanderPos = new Vector2(orgPoint.x, orgPoint.y);
        }
        else {
            if (TargetCtrl == null) {
                // Otherwise the goal is a random point on a ring between minimum and maximum
                // range, centred on the target, or on the player when there is no target.
                WanderPos = Utils.randomOnUnitCircle() * UnityEngine.Random.Range(AttrInfo.GetMinRange(), AttrInfo.GetMaxRange()) + Singleton<GameManager>.Instance.PlayerCtrl.GetPosition();
            }
            else {
                WanderPos = Utils.randomOnUnitCircle() * UnityEngine.Random.Range(AttrInfo.GetMinRange(), AttrInfo.GetMaxRange()) + TargetCtrl.GetPosition();
            }
        }
        CheckWanderPos();
    }

    public override bool AtWander()
    {
        // Reaching the goal ends a forced patrol and removes the 0.5 speed bonus that ForcePatrol
        // added.
        if (GetPosition() == WanderPos) {
            if (isForcePatrol) {
                isForcePatrol = false;
                AddSpeedPre(-0.5f);
            }
            return true;
        }
        return false;
    }

    public override int GetDamage(HurtInfo info)
    {
        if (isCopy) {
            // Copies deal 1.5 times the base damage, truncated by the int cast. For example, 33
            // becomes 49.
            return (int)(base.GetDamage(info) * 1.5f);
        }
        return base.GetDamage(info);
    }
    public override void UpdateHealthBar()
    {
        // The first time health drops below 75% (for example 740/1000), Skill2 fires. skill2Count
        // keeps it from firing again.
        if (!isCopy && (float)(AttrInfo.GetHPCurr()) / (float)(AttrInfo.GetHPInit()) < 0.75 && skill2Count == 0) {
            DoSkill2();
            skill2Count++;
        }

        // Below 30% health, ballistic mode starts on every call, for copies as well. Copies skip
        // the base health-bar update.
        if ((float)(AttrInfo.GetHPCurr()) / (float)(AttrInfo.GetHPInit()) < 0.3) {
            StartBallistic();
        }

        if (!isCopy) {
            base.UpdateHealthBar();
        }
    }

    public override void BeAttacked(HurtInfo info, Vector2 pt, bool fromLeft)
    {
        base.BeAttacked(info, pt, fromLeft);
        // After six combo hits, the counter resets and the boss is set to block.
        if (ComboHurtCount >= 6)
        {
            ComboHurtCount = 0;
            isForceBlock = true;
        }
    }

    public override void DoDie()
    {
        SwitchPower();
        base.DoDie();
    }
}
