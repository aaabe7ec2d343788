public class ItemConfig : ConfigBase 
{
    /// <summary>
    /// 牌名
    /// </summary>
    [Config("")]
 	public string Name;
    [Config("")]
    /// <summary>
    /// 注释
    /// </summary>
    public string Note;

    /// <summary>
    /// 类型
    /// </summary>
    [Config]
    public int Type =0;
    /// <summary>
    /// 参数
    /// </summary>
    [Config]
    public int Param = 0;
    /// <summary>
    /// 仿售出得金币
    /// </summary>
    [Config]
    public int SaleGold = 0;
    /// <summary>
    /// 仿购入花费金币
    /// </summary>
	[Config]
	public int PurchaseGold = 0;
    /// <summary>
    /// 仿购入花费钻石
    /// </summary>
	[Config]
	public int PurchaseDiamand = 0;
    /// <summary>
    /// 稀有度
    /// </summary>
 	[Config]
	public int Rare = 0;

	[Config]
	public int CompId = 0;

	[Config]
	public int JingjiGold = 0;
	
	[Config]
	public int man=0;

}
