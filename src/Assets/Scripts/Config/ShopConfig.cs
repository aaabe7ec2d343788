// 商店刷新配置表的一行：刷出的物品类型、品质和数量
public class ShopConfig : ConfigBase 
{
	/// <summary>物品类型(ItemType)</summary>
	[Config]
	public int Type;
	/// <summary>最高品质</summary>
	[Config]
	public int Rare;
	/// <summary>数量上限</summary>
	[Config]
	public int Param;
}
