/*
 * Runs an auto-controlled copy of a girl character that picks at random between a battle skill and
 * a normal attack, can be reset to a fixed spawn point for reuse, and draws no health or mana bar.
 */
using UnityEngine;
using System;
using Spine.Unity;
using DG.Tweening;
using BehaviorDesigner.Runtime;


public class ControllerGirlFake : ControllerGirl
{
    public void Reset()
    {
        // Restores stats, clears the death and recovery flags, returns to idle at full skeleton
        // alpha, then reactivates at (-20, -3) and restarts the behaviour tree in auto mode.
        AttrInfo.ResetCurrentPro();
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
        SetPosition(new Vector3(-20, -3, 0));
        gameObject.SetActive(true);
        GetComponent<BehaviorTree>().DORestart(true);
        SetAuto(true);
    }

    public override void Init(RoleData roleData, EGroup group)
    {
        RoleInfo = roleData;
        base.Init(0, 0, group);
        SetAuto(true);
    }

    public override void UpdateHealthBar()
    {
    }
    public override void UpdateManaBar()
    {
    }

    public override void SetNextAtk()
    {
        // Half the time (0 to 49 of 0 to 99) it tries a random skill. atkIdx stores the skill
        // index plus one, so zero can mean the normal attack.
        int prob = UnityEngine.Random.Range(0, 100);
        bool flagSkill = false;
        if (prob < 50)
        {
            flagSkill = true;
        }

        if (flagSkill)
        {
            // 随机使用技能
            int skill = UnityEngine.Random.Range(0, RoleInfo.BattleUsedSkillList.Count);
            SkillInfo skillInfo = RoleInfo.GetBattleSkillByIdx(skill);
            if (skillInfo != null)
            {
                AtkDis = skillInfo.GetRoleAskillConfig().Range;
                atkIdx = skill + 1;
                return;
            }
        }
        // 普通攻击
        ActiveSkillConfig atkSkillConfig = AttrInfo.GetASkillConfig(ActiveSkillConfig.ATK1);
        AtkDis = atkSkillConfig.Range;
        atkIdx = 0;
    }

    public override void DoAtk()
    {
        animator.SetBool(ControllerBase.KeyRun, false);
        if (atkIdx == 0)
        {
            Attack();
        }
        else
        {
            DoSkill(atkIdx);
        }
        // The next attack is picked right after this one, so AtkDis already matches the attack
        // that follows.
        SetNextAtk();
        AtkCount++;
        isAtking = true;
    }
    protected override void DoSkill(int idx)
    {
        // Subtracts one to undo the offset added in SetNextAtk.
        SkillInfo skillInfo = RoleInfo.GetBattleSkillByIdx(idx - 1);
        animator.SetTrigger(skillInfo.GetRoleAskillConfig().SkillNumb);
    }
}
