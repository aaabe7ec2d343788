// 主动技能(含普通攻击)配置的公共部分：角色的 RoleASkillConfig 和怪物/佣兵的 MonsterASkillConfig 都由它派生
public class ActiveSkillConfig : ConfigBase 
{
	/// <summary>普通攻击1~5的名字(动画触发器、技能编号、状态名都用它)</summary>
	public const string ATK1 = "Attack1";
	/// <summary>
	/// These strings must equal the table's SkillNumb values, and isATK relies only on the "Attack"
	/// prefix they share.
	/// </summary>
	public const string ATK2 = "Attack2";
	public const string ATK3 = "Attack3";
	public const string ATK4 = "Attack4";
	public const string ATK5 = "Attack5";
	/// <summary>技能1~10的名字</summary>
	public const string Skill1 = "Skill1";
	/// <summary>
	/// The skill names lack the "Attack" prefix, so isATK is false for them.
	/// </summary>
	public const string Skill2 = "Skill2";
	public const string Skill3 = "Skill3";
	public const string Skill4 = "Skill4";
	public const string Skill5 = "Skill5";
	public const string Skill6 = "Skill6";
	public const string Skill7 = "Skill7";
	public const string Skill8 = "Skill8";
	public const string Skill9 = "Skill9";
	public const string Skill10 = "Skill10";

	/// <summary>技能编号，ATK1~ATK5 或 Skill1~Skill10</summary>
	[Config("")]
	public string SkillNumb;
	/// <summary>攻击倍率</summary>
	[Config]
	public float ATKBase;
	/// <summary>攻击距离</summary>
	[Config]
	public float Range;
	/// <summary>连击段数，伤害按段数平分</summary>
	[Config(1)]
	public int Combo;
	/// <summary>命中后的效果：0击退 1击倒 2击飞 3眩晕(ControllerBase.TriggerState)</summary>
	[Config]
	public int TriggerState;
	/// <summary>击退距离</summary>
	[Config]
	public float BackDist;
	/// <summary>击飞力度</summary>
	[Config]
	public float FlyPower;
	/// <summary>受击定身时间</summary>
	[Config]
	public float FixedTime;
	/// <summary>眩晕时间</summary>
	[Config]
	public float VertigoTime;
	/// <summary>能否被格挡 1为能</summary>
	[Config]
	public int Block;
	/// <summary>是否减速 1为是</summary>
	[Config]
	public int SPDown;
	/// <summary>减速时间</summary>
	[Config]
	public float SPDownTime;
	/// <summary>减速比例</summary>
	[Config]
	public float SPDownVal;

	/// <summary>是否普通攻击</summary>
	public bool isATK()
	{
		// The empty default gives false, and any value starting with "Attack" counts, not only
		// ATK1 to ATK5.
		return SkillNumb != null && SkillNumb.StartsWith("Attack");
	}

	public bool BlockAble()
	{
		// Only the value 1 counts as blockable.
		return Block == 1;
	}

	public ControllerBase.TriggerState GetTriggerState()
	{
		// A direct cast with no range check.
		return (ControllerBase.TriggerState)TriggerState;
	}

	public float GetFlyPower()
	{
		return FlyPower;
	}
}
