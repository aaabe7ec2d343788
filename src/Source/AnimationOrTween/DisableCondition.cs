using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// 动画播放结束后禁用动画对象的条件
    /// </summary>
    public enum DisableCondition
    {
        /// <summary>
        /// 当反向播放动画，且动画在第一帧的时候，将会禁用动画对象
        /// </summary>
        DisableAfterReverse = -1,

        /// <summary>
        /// 不禁用动画对象
        /// </summary>
        DoNotDisable = 0,
        
        /// <summary>
        /// 当正方向播放动画，且动画在最后一帧的时候，将会禁用动画对象
        /// </summary>
        DisableAfterForward = 1,
    }
}
