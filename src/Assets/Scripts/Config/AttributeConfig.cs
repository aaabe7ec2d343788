// 属性配置表的一行：属性名、说明和数值类型(百分比或数值)
public class AttributeConfig : ConfigBase 
{
	[Config("")]
	public string Name;
	/// <summary>说明，{0}处填数值</summary>
	[Config("")]
	public string Note;
	/// <summary>数值类型："PRE"为百分比，其它为数值</summary>
	[Config("")]
	public string Type;

	public string GetName()
	{
		return Singleton<TextTool>.Instance.LanguageForNGUI(Name);
	}

	public string GetNote()
	{
		return Singleton<TextTool>.Instance.LanguageForNGUI(Note);
	}

	/// <summary>按类型显示数值：百分比的显示为"12.5%"</summary>
	public string GetValueString(float value)
	{
		// Only the exact, case-sensitive "PRE" is a percentage; for example, 0.125 becomes
		// "12.5%".
		if (Type == "PRE")
		{
			return (System.Math.Round(value * 100, 2)) + "%";
		}
		// Math.Round rounds midpoints to even by default; 3.14159 becomes 3.14.
		return System.Math.Round(value, 2).ToString();
	}
}
