/*
 * Fills one draw result cell with the item's name and a background sprite chosen by the item's
 * rarity.
 */
using UnityEngine;

public class LuckDrawTenItem : MonoBehaviour {
	public UILabel NameLabel;
	public UISprite Icon;
	public UISprite IconBG;
	public void Init(ItemInfo item)
	{
		NameLabel.SetText(item.GetName ());
		Icon.spriteName ="SkillBG";

		IconBG.spriteName= "ItemBG"+item.GetRare();
	}
}
