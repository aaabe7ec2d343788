/// <summary>
/// Config row of three integer fields, filled by ConfigBase's JSON loaders.
/// </summary>
public class LevelRankConfig : ConfigBase 
{
	[Config]
	public int Number1;
	[Config]
	public int ID1;
	[Config]
	public int Rank;
}
