// 累计消耗钻石奖励配置表的一行
public class BuyConfig : ConfigBase 
{
	/// <summary>奖励物品1</summary>
	[Config]
	public int ID1;
	/// <summary>奖励物品2</summary>
	[Config]
	public int ID2;
	/// <summary>奖励物品2数量</summary>
	[Config]
	public int Number2;
	/// <summary>累计消耗钻石数</summary>
	[Config]
	public int Number3;
}
