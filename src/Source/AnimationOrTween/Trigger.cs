/*
 * Fourteen trigger kinds, numbered from 0 in declaration order; OnHover, OnPress, OnActivate and
 * OnSelect each also have True and False variants.
 */
using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// 触发动画播放的事件
    /// </summary>
    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
}
