/*
 * Heals the owner in timed steps and then hides itself; StateExit is overridden empty so that only
 * the coroutine ends the effect.
 */
using System.Collections;
using UnityEngine;

public class EffectCtrlManSkill1 : EffectController
{
    public override void Init(ControllerBase ctrl, string skillName, bool follow = false)
    {
        base.Init(ctrl, skillName, follow);
        StartCoroutine(AddHP());
    }

    public override void StateExit(AnimatorStateInfo stateInfo)
    {

    }

    private IEnumerator AddHP()
    {
        float addPre = ((ControllerPlayer)Ctrl).GetRoleData().GetSkillByActiveName(ActiveSkillConfig.Skill1).GetActiveSkillParam1();
        // Each step is truncated to int. Example: HPInit 1000 × 0.15 = 150 gives 75 at 0.4 s, then
        // 15 at each of five 2-second ticks.
        float hp = Ctrl.AttrInfo.GetHPInit() * addPre;
        yield return new WaitForSeconds(0.4f);
        Ctrl.AddHP((int)(hp * 0.5f));
        int count = 0;
        while (count < 5)
        {
            yield return new WaitForSeconds(2f);
            count++;
            Ctrl.AddHP((int)(hp * 0.1f));
        }
        yield return new WaitForSeconds(0.2f);
        HideEffect();
    }
}
