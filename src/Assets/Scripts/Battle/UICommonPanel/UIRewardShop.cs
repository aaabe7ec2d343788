/*
 * Runs an arena shop panel. Init rebuilds one ShopItem row per entry in the player's arena shop
 * list and shows the arena-currency and diamond balances. Presses reach procTouchUp, which acts on
 * the pressed object's name. Tapping a row stores it in buyItem and opens BuyPanel, then BuyBtn
 * charges arena currency for that row's whole stock, adds it to the bag, shows an EquipCompose
 * popup and saves the shop. A refresh spends diamonds, regenerates the list and calls Init again;
 * if diamonds run short, the recharge store is offered.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRewardShop : ButtonInterface
{
    public GameObject RefreshPanel;
    public ShopBuyPanel BuyPanel;
    public Transform ShopItems;
    public UIGrid ShopItemsGrid;
    public UIScrollView ShopItemsScrollView;
    public UILabel RefreshLabel;
    public UILabel ArenaLabel;
    public UILabel DiamondLabel;
    /// <summary>
    /// Set when a ShopItem row is tapped; BuyItem reads it, so BuyBtn only makes sense after a row
    /// was chosen.
    /// </summary>
    ShopItem buyItem;

    public void Init()
    {
        List<ItemInfo> iteminfo = Singleton<PlayerData>.Instance.GetArenaShopItemList();

        // Clearing first stops repeated Init calls, such as after a refresh, from stacking
        // duplicate rows.
        ClearShopItems();

        for (int i = 0; i < iteminfo.Count; i++)
        {
            GameObject tGo = PrefabManager.instance.CreateObject("ShopItem", ShopItems);
            tGo.SetActive(true);
            // The name must stay "ShopItem" because procTouchUp matches presses by object name.
            tGo.name = "ShopItem";
            tGo.GetComponent<ShopItem>().Init(iteminfo[i], gameObject, true);
        }
        ShopItemsGrid.Reposition();
        ShopItemsScrollView.SetDragAmount(0, 0, false);
        ArenaLabel.text = Singleton<PlayerData>.Instance.GetVSMoney().ToString();
        DiamondLabel.text = Singleton<PlayerData>.Instance.GetDaimond().ToString();
    }

    /// <summary>
    /// 清空列表
    /// </summary>
    private void ClearShopItems()
    {
        ShopItem[] t = ShopItems.GetComponentsInChildren<ShopItem>(true);
        for (int i = 0; i < t.Length; i++)
        {
            // Destroy only takes effect at the end of the frame, so the row is moved out of
            // ShopItems first to keep Reposition in Init from laying it out.
            t[i].transform.parent = transform;
            Destroy(t[i].gameObject);
        }
    }

    void SetDiamondLabel()
    {
        DiamondLabel.text = Singleton<PlayerData>.Instance.GetDaimond().ToString();
    }
    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "DiamondAddBtn":
                GameObject obj = ResourceLoader.CreateCommonObj("RechargeStorePanel", transform.parent);
                // SetDiamondLabel is handed over as a callback so the diamond count updates after
                // recharging.
                obj.GetComponent<UIRechargeStorePanel>().Init(SetDiamondLabel, true);
                break;
            case "BackBtn":
                Destroy(gameObject);
                break;
            case "ShopItem":
                buyItem = n.GetComponent<ShopItem>();
                // A count of zero or less means sold out: show a tip and return before the buy
                // panel opens.
                if (buyItem.GetInfo().GetNum() <= 0)
                {
                    TipTools.ShowTip("该道具已售罄",2f);
                    return;
                }
                BuyPanel.InitArena(buyItem.GetInfo());
                BuyPanel.gameObject.SetActive(true);
                break;
            case "NoBuyBtn":
                BuyPanel.gameObject.SetActive(false);
                break;
            case "BuyBtn":
                BuyItem();
                break;
            case "RefreshBtn":
                RefreshPanel.transform.FindChild("Sprite/Label").GetComponent<UILabel>().SetText(
                "刷新需要耗费{0}钻石", Singleton<PlayerData>.Instance.GetArenaRefreshShopPrice());
                RefreshPanel.SetActive(true);
                break;
            case "SureBtn":
                // Refreshing happens only if UseDaimond succeeds. Then the list is regenerated,
                // the refresh count is raised, the shop is saved, and Init rebuilds the rows from
                // the new list.
                if (Singleton<PlayerData>.Instance.UseDaimond(Singleton<PlayerData>.Instance.GetArenaRefreshShopPrice()))
                {
                    Singleton<PlayerData>.Instance.RefreshArenaShopItem(Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetRoleId());
                    Singleton<PlayerData>.Instance.AddArenaShopRefreshCount();
                    Singleton<BatNet>.Instance.SaveArenaShopItem();
                    SetDiamondLabel();
                    Init();
                    RefreshPanel.SetActive(false);
                }
                else
                {
                    TipTools.ShowDailog("钻石不足，请充值钻石!", true, SureBuyDaimond, CancelBuy);
                }

                break;
            case "ChannelBtn":
                RefreshPanel.SetActive(false);
                break;
        }
    }

    private void SureBuyDaimond()
    {
        GameObject obj = ResourceLoader.CreateCommonObj("RechargeStorePanel", transform.parent);
        obj.GetComponent<UIRechargeStorePanel>().Init(SetDiamondLabel, true);
    }
    private void CancelBuy()
    {
    }
    EquipCompose equipCompose;

    /// <summary>
    /// 购买物品
    /// </summary>
    public void BuyItem()
    {
        // The price is unit cost times the full remaining count, so a cost of 50 with 3 left
        // charges 150 and buys all 3.
        if (Singleton<PlayerData>.Instance.UseVSMoney(buyItem.GetInfo().GetJinjiGold()*buyItem.GetInfo().GetNum()))
        {
            ItemInfo ii = new ItemInfo(buyItem.GetInfo().GetId(), buyItem.GetInfo().GetNum(), true);
            ItemInfo id = Singleton<PlayerData>.Instance.selfData.bag.AddItem(ii, true);
            equipCompose = PrefabManager.instance.CreateObject("EquipCompose", transform).GetComponent<EquipCompose>();
            equipCompose.Init(id, EquipComposeBack);
            BuyPanel.gameObject.SetActive(false);
            // Removing the bought quantity empties the entry, so a later tap on this row shows the
            // sold-out tip.
            buyItem.GetInfo().Del(buyItem.GetInfo().GetNum());
            buyItem.Refresh();
            Singleton<BatNet>.Instance.SaveArenaShopItem();
        }
        else
        {
            TipTools.ShowTip("竞技币不足", 2f);
        }
    }

    private void EquipComposeBack()
    {
        Destroy(equipCompose.gameObject);
        // The arena balance label is only updated here, once the compose popup is closed.
        ArenaLabel.text = Singleton<PlayerData>.Instance.GetVSMoney().ToString();
    }
    public void Cancel()
    {

    }
}
