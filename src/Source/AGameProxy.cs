// Android 渠道（AGame）SDK 代理：除支付和排行外还上报进出游戏的事件（"2" 升级，"3" 退出）。
using UnityEngine;

public class AGameProxy : NativeProxy
{
    public void OutInGame(string type)
    {
        Debug.Log("AGameProxy: no SDK, game event " + type + " not reported");
    }
}
