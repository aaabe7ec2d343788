/*
 * Shows a skill's name and description; for an inactive skill, the description comes from a new
 * SkillInfo built from the same id with arguments 1 and 1.
 */
using UnityEngine;

public class SkillsDescLabel : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel DescLabel;

    public void Init(SkillInfo info)
    {
        NameLabel.SetText(info.GetName());
        if (info.IsActive())
        {
            DescLabel.text = info.GetFormatDes();
        }
        else
        {
            SkillInfo temp = new SkillInfo(info.GetId(), 1, 1);            
            DescLabel.text = temp.GetFormatDes();
        }
    }
}
