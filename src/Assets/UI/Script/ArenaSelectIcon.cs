/*
 * One pickable icon in the arena select list. Init sends its taps to bin and sets the sprite. The
 * icon carries either a mercenary or a skill, and ArenaChallengePanel reads it back when the icon
 * is tapped.
 */
using UnityEngine;

public class ArenaSelectIcon : MonoBehaviour {

    public UISprite Icon;
    public GameObject UseLabel;
    public UIAtlas WorldMap;
    public UIAtlas ItemIcon;

    private MercenarInfo merInfo;
    private SkillInfo skillInfo;

    public void Init(GameObject bin,string spriteName)
    {
        GetComponent<Btn>().bin = bin;
        Icon.spriteName = spriteName;
    }

    public void SetUse(bool isUse)
    {
        UseLabel.SetActive(isUse);
    }

    public void SetMercenarInfo(MercenarInfo info)
    {
        merInfo = info;
    }

    public MercenarInfo GetMercenarInfo()
    {
        return merInfo;
    }

    public void SetSkillInfo(SkillInfo info)
    {
        skillInfo = info;
    }

    public SkillInfo GetSkillInfo()
    {
        return skillInfo;
    }
}
