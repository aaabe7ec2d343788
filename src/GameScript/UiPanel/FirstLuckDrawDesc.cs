/*
 * Shows one item's icon, frame, colored name and note, and opens the item detail view when the
 * object named FristDesc is tapped.
 */
using UnityEngine;

public class FirstLuckDrawDesc : ButtonInterface {
    public UISprite IconBG;
    public UISprite Icon;
    public UILabel NameLabel;
    public UILabel DescLabel;

    private ItemInfo info;
    // Use this for initialization
    public void Init(ItemInfo info)
    {
        this.info = info;
        Icon.spriteName = info.GetItemIconName();
        NameLabel.SetText(info.GetColorName());
        IconBG.spriteName= info.GetEquipRareBG();
        DescLabel.SetText(info.GetNote());
    }

    //按钮按下
    public override void procTouchUp(GameObject n)
    {
        // Matches the object name exactly as spelled, so renaming that object in the scene stops
        // the tap.
        if (n.name == "FristDesc")
        {
            TipTools.ShowEquipItemShow(info);
        }
    }
}
