// 平台 SDK 代理的基类：支付和排行上报。这里没有原生 SDK，支付一律不成功，不发放任何东西。
using UnityEngine;

public class NativeProxy
{
    /// <summary> 发起支付：byWhat 为 "玩家id/商品代码"，money 为价格，index 为充值档位 </summary>
    public virtual void Purchase(string byWhat, string money, int index)
    {
        Debug.Log("NativeProxy: no payment SDK, purchase " + byWhat + " (" + money + ", " + index + ") is not paid");
        TipTools.ShowTip("支付未完成", 2f);
    }

    /// <summary> 上报玩家等级到平台排行 </summary>
    public virtual void LoginRank(string lv)
    {
        Debug.Log("NativeProxy: no SDK, rank level " + lv + " not reported");
    }
}
