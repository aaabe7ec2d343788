using UnityEngine;

// 开始场景(Start)的界面
public class UIStart : MonoBehaviour
{
    // 回到开始界面的原因(服务器维护、在其他设备登录)
    public static ServerType StartType = ServerType.None;
}
