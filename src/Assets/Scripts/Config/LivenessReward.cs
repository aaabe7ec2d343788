/*
 * Config row keeping reward item ids and counts as comma-separated text, parsed into a new
 * List<int> on every call.
 */
using System.Collections.Generic;

public class LivenessReward : ConfigBase 
{
	[Config("")]
	public string ItemId;
	
	[Config("")]
	public string ItemCount;
	
	[Config("")]
	public string Liveness;

	public List<int> GetItemIds()
	{
		// int.Parse throws FormatException on an empty or non-numeric piece, e.g. "101,,102".
		var strs = ItemId.Split(new char[] { ',' });
		var ids= new List<int>();
		for (int i = 0; i < strs.Length; i++)
		{
			ids.Add(int.Parse(strs[i]));
		}
		return ids;
	}
	public List<int> GetItemCounts()
	{
		var strs = ItemCount.Split(new char[] { ',' });
		var ids = new List<int>();
		for (int i = 0; i < strs.Length; i++)
		{
			ids.Add(int.Parse(strs[i]));
		}
		return ids;
	}
}
