/*
 * Shows the details of one item in a panel: its colored name, a use button, its property view and
 * a grid listing its set bonuses. Init is the entry point. A null item blanks the name and hides
 * the sub-views. Otherwise Init fills the property view and then calls ShowSuit. ShowSuit rebuilds
 * the grid from scratch on every call: a title label, then one multi-line label of bonus tiers.
 * Each tier is colored by how many pieces of the set the player's data counts for this set.
 */
using UnityEngine;

public class EquipmentPanel : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel chipDes;
    public UIShowItemInfo itemProUI;
    public UIGrid suitProUI;
    public UILabel UseBtnLabel;
    private string desc;
    private BaseProperty equConfig;

    public void Init(ItemInfo info)
    {
        // With no item, only the name and the three sub-views are reset; UseBtnLabel keeps
        // whatever text it had before.
        if (info == null)
        {
            NameLabel.text = string.Empty;
            chipDes.gameObject.SetActive(false);
            itemProUI.gameObject.SetActive(false);
            suitProUI.gameObject.SetActive(false);
        }
        else
        {
            NameLabel.SetText(info.GetItemType() == ItemType.EQUIP_CHIP ? info.GetColorName() : info.GetEquipColorName());
            UseBtnLabel.SetText("装备");
            // A chip is shown as the item identified by its GetCompId, built with a count of 0.
            // Both the property view and the set list therefore describe that item rather than the
            // chip itself. The button text set just above is overwritten for chips.
            if (info.GetItemType() == ItemType.EQUIP_CHIP)
            {
                UseBtnLabel.SetText("获取");
                info = new ItemInfo(info.GetCompId(), 0, false);
            }
            chipDes.gameObject.SetActive(false);
            itemProUI.gameObject.SetActive(true);
            suitProUI.gameObject.SetActive(true);
            itemProUI.Init(info);
            ShowSuit(info);
        }
    }

    #region 加载套装

    /// <summary>
    /// Adds one label as a child of the set grid. ShrinkContent with a fixed width of 300 makes
    /// long text shrink instead of overflowing. It is only used for the set title; ShowSuit builds
    /// its bonus label separately.
    /// </summary>
    private void AddLabelToGrid(string s, NGUIText.Alignment align = NGUIText.Alignment.Center)
    {
        var label = PrefabManager.instance.CreateObject("LabelPrefab", suitProUI.transform);
        label.GetComponent<UILabel>().color = Color.white;
        label.GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ShrinkContent;
        label.GetComponent<UILabel>().width = 300;
        label.GetComponent<UILabel>().SetText(s);
        label.GetComponent<UILabel>().alignment = align;
        label.GetComponent<UILabel>().fontSize = 25;
    }

    //加载套装
    private void ShowSuit(ItemInfo info)
    {
        suitProUI.gameObject.SetActive(true);
        // Destroy only takes effect at the end of the frame. Detaching each child first lets
        // childCount drop, so the loop ends and the old labels are gone before the grid lays out
        // again.
        while (suitProUI.transform.childCount > 0)
        {
            var child = suitProUI.GetChild(0);
            child.parent = null;
            UnityEngine.Object.Destroy(child.gameObject);
        }

        AddLabelToGrid("[DEDA78]" + Singleton<TextTool>.Instance.LanguageForNGUI(info.GetSuitName()), NGUIText.Alignment.Center);
        var suitNumDesc = "件";
        suitNumDesc = Singleton<TextTool>.Instance.LanguageForNGUI(suitNumDesc);
        string s = string.Empty;

        // The four tiers need 3, 4, 5 and 6 pieces. A tier whose attribute id is 0 is skipped.
        // Each tier line uses one NGUI color tag when the player's piece count for this set
        // reaches the threshold and another when it doesn't. Example: a count of 4 highlights the
        // 3- and 4-piece lines and leaves the 5- and 6-piece lines in the other color.
        if (info.GetSuitConfig().AttID1 != 0)
        {
            var att = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID1).GetName();
            att = Singleton<TextTool>.Instance.LanguageForNGUI(att);
            var val = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID1).GetValueString(info.GetSuitConfig().AttValue1);
            if (Singleton<PlayerData>.Instance.selfData.tempSuitArray[info.GetSuitID()] >= 3)
            {
                s += "[01CDEF]3" + suitNumDesc + "  " + att + " +" + val;
            }
            else
            {
                s += "[99792E]3" + suitNumDesc + "  " + att + "  +" + val;
            }
            s += "\n";
        }
        if (info.GetSuitConfig().AttID2 != 0)
        {
            var att = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID2).GetName();
            var val = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID2).GetValueString(info.GetSuitConfig().AttValue2);
            att = Singleton<TextTool>.Instance.LanguageForNGUI(att);

            if (Singleton<PlayerData>.Instance.selfData.tempSuitArray[info.GetSuitID()] >= 4)
            {
                s += "[01CDEF]4" + suitNumDesc + "  " + att + " +" + val;
            }
            else
            {
                s += "[99792E]4" + suitNumDesc + "  " + att + "  +" + val;
            }
            s += "\n";
        }
        if (info.GetSuitConfig().AttID3 != 0)
        {
            var att = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID3).GetName();
            var val = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID3).GetValueString(info.GetSuitConfig().AttValue3);
            att = Singleton<TextTool>.Instance.LanguageForNGUI(att);

            if (Singleton<PlayerData>.Instance.selfData.tempSuitArray[info.GetSuitID()] >= 5)
            {
                s += "[01CDEF]5" + suitNumDesc + "  " + att + " +" + val;
            }
            else
            {
                s += "[99792E]5" + suitNumDesc + "  " + att + "  +" + val;
            }
            s += "\n";
        }
        // The last tier adds no trailing newline, so the label ends without an empty line.
        if (info.GetSuitConfig().AttID4 != 0)
        {
            var att = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID4).GetName();
            var val = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID4).GetValueString(info.GetSuitConfig().AttValue4);
            att = Singleton<TextTool>.Instance.LanguageForNGUI(att);

            if (Singleton<PlayerData>.Instance.selfData.tempSuitArray[info.GetSuitID()] >= 6)
            {
                s += "[01CDEF]6" + suitNumDesc + "  " + att + " +" + val;
            }
            else
            {
                s += "[99792E]6" + suitNumDesc + "  " + att + "  +" + val;
            }
        }

        var ss = PrefabManager.instance.CreateObject("LabelPrefab", suitProUI.transform);
        ss.GetComponent<UILabel>().color = Color.white;
        ss.GetComponent<UILabel>().SetText(s);
        ss.GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
        ss.GetComponent<UILabel>().pivot = UIWidget.Pivot.Top;
        ss.GetComponent<UILabel>().fontSize = 25;

        // Reposition lays out the title and bonus labels just added, since the grid does not place
        // new children by itself here.
        suitProUI.Reposition();
    }
    #endregion
}
