/*
 * Fills one item entry's rarity, name, icon and backgrounds from an ItemInfo. The rarity badge is
 * "SkillBtn" plus the real rare level + 1, so level 0 uses SkillBtn1.
 */
using UnityEngine;

public class AdvancedItem : MonoBehaviour {

    public UILabel RareLabel;
    public UILabel NameLabel;
    public UISprite Icon;
    public UISprite RareSprite;
    public UISprite RareIcon;


    public void Init(ItemInfo info)
    {
        RareLabel.text = info.GetRareString();
        NameLabel.text = info.GetColorName();
        Icon.spriteName = info.GetItemIconName();
        RareSprite.spriteName = info.GetEquipRareBG();
        RareIcon.spriteName = "SkillBtn" + (info.GetRealRareLv() + 1);
    }
   
}
