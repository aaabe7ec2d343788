// 游戏常量：存档里记下的运行平台名。
using UnityEngine;

/// <summary>
/// Computed on each read from Application.platform, so the Unity editor reports "pc" whatever the
/// build target is.
/// </summary>
public class GameConst
{
    // 运行平台：iOS 为 "ios"，Android 为 "android"，其他为 "pc"
    public static string Platform
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    return "ios";
                case RuntimePlatform.Android:
                    return "android";
                default:
                    return "pc";
            }
        }
    }
}
