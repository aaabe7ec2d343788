// 佣兵详情弹框（TipTools.ShowMercenaryItemShow）：佣兵形象、名字、类型、星级、等级、属性和说明；点任意按钮关闭。
using UnityEngine;

public class MercenaryItemShow : ButtonInterface
{
    public Transform Mercenary;
    public UILabel NameLabel;
    public UISprite MercenaryTypeIcon;
    public UILabel MercenaryTypeLabel;
    public Stars MercenaryStars;
    public UILabel LevelLabel;
    public RolePropertyUI ProUI;
    public UILabel NoteLabel;

    /// <summary>
    /// Indexed by mercenary type minus one, so types 1–5 map in order. For example, type 3 shows
    /// "魔兽佣兵" with sprite "MercenaryTypeIcon3".
    /// </summary>
    private string[] typeNames = { "见习佣兵", "资深佣兵", "魔兽佣兵", "BOSS佣兵", "神话佣兵" };

    public void Init(MercenarInfo info)
    {
        NameLabel.SetText(info.GetName());
        MercenaryTypeLabel.SetText(typeNames[(int)info.GetMercanarType() - 1]);
        MercenaryTypeIcon.spriteName = "MercenaryTypeIcon" + (int)info.GetMercanarType();
        MercenaryStars.Init(info.GetStarLv());
        // Shown as "Lv." plus the level, for example "Lv.12".
        LevelLabel.text = "Lv." + info.GetLv(false);
        ProUI.Init(info.GetProperty());
        NoteLabel.SetText(info.GetDes());

        GameObject mercenary = PrefabManager.instance.CreateMercenary(info.GetPortrait());
        mercenary.transform.SetParent(Mercenary, false);
        // The model's renderer gets the panel's sorting order plus one, so it draws over this
        // popup's UI.
        mercenary.GetComponent<Renderer>().sortingOrder = GetComponent<UIPanel>().sortingOrder + 1;
    }

    public override void procTouchUp(GameObject n)
    {
        Destroy(gameObject);
    }
}
