/*
 * Runs the mercenary shop screen. Init stores the back callback, calls LookRed on the shop data
 * and builds one MercenaryShopItem per shop-list entry, each paired with the state at the same
 * index. Every button press arrives through procTouchUp and is dispatched by the pressed object's
 * name. A BuyBtn press records crtShopItem, which SureBuyBtn and PurchaseDone read later, so a
 * confirmation has to follow a buy press. A paid refresh spends diamonds, regenerates the list,
 * saves player data and rebuilds the grid.
 */
using UnityEngine;

public class UIMercenaryShop : ButtonInterface {
    public Transform MercenaryShopItems;

    public UIGrid ItemsGrid;

    public UILabel DiamondLabel;

    public ShopBuyPanel BuyPanel;

    public Transform GuideObject;

    EquipCompose equipCompose;

    System.Action backAction;

    MercenaryShopItem crtShopItem;

    bool isGuide;

    public void Init(System.Action back) {
        backAction = back;
        Singleton<PlayerData>.Instance.GetMerShop().LookRed();
        Refresh();
    }

    void Refresh() {
        DiamondLabel.text = Singleton<PlayerData>.Instance.GetDaimond().ToString();

        // Each child is detached before Destroy because Destroy only takes effect at the end of
        // the frame; without detaching, childCount would never drop and this loop would not end.
        while (ItemsGrid.transform.childCount > 0) {
            Transform go = ItemsGrid.transform.GetChild(0);
            go.parent = null;
            GameObject.Destroy(go.gameObject);
        }

        for (int i = 0; i < Singleton<PlayerData>.Instance.GetMerShop().GetShopList().Count; ++i) {
            GameObject boj = PrefabManager.instance.CreateObject("MercenaryShopItem", MercenaryShopItems);
            // Relies on GetShopState having an entry at every index of GetShopList.
            boj.GetComponent<MercenaryShopItem>().Init(new MercenarInfo(Singleton<PlayerData>.Instance.GetMerShop().GetShopList()[i], 1, 0), gameObject,
                Singleton<PlayerData>.Instance.GetMerShop().GetShopState()[i]);
        }
        // Runs once after all items exist, so the grid lays out the full new set in one pass.
        ItemsGrid.Reposition();
        OpenNoviceGuide();

    }

