// 七日奖励配置表的一行(GameDB.GetSevenConfig)：当天的奖励物品和数量，ID为0表示没有
public class SevenConfig : ConfigBase
{
	/// <summary>
	/// Reward slot 1 gives item ID1 in quantity Number1, and slots 2 and 3 repeat the pattern.
	/// </summary>
	[Config]
	public int ID1;
	[Config]
	public int Number1;
	[Config]
	public int ID2;
	[Config]
	public int Number2;
	[Config]
	public int ID3;
	[Config]
	public int Number3;
}
