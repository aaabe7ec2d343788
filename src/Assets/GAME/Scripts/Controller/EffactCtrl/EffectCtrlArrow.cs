/*
 * Projectile effect that hides when its Default animation state exits, when its Bomb state exits,
 * or after ShowTime seconds if it is still in Default.
 */
using UnityEngine;
using DG.Tweening;

public class EffectCtrlArrow : EffectController
{
    public float TimeStart;
    public float TimeEnd;
    public float Speed;

    public float ShowTime;
    private bool isBomb;
    public bool WithBomb = true;

    public override void Init(ControllerBase ctrl, string skillName, bool follow = false)
    {
        // The inspector timings are copied into the base fields before base.Init runs; follow is
        // not forwarded, so base.Init gets its default.
        isSyncSpeed = false;
        this._timeStart = TimeStart;
        this._timeEnd = TimeEnd;
        this._speed = Speed;

        this.MoveAble = true;
        if (ShowTime > 0)
        {
            // A ShowTime of 0 or less disables the timeout.
            Invoke("DoTimeOut", ShowTime);
        }
        base.Init(ctrl, skillName);
    }

    void DoTimeOut()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("BaseLayer.Default"))
        {
            HideEffect();
        }
    }

    public override void StateExit(AnimatorStateInfo stateInfo)
    {
        if (stateInfo.IsName("BaseLayer.Default"))
        {
            // An exit from Default caused by the Bomb trigger must not hide the effect; the exit
            // from the Bomb state hides it instead.
            if (!isBomb)
            {
                HideEffect();
            }
        }
        else if (stateInfo.IsName("BaseLayer.Bomb"))
        {
            HideEffect();
        }
    }

    public void DoBomb()
    {
        if (WithBomb)
        {
            isBomb = true;
            animator.SetTrigger("Bomb");
        }
    }

    public override void HideEffect()
    {
        isBomb = false;
        base.HideEffect();
    }

}
