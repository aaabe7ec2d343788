/*
 * Holds one numbered skill slot of the arena lineup. An empty slot (info null) shows the "noimage"
 * sprite and hides its close button. A filled slot shows the skill icon, and its close button
 * reports to the given bin object.
 */
using UnityEngine;

public class ArenaSkillIconBtn : MonoBehaviour
{
    public UILabel NumLabel;
    public UISprite Icon;
    public Btn CloseBtn;
    private SkillInfo info;
    private int index;

    public void Init(GameObject obj,SkillInfo info, int index)
    {
        CloseBtn.bin = obj;
        this.info = info;
        this.index = index;
        CloseBtn.gameObject.SetActive(info != null);
        if (info != null)
        {
            Icon.spriteName = "SkillIcon" + info.GetIconID();
        }
        else
        {
            Icon.spriteName = "noimage";
        }
        NumLabel.text = index + "";
    }

    public int GetIndex() {
        return index;
    }


    public SkillInfo GetSkillInfo()
    {
        return info;

    }
}
