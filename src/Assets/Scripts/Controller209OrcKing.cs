/*
 * Runs an orc boss that rolls weighted random attacks and answers a target inside minimum range
 * with Skill2 or, while Skill2 is cooling down, with a faster forced patrol. StartBallistic is
 * called whenever health is below 30%, and while the flag it checks is set, Skill2's cooldown is
 * halved. Cooldown flags are cleared through Invoke by method name, so those method names must not
 * change.
 */
using System;
using UnityEngine;

public class Controller209OrcKing: ControllerEnemy
{
    private bool isCDPatrol = false;
    private float CDPatrolTime = 10.0f;
    private bool isCDSkill2 = false;
    private float CDSkill2Time = 10.0f;

    public override void StateEnter(AnimatorStateInfo stateInfo)
    {
        if (stateInfo.IsName(Skill1Anim))
        {
            Singleton<GameManager>.Instance.CameraShake(1f, 0.5f);
        }
        else if (stateInfo.IsName(Skill2Anim))
        {
            Singleton<GameManager>.Instance.CameraShake(1f, 0.5f);
        }
        base.StateEnter(stateInfo);
    }

    /// <summary>
    /// The roll is 0–99: 0–59 gives ATK1 (60%), 60–79 gives Skill1 (20%), and 80–99 gives Skill2
    /// (20%).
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
            var config = AttrInfo.GetASkillConfig(ActiveSkillConfig.Skill2);
            NextAtkName = ActiveSkillConfig.Skill2;
            AtkDis = config.Range;
        }
    }

    public override void DoAtk()
    {
        // A target that is too close forces Skill2 if it is ready. Otherwise the boss patrols away
        // and skips this attack.
        if (Vector2.Distance(TargetCtrl.GetPosition(), GetPosition()) < AttrInfo.GetMinRange()) {
            if (!isCDSkill2) {
                NextAtkName = ActiveSkillConfig.Skill2;
            }
            else {
                ForcePatrol();
                return;
            }
        }
        // Any Skill2, whether rolled or forced, starts its cooldown here.
        if (NextAtkName == ActiveSkillConfig.Skill2) {
            DoSkill2();
        }
        base.DoAtk();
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
        if (TargetCtrl == null) {
            WanderPos = Utils.randomOnUnitCircle() * UnityEngine.Random.Range(AttrInfo.GetMinRange(), AttrInfo.GetMaxRange()) + Singleton<GameManager>.Instance.PlayerCtrl.GetPosition();
        }
        else {
            WanderPos = Utils.randomOnUnitCircle() * UnityEngine.Random.Range(AttrInfo.GetMinRange(), AttrInfo.GetMaxRange()) + TargetCtrl.GetPosition();
        }
        CheckWanderPos();
    }

    public override bool AtWander()
    {
        // Arriving at the patrol goal ends a forced patrol and takes back the 0.5 speed bonus.
        if (GetPosition() == WanderPos) {
            if (isForcePatrol) {
                isForcePatrol = false;
                AddSpeedPre(-0.5f);
            }
            return true;
        }
        return false;
    }

    public override void UpdateHealthBar()
    {
        if ((float)(AttrInfo.GetHPCurr()) / (float)(AttrInfo.GetHPInit()) < 0.3) {
            StartBallistic();
        }
        base.UpdateHealthBar();
    }

    public override void BeAttacked(HurtInfo info, Vector2 pt, bool fromLeft)
    {
        base.BeAttacked(info, pt, fromLeft);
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

    void CDPatrol ()
    {
        isCDPatrol = false;
    }

    /// <summary>
    /// Speeds the boss up by 0.5 and sends it to a new wander point until AtWander sees it arrive.
    /// </summary>
    private void ForcePatrol ()
    {
        isForcePatrol = true;
        AddSpeedPre(0.5f);
        isCDPatrol = true;
        Invoke("CDPatrol", CDPatrolTime);
    }

    void CDSkill2 ()
    {
        isCDSkill2 = false;
    }

    /// <summary>
    /// The cooldown is 10 s, or 5 s once ballistic mode is on.
    /// </summary>
    void DoSkill2 ()
    {
        isCDSkill2 = true;
        if (isBallistic) {
            Invoke("CDSkill2", CDSkill2Time / 2);
        }
        else {
            Invoke("CDSkill2", CDSkill2Time);
        }
    }
}
