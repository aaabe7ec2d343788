/*
 * Builds the diamond store from the pay configurations and hands purchases to the native proxy.
 * Each item's buy button calls PayDaimond with its tier index, which is kept in payIndex.
 * PurchaseDone then credits diamonds and VIP experience for that stored tier.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIRechargeStorePanel : ButtonInterface
{
    public Transform RechargeStoreItems;
    public UIGrid RechargeStoreItemsGrid;
    public GameObject TitleGameObject;
    System.Action backAction;
    bool isDel;
    List<PayConfig> pays;
    /// <summary>
    /// Creates one store item per pay config, in config order, so each button's index equals its
    /// config index.
    /// </summary>
    public void Init(System.Action back = null, bool isDel = false)
    {
        TitleGameObject.SetActive(!Singleton<PlayerData>.Instance.GetFrlist());
        backAction = back;
        this.isDel = isDel;
        pays = GameDB.GetPayConfigs();
        for (int i = 0; i < pays.Count; i++)
        {
            GameObject obj = ResourceLoader.CreateCommonObj("RechargeStoreItem", RechargeStoreItems);
            obj.SetActive(true);
            obj.GetComponent<RechargeStoreItem>().SetBuyBtnBin(i, pays[i], PayDaimond);
        }
        RechargeStoreItemsGrid.Reposition();
    }
    /// <summary>
    /// 钻石购买的处理函数
    /// </summary>
    /// <param name="index">充值档位配置</param>
    public void PayDaimond(int index)
    {
        Debug.Log("多少钱：" + pays[index].MoneyDia);
        int size = pays[index].PayDia + pays[index].DonateDia;
        //增加一次判断。0位的充值不针对于这个。
        if (Singleton<PlayerData>.Instance.GetFirstPay(index) && index != 0)
        {
            size += pays[index].FirstDonateDia;
        }
        // PurchaseDone reads this field, so it credits the tier of the most recent PayDaimond
        // call.
        payIndex = index;
        // Tier 0 uses its own product code, and all other tiers share the second one; the purchase
        // id is pids, a slash, then that code.
        string code = index == 0 ? "MCAR" : "RCAR";
        string byWhat = (string)(Singleton<PlayerData>.Instance.pids) + @"/" + code;
        string money = pays[index].MoneyDia.ToString();
        AudioTools.instance.GetNativeProxy().Purchase(byWhat, money, index);
    }
    int payIndex = 0;
    //购买的回调函数。
    public void PurchaseDone(string info)
    {
        AudioTools.instance.GetAudioManager().PlaySE("PurchaseSuccess");
        int index = payIndex;
        int addNum = 0;
        // Tier 0 only records its first purchase and credits no diamonds here, since addNum stays
        // 0.
        if (index == 0)
        {
            Singleton<PlayerData>.Instance.SetFirstPay(index);
        }
        else if (Singleton<PlayerData>.Instance.GetFirstPay(index))
        {
            TipTools.ShowTip(string.Format(
                Singleton<TextTool>.Instance.LanguageForNGUI("成功购买了{0}钻石。首冲赠送{1}"), pays[index].PayDia + pays[index].DonateDia,
                pays[index].FirstDonateDia), 2f);
            Singleton<PlayerData>.Instance.SetFirstPay(index);
            addNum = pays[index].PayDia + pays[index].DonateDia + pays[index].FirstDonateDia;
        }
        else
        {
            TipTools.ShowTip(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("成功购买了{0}钻石"), pays[index].PayDia + pays[index].DonateDia), 2f);
            addNum = pays[index].PayDia + pays[index].DonateDia;
        }
        // Diamonds and VIP experience rise by the same amount.
        Singleton<PlayerData>.Instance.AddDaimond(addNum);
        Singleton<PlayerData>.Instance.AddVipExp(addNum);
    }
    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "BackBtn":
                if (backAction != null) backAction();
                // A panel opened with isDel destroys itself after the back callback runs.
                if (isDel)
                    Destroy(gameObject);
                break;
        }
    }
}
