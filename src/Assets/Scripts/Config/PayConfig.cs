// 充值配置表的一行：价格和得到的钻石
public class PayConfig : ConfigBase 
{
	/// <summary>价格(元)</summary>
	[Config]
	public int MoneyDia;
	/// <summary>购买的钻石</summary>
	[Config]
	public int PayDia;
	/// <summary>赠送的钻石</summary>
	[Config]
	public int DonateDia;
	/// <summary>首冲赠送的钻石</summary>
	[Config]
	public int FirstDonateDia;
}
