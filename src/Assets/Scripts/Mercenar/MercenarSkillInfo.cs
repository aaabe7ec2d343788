// 佣兵/怪物的一个普通攻击或技能，配置在 MonsterASkillConfig
public class MercenarSkillInfo
{
    /// <summary>
    /// Only the skill ID is stored. Every getter looks up the MonsterASkillConfig again through
    /// GameDB.
    /// </summary>
    private int id;

    public MercenarSkillInfo(int _id)
    {
        id = _id;
    }

    public int GetId()
    {
        return id;
    }

    public MonsterASkillConfig GetConfig()
    {
        return GameDB.GetMonstSkillConfig(id);
    }

    /// <summary>技能编号，ActiveSkillConfig.ATK1、Skill1...</summary>
    public string GetNumb()
    {
        return GetConfig().SkillNumb;
    }

    public string GetName()
    {
        // The name and note come from the config's StateName and Note keys, passed through
        // TextTool.LanguageForNGUI.
        return Singleton<TextTool>.Instance.LanguageForNGUI(GetConfig().StateName);
    }

    public string GetNote()
    {
        return Singleton<TextTool>.Instance.LanguageForNGUI(GetConfig().Note);
    }

    /// <summary>攻击倍率</summary>
    public float GetAtkAdd()
    {
        return GetConfig().ATKBase;
    }
}
