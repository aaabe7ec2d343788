// 抽奖配置表的一行：物品在金币/钻石单抽、十连里的权重和数量
public class WeightConfig : ConfigBase 
{
	/// <summary>所属角色 0为男女通用</summary>
	[Config]
	public int man;
	[Config]
	public int Rare;
	/// <summary>金币单抽权重，0为不出</summary>
	[Config]
	public int CompId1;
	/// <summary>钻石单抽权重，0为不出</summary>
	[Config]
	public int CompId2;
	/// <summary>金币十连权重</summary>
	[Config]
	public int Ten1;
	/// <summary>钻石十连权重</summary>
	[Config]
	public int Ten2;
	/// <summary>金币单抽数量上限</summary>
	[Config]
	public int Param1;
	/// <summary>钻石单抽数量上限</summary>
	[Config]
	public int Param2;
	/// <summary>金币十连数量上限</summary>
	[Config]
	public int Ten1Numb;
	/// <summary>钻石十连数量上限</summary>
	[Config]
	public int Ten2Numb;

	/// <summary>抽奖时的累计权重(运行时计算)</summary>
	public int tempGoldWeight;
	/// <summary>
	/// Running weight totals for the gold ten-pull, diamond single and diamond ten-pull. They have
	/// no Config attribute, so they are not loaded from the table and are filled at draw time.
	/// </summary>
	public int tempGoldTenWeight;
	public int tempDaimondWeigth;
	public int tempDaimondTenWeight;
}
