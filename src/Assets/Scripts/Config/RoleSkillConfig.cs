// 角色技能配置表的一行：主动技能指向RoleASkillConfig，被动技能加属性
public class RoleSkillConfig : ConfigBase 
{
	/// <summary>所属角色</summary>
	[Config]
	public int RoleID;
	[Config("")]
	public string Name;
	/// <summary>说明，{0}{1}处填数值</summary>
	[Config("")]
	public string Note;
	[Config]
	public int IconID;
	/// <summary>解锁所需秘籍等级</summary>
	[Config]
	public int UnlockLv;
	/// <summary>0主动技能 1、2被动技能(加属性)</summary>
	[Config]
	public int Type;
	/// <summary>主动技能为RoleASkillConfig的ID，被动技能为AttributeConfig的ID</summary>
	[Config]
	public int AttrID;
	/// <summary>被动技能属性初始值</summary>
	[Config]
	public float ValueBase;
	/// <summary>被动技能属性每级增幅</summary>
	[Config]
	public float ValueStep;

	/// <summary>
	/// Gives the passive value at level lv, with lv raised to at least 1: ValueBase plus one
	/// ValueStep per level above 1. For example, base 10, step 2.5 and lv 5 give 20.
	/// </summary>
	public float GetLevupValue(int lv)
	{
		if (lv < 1)
		{
			lv = 1;
		}
		return ValueBase + ValueStep * (lv - 1);
	}

	public string GetLeveupValueToString(int lv)
	{
		// The value is formatted by the AttributeConfig looked up with AttrID, which the AttrID
		// note says holds an attribute ID only for passive rows.
		return GameDB.GetAttributeConfig(AttrID).GetValueString(GetLevupValue(lv));
	}
}
