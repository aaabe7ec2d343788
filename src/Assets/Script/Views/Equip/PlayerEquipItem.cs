// 装备面板上角色身上的一个装备位（武器、头部、衣服、裤子、项链、戒指）：当前装备的图标、选中框、与所选装备比较的升降箭头、有新装备时的红点。
using UnityEngine;

public class PlayerEquipItem : MonoBehaviour
{
    // 装备位置：0武器 1头部 2衣服 3裤子 4项链 5戒指（同 ItemInfo.GetEquipPos）
    public int EquipPos;
    public UISprite Icon;
    public UISprite RareSprite;
    public GameObject Select;
    public UISprite Arrow;
    public GameObject Point;

    /// <summary>
    /// The equipment shown last by SetIconName; null when the slot is empty.
    /// </summary>
    private ItemInfo info;

    /// <summary>
    /// isSelect 是否是当前选中的装备位；match 为所选装备与身上装备的比较（ItemInfo.Match）：1 更好，2 更差，3 不显示
    /// </summary>
    public void Init(bool isSelect, int match)
    {
        Select.SetActive(isSelect);
        // Any match other than 1 or 2, including 3, sets the arrow to the noImage sprite.
        switch (match)
        {
            case 1:
                Arrow.spriteName = "EquipUpUp";
                break;
            case 2:
                Arrow.spriteName = "EquipDownDown";
                break;
            default:
                Arrow.spriteName = "noImage";
                break;
        }
    }

    /// <summary>
    /// 显示这个位置上穿着的装备（null 为空着）
    /// </summary>
    public void SetIconName(ItemInfo inf)
    {
        info = inf;
        if (info == null)
        {
            // Both the icon and the rarity background use noImage for an empty slot.
            Icon.spriteName = "noImage";
            RareSprite.spriteName = "noImage";
        }
        else
        {
            Icon.spriteName = info.GetItemIconName();
            RareSprite.spriteName = info.GetEquipRareBG();
        }
        // The red dot is refreshed every time the slot's item changes.
        SetPoint();
    }

    public ItemInfo GetInfo()
    {
        return info;
    }

    /// <summary>
    /// 背包里这个位置有新得到的装备时显示红点
    /// </summary>
    public void SetPoint()
    {
        bool hasNew = false;
        // Candidates are the equipment for this slot's position, with the player's UseFashion flag
        // passed through.
        ItemInfo[] items = Singleton<PlayerData>.Instance.selfData.GetEquipByTypes(EquipPos, Singleton<PlayerData>.Instance.selfData.UseFashion());
        if (items != null)
        {
            for (int i = 0; i < items.Length; i++)
            {
                // Only items that are both new and from the EQUIP table count, and the first such
                // item is enough.
                if (items[i].IsNewItem() && items[i].GetTableIndex() == ItemTabelIndex.EQUIP)
                {
                    hasNew = true;
                    break;
                }
            }
        }
        Point.SetActive(hasNew);
    }
}
