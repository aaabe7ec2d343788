using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// 当激活或者方向发生改变的时候，触发的动画播放方向
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// 反向播放
        /// </summary>
        Reverse = -1,

        /// <summary>
        /// 取反当前方向
        /// </summary>
        Toggle = 0,

        /// <summary>
        /// 正方向播放
        /// </summary>
        Forward = 1,
    }
}
