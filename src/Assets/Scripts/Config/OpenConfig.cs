// 功能开放配置表的一行：开放等级
public class OpenConfig : ConfigBase 
{
	/// <summary>开放等级</summary>
	[Config]
	public int Lv;
}
