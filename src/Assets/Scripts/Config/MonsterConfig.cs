// 怪物配置，佣兵配置(MercenaryConfig)也由它派生：HP、MP、攻击、防御随等级增长
public class MonsterConfig : ConfigBase 
{
	[Config("")]
	public string MonsterName;
	[Config("")]
	public string Note;
	/// <summary>品质，佣兵为MercenarType</summary>
	[Config]
	public int Rare;
	/// <summary>形象(预制体名、头像图片名)</summary>
	[Config("")]
	public string Portrait;
	/// <summary>行为树</summary>
	[Config("")]
	public string AI;
	/// <summary>技能ID(MonsterASkillConfig)，逗号分隔</summary>
	[Config("")]
	public string SkillID;
	/// <summary>
	/// Parsed from SkillID in PostprocessData.
	/// </summary>
	public ListValue SkillIDValue;

	/// <summary>
	/// HPBase is the HP at level 1 and HPStep is added for each level above it; the MP, ATK and DEF
	/// pairs below work the same way.
	/// </summary>
	[Config]
	public int HPBase;
	[Config]
	public int HPStep;
	[Config]
	public int MPBase;
	[Config]
	public int MPStep;
	[Config]
	public int ATKBase;
	[Config]
	public int ATKStep;
	[Config]
	public int DEFBase;
	[Config]
	public int DEFStep;
	/// <summary>暴击伤害倍数</summary>
	[Config]
	public float Crit;
	/// <summary>暴击率</summary>
	[Config]
	public float CritOdds;
	[Config]
	public float Speed;
	[Config]
	public float Accuracy;
	[Config]
	public float Dodge;
	/// <summary>格挡几率</summary>
	[Config]
	public float BlockChance;

	/// <summary>能否格挡、眩晕、击飞、击倒、击退，1为能</summary>
	[Config]
	public int Blockable;
	[Config]
	public int VertigoAble;
	[Config]
	public int FlyAble;
	[Config]
	public int DownAble;
	[Config]
	public int BackAble;
	/// <summary>击退抗性</summary>
	[Config]
	public float BackResistance;
	[Config]
	public float MinRange;
	[Config]
	public float MaxRange;
	/// <summary>重量，越重击退、击飞越小</summary>
	[Config(1)]
	public float Weight;
	/// <summary>
	/// Zoom, like Weight above, defaults to 1f when its column is absent.
	/// </summary>
	[Config(1)]
	public float Zoom;
	/// <summary>攻击间隔</summary>
	[Config]
	public float Interval;

	/// <summary>BOSS封印条：BOSS境界等级和两段的长度</summary>
	[Config]
	public int ForceLv;
	[Config]
	public float SLength;
	[Config]
	public float PLength;

	protected override void PostprocessData()
	{
		base.PostprocessData();
		SkillIDValue = new ListValue(SkillID);
	}

	/// <summary>
	/// For example, HPBase 500 and HPStep 50 at level 10 give 500 + 50 × 9 = 950; level 0 or below
	/// gives 500.
	/// </summary>
	public int GetHp(int lv)
	{
		return HPBase + HPStep * (Lv(lv) - 1);
	}

	public int GetMp(int lv)
	{
		return MPBase + MPStep * (Lv(lv) - 1);
	}

	public int GetAtk(int lv)
	{
		return ATKBase + ATKStep * (Lv(lv) - 1);
	}

	public int GetDef(int lv)
	{
		return DEFBase + DEFStep * (Lv(lv) - 1);
	}

	/// <summary>
	/// The level is ignored here and in the getters below, so these values do not grow with level.
	/// </summary>
	public float GetCrit(int lv)
	{
		return Crit;
	}

	public float GetCritOdds(int lv)
	{
		return CritOdds;
	}

	public float GetSpeed(int lv)
	{
		return Speed;
	}

	public float GetAccuracy(int lv)
	{
		return Accuracy;
	}

	public float GetDodge(int lv)
	{
		return Dodge;
	}

	private static int Lv(int lv)
	{
		// Levels below 1 are treated as 1.
		return lv < 1 ? 1 : lv;
	}
}
