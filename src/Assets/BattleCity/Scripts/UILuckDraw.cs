/*
 * Runs the lucky draw screen with two boxes. The box named Sliver is paid with gold and draws from
 * the Gold lists and flags of PlayerData's LuckDraw; the box named Gold is paid with diamonds and
 * uses the Daimond ones. Each paid button checks and spends the currency, draws, shows the result
 * through ShowLuckBox and saves through BatNet, while free buttons take the box's waiting item
 * instead. Update rewrites both currency labels every frame, so they follow spending here and in
 * the panels opened from here. The guide runs from the silver free button, through the gold free
 * button, to GuideObject, whose tap ends it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UILuckDraw : ButtonInterface
{
    public LuckDrawBox SliverBox;
    public LuckDrawBox GoldBox;
    public UILabel GoldLabel;
    public UILabel DiamondLabel;
    public Transform SliverFreeBtn;
    public Transform GoldFreeBtn;
    public GameObject GuideObject;

    public LuckDrawItemShow ItemShow;

    private Action backAction;
    private bool isGuide;

    public void Init(Action back)
    {
        OpenNoviceGuide();
        AudioTools.instance.GetAudioManager().PlaySE("LuckDraw", 0f);
        backAction = back;
        // true marks the silver box and false the gold box, the same flag ShowLuckBox takes as
        // isGold.
        SliverBox.Init(true);
        GoldBox.Init(false);
        // GuideObject stays hidden until the last guide step in LuckBoxOneBack shows it.
        GuideObject.SetActive(false);
    }

    void Update()
    {
        DiamondLabel.text = Singleton<PlayerData>.Instance.GetDaimond() + String.Empty;
        GoldLabel.text = Singleton<PlayerData>.Instance.GetGold() + String.Empty;
    }

    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "SliverItemShow":
                ItemShow.gameObject.SetActive(true);
                ItemShow.Init(Singleton<PlayerData>.Instance.GetLuckDraw().GetGoldLuckDrawItems());
                break;
            case "GoldItemShow":
                ItemShow.gameObject.SetActive(true);
                ItemShow.Init(Singleton<PlayerData>.Instance.GetLuckDraw().GetDaimondLuckDrawItems());
                break;
            case "ItemShowBG":
                ItemShow.gameObject.SetActive(false);
                break;
            case "DiamondAddBtn":
                // Both add buttons open their panels under this panel's parent and pass null as
                // the callback.
                GameObject reCarge = ResourceLoader.CreateCommonObj("RechargeStorePanel",transform.parent);
                reCarge.GetComponent<UIRechargeStorePanel>().Init(null,true);
                break;
            case "GoldAddBtn":
                PrefabManager.instance.CreateObject("DiamondToGold", transform.parent).GetComponent<UIDiamondToGold>().Init(null);
                Debug.Log("购买金币");
                break;
            case "freeGoldBtn":
                if (isGuide)
                {
                     NoviceGuide.ClearHightLight();
                }
                // Free draws spend nothing: the item comes from the box, and only the luck data is
                // saved.
                ShowLuckBox(true, false, null, SliverBox.GetLuckItem());
                Singleton<BatNet>.Instance.SaveLuckData();
                break;
            case "freeDmBtn":
                 if (isGuide)
                {
                     NoviceGuide.ClearHightLight();
                }
                ShowLuckBox(false, false, null, GoldBox.GetLuckItem());
                Singleton<BatNet>.Instance.SaveLuckData();
                break;
            case "SliverOneBtn":
                Debug.Log("白银宝箱一次");
                // The price is checked before UseGold, so a failed check changes nothing and only
                // shows a tip.
                if (Singleton<PlayerData>.Instance.GetGold() >= GameConfig.GOLD_ONEDRAW_PRICE)
                {
                    Singleton<PlayerData>.Instance.UseGold(GameConfig.GOLD_ONEDRAW_PRICE);

                    ShowLuckBox(true, false, null, Singleton<PlayerData>.Instance.GetLuckDraw().DrawOne(true));
                    Singleton<BatNet>.Instance.SaveAllItem();
                }
                else
                {
                    TipTools.ShowTip("金币不足", 2.0f);
                }
                break;
            case "SliverTenBtn":
                Debug.Log("白银宝箱十次");
                if (Singleton<PlayerData>.Instance.GetGold() >= GameConfig.GOLD_TENDRAW_PRICE)
                {
                    Singleton<PlayerData>.Instance.UseGold(GameConfig.GOLD_TENDRAW_PRICE);

                    ShowLuckBox(true, true, Singleton<PlayerData>.Instance.GetLuckDraw().GoldDrawTen());
                    // Only the first ten-draw sets GoldFirst, rebuilds the box and saves the luck
                    // data; later ten-draws skip this.
                    if (!Singleton<PlayerData>.Instance.GetLuckDraw().GoldFirst)
                    {
                        Singleton<PlayerData>.Instance.GetLuckDraw().GoldFirst = true;
                        SliverBox.Init(true);
                        Singleton<BatNet>.Instance.SaveLuckData();
                    }
                }
                else
                {
                    TipTools.ShowTip("金币不足", 2.0f);
                }
                break;
            case "GoldOneBtn":
                // Diamond prices pass through GameConfig.GetDaimond. With too few diamonds, a
                // dialog opens whose confirm opens the recharge store and whose cancel does
                // nothing.
                if (Singleton<PlayerData>.Instance.GetDaimond() >= GameConfig.GetDaimond(GameConfig.DAIMOND_ONEDRAW_PRICE))
                {
                    Singleton<PlayerData>.Instance.UseDaimond(GameConfig.GetDaimond(GameConfig.DAIMOND_ONEDRAW_PRICE));

                    ShowLuckBox(false, false, null, Singleton<PlayerData>.Instance.GetLuckDraw().DrawOne(false));
                    Singleton<BatNet>.Instance.SaveAllItem();
                }
                else
                {
                    TipTools.ShowDailog("钻石不足，请充值钻石!", true, SureBuyDaimond, CancelBuy);
                }
                break;
            case "GoldTenBtn":
                if (Singleton<PlayerData>.Instance.GetDaimond() >= GameConfig.GetDaimond(GameConfig.DAIMOND_TENDRAW_PRICE))
                {
                    Singleton<PlayerData>.Instance.UseDaimond(GameConfig.GetDaimond(GameConfig.DAIMOND_TENDRAW_PRICE));

                    // The diamond ten-draw runs the same first-time step with DaimondFirst and
                    // GoldBox.
                    ShowLuckBox(false, true, Singleton<PlayerData>.Instance.GetLuckDraw().DaimondDrawTen());
                    if (!Singleton<PlayerData>.Instance.GetLuckDraw().DaimondFirst)
                    {
                        Singleton<PlayerData>.Instance.GetLuckDraw().DaimondFirst = true;
                        GoldBox.Init(false);
                        Singleton<BatNet>.Instance.SaveLuckData();
                    }
                }
                else
                {
                    TipTools.ShowDailog("钻石不足，请充值钻石!", true, SureBuyDaimond, CancelBuy);
                }
                break;
            case "BackBtn":
                AudioTools.instance.GetAudioManager().StopSE("LuckDraw");
                if (backAction != null)
                {
                    backAction();
                }
                break;
            case "GuideObject":
                // Tapping GuideObject is the step that ends the guide and closes it in PlayerData.
                GuideObject.SetActive(false);
                EndNoviceGuide();
                break;


        }
    }
    private void SureBuyDaimond()
    {
        GameObject reCarge = ResourceLoader.CreateCommonObj("RechargeStorePanel", transform.parent);
        reCarge.GetComponent<UIRechargeStorePanel>().Init(null, true);
    }

    private void CancelBuy()
    { }
    /// <summary>
    /// Creates LuckDrawOne or LuckDrawTen beside this panel. The ten-draw result takes the list,
    /// while the single result takes the item and LuckBoxOneBack, so only single draws advance the
    /// guide.
    /// </summary>
    private void ShowLuckBox(bool isGold, bool isTen,List<ItemInfo> items, ItemInfo item=null)
    {
        GameObject obj = PrefabManager.instance.CreateObject("LuckDraw" + (isTen ? "Ten" : "One"), transform.parent);
        if (isTen)
        {
            LuckDrawTen lt = obj.GetComponent<LuckDrawTen>();
            lt.Init(isGold, items);
        }
        else
        {
            LuckDrawOne lo = obj.GetComponent<LuckDrawOne>();
            lo.Init(isGold, item, LuckBoxOneBack);
        }
    }
    /// <summary>
    /// Advances the guide only while it is active: a true flag moves the highlight to the gold free
    /// button, and a false one shows GuideObject with the first ten-draw item.
    /// </summary>
    private void LuckBoxOneBack(bool isGold)
    {
        if (isGuide)
        {
            if (isGold)
            {
                NoviceGuide.ClearHightLight();
                NoviceGuide.SetHightLight(GoldFreeBtn, "24小时可以免费抽奖一次金色宝箱",-1);
            }
            else
            {
                GuideObject.SetActive(true);
                NoviceGuide.ClearHightLight();
                // For a player who is not a man, the item ID is the configured ID plus 78.
                int index = GameConfig.DAIMOND_TENDRAW_FIRST_ITEM;
                if (!Singleton<PlayerData>.Instance.selfData.IsMan())
                {
                    index+=78;
                }
                ItemInfo item = new ItemInfo(index);
                string ns = item.GetName();
                NoviceGuide.SetHightLight(GuideObject.transform, string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("首次十连必出超强紫色装备{0}！超强战力，值得信赖！！"),ns),5);
            }
        }
    }

    /// <summary>
    /// 开启新手
    /// </summary>
    public void OpenNoviceGuide()
    {
        if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.LuckDraw))
        {
            isGuide = true;
            NoviceGuide.SetHightLight(SliverFreeBtn, "5分钟可以免费抽奖一次白银宝箱，每天最多5次免费！",-1);
        }
    }

    /// <summary>
    /// 关闭新手
    /// </summary>
    public void EndNoviceGuide()
    {
        isGuide = false;
        NoviceGuide.ClearHightLight();
        NoviceGuide.NoviceGuideGameObject.SetActive(false);
        Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.LuckDraw);

    }
}
