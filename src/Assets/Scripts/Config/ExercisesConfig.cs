/*
 * Config row whose buff values and training time grow linearly with level. PostprocessData parses
 * the comma-separated SkillID into a ListValue. GetBuffNote fetches each buff's AttributeConfig
 * from GameDB and scales the level value by a quality multiplier from GameConfig.EXE_RARE_ADDS. It
 * then formats the result into that attribute's note.
 */
using System;

public class ExercisesConfig : ConfigBase 
{
    [Config]
    public int RoleID;
    [Config("")]
    public string Name;
    [Config("")]
    public string Note;
    [Config]
    public int Quality = 0;
    [Config]
    public int Chip = 0;  
    [Config]
    public int LvMin = 0;  
    [Config]
    public int LvMax = 0;
    [Config]
    public float ExeSpeed;
	//开始。修炼时间=基础时间 + 处于此阶级的已修炼层数 x 时间浮动。
    [Config]
    public int ExeTimeBase = 0;
	//开始。修炼时间=基础时间 + 处于此阶级的已修炼层数 x 时间浮动。
    [Config]
    public int ExeTimeStep = 0;
	[Config("")]
	public string SkillID;
	/// <summary>
	/// Has no [Config] attribute, so the loader leaves it alone; it is set in PostprocessData.
	/// </summary>
	public ListValue SkillIDValue;

	[Config]
	public int Buff1ID = 0;  
	
	[Config]
	public float Buff1Base = 0.0f;
	
	[Config]
	public float Buff1Step = 0.0f;
	
	[Config]
	public int Buff2ID = 0;  
	
	[Config]
	public float Buff2Base = 0.0f;
	
	[Config]
	public float Buff2Step = 0.0f;

	protected override void PostprocessData()
	{
		base.PostprocessData();
		SkillIDValue = new ListValue(SkillID);
	}

	
	public AttributeConfig GetBuuf1()
	{
		
		if (Buff1ID == 0)
		{
			return null;
		}
		return GameDB.GetAttributeConfig(Buff1ID);
	}
	public AttributeConfig GetBuuf2()
	{
		if (Buff2ID == 0)
		{
			return null;
		}
		return GameDB.GetAttributeConfig(Buff2ID);
	}
	public float Buf1Val(int lv)
	{
		// E.g. base 10 and step 2 at lv 3 give 10 + 2 * 2 = 14.
		return Buff1Base + Buff1Step * (lv - 1);
	}
	public float Buf2Val(int lv)
	{
		return Buff2Base + Buff2Step * (lv - 1);
	}

	public string GetBuffNote(int lv, int quality)
	{
		if (lv < 1)
		{
			UnityEngine.Debug.LogWarning("Input Exercises level error!!");
			return null;
		}
		// quality is 1-based: quality 1 reads the first multiplier.
		float rare = GameConfig.EXE_RARE_ADDS[quality - 1];
		//Buff
		AttributeConfig attconfig = GetBuuf1();
		// "PRE" attributes are also multiplied by 100, so 0.05 with multiplier 1 shows 5.
		float Buf = attconfig.Type == "PRE" ? Buf1Val(lv) * 100 * rare : Buf1Val(lv) * rare;
		// Scaling by 100, casting to int and dividing back truncates to two decimals: 12.3456
		// becomes 12.34.
		Buf *= 100;
		float val = (int)Buf / 100f;
		string note = string.Format(attconfig.GetNote(), val);
		if (Buff2ID != 0)
		{
			AttributeConfig att2config = GetBuuf2();
			float Buf2 = att2config.Type == "PRE" ? Buf2Val(lv) * 100 * rare : Buf2Val(lv) * rare;
			Buf2 *= 100;
			float val2 = (int)Buf2 / 100f;
			note = note + "\n" + string.Format(att2config.GetNote(), val2);
		}
		return note;
	}
	/// <summary>
	/// 取得修炼的最大等级
	/// </summary>
	/// <returns>The max lvl.</returns>
	public int GetMaxLvl()
	{
		return Quality * 3;//所属阶级*3
	}

	public int GetNeedTime(int lv)
	{
		// Level 0 costs the same as level 1; base 60 and step 30 at lv 4 give 150.
		if (lv == 0)
		{
			lv = 1;
		}
		return ExeTimeBase + ExeTimeStep * (lv - 1);
	}
}
