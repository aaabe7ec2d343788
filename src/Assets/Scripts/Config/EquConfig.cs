/// <summary>
/// Config row with up to four attribute slots stored as id and value pairs. Each GetPro method
/// turns one slot into a BaseProperty. An attribute id of 0 marks an empty slot and yields a
/// default-constructed BaseProperty. Otherwise the pair goes to the two-argument constructor, e.g.
/// AttID2 = 5 with AttValue2 = 1.5 gives BaseProperty(5, 1.5f).
/// </summary>
public class EquConfig : ConfigBase 
{
    [Config(1)]
    public int SuitID;
    [Config("")]
    public string Name;
    [Config]
    public int Rare;
    [Config("")]
    public int UpgradeID;
    [Config("")]
    public string Note;
    [Config]
    public int IsFashion;
	[Config]
    public int TypeId;
	[Config]
    public int AttID1;
	[Config]
    public float AttValue1;
	[Config]
    public int AttID2;
	[Config]
    public float AttValue2;
	[Config]
    public int AttID3;
	[Config]
    public float AttValue3;
	[Config]
    public int AttID4;
	[Config]
    public float AttValue4;
	
	
	public BaseProperty GetPro1()
	{
		if(AttID1 == 0)
		{
			return new BaseProperty();
		}
		return new BaseProperty(AttID1,AttValue1);
	}
	public BaseProperty GetPro2()
	{
		if(AttID2 == 0)
		{
			return new BaseProperty();
		}
		return new BaseProperty(AttID2,AttValue2);
	}
	public BaseProperty GetPro3()
	{
		if(AttID3 == 0)
		{
			return new BaseProperty();
		}
		return new BaseProperty(AttID3,AttValue3);
	}
	public BaseProperty GetPro4()
	{
		if(AttID4 == 0)
		{
			return new BaseProperty();
		}
		return new BaseProperty(AttID4,AttValue4);
	}
}
