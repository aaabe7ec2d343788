// 剧情配置表的一行：剧情文字和下一段剧情
public class PlotConfig : ConfigBase 
{
	/// <summary>剧情文字，"|"处分行</summary>
	[Config("")]
	public string Name;
	/// <summary>下一段剧情的ID，0为结束</summary>
	[Config]
	public int Next1;
}
