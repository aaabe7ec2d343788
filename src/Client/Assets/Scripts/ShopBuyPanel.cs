// 商店的购买确认框：显示要买的道具和价格（金币、钻石或竞技币，钱不够时价格标红）；确定/取消按钮由所在的商店面板处理。
using UnityEngine;

public class ShopBuyPanel : MonoBehaviour
{
    public UISprite Icon;
    public UISprite RareSprite;
    public GameObject ChipIcon;
    public UILabel NameLabel;
    public UILabel NoteLabel;
    public UILabel NumLabel;
    public UISprite PriceIcon;
    public UILabel PriceLabel;

    /// <summary>
    /// 商店道具，按道具的售价（金币或钻石）
    /// </summary>
    public void Init(ItemInfo info)
    {
        // purchase[1] is the price. purchase[0] picks the currency: 0 means diamonds, and any
        // other value means gold.
        int[] purchase = info.GetPurchase();
        if (purchase[0] == 0)
        {
            ShowItem(info, "Diamond", purchase[1], Singleton<PlayerData>.Instance.GetDaimond());
        }
        else
        {
            ShowItem(info, "Gold", purchase[1], Singleton<PlayerData>.Instance.GetGold());
        }
    }

    /// <summary>
    /// 按给定的钻石价格（佣兵商店）
    /// </summary>
    public void Init(ItemInfo info, int price)
    {
        ShowItem(info, "Diamond", price, Singleton<PlayerData>.Instance.GetDaimond());
    }

    /// <summary>
    /// 竞技场商店道具，用竞技币买
    /// </summary>
    public void InitArena(ItemInfo info)
    {
        // The arena-coin price covers the whole stack, for example 20 per unit × 3 = 60. The price
        // icon is the arena-coin item's icon.
        ShowItem(info, "ItemIcon" + GameConfig.VSMONEY_ITEM, info.GetJinjiGold() * info.GetNum(), Singleton<PlayerData>.Instance.GetVSMoney());
    }

    /// <summary>
    /// have is only compared for colour. Example: have 50 and price 60 gives a red price; nothing
    /// here blocks the purchase.
    /// </summary>
    private void ShowItem(ItemInfo info, string priceIcon, int price, int have)
    {
        Icon.spriteName = info.GetItemIconName();
        RareSprite.spriteName = info.GetEquipRareBG();
        ChipIcon.SetActive(info.GetTableIndex() == ItemTabelIndex.CHIPS);
        NameLabel.color = Color.white;
        NameLabel.text = info.GetColorName();
        NoteLabel.text = info.GetNote();
        // The count label is empty for a single item and reads "X3" for three.
        NumLabel.text = info.GetNum() > 1 ? "X" + info.GetNum() : string.Empty;
        PriceIcon.spriteName = priceIcon;
        PriceLabel.text = (have >= price ? "[DEDA78]" : "[FF0000]") + price + "[-]";
    }
}
