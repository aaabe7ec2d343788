// 任务配置表的一行：任务种类、条件和奖励
public class TaskConfig : ConfigBase 
{
	/// <summary>任务分类(TaskType)</summary>
	[Config]
	public int Type;
	/// <summary>任务种类，从1开始，对应TaskInfo.TaskTypes</summary>
	[Config]
	public int TypeName;
	[Config("")]
	public string Describe;
	/// <summary>完成条件</summary>
	[Config]
	public int Condition;
	/// <summary>完成所需数量</summary>
	[Config]
	public int Count;
	/// <summary>开放等级</summary>
	[Config]
	public int OpenID;
	/// <summary>
	/// Gold and diamond amounts. Together with ItemCount copies of ItemID and the Active value,
	/// they make up the task's reward side.
	/// </summary>
	[Config]
	public int GoldReward;
	[Config]
	public int DiamondReward;
	/// <summary>奖励物品</summary>
	[Config]
	public int ItemID;
	[Config]
	public int ItemCount;
	/// <summary>活跃度</summary>
	[Config]
	public int Active;
}
