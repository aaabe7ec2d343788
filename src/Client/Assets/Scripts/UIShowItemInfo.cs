/*
 * Fills an item tooltip: optional quality, level and name labels plus up to four attribute rows.
 * Init shows an item's own attribute values, while InitSuit shows the fixed values of its suit
 * bonus. Both clear every row first and collect name and value text for each non-zero attribute id
 * in slots 1 to 4. They then pass the pairs to SetPros, which writes them into the rows from the
 * top.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIShowItemInfo : MonoBehaviour
{
    public UILabel quility;
    public UILabel lv;
    public UILabel name;

    /// <summary>
    /// Value labels, paired by index with prosName. prosName needs at least as many entries as
    /// pros, and both need a row for every non-zero attribute.
    /// </summary>
    public UILabel[] pros;
    public UILabel[] prosName;

    void Start()
    {

    }

    public void InitSuit(ItemInfo info)
    {
        for (int i = 0; i < this.pros.Length; i++)
        {
            this.pros[i].text = "";
            this.prosName[i].text = "";
        }

        if (this.name != null)
        {
            this.name.SetText(info.GetSuitName());
        }

        // Attribute names are the keys, so if two slots have attributes with the same name, Add
        // throws.
        Dictionary<string, string> di = new Dictionary<string, string>();
        // An id of 0 marks an empty slot and is skipped.
        if (info.GetSuitConfig().AttID1 != 0)
        {

            string proName = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID1).GetName();
            string proValue = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID1).GetValueString(info.GetSuitConfig().AttValue1);
            di.Add(proName, proValue);

        }
        if (info.GetSuitConfig().AttID2 != 0)
        {
            string proName = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID2).GetName();
            string proValue = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID2).GetValueString(info.GetSuitConfig().AttValue2);
            di.Add(proName, proValue);
        }
        if (info.GetSuitConfig().AttID3 != 0)
        {
            string proName = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID3).GetName();
            string proValue = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID3).GetValueString(info.GetSuitConfig().AttValue3);
            di.Add(proName, proValue);
        }
        if (info.GetSuitConfig().AttID4 != 0)
        {
            string proName = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID4).GetName();
            string proValue = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID4).GetValueString(info.GetSuitConfig().AttValue4);
            di.Add(proName, proValue);
        }
        this.SetPros(di);
    }

    public void Init(ItemInfo info)
    {
        // Recomputed first so that GetProperty below returns current values for this item.
        info.UpdateProperty();

        for (int i = 0; i < this.pros.Length; i++)
        {
            this.pros[i].text = "";
            this.prosName[i].text = "";
        }

        if (this.quility != null)
        {
            this.quility.text = info.GetRareString();
        }
        if (this.lv != null)
        {
            this.lv.text = info.GetLv() + string.Empty;
        }
        if (this.name != null)
        {
            this.name.SetText(info.GetName());
        }

        Dictionary<string, string> di = new Dictionary<string, string>();
        if (info.GetEquipConfig().AttID1 != 0)
        {
            int attID = info.GetEquipConfig().AttID1;
            string proName = GameDB.GetAttributeConfig(attID).GetName();
            // The value comes from the item's computed property by attribute id, not from the
            // config, so it reflects the item's own state.
            string proValue = GameDB.GetAttributeConfig(attID).GetValueString(info.GetProperty().GetProValueByIndex(attID));
            di.Add(proName, proValue);

        }
        if (info.GetEquipConfig().AttID2 != 0)
        {
            int attID = info.GetEquipConfig().AttID2;
            string proName = GameDB.GetAttributeConfig(attID).GetName();
            string proValue = GameDB.GetAttributeConfig(attID).GetValueString(info.GetProperty().GetProValueByIndex(attID));
            di.Add(proName, proValue);
        }
        if (info.GetEquipConfig().AttID3 != 0)
        {
            int attID = info.GetEquipConfig().AttID3;
            string proName = GameDB.GetAttributeConfig(attID).GetName();
            string proValue = GameDB.GetAttributeConfig(attID).GetValueString(info.GetProperty().GetProValueByIndex(attID));
            di.Add(proName, proValue);
        }
        if (info.GetEquipConfig().AttID4 != 0)
        {
            int attID = info.GetEquipConfig().AttID4;
            string proName = GameDB.GetAttributeConfig(attID).GetName();
            string proValue = GameDB.GetAttributeConfig(attID).GetValueString(info.GetProperty().GetProValueByIndex(attID));
            di.Add(proName, proValue);
        }
        this.SetPros(di);
    }


    /// <summary>
    /// Fills rows in the dictionary's enumeration order, and rows past the last pair stay cleared.
    /// Always returns true.
    /// </summary>
    bool SetPros(Dictionary<string, string> di)
    {
        int i = 0;
        foreach (KeyValuePair<string, string> kvp in di)
        {
            this.prosName[i].SetText(kvp.Key + ":");
            this.pros[i].text = kvp.Value;
            i++;
        }
        return true;

    }
}
