// 怪物和佣兵的普通攻击、技能配置(MercenarSkillInfo 读取)
public class MonsterASkillConfig : ActiveSkillConfig 
{
	/// <summary>技能名，"普通攻击"为普攻</summary>
	[Config("")]
	public string StateName;
	/// <summary>技能说明</summary>
	[Config("")]
	public string Note;
}
