/// <summary>
/// Config row of nine float base stats read from JSON by ConfigBase's reflection loader; a stat
/// absent from a row gets its [Config] attribute's float default, and rows are keyed by the
/// inherited _id.
/// </summary>
public class MercenarylvConfig : ConfigBase 
{
	/// <summary>生命</summary>
	[Config]
	public float HPBase;
	/// <summary>魔法</summary>
	[Config]
	public float MPBase;
	/// <summary>攻击</summary>
	[Config]
	public float ATKBase;
	/// <summary>防御</summary>
	[Config]
	public float DEFBase;
	/// <summary>命中</summary>
	[Config]
	public float ACCBase;
	/// <summary>闪避</summary>
	[Config]
	public float DodgeBase;
	/// <summary>暴击</summary>
	[Config]
	public float CritBase;
	/// <summary>反击</summary>
	[Config]
	public float CritPBase;
	/// <summary>攻速</summary>
	[Config]
	public float SPBase;
}
