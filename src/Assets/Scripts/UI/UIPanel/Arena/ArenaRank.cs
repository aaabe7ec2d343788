/*
 * Fills one row of the arena ranking list: the rank number, a name that drops any prefix for
 * "arenaplayer" entries, a portrait and the role title.
 */
using UnityEngine;

public class ArenaRank : MonoBehaviour
{
    public UILabel NumLabel;
    public UISprite Icon;
    public UILabel LevelLabel;
    public UILabel NameLabel;

    public void Init(RankInfo data)
    {
        NumLabel.text = data.svr_arenaRank+"";
        string name = data.nickName;
        if (data.uid == "arenaplayer")
        {
            name = name.Substring(name.IndexOf("-") + 1);
        }
        NameLabel.text = name;
        // The portrait id comes from slot 1 of the visible set; fashion takes precedence over the
        // second equipment set, which takes precedence over the first.
        int icon = data.currentEquips[1];
        if (data.isEquip2)
        {
            icon = data.currentEquips2[1];
        }
        if (data.isFashion)
        {
            icon = data.currentFashion[1];
        }
        Icon.spriteName = "PlayerIcon" + icon;
        LevelLabel.text = GameDB.GetRoleTitle(data.role.id,data.role.lv);
    }
}
