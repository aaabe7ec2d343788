// 主角的普通攻击和主动技能配置，技能的攻击倍率、耗蓝和参数随技能等级增长
public class RoleASkillConfig : ActiveSkillConfig 
{
	/// <summary>所属角色</summary>
	[Config]
	public int LivingID;
	/// <summary>冷却时间(秒)</summary>
	[Config]
	public float CD;
	/// <summary>攻击倍率增幅</summary>
	[Config]
	public float ATKStep;
	/// <summary>耗蓝初始值</summary>
	[Config]
	public int MPBase;
	/// <summary>耗蓝增幅</summary>
	[Config]
	public int MPStep;
	/// <summary>参数1初始值</summary>
	[Config]
	public float Param1Base;
	/// <summary>参数1增幅</summary>
	[Config]
	public float Param1Step;
	/// <summary>参数2初始值</summary>
	[Config]
	public float Param2Base;
	/// <summary>参数2增幅</summary>
	[Config]
	public float Param2Step;

	/// <summary>
	/// Attack multiplier at skill level lv is ATKBase (inherited) plus one ATKStep for each level
	/// above 1. For example, ATKBase 1.5, ATKStep 0.2 and lv 3 give 1.5 + 0.2 × 2 = 1.9.
	/// </summary>
	public float GetAtk(int lv)
	{
		return ATKBase + ATKStep * (Lv(lv) - 1);
	}

	public int GetMp(int lv)
	{
		// MP cost follows the same linear rule in integers. For example, MPBase 10, MPStep 5 and
		// lv 4 give 25.
		return MPBase + MPStep * (Lv(lv) - 1);
	}

	public float GetParam1(int lv)
	{
		return Param1Base + Param1Step * (Lv(lv) - 1);
	}

	public float GetParam2(int lv)
	{
		return Param2Base + Param2Step * (Lv(lv) - 1);
	}

	private static int Lv(int lv)
	{
		// Levels below 1 (0 or negative) count as 1, so every getter returns at least the base
		// value and never extrapolates backwards.
		return lv < 1 ? 1 : lv;
	}
}
