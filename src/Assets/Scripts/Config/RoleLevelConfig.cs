// 角色等级配置：男角色的ID为等级，女角色的ID为等级+100
public class RoleLevelConfig : ConfigBase 
{
	/// <summary>称号</summary>
	[Config("")]
	public string Title;
	/// <summary>升到下一级所需修炼时间</summary>
	[Config]
	public int LvUpTime;
	/// <summary>
	/// These base stats come from the table row through the Config attribute, like every other
	/// field here.
	/// </summary>
	[Config]
	public int HP;
	[Config]
	public int MP;
	[Config]
	public int ATK;
	[Config]
	public int DEF;
	/// <summary>暴击率</summary>
	[Config]
	public float CRT;
	[Config]
	public float Accuracy;
	[Config]
	public float Dodge;
	/// <summary>眩晕几率</summary>
	[Config]
	public float Vertigo;
}
