/*
 * When the skill ends with a target set, this moves the owner to a point 6 units from the target,
 * on the owner's own side.
 */
using UnityEngine;

public class EffectCtrl205ZombiekingSkill3 : EffectController
{
    void SkillStart()
    {

    }

    void SkillEnd()
    {
        if (Ctrl.TargetCtrl != null)
        {
            Vector2 pos;
            // Examples: target at x 10 and owner at x 2 gives x 4; owner at x 15 gives x 16.
            if (Ctrl.GetPosition().x < Ctrl.TargetCtrl.GetPosition().x)
            {
                pos = Ctrl.TargetCtrl.GetPosition() + new Vector2(-6, 0);

            }
            else
            {
                pos = Ctrl.TargetCtrl.GetPosition() + new Vector2(6, 0);
            }
            Ctrl.SetPosition(pos);
            GetComponent<Rigidbody2D>().position = pos;
        }
    }
}
