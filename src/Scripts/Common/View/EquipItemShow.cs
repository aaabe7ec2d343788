// 装备详情弹框（TipTools.ShowEquipItemShow）：装备图标、名字和品阶、属性、所属套装和说明；点任意按钮关闭。
using UnityEngine;

public class EquipItemShow : ButtonInterface
{
    public UISprite Icon;
    public UISprite RareSprite;
    public UILabel NameLabel;
    public UIShowItemInfo ProInfo;
    public UILabel SuitLabel;
    public UILabel NoteLabel;

    public void Init(ItemInfo info)
    {
        Icon.spriteName = info.GetItemIconName();
        RareSprite.spriteName = info.GetEquipRareBG();
        NameLabel.color = Color.white;
        NameLabel.text = info.GetEquipColorName();
        ProInfo.Init(info);
        // A suit id of 0 means the item has no suit. The label is emptied so no earlier text
        // remains.
        if (info.GetSuitID() != 0)
        {
            SuitLabel.SetText("套装：{0}", Singleton<TextTool>.Instance.LanguageForNGUI(info.GetSuitName()));
        }
        else
        {
            SuitLabel.text = string.Empty;
        }
        NoteLabel.text = info.GetNote();
    }

    /// <summary>
    /// Any button under this popup, whatever its name, closes it.
    /// </summary>
    public override void procTouchUp(GameObject n)
    {
        Destroy(gameObject);
    }
}
