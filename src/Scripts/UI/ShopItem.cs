// 商店（金币/钻石商店或竞技场商店）里的一件商品：图标、名字、数量、价格，卖完后显示售罄；点击由所在的商店面板处理。
using UnityEngine;

public class ShopItem : MonoBehaviour
{
	public UISprite Icon;
	public UISprite RareSprite;
	public UISprite Light;
	public GameObject ChipIcon;
	public UILabel NameLabel;
	public UILabel NumLabel;
	public UISprite PriceIcon;
	public UILabel PriceLabel;
	public GameObject SoldOut;

	private ItemInfo info;
	/// <summary>
	/// Selects the price shown in Refresh: arena coins per unit times the count, or the item's
	/// purchase price.
	/// </summary>
	private bool isArena;

	/// <summary>
	/// bin 为处理点击的商店面板，isArena 为竞技场商店（用竞技币买）
	/// </summary>
	public void Init(ItemInfo inf, GameObject bin, bool isArena = false)
	{
		info = inf;
		this.isArena = isArena;
		// Needs a Btn on this object; its taps go to the shop panel passed in as bin.
		GetComponent<Btn>().bin = bin;
		Icon.spriteName = info.GetItemIconName();
		RareSprite.spriteName = info.GetEquipRareBG();
		ChipIcon.SetActive(info.GetTableIndex() == ItemTabelIndex.CHIPS);
		NameLabel.color = Color.white;
		NameLabel.text = info.GetColorName();
		Light.gameObject.SetActive(false);
		// The glow shows only above rare level 1, and never for the ITEMS table; rare level 3 uses
		// sprite EquipBGLight2.
		if (info.GetRealRareLv() > 1 && info.GetTableIndex() != ItemTabelIndex.ITEMS)
		{
			Light.gameObject.SetActive(true);
			Light.spriteName = "EquipBGLight" + (info.GetRealRareLv() - 1);
		}
		Refresh();
	}

	/// <summary>
	/// 按剩余数量刷新：卖完后显示售罄
	/// </summary>
	public void Refresh()
	{
		// A count of zero or less means sold out, and the count and price are cleared.
		if (info.GetNum() <= 0)
		{
			SoldOut.SetActive(true);
			NumLabel.text = string.Empty;
			PriceLabel.text = string.Empty;
			PriceIcon.gameObject.SetActive(false);
			return;
		}
		SoldOut.SetActive(false);
		// A count of 5 shows X5; a single item shows no count.
		NumLabel.text = info.GetNum() > 1 ? "X" + info.GetNum() : string.Empty;
		PriceIcon.gameObject.SetActive(true);
		if (isArena)
		{
			PriceIcon.spriteName = "ItemIcon" + GameConfig.VSMONEY_ITEM;
			// Per-unit arena price times the count: 20 coins with a count of 5 shows 100.
			PriceLabel.text = (info.GetJinjiGold() * info.GetNum()).ToString();
		}
		else
		{
			int[] purchase = info.GetPurchase();
			// purchase[0] of 0 means diamonds and any other value means gold; purchase[1] is shown
			// as it is, not multiplied by the count.
			PriceIcon.spriteName = purchase[0] == 0 ? "Diamond" : "Gold";
			PriceLabel.text = purchase[1].ToString();
		}
	}

	public ItemInfo GetInfo()
	{
		return info;
	}
}
