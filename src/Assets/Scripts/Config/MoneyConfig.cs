// 点金手配置表的一行：花多少钻石换多少金币
public class MoneyConfig : ConfigBase 
{
	/// <summary>花费的钻石</summary>
	[Config]
	public int Diamond;
	/// <summary>得到的金币</summary>
	[Config]
	public int Money;
}
