/*
 * Makes an enemy leap toward its target during a window of its first attack animation.
 */
using UnityEngine;

// 跳跃攻击的
public class ControllerJump : ControllerEnemy
{
	public float atkRange = 5.0f;
    public float start = 0.15f;
    public float end = 0.5f;

    private Vector2 atkSpeed = new Vector2(0.0f, 0.0f);

    public override void UpdateHurtSpeed(AnimatorStateInfo stateInfo)
    {
        base.UpdateHurtSpeed(stateInfo);

        if (stateInfo.IsName(Attack1Anim))
        {
            // Between normalized times start and end, the stored leap velocity replaces the
            // current speed.
            if (stateInfo.normalizedTime > start && stateInfo.normalizedTime < end)
            {
                currentSpeed.x = atkSpeed.x;
                currentSpeed.y = atkSpeed.y;
            }
        }
    }
    public override void StateEnter(AnimatorStateInfo stateInfo)
    {
        base.StateEnter(stateInfo);
        if (stateInfo.IsName(Attack1Anim))
        {
            if (stateInfo.IsName(Attack1Anim))
            {
                Vector2 speed = TargetCtrl.GetPosition() - GetPosition();
                // A target under 2 units away gets zero leap speed.
                if (speed.magnitude < 2.0f)
                {
                    atkSpeed = Vector2.zero;
                }
                else
                {
                    // With length 1 s, start 0.15 and end 0.5, t is 0.45 s. A 9-unit offset then
                    // gives speed 20, and the 0.35 s window covers about 7 units.
                    float t = stateInfo.length * (end - start+0.1f);
                    atkSpeed = speed / t;
                }
            }
        }
    }
}
