/// <summary>
/// Extends MonsterConfig with upgrade costs and an offset. PostprocessData parses Offset into
/// OffsetValue, and GetOffset uses its first two entries as x and y: "0,2" gives (0, 2, 0), while a
/// lone "5" clamps to (5, 5, 0). Gold cost is linear from level 1 and is 0 at or above
/// GameConfig.ROLE_MAX_LV, e.g. base 100 and step 20 at lv 3 give 140. Chip cost multiplies the
/// step by lv itself. Level 0 counts as 1 in both.
/// </summary>
public class MercenaryConfig : MonsterConfig 
{
	/// <summary>升级消耗的金币初始值</summary>
	[Config]
	public int GoldBase;
	/// <summary>升级消耗的金币增幅</summary>
	[Config]
	public int GoldStep;
	/// <summary>升级消耗的雇佣兵碎片初始值</summary>
	[Config]
	public int ChipBase;
	/// <summary>雇佣兵碎片</summary>
	[Config]
	public int ChipID;
	/// <summary>升级消耗的雇佣兵碎片增幅</summary>
	[Config]
	public int ChipStep;
	/// <summary>是否参与随机</summary>
	[Config]
	public int RBM;

    [Config("")]
    public string MerAI;
	[Config("")]
	public string Offset;
	public ListValue OffsetValue;

	protected override void PostprocessData()
	{
		base.PostprocessData();
		
		OffsetValue = new ListValue(Offset);
	}

	public UnityEngine.Vector3 GetOffset()
	{
		UnityEngine.Vector3 pos = new UnityEngine.Vector3(OffsetValue.GetValue(1), OffsetValue.GetValue(2));
		return pos;
	}

	public int GetLevupNeedGold(int lv)
	{
		if (lv == 0)
		{
			lv = 1;
		}
		if (lv >= GameConfig.ROLE_MAX_LV)
		{
			return 0;
		}
		return GoldBase + GoldStep * (lv-1);
	}

	public int GetLevupNeedChip(int lv)
	{
		if (lv == 0)
		{
			lv = 1;
		}
		return ChipBase + ChipStep * lv;
	}
}
