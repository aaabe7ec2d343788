// 角色/佣兵属性面板：显示生命、法力、攻击、防御、暴击率、暴击伤害、命中、闪避、眩晕、速度；试穿装备时显示属性的升降。
using UnityEngine;

public class RolePropertyUI : MonoBehaviour
{
    public UILabel HpLabel;
    public UILabel MpLabel;
    public UILabel AtkLabel;
    public UILabel DefLabel;
    public UILabel CritOddsLabel;
    public UILabel CritLabel;
    public UILabel AccuracyLabel;
    public UILabel DodgeLabel;
    public UILabel VertigoLabel;
    public UILabel SpeedLabel;

    // 各标签显示的属性（AttributeConfig 的编号，同 BaseProperty.GetProValueByIndex）
    private static readonly int[] proIndexs = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 12 };

    private UILabel[] GetLabels()
    {
        // A new array is built on each call, in the same order as proIndexs.
        return new UILabel[] { HpLabel, MpLabel, AtkLabel, DefLabel, CritOddsLabel, CritLabel, AccuracyLabel, DodgeLabel, VertigoLabel, SpeedLabel };
    }

    /// <summary>
    /// 显示一组属性
    /// </summary>
    public void Init(BaseProperty pro)
    {
        UILabel[] labels = GetLabels();
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].text = GetValueString(proIndexs[i], pro.GetProValueByIndex(proIndexs[i]));
        }
    }

    /// <summary>
    /// 显示角色当前的综合属性
    /// </summary>
    public void Init(RoleData data)
    {
        Init(new BaseProperty(data));
    }

    /// <summary>
    /// 显示角色当前的综合属性，以及换上 equip 后各属性的变化
    /// </summary>
    public void Init(RoleData data, ItemInfo equip)
    {
        // Items that are not EQUIP are shown without a comparison.
        if (equip.GetItemType() != ItemType.EQUIP)
        {
            // 碎片不能穿
            Init(data);
            return;
        }
        // Current stats are taken before trying anything on.
        BaseProperty current = new BaseProperty(data);
        int pos = equip.GetEquipPos();
        // The item now at that position, possibly null, is kept so it can be put back.
        ItemInfo old = data.GetCurrentEquips()[pos];
        // Try on, read the stats, then put the old item back, so data ends as it was. Without the
        // second call the role would stay wearing the compared item.
        data.TryEquip(pos, equip);
        BaseProperty next = new BaseProperty(data);
        data.TryEquip(pos, old);

        UILabel[] labels = GetLabels();
        for (int i = 0; i < labels.Length; i++)
        {
            float cur = current.GetProValueByIndex(proIndexs[i]);
            float dif = next.GetProValueByIndex(proIndexs[i]) - cur;
            string text = GetValueString(proIndexs[i], cur);
            // The 0.0001 margin ignores float noise. For example, attack 100 going to 112 shows
            // "100 [00FF00]+12[-]". A loss shows its size after a red minus sign, and [-] ends the
            // NGUI color.
            if (dif > 0.0001f)
            {
                text += " [00FF00]+" + GetValueString(proIndexs[i], dif) + "[-]";
            }
            else if (dif < -0.0001f)
            {
                text += " [FF0000]-" + GetValueString(proIndexs[i], -dif) + "[-]";
            }
            labels[i].text = text;
        }
    }

    /// <summary>
    /// 显示服务器上其他玩家的属性（排行榜），小数属性在上报时乘了 10000
    /// </summary>
    public void Init(SendPropertyData data)
    {
        BaseProperty pro = new BaseProperty();
        pro.SetHp(data.hp);
        pro.SetMp(data.mp);
        pro.SetAtk(data.assault);
        pro.SetDef(data.defense);
        // Fractional values are divided by 10000; for example, critRate 1500 becomes 0.15. HP, MP,
        // attack and defense are used as sent.
        pro.SetSpeed(data.tempo / 10000f);
        pro.SetAccuracy(data.hitRate / 10000f);
        pro.SetDodge(data.dodgeRate / 10000f);
        pro.SetCritOdds(data.critRate / 10000f);
        pro.SetCrit(data.critHarm / 10000f);
        pro.SetVertigo(data.stunRate / 10000f);
        Init(pro);
    }

    private string GetValueString(int proIndex, float value)
    {
        // Formatting follows the Type of that attribute's config.
        return GameDB.GetAttributeConfig(proIndex).GetValueString(value);
    }
}
