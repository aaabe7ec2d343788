/*
 * Explains how to unlock a skill. Init finds the exercises config that lists the given skill,
 * fills the tip text and item from that config, and keeps the config so the pathway button can
 * open a ClipPathway panel for it. Which of the two buttons shows depends on whether the player's
 * exercise for that config is active.
 */
using System.Collections.Generic;
using UnityEngine;


public class SkillTipPanel : ButtonInterface
{
    public UILabel TipLabel;
    ExercisesConfig exeConfig;
    public ExercisesItem Item;
    public GameObject ExeUpgradeBtn;
    public GameObject ClipwayBtn;
    public void Init(SkillInfo info)
    {
        // Searches every config and every skill in it; the first match fills the panel and
        // returns, and when nothing matches the panel is left as it was.
        List<ExercisesConfig> configs = GameDB.GetExercisesConfigs();
        for (int i = 0; i < configs.Count; i++)
        {
            List<SkillInfo> skills = GetSkills(configs[i]);

            for (int j = 0; j < skills.Count; j++)
            {
                if (skills[j] != null && skills[j].GetId() == info.GetId())
                {
                    bool flag = Singleton<PlayerData>.Instance.selfData.GetExrecisesById(configs[i]._id).IsActive();
                    // An active exercise shows the pathway button and an inactive one shows the
                    // upgrade button, never both.
                    ExeUpgradeBtn.SetActive(!flag);
                    ClipwayBtn.SetActive(flag);                
                    // Quality is 1-based here, so Quality 1 picks rareColors[0].
                    TipLabel.SetText("[DEDA78]将秘籍[-][{0}]{1}[-][DEDA78]修炼到[-][{2}]{3}[-][DEDA78]级后开启此技能！[-]",
                        Utils.rareColors[configs[i].Quality-1],Singleton<TextTool>.Instance.LanguageForNGUI(configs[i].Name),Utils.rareColors[configs[i].Quality - 1], skills[j].UnlockLv());
                    exeConfig = configs[i];
                    Item.Init(configs[i]);
                    return;
                }
            }
        }
    }

    public List<SkillInfo> GetSkills(ExercisesConfig config)
    {
        List<SkillInfo> skills = new List<SkillInfo>();
        // SkillIDValue is read at positions 1 through ListCount, so a list of three gives three
        // entries; a null GetSkill result is kept in the list, which is why Init checks for null.
        for (int i = 1; i <= config.SkillIDValue.ListCount(); i++)
        {
            skills.Add(Singleton<PlayerData>.Instance.selfData.GetSkill((int)config.SkillIDValue.GetValue(i)));
        }
        return skills;
    }

    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "CloseTipBtn":
                this.gameObject.SetActive(false);
                break;

            case "ClipwayBtn":
                GameObject obj = PrefabManager.instance.CreateObject("ClipPathway", transform.parent);
                // Uses the config stored by the last Init that found a match.
                obj.GetComponent<ClipPathway>().Init(exeConfig);
                break;
        }
    }
}
