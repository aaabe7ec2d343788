/*
 * An AI-run copy of the boy that chooses its own attacks. Init takes role data, runs the base with
 * id and level 0, and turns on auto play. Reset revives it at a fixed spot and restarts its
 * behavior tree. DoAtk performs the attack that SetNextAtk chose earlier and then picks the next
 * one. Empty bar overrides keep it off the HUD.
 */
using UnityEngine;
using DG.Tweening;
using BehaviorDesigner.Runtime;

public class ControllerBoyFake : ControllerBoy
{
    public void Reset()
    {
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

        // It always respawns at this fixed point, whatever its last position was.
        base.SetPosition(new Vector3(-20, -3, 0));

        this.gameObject.SetActive(true);

        // The tree restarts from its root, so no AI task carries over from before death.
        this.GetComponent<BehaviorTree>().DORestart(true);
        this.SetAuto(true);
    }

    //仅仅使用于角色
    public override void Init(RoleData roleData, EGroup group)
    {
        this.RoleInfo = roleData;

        base.Init(0, 0, group);

        this.SetAuto(true);
    }

    public override void UpdateHealthBar()
    {

    }

    public override void UpdateManaBar()
    {

    }

    public override void SetNextAtk()
    {
        // A roll of 0–49 tries a random battle skill. atkIdx is one-based, so 0 means the basic
        // attack: list index 2 is stored as 3, and DoSkill(3) reads index 2. If the lookup gives
        // null, the code falls back to ATK1.
        int r = UnityEngine.Random.Range(0, 100);
        if(r < 50)//使用RoleSkill
        {
            int idx = UnityEngine.Random.Range(0, this.RoleInfo.BattleUsedSkillList.Count);

            SkillInfo info = this.RoleInfo.GetBattleSkillByIdx(idx);

            if (info != null)
            {
                this.AtkDis = info.GetRoleAskillConfig().Range;
                this.atkIdx = idx + 1;

                return;
            }
        }
                
        ActiveSkillConfig skillConfig = this.AttrInfo.GetASkillConfig(ActiveSkillConfig.ATK1);
        this.AtkDis = skillConfig.Range;
        this.atkIdx = 0;
    }

    /// <summary>
    /// The attack chosen last time is performed first and the next one is picked after it, so
    /// AtkDis always matches the upcoming attack.
    /// </summary>
    public override void DoAtk()
    {
        this.animator.SetBool(KeyRun, false);

        if (this.atkIdx == 0)
        {
            this.Attack();
        }
        else
        {
            this.DoSkill(atkIdx);
        }

        SetNextAtk();

        AtkCount++;
        isAtking = true;
    }

    protected override void DoSkill(int idx)
    {
        var skillInfo = this.RoleInfo.GetBattleSkillByIdx(idx-1);
        animator.SetTrigger(skillInfo.GetRoleAskillConfig().SkillNumb);
    }
}
