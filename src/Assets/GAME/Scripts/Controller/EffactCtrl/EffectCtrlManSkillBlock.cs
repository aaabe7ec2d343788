/*
 * Effect that hides whenever an animation state exits, except after DoBlock, which plays Block and
 * hides the effect 10 seconds later.
 */
using UnityEngine;

public class EffectCtrlManSkillBlock : EffectController
{
    private bool isDoBlock;

    public override void StateExit(AnimatorStateInfo stateInfo)
    {
        if (!isDoBlock)
        {
            HideEffect();
        }
    }

    public void DoBlock()
    {
        isDoBlock = true;
        animator.SetTrigger("Block");

        Invoke("HideSelf", 10f);
    }

    public override void HideEffect()
    {
        isDoBlock = false;
        base.HideEffect();
    }

    public void HideSelf()
    {
        isDoBlock = false;
        HideEffect();
    }
}
