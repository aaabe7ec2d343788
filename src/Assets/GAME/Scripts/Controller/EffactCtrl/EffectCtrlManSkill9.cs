/*
 * Spawns PlayerMan_Skill9_2 through ShowRandomSkill every 0.05 s between SkillStart and SkillEnd,
 * and keeps the owner white for that span.
 */
using System.Collections;

public class EffectCtrlManSkill9: EffectController
{
    public override void SkillStart()
    {
        base.SkillStart();
        StartCoroutine(DoRandomBomb());
        ((ControllerPlayer)Ctrl).ToWhite();
    }

    public override void SkillEnd()
    {
        base.SkillEnd();
        ((ControllerPlayer)Ctrl).WhiteToNormal();
    }

    IEnumerator DoRandomBomb()
    {
        // Stops once isSkillEnd is true; the flag is checked before each spawn.
        while (!isSkillEnd)
        {
            Singleton<GameManager>.Instance.Scene.ShowRandomSkill(Ctrl, "PlayerMan_Skill9_2",default(UnityEngine.Vector2), null);
            yield return new UnityEngine.WaitForSeconds(0.05f);
        }
    }
}