    public override void procTouchUp(GameObject n) {
        switch (n.name) {
            case "RefreshBtn":
                // The text is filled with the daily reset hour and the current refresh price.
                // RefreshSure runs only when the player confirms.
                TipTools.ShowDailog(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("每日{0}点自动刷新，是否花费{1}钻石手动刷新？"), GameConfig.RESET_INFORCE_TIME, Singleton<PlayerData>.Instance.GetMerShop().GetRefreshShopPrice()), true, RefreshSure, CancelRefresh, null, true);
                break;
            case "BackBtn":
                if (backAction != null) {
                    backAction();
                }
                break;
            case "GuideObject":
                if (isGuide) {
                    EndNoviceGuide();
                }
                break;
            case "BuyBtn":
                // Expects the BuyBtn to be a direct child of its MercenaryShopItem.
                crtShopItem = n.transform.parent.GetComponent<MercenaryShopItem>();
                MercenarInfo newinfo = crtShopItem.GetMercenarInfo();
                ItemInfo info = new ItemInfo(newinfo.GetChipID());

                // The special mercenary id goes through the native purchase call instead of
                // diamonds. PurchaseDone is not called in this branch, so the item is not marked
                // bought here.
                if(newinfo.GetId()== MercShopInfo.spMerId) {
                    string totalId = (string)Singleton<PlayerData>.Instance.pids + "/" + 8;
                    string price = (crtShopItem.GetPrice() * 100).ToString();
                    AudioTools.instance.GetNativeProxy().Purchase(totalId, price, 0);
                    TipTools.ShowTip("购买成功后通过邮件发放，请及时查看邮件领取。",3);
                } else {
                    BuyPanel.gameObject.SetActive(true);
                    // The panel shows the composed item and the price. SureBuyBtn or NoBuyBtn
                    // closes it.
                    BuyPanel.Init(new ItemInfo(info.GetCompId()), crtShopItem.GetPrice());
                }
                break;
            case "SureBuyBtn":
                BuyPanel.gameObject.SetActive(false);
                ItemInfo merInfo = new ItemInfo(crtShopItem.GetMercenarInfo().GetChipID());
                // The item is added, shown and marked bought only when UseDaimond reports success.
                // Otherwise the recharge prompt is offered.
                if (Singleton<PlayerData>.Instance.UseDaimond(crtShopItem.GetPrice())) {

                    int compId = merInfo.GetCompId();
                    ItemInfo getItem = Singleton<PlayerData>.Instance.selfData.bag.AddItem(new ItemInfo(compId), true, false);
                    // The compose view gets the item returned by AddItem. EquipComposeBack
                    // destroys the view when it closes.
                    equipCompose = PrefabManager.instance.CreateObject("EquipCompose", transform).GetComponent<EquipCompose>();
                    equipCompose.Init(getItem, EquipComposeBack);
                    //购买回调函数
                    PurchaseDone();
                    DiamondLabel.text = Singleton<PlayerData>.Instance.GetDaimond().ToString();
                } else {
                    TipTools.ShowDailog("钻石不足，请充值钻石!", true, SureBuyDaimond, CancelBuy, null, true);
                }

                break;
            case "NoBuyBtn":
                BuyPanel.gameObject.SetActive(false);
                break;
            case "DiamondAddBtn":
                GameObject rechargePanel = ResourceLoader.CreateCommonObj("RechargeStorePanel", transform.parent);
                rechargePanel.GetComponent<UIRechargeStorePanel>().Init(RefreshDiamond,true);
                break;
        }
    }

    void SureBuyDaimond() {
        GameObject rechargePanel = ResourceLoader.CreateCommonObj("RechargeStorePanel", transform.parent);
        rechargePanel.GetComponent<UIRechargeStorePanel>().Init(RefreshDiamond,true);
    }

    void CancelBuy() {

    }

    void RefreshDiamond() {
        DiamondLabel.text = Singleton<PlayerData>.Instance.GetDaimond().ToString();
    }

    /// <summary>
    /// Callback handed to EquipCompose.Init; it removes the view created on a successful diamond
    /// purchase.
    /// </summary>
    void EquipComposeBack() {
        Destroy(equipCompose.gameObject);
    }

    /// <summary>
    /// 购买回调
    /// </summary>
    public void PurchaseDone() {
        // Records the purchase in the shop data, then marks the shown item as bought. It needs
        // crtShopItem to have been set by a BuyBtn press first.
        Singleton<PlayerData>.Instance.GetMerShop().BuyMer(crtShopItem.GetMercenarInfo());
        crtShopItem.SetBuy();
    }

    void RefreshSure() {
        // Order matters: the charge comes first, then the count and list update, then the save,
        // and only after that the screen rebuild. This way the saved data and the grid both show
        // the new list.
        if (Singleton<PlayerData>.Instance.UseDaimond(Singleton<PlayerData>.Instance.GetMerShop().GetRefreshShopPrice())) {
            Singleton<PlayerData>.Instance.GetMerShop().AddRefreshCount();
            Singleton<PlayerData>.Instance.GetMerShop().Refresh();
            Singleton<BatNet>.Instance.SavePlayerData();
            Refresh();
        } else {
            TipTools.ShowDailog("钻石不足，请充值钻石!", true, SureBuyDaimond, CancelBuy, null, true);
        }
    }

    void CancelRefresh() {
        Debug.Log("刷新取消");
    }

    public void OpenNoviceGuide() {
        // Refresh calls this method each time it runs, so the highlight is requested again after
        // every rebuild while the guide is still needed.
        if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.MercenaryShop)) {
            isGuide = true;
            NoviceGuide.SetHightLight(GuideObject, "欢迎来到佣兵商店！\n可以在佣兵商店消耗钻石购买佣兵，每日刷新一次。", 5, true);
        } else {
            GuideObject.gameObject.SetActive(false);
        }
    }

    public void EndNoviceGuide() {
        // Clearing isGuide first means further taps on GuideObject do nothing. CloseGuide records
        // that the guide is done.
        isGuide = false;
        NoviceGuide.ClearHightLight();
        NoviceGuide.NoviceGuideGameObject.SetActive(false);
        Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.MercenaryShop);
    }

}
