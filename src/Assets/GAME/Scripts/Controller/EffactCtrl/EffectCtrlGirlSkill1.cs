/*
 * Grants MP to the owner in timed steps, then hides itself; the empty StateExit keeps animation
 * exits from hiding it.
 */
using System.Collections;
using UnityEngine;

public class EffectCtrlGirlSkill1 : EffectController
{
    public override void Init(ControllerBase ctrl, string skillName, bool follow = false)
    {
        base.Init(ctrl, skillName, follow);
        StartCoroutine(AddMP());
    }

    public override void StateExit(AnimatorStateInfo stateInfo)
    {

    }

    private IEnumerator AddMP()
    {
        float addPre = ((ControllerPlayer)Ctrl).GetRoleData().GetSkillByActiveName(ActiveSkillConfig.Skill1).GetActiveSkillParam1();
        // The total is MPInit times skill param1. Example: 200 × 0.3 = 60 gives 30 at 0.4 s, then
        // 6 every 2 s five times, and the effect hides at 10.6 s.
        float mp = Ctrl.AttrInfo.GetMPInit() * addPre;
        yield return new WaitForSeconds(0.4f);
        Ctrl.AddMp((int)(mp * 0.5f));
        int count = 0;
        while (count < 5)
        {
            yield return new WaitForSeconds(2f);
            count++;
            Ctrl.AddMp((int)(mp * 0.1f));
        }
        yield return new WaitForSeconds(0.2f);
        HideEffect();
    }

}
