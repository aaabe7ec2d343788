// 关卡里一波怪的配置：怪物ID和各自的数量一一对应
using System.Collections;
using System.Collections.Generic;

public class BattleMonsterConfig : ConfigBase 
{
	/// <summary>所属关卡(LevelConfig)</summary>
	[Config]
	public int LevelID;
	/// <summary>怪物等级</summary>
	[Config]
	public int EnemyLvl;
	/// <summary>怪物ID(MonsterConfig)，逗号分隔</summary>
	[Config("")]
	public string EnemyID;
	/// <summary>
	/// Both lists are parsed from their strings in PostprocessData, and entry i of one pairs with
	/// entry i of the other.
	/// </summary>
	public ListValue EnemyIDValue;
	/// <summary>每种怪物的数量，逗号分隔</summary>
	[Config("")]
	public string EnemyNumb;
	public ListValue EnemyNumbValue;

	protected override void PostprocessData()
	{
		base.PostprocessData();
		EnemyIDValue = new ListValue(EnemyID);
		EnemyNumbValue = new ListValue(EnemyNumb);
	}

	/// <summary>这一波里每种怪物(按形象名)的数量</summary>
	public IDictionary GetEnemyCountDict()
	{
		Dictionary<string, int> dict = new Dictionary<string, int>();
		// ListValue is indexed from 1 to ListCount.
		for (int i = 1; i <= EnemyIDValue.ListCount(); i++)
		{
			// Counts are keyed by Portrait, so IDs 101 and 102 with the same portrait and counts 3
			// and 2 give one entry of 5.
			string name = GameDB.GetMonsterConfig((int)EnemyIDValue.GetValue(i)).Portrait;
			int count = (int)EnemyNumbValue.GetValue(i);
			if (dict.ContainsKey(name))
			{
				dict[name] += count;
			}
			else
			{
				dict.Add(name, count);
			}
		}
		return dict;
	}
}
