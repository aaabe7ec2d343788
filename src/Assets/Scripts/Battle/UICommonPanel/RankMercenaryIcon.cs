// 排行榜里上阵佣兵的头像：头像、名字、等级、星级和战力。
using UnityEngine;

public class RankMercenaryIcon : MonoBehaviour
{
    public UISprite Icon;
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public Stars MercenaryStars;
    public UILabel BattleLabel;

    /// <summary>
    /// battle 为服务器上报的佣兵战力，-1 时按自己的佣兵属性计算
    /// </summary>
    public void Init(MercenarInfo info, int battle)
    {
        // The icon name is the ID appended to a fixed prefix; for example, ID 12 gives
        // "MercenaryIcon12".
        Icon.spriteName = "MercenaryIcon" + info.GetId();
        NameLabel.SetText(info.GetName());
        LevelLabel.text = info.GetLv(false) + string.Empty;
        MercenaryStars.Init(info.GetStarLv());
        // Any negative value is recomputed locally, with CalcMercenary2 for BOSS-type mercenaries
        // and CalcMercenary for the rest. Zero or positive values are shown as given.
        if (battle < 0)
        {
            if (info.GetMercanarType() == MercenarType.BOSS)
            {
                battle = Singleton<PlayerData>.Instance.CalcMercenary2(info);
            }
            else
            {
                battle = Singleton<PlayerData>.Instance.CalcMercenary(info);
            }
        }
        BattleLabel.text = battle.ToString();
    }
}
