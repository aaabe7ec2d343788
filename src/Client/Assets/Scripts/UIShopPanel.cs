/*
 * Shop panel that lists the player's current shop stock, sells single entries for diamonds or
 * gold, and rerolls the stock for a diamond fee. Init clears the shop red point and guide, plays
 * the shop sound and builds the list. Update copies the gold and diamond balances into their
 * labels every frame. Touching a ShopItem stores it as currentItem and opens the buy panel, and
 * BuyBtn then runs BuyItem on that stored item. Purchases and rerolls change PlayerData first and
 * then save the shop through BatNet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIShopPanel : ButtonInterface
{
    public Transform ShopItems;

    public GameObject RefreshPanel;

    public GameObject BuyPanel;

    public UIGrid ShopItemsGrid;
    public ShopBuyPanel shopBuyPanel;

    public UILabel GoldLabel;
    public UILabel DiamondLabel;
    Action backAction;

    /// <summary>
    /// Reward display created by each successful purchase and destroyed by EquipComposeBack.
    /// </summary>
    EquipCompose equipCompose;

    /// <summary>
    /// Full item table loaded in Init; only GetItemByType reads it.
    /// </summary>
    List<ItemInfo> items;

    /// <summary>
    /// Shop entry last touched; BuyItem relies on the ShopItem case having set it first.
    /// </summary>
    ShopItem currentItem;

    public void Init(Action back)
    {
        Singleton<PlayerData>.Instance.showRereshShopRedPoint = false;
        if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.Shop))
        {
            Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.Shop);
        }

        AudioTools.instance.GetAudioManager().PlaySE("Shop",0);
        this.backAction = back;
        this.items = GameDB.GetAllItems();

        this.Refresh();
    }

    void Update()
    {
        this.DiamondLabel.text = Singleton<PlayerData>.Instance.GetDaimond() + string.Empty;
        this.GoldLabel.text = Singleton<PlayerData>.Instance.GetGold() + string.Empty;
    }

    public void Refresh()
    {
        // Each child is detached before Destroy because Destroy only takes effect at the end of
        // the frame; without the detach, childCount would not drop and this loop would never end.
        while (this.ShopItemsGrid.transform.childCount > 0)
        {
            GameObject o = this.ShopItemsGrid.GetChild(0).gameObject;
            o.transform.parent = null;
            UnityEngine.Object.Destroy(o);
        }
        Debug.Log("olayerdata.instacndse .gaemtshoitemlist. oucnt = " + Singleton<PlayerData>.Instance.GetShopItemList().Count);
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetShopItemList().Count; i++)
        {
            GameObject obj = PrefabManager.instance.CreateObject("ShopItem", this.ShopItems);
            obj.SetActive(true);
            obj.GetComponent<ShopItem>().Init(Singleton<PlayerData>.Instance.GetShopItemList()[i], this.gameObject);
            // procTouchUp switches on this fixed name.
            obj.name = "ShopItem";
        }
        this.ShopItemsGrid.Reposition();

    }

    /// <summary>
    /// Returns the items whose type, cast to int, equals ty, in table order, or an empty list if
    /// none match.
    /// </summary>
    List<ItemInfo> GetItemByType(int ty)
    {
        List<ItemInfo> tmp = new List<ItemInfo>();
        for (int i = 0; i < items.Count; i++)
        {
            if ((int)items[i].GetItemType() == ty)
            {
                tmp.Add(items[i]);
            }
        }
        return tmp;
    }

    public void BuyItem()
    {
        bool buySuccess = false;
        // The purchase array holds the currency in [0] (0 for diamonds, any other value for gold)
        // and the price in [1]; for {0, 50} the player is charged 50 diamonds.
        int[] array = this.currentItem.GetInfo().GetPurchase();
        if (array[0] == 0)
        {
            buySuccess = Singleton<PlayerData>.Instance.UseDaimond(array[1]);
        }
        else
        {
            buySuccess = Singleton<PlayerData>.Instance.UseGold(array[1]);
        }
        if (buySuccess)
        {
            // A new ItemInfo with the entry's id and count is added to the bag, rather than the
            // shop entry itself, and the compose display shows the item the bag returns.
            ItemInfo info = new ItemInfo(this.currentItem.GetInfo().GetId(), this.currentItem.GetInfo().GetNum(),true);
            ItemInfo item = Singleton<PlayerData>.Instance.selfData.bag.AddItem(info, true);
            equipCompose = PrefabManager.instance.CreateObject("EquipCompose", this.transform).GetComponent<EquipCompose>();
            equipCompose.Init(item, EquipComposeBack);
            BuyPanel.SetActive(false);

            // Del receives the entry's full count, the amount just granted, before the entry is
            // redrawn and the shop is saved.
            currentItem.GetInfo().Del(currentItem.GetInfo().GetNum());

            this.currentItem.Refresh();
            Singleton<BatNet>.Instance.SaveShopItem();
        }
        else
        {
            if (array[0] == 0)
            {
                TipTools.ShowDailog("钻石不足，请充值钻石!",true,SureBuyDaimond,CancelBuy);
            }
            else
            {
                TipTools.ShowTip("金币不足", 2F);
            }

        }
    }

    void SureBuyDaimond()
    {
        GameObject obj = ResourceLoader.CreateCommonObj("RechargeStorePanel", this.transform.parent);
        obj.GetComponent<UIRechargeStorePanel>().Init(null,true);
    }

    void CancelBuy()
    {
        
    }

    /// <summary>
    /// Closes the purchase display; Update also keeps the diamond label current.
    /// </summary>
    void EquipComposeBack()
    {
        UnityEngine.Object.Destroy(equipCompose.gameObject);
        DiamondLabel.text = Singleton<PlayerData>.Instance.GetDaimond().ToString();
    }

    public void Cancel()
    {

    }

    public override void procTouchUp(GameObject n)
    {


        switch (n.name)
        {
            case "BackBtn":
                // Stops the shop sound that Init started.
                AudioTools.instance.GetAudioManager().StopSE("Shop");
                if (this.backAction != null)
                {
                    this.backAction();
                }
                break;

            case "ShopItem":
                currentItem = n.GetComponent<ShopItem>();
                if (currentItem.GetInfo().GetNum() <= 0)
                {
                    TipTools.ShowTip("该道具已售罄", 2F);
                }
                else
                {
                    shopBuyPanel.Init(currentItem.GetInfo());
                    BuyPanel.SetActive(true);
                }
                break;

            case "RefreshBtn":
                // Writes the current reroll price into the confirm panel before it opens.
                RefreshPanel.transform.FindChild("Sprite/Label").GetComponent<UILabel>().SetText("刷新需要耗费{0}钻石", Singleton<PlayerData>.Instance.GetRefreshShopPrice());
                RefreshPanel.SetActive(true);
                break;

            case "SureBtn":
                //刷新商店
                if (Singleton<PlayerData>.Instance.UseDaimond(Singleton<PlayerData>.Instance.GetRefreshShopPrice()))
                {
                    // Once the fee is paid, the stock is regenerated for the player's role, the
                    // reroll count is raised, and the shop is saved before the grid is rebuilt
                    // from the new list.
                    Singleton<PlayerData>.Instance.RefreshShopItem(Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetRoleId());
                    Singleton<PlayerData>.Instance.AddShoprefreshCount();
                    Singleton<BatNet>.Instance.SaveShopItem();
                    Refresh();
                    RefreshPanel.SetActive(false);
                }
                else
                {

                    TipTools.ShowDailog("钻石不足，请充值钻石!", true, SureBuyDaimond, CancelBuy);
                }
                break;

            case "ChannelBtn":
                // Closes the reroll confirm panel without charging.
                RefreshPanel.SetActive(false);
                break;

            case "BuyBtn":
                BuyItem();
                break;

            case "NoBuyBtn":
                BuyPanel.SetActive(false);
                break;

            case "DiamondAddBtn"://充值钻石
                GameObject addDiamond = ResourceLoader.CreateCommonObj("RechargeStorePanel", this.transform.parent);
                addDiamond.GetComponent<UIRechargeStorePanel>().Init(null,true);
                break;

            case "GoldAddBtn"://购买金币
                PrefabManager.instance.CreateObject("DiamondToGold", this.transform.parent).GetComponent<UIDiamondToGold>().Init(null);
                Debug.Log("购买金币");
                break;
        }
    }
}
