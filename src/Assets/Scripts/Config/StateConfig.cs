// 攻击状态配置：某个角色的某个攻击/技能在某个阶段是否无敌、霸体
public class StateConfig : ConfigBase 
{
	/// <summary>所属角色/怪物/佣兵</summary>
	[Config]
	public int LivingID;
	/// <summary>攻击或技能名(ActiveSkillConfig.ATK1...)</summary>
	[Config("")]
	public string StateName;
	/// <summary>阶段：0蓄力 1释放中 2释放后</summary>
	[Config]
	public int Stage;
	/// <summary>1为无敌</summary>
	[Config]
	public int isInvincible;
	/// <summary>1为霸体</summary>
	[Config]
	public int isEndure;

	public string GetStateName()
	{
		return StateName;
	}

	public ControllerBase.AttackStage GetStage()
	{
		// Stage is cast straight to ControllerBase.AttackStage with no range check, so the table's
		// 0/1/2 values must line up with that enum's values.
		return (ControllerBase.AttackStage)Stage;
	}
}
