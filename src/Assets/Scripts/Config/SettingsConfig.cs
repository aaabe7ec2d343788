// 系统配置(只有ID为1的一行)：等级上限、佣兵解锁、元素换算等
public class SettingsConfig : ConfigBase 
{
	/// <summary>技能最高等级</summary>
	[Config]
	public int SMaxLV;
	/// <summary>技能升级消耗技能石初始值</summary>
	[Config]
	public int SStoneBase;
	/// <summary>技能升级消耗技能石增幅</summary>
	[Config]
	public int SStoneStep;
	/// <summary>佣兵最高等级</summary>
	[Config]
	public int MerMaxLv;
	/// <summary>佣兵最高星级</summary>
	[Config]
	public int MerMaxStar;
	/// <summary>佣兵空位1、2和BOSS佣兵空位的解锁等级</summary>
	[Config]
	public int MerUnlock1;
	[Config]
	public int MerUnlock2;
	[Config]
	public int MerUnlock3;
	/// <summary>每点火属性加的攻击</summary>
	[Config]
	public float FireToATK;
	/// <summary>每点土属性加的防御</summary>
	[Config]
	public float EarthToDEF;
	/// <summary>每点雷属性加的眩晕时间</summary>
	[Config]
	public float ThunderToVertigo;
	/// <summary>每点风属性加的速度</summary>
	[Config]
	public float WindToSPD;
	/// <summary>武圣说明</summary>
	[Config("")]
	public string FNote;
	/// <summary>武圣每次修炼得到的经验</summary>
	[Config]
	public int FPracticeEXP;
	/// <summary>战意每级升级所需战魂，逗号分隔</summary>
	[Config("")]
	public string FightingSpiritExp;
	/// <summary>
	/// Parsed form of FightingSpiritExp, built in PostprocessData. It stays null until that runs.
	/// </summary>
	public ListValue FightingSpiritExpValue;

	protected override void PostprocessData()
	{
		// The base processing runs first, then the comma-separated string is parsed into a
		// ListValue.
		base.PostprocessData();
		FightingSpiritExpValue = new ListValue(FightingSpiritExp);
	}

	/// <summary>取得第index个佣兵位(0、1为普通佣兵，2为BOSS佣兵)的解锁等级</summary>
	public int GetMerUnloack(int index)
	{
		// Indexes 0 and 1 map to MerUnlock1 and MerUnlock2. Every other index falls through to
		// MerUnlock3, the BOSS slot, including 2 and any negative or larger value.
		switch (index)
		{
			case 0:
				return MerUnlock1;
			case 1:
				return MerUnlock2;
			default:
				return MerUnlock3;
		}
	}
}
