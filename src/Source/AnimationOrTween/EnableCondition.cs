using UnityEngine;

namespace AnimationOrTween
{
    public enum EnableCondition
    {
        /// <summary>
        /// 动画对象被禁用的时候，事件会继续监听
        /// </summary>
        IgnoreDisabledState = 2,

        /// <summary>
        /// 不做任何尝试
        /// </summary>
        DoNothing = 0,

        /// <summary>
        /// 当事件触发的时候，会尝试启用动画对象，然后播放动画
        /// </summary>
        EnableThenPlay = 1,
    }
}
