/*
 * Builds one reward row. It sets the title, then spawns a LevelRewardItem under Items for each
 * reward entry and repositions the grid once all rows are in place.
 */
using UnityEngine;

public class WorldBossRewardListItem : MonoBehaviour
{
	public UILabel NameLabel;
	public UIGrid ItemGrid;
	public Transform Items;

	public void Init(BossReward br)
	{
		NameLabel.SetText(br.Name);
		// The count array sets the loop length, and ids are read at the same index. Both arrays
		// must line up and hold integer strings, or int.Parse throws.
		for (int i = 0; i < br.GetRewardCount().Length; i++)
		{
			GameObject obj = ResourceLoader.CreateCommonObj("LevelRewardItem", Items);
			obj.transform.localScale = Vector3.one;
			obj.GetComponent<LevelRewardItem>().Init(new ItemInfo(int.Parse(br.GetRewardIds()[i]), int.Parse(br.GetRewardCount()[i]), true));
		}
		ItemGrid.Reposition();
	}
}
