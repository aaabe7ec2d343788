// 成就配置表的一行：成就的类型、条件数量和奖励
public class AchieveConfig : ConfigBase 
{
	/// <summary>类型 1为击杀，2为通关阶段，3为金钱，4为修炼，5为技能，6为战力，7为内功,8装备，9战士</summary>
	[Config]
	public int Type;
	/// <summary>
	/// Text columns carry Config with an empty string argument, as every string column in these
	/// tables does; number columns carry it bare.
	/// </summary>
	[Config("")]
	public string TypeName;
	[Config("")]
	public string Describe;
	/// <summary>完成所需数量</summary>
	[Config]
	public int Count;
	/// <summary>金币奖励</summary>
	[Config]
	public int GoldReward;
	/// <summary>钻石奖励</summary>
	[Config]
	public int DiamondReward;
	/// <summary>成就点数</summary>
	[Config]
	public int Points;
	/// <summary>所属角色 0为男女通用</summary>
	[Config]
	public int Manwo;
}
