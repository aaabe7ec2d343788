// 套装配置表的一行：集齐3~6件时的属性
public class SuitConfig : ConfigBase 
{
	[Config("")]
	public string Name;
	[Config("")]
	public string Note;
	/// <summary>套装序号，从1开始，对应GameConfig.defaultChips里的碎片</summary>
	[Config]
	public int Related;
	/// <summary>集齐3件的属性</summary>
	[Config]
	public int AttID1;
	/// <summary>
	/// This is the amount for attribute AttID1. Each AttIDn/AttValuen pair is one set bonus, and
	/// pair n needs n+2 collected pieces, so pair 4 needs all 6.
	/// </summary>
	[Config]
	public float AttValue1;
	/// <summary>集齐4件的属性</summary>
	[Config]
	public int AttID2;
	[Config]
	public float AttValue2;
	/// <summary>集齐5件的属性</summary>
	[Config]
	public int AttID3;
	[Config]
	public float AttValue3;
	/// <summary>集齐6件的属性</summary>
	[Config]
	public int AttID4;
	[Config]
	public float AttValue4;
}
