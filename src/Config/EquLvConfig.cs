/// <summary>
/// Config row of rate, cost and attribute-bonus numbers; fields missing from JSON take their
/// [Config] defaults.
/// </summary>
public class EquLvConfig : ConfigBase 
{
    [Config("")]
    public string Note;
	/// <summary>
	/// 等级获取的经验倍率
	/// </summary>
	[Config]
	public float Rate = 0;
	[Config]
	public int isDegraded = 0;
	/// <summary>道具数量</summary>
	[Config]
	public int ItemCount = 0;
	/// <summary>金币</summary>
	[Config]
	public int Gold = 0;
	[Config]
	public float AttributeAdds;
}
