/// <summary>
/// Config row of an attribute id, a name and two floats, loaded by ConfigBase.
/// </summary>
public class FightingSpiritConfig : ConfigBase 
{
	[Config]
	public int AttID;
    [Config("")]
    public string Name;
	/// <summary>战力初始值</summary>
	[Config]
	public float InitNum;
	/// <summary>角色每级奖励的战力</summary>
	[Config]
	public float EverLevel;
}
