/// <summary>
/// Config row for one level: ids, an unlock level, scene and text fields, vertical bounds, gold
/// reward, four equipment drop ids with float odds, story ids and a time. The loader overwrites the
/// initializers shown with the [Config] defaults when a key is missing from the JSON.
/// </summary>
public class LevelConfig : ConfigBase 
{
	[Config]
    public int Type = 0;
	[Config]
    public int MapID = 0;
	[Config]
    public int LevelID = 0;
	[Config]
	public int OpenLv = 0;
    [Config("")]
    public string SceneName;
    [Config("")]
    public string MapNote;
    [Config("")]
    public string LevelNote;
    [Config("")]
    public string MapDesc;

	[Config]
	public float BoundTop = 0f;
	[Config]
	public float BoundBottom = 0f;
	
    [Config]
	public int GoldReward = 0;

    [Config]
    public int EquDropID1 = 0;
    [Config]
    public float EquOdds1 = 0;
    [Config]
    public int EquDrop2ID = 0;
    [Config]
    public float EquOdds2 = 0;
    [Config]
    public int EquDropID3 = 0;
    [Config]
    public float EquOdds3 = 0;
    [Config]
    public int EquDropID4 = 0;
    [Config]
    public float EquOdds4 = 0;
	
	[Config]
	public int ManStoryId = 0;

	[Config]
	public int GirlStoryId = 0;

    [Config]
    public int Time = 0;
}
