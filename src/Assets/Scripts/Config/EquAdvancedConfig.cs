/// <summary>
/// Config row of two item id and count pairs, a Chip value and a float attribute bonus, loaded from
/// JSON by ConfigBase.
/// </summary>
public class EquAdvancedConfig : ConfigBase 
{
    [Config("")]
    public string Note;
	/// <summary>上阵英雄Id</summary>
	[Config]
	public int Item1ID;
	/// <summary>上阵英雄数量</summary>
	[Config]
	public int Item1Count;
	/// <summary>上阵装备Id</summary>
	[Config]
	public int Item2ID;
	/// <summary>上阵装备数量</summary>
	[Config]
	public int Item2Count;
	[Config]
	public int Chip;
	/// <summary>属性加成</summary>
	[Config]
	public float AttributeAdds;
	
}
