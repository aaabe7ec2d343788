// VIP配置表的一行：升级经验、升级奖励和特权
public class VipConfig : ConfigBase 
{
	/// <summary>升到下一级所需经验</summary>
	[Config]
	public int Exp;
	/// <summary>升级奖励1</summary>
	[Config]
	public int addType;
	/// <summary>
	/// addType, addId and addCount describe reward 1 as a type, an ID and a quantity. The addType2
	/// group below is reward 2 in the same shape.
	/// </summary>
	[Config]
	public int addId;
	[Config]
	public int addCount;
	/// <summary>升级奖励2</summary>
	[Config]
	public int addType2;
	[Config]
	public int addId2;
	[Config]
	public int addCount2;
	/// <summary>可额外购买体力次数</summary>
	[Config]
	public int buyPower;
	/// <summary>摇钱树次数</summary>
	[Config]
	public int goldTree;
	/// <summary>扫荡券数量</summary>
	[Config]
	public int ticketCount;
	/// <summary>特权说明，"0"为无</summary>
	[Config("")]
	public string str1;
	/// <summary>
	/// str2 to str6 are further privilege lines. As with str1, a value of "0" means the line is
	/// absent.
	/// </summary>
	[Config("")]
	public string str2;
	[Config("")]
	public string str3;
	[Config("")]
	public string str4;
	[Config("")]
	public string str5;
	[Config("")]
	public string str6;
}
