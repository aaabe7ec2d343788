// 剧情：一段剧情(PlotConfig)和它接着的下一段
public class PlotInfo
{
	/// <summary>
	/// Only the ID is stored; each getter looks the config up again through GameDB.
	/// </summary>
	private int id;

	public PlotInfo(int _id)
	{
		id = _id;
	}

	public int GetId()
	{
		return id;
	}

	private PlotConfig GetConfig()
	{
		return GameDB.GetPlotConfig(id);
	}

	public string GetName()
	{
		// The config's Name is passed through TextTool.LanguageForNGUI before it is returned.
		return Singleton<TextTool>.Instance.LanguageForNGUI(GetConfig().Name);
	}

	/// <summary>下一段剧情的ID，0为结束</summary>
	public int GetNext1()
	{
		return GetConfig().Next1;
	}
}
