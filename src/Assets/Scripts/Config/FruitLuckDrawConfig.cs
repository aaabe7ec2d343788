/// <summary>
/// Config row of integer and float draw settings, each field read from JSON by ConfigBase.
/// </summary>
public class FruitLuckDrawConfig : ConfigBase 
{
	/// <summary>类型</summary>
	[Config]
	public int Type;
	/// <summary>摇奖次数</summary>
	[Config]
	public int Times;
	/// <summary>概率</summary>
	[Config]
	public float Odds;
	/// <summary>图标</summary>
	[Config]
	public int IconID;
	/// <summary>倍率</summary>
	[Config]
	public float Zoom;
}
