/// <summary>
/// Config row of a level, name, experience requirement and float LockTime.
/// </summary>
public class ForceConfig : ConfigBase 
{
	/// <summary>境界等级</summary>
	[Config]
	public int LV;
	[Config("")]
	public string Name;
	/// <summary>升级所需经验</summary>
	[Config]
	public int EXP;
	[Config]
	public float LockTime;
}
