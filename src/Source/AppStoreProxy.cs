// iOS App Store 代理：记着商店通知的已付款、未完成的交易；这里商店从不答复已付款，所以没有交易。
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HasTransaction and CompleteTransaction only read from and remove from this set of ids. Removing
/// an id that is not present does nothing.
/// </summary>
public class AppStoreProxy : NativeProxy
{
    private HashSet<string> transactions = new HashSet<string>();

    /// <summary>
    /// Only logs its arguments; it adds nothing to transactions.
    /// </summary>
    public override void Purchase(string byWhat, string money, int index)
    {
        Debug.Log("AppStoreProxy: store answered unpaid for " + byWhat + " (" + money + ", " + index + ")");
    }

    /// <summary> 商店是否有这笔已付款、未完成的交易 </summary>
    public bool HasTransaction(string transactionId)
    {
        return transactions.Contains(transactionId);
    }

    /// <summary> 完成交易（奖励已发放），从未完成列表中去掉 </summary>
    public void CompleteTransaction(string transactionId)
    {
        transactions.Remove(transactionId);
    }
}
