/*
 * Draws one reward slot from an ItemInfo and, when touched, opens a detail view chosen by item
 * type. Init also consumes the item-to-chip flag, so that marker appears only on the first Init of
 * a given ItemInfo. CloseTween stops the position and scale tweens on the same object.
 */
using DG.Tweening;
using UnityEngine;

public class TreasureEquipItem : ButtonInterface
{
    public UISprite Icon;
    public GameObject ChipIcon;
    public UILabel NumLabel;
    public UILabel NameLabel;
    public UISprite Light;
    public UISprite RareSprite;
    public GameObject ItemToChipLabel;
    ItemInfo info;

    public void CloseTween()
    {
        GetComponent<TweenPosition>().enabled = false;
        GetComponent<TweenScale>().enabled = false;
    }

    public void Init(ItemInfo inf)
    {
        info = inf;
        Icon.spriteName = info.GetItemIconName();
        ChipIcon.SetActive(inf.GetTableIndex() == ItemTabelIndex.CHIPS);
        // The flag is read for display and then cleared on the ItemInfo passed in, so a later Init
        // with that same object hides the marker.
        ItemToChipLabel.SetActive(info.GetItemToClip());
        info.SetItemToClip(false);
        // Currency items put the amount in front of the name and leave the count label blank; with
        // an amount of zero they show just the name.
        if (info.GetId() == GameConfig.DAIMOND_ITEMID || info.GetId() == GameConfig.GOLD_ITEMID || info.GetId() == GameConfig.FIGHT_ITEMID)
        {
            NumLabel.text = string.Empty;
            if (info.GetNum() > 0)
            {
                NameLabel.text = info.GetNum() + info.GetName();
            }
            else
            {
                NameLabel.text = info.GetName();
            }
        }
        else
        {
            if (info.GetNum() > 0)
            {
                NumLabel.text = "X" + inf.GetNum();
                // Chip counts are left-aligned and all other counts right-aligned.
                NumLabel.alignment = inf.GetTableIndex() == ItemTabelIndex.CHIPS ? NGUIText.Alignment.Left : NGUIText.Alignment.Right;
            }
            else
            {
                NumLabel.text = string.Empty;
            }
            NameLabel.color = Color.white;
            NameLabel.text = info.GetColorName();
        }

        Light.gameObject.SetActive(false);
        // The rare light shows above level 1 except for ITEMS table entries; rare level 3 gives
        // "EquipBGLight2".
        if (inf.GetRealRareLv() > 1 && inf.GetTableIndex() != ItemTabelIndex.ITEMS)
        {
            Light.gameObject.SetActive(true);
            Light.spriteName = "EquipBGLight" + (inf.GetRealRareLv() - 1);
        }

        RareSprite.spriteName = info.GetEquipRareBG();
    }

    /// <summary>
    /// Every touch on this object is handled the same way whatever n is: chips show the equipment
    /// from GetCompId, and types without their own view show the note for 2 seconds.
    /// </summary>
    public override void procTouchUp(GameObject n)
    {
        if (info.GetItemType() == ItemType.EQUIP)
        {
            TipTools.ShowEquipItemShow(info);
        }
        else if (info.GetItemType() == ItemType.EQUIP_CHIP)
        {
            ItemInfo equip = new ItemInfo(info.GetCompId());
            TipTools.ShowEquipItemShow(equip);
        }
        else if (info.GetItemType() == ItemType.MERCENARY || info.GetItemType() == ItemType.MERCENARY_CHIP)
        {
            MercenarInfo merce = new MercenarInfo(info.GetParam());
            TipTools.ShowMercenaryItemShow(merce);
        }
        else
        {
            TipTools.ShowTip(info.GetNote(), 2.0f);
        }
    }
}
