/*
 * Fills the detail panel for one level: title, description, sweep tickets, remaining attempts,
 * energy cost, stars and the possible rewards. Init can be called again for another level. It
 * hides the buy button, clears the old reward items before creating new ones, and greys out the
 * sweep button unless the level has three stars and the player data allows sweeping.
 */
using UnityEngine;
using System.Collections.Generic;
public class MapShow : MonoBehaviour {

	public UILabel TitleLabel;
	public UILabel DescLabel;
	public UILabel CountLabel;
	public UILabel EnergyLabel;
	public GameObject mopUpBtn;
	public UILabel mopUpTickt;
	public Stars MyStars;
	public Transform LevelRewardItems;
	public UIGrid LevelRewardItemsGrid;
	public GameObject BuyCountsBtn;
	public UIScrollBar ScrollBar;
	private LevelInfo info;
 

	public void Init(LevelInfo info)
	{
		TitleLabel.SetText (info.GetLevelNote ());
		DescLabel.text = info.GetMapDesc ();

		ScrollBar.value = 0f;

		int np = Singleton<PlayerData>.Instance.GetBag ().GetMoneyNumber(ItemType.MOP_UP);
		// Ticket counts of 999 or more are shown as 999 with a cap note.
		if (np >= 999) {
			mopUpTickt.SetText ("999（达到上限）");
		} else {
			mopUpTickt.SetText (np + "");
		}
		BuyCountsBtn.SetActive (false);
		// A max count of -1 means unlimited attempts. Otherwise the buy button, hidden just above,
		// reappears only when the remaining attempts are zero or below.
		if (info.GetMaxCount () == -1) {
			CountLabel.SetText ("[ff0000]不限次数[-]");
		}
		else {
			if (info.GetRemaingRushCount () <= 0) {
				BuyCountsBtn.SetActive (true);
			}
			CountLabel.text = "[ff0000]" + info.GetRemaingRushCount () + "[-]/" + info.GetMaxCount();
		}
		// Current power turns red when it is below the level's energy cost. For example, 4 power
		// against a cost of 6 prints a red 4 followed by /6.
		string leftColor = (Singleton<PlayerData>.Instance.GetPowerInfo ().GetPower () >= info.GetEnergy ()) ? "[DEDA78]" : "[FF0000]";

		EnergyLabel.text = leftColor + Singleton<PlayerData>.Instance.GetPowerInfo ().GetPower () + "[-][DEDA78]/" + info.GetEnergy ();

		MyStars.Init (info.GetStar ());

		DelLevelRewardItems ();
		List<ItemInfo> ilist = info.GetMaybeGameAward ();
		for (int i = 0; i < ilist.Count; i++)
		{
			GameObject child = PrefabManager.instance.CreateObject("LevelRewardItem", LevelRewardItems);
			child.SetActive(true);
			child.GetComponent<LevelRewardItem>().Init(ilist[i]);
			child.GetComponent<LevelRewardItem>().HideStars();

		}
		LevelRewardItemsGrid.Reposition();

		// Sweeping needs at least three stars on this level plus the player-side MopUp check.
		// Failing either greys out the button.
		if (info.GetStar() >= 3  && Singleton<PlayerData>.Instance.MopUp())
		{
			GreyUIController.GetInstance().ChangeObjectsToGray(mopUpBtn, false,  GreyUIController.AtlasName.WorldMap);
		}
		else
		{
			GreyUIController.GetInstance().ChangeObjectsToGray(mopUpBtn, true, GreyUIController.AtlasName.WorldMap);
		}

	}

	void DelLevelRewardItems()
	{
		LevelRewardItem[] ms = LevelRewardItems.GetComponentsInChildren<LevelRewardItem>(true);
		foreach (LevelRewardItem item in ms)
		{
			// Each item is moved out of the reward container and deactivated. This keeps it out of
			// the grid's Reposition in the same frame, since Destroy only takes effect at frame
			// end.
			item.transform.SetParent(transform);
			item.gameObject.SetActive(false);
			Destroy(item.gameObject);
		}
	}
}
