/*
 * Fills one reward tile from an ItemInfo: icon, name or count, chip marker, rarity glow and
 * background. A click opens a detail view that depends on the item type.
 */
using UnityEngine;

public class LevelRewardItem : ButtonInterface
{
    //! 道具图标
    public UISprite Icon;
    //! 道具数量父对象
    public GameObject Num;
    //! 道具数量
    public UILabel NumLabel;
    //! 道具名称
    public UILabel NameLabel;
    //! 稀有度星星
    public Stars MyStars;
    //! 稀有度星星
    public GameObject StarsObj;
    //! 按钮
    public Btn ItemBtn;
    //! 是否是装备碎片
    public GameObject ChipIcon;
    //! 稀有度光
    public UISprite Light;
    //! 稀有度
    public UISprite RareSprite;

    public GameObject ItemToChip;

    private ItemInfo info;

    /// <summary>
    /// 根据道具信息初始化道具
    /// </summary>
    /// <param name="info"></param>
    public void Init(ItemInfo info)
    {
        this.info = info;
        // The ItemToChip marker is shown once from the item's flag. The flag is then cleared on
        // the shared info, so a second Init on it hides the marker.
        ItemToChip.SetActive(info.GetItemToClip());
        info.SetItemToClip(false);
        Num.SetActive(false);
        if (info.GetId() == GameConfig.DAIMOND_ITEMID ||
            info.GetId() == GameConfig.GOLD_ITEMID)
        {
            // Diamonds and gold put the amount before the name, such as "100" plus the name, and
            // drop it when zero. Other items show a separate count badge only above 1.
            NameLabel.text = (info.GetNum() == 0 ? string.Empty : info.GetNum().ToString()) + info.GetName();
        }
        else
        {
            if (info.GetNum() > 1)
            {
                Num.SetActive(true);
                NumLabel.text = info.GetNum().ToString();
            }
            NameLabel.color = Color.white;
            NameLabel.text = info.GetColorName();
        }
        Icon.spriteName = info.GetItemIconName();

        ChipIcon.SetActive(info.GetTableIndex() == ItemTabelIndex.CHIPS);
        // Stars are set from rarity but stay hidden here.
        MyStars.gameObject.SetActive(false);
        ItemBtn.bin = gameObject;
        MyStars.Init(info.GetRare());
        Light.gameObject.SetActive(false);
        if (info.GetRealRareLv() > 1)
        {
            Light.gameObject.SetActive(true);
            // The glow sprite suffix is one below the rarity level, so level 3 uses
            // "EquipBGLight2".
            Light.spriteName = "EquipBGLight" + (info.GetRealRareLv() - 1);
        }
        RareSprite.spriteName = info.GetEquipRareBG();
    }

    public void HideStars()
    {
        MyStars.gameObject.SetActive(false);
    }

    public override void procTouchUp(GameObject n)
    {
        if (info.GetItemType() == ItemType.EQUIP)
        {
            TipTools.ShowEquipItemShow(info);
        }
        else if (info.GetItemType() == ItemType.EQUIP_CHIP)
        {
            // A chip shows the details of the equipment built from GetCompId.
            ItemInfo i = new ItemInfo(info.GetCompId());
            TipTools.ShowEquipItemShow(i);
        }
        else if (info.GetItemType() == ItemType.MERCENARY || info.GetItemType() == ItemType.MERCENARY_CHIP)
        {
            TipTools.ShowMercenaryItemShow(new MercenarInfo(info.GetParam()));
        }
        else
        {
            TipTools.ShowTip(info.GetNote(),2f);
        }

    }
}
