// 宝箱掉落配置表的一行：物品在各种宝箱里的权重
public class ChestConfig : ConfigBase 
{
	/// <summary>所属角色 0为男女通用</summary>
	[Config]
	public int man;
	/// <summary>在1、2、3号宝箱中的权重，0为不出</summary>
	[Config]
	public int CompId1;
	/// <summary>
	/// The weights for chests 2 and 3 follow the rule on CompId1, where 0 means the item never
	/// appears.
	/// </summary>
	[Config]
	public int CompId2;
	[Config]
	public int CompId3;
	/// <summary>数量上限</summary>
	[Config]
	public int Param1;
	[Config]
	public int Rare;
}
