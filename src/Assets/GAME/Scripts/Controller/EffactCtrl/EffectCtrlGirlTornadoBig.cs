/*
 * Hiding this tornado also hides the scene mask first.
 */
using UnityEngine;

public class EffectCtrlGirlTornadoBig : EffectCtrlArrow
{
    public override void HideEffect()
    {
        Singleton<GameManager>.Instance.Scene.HideMask();
        base.HideEffect();
    }
}
