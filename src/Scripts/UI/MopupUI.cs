/*
 * Applies and shows the result of sweeping a level. Init does the bookkeeping first: task progress
 * by level type, an extra rush count on hard levels, energy spent and gold added. It then adds a
 * possible chest, lists the level's awards in the grid, saves levels and player data, and scales
 * the panel in. The confirm button calls the back callback at once and deactivates the panel after
 * a 0.2 s scale-out.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class MopupUI : ButtonInterface
{
	public UIGrid grid;
	public UILabel goldNum;
	public BoxPanel SetBoxPanel;
	System.Action back;


	public void Init(LevelInfo info, System.Action bk)
	{
		if (info.GetLevelType() == LevelType.NORMAL)
		{
			Singleton<PlayerData>.Instance.AddTaskCondition(16, 1);
		}
		else if (info.GetLevelType() == LevelType.HARD)
		{
			info.AddRushCount();
			Singleton<PlayerData>.Instance.AddTaskCondition(17, 1);
		}

		back = bk;

		// The panel starts at zero scale so that the DOScale at the end of Init grows it from
		// nothing.
		transform.localScale = Vector3.zero;
		Singleton<PlayerData>.Instance.GetPowerInfo().UsePower(info.GetEnergy());
		goldNum.text = info.GetGoldReward ().ToString ();
		Singleton<PlayerData>.Instance.AddGold(info.GetGoldReward());
		// Children are detached before Destroy because Destroy is deferred; otherwise childCount
		// would not fall and the loop would not end.
		while (grid.transform.childCount > 0)
		{
			Transform todel = grid.transform.GetChild(0);
			todel.parent = null;
			Object.Destroy(todel.gameObject);
		}

		TreasureInfo ti = Singleton<PlayerData>.Instance.AddChestBox();
		// A null chest hides the chest panel for this sweep.
		if (ti == null)
		{
			SetBoxPanel.gameObject.SetActive(false);
		}
		else
		{
			SetBoxPanel.Init(ti);
			SetBoxPanel.gameObject.SetActive(true);
		}


		List<ItemInfo> ilist =  info.GetGameAward ();
		for (int i = 0; i < ilist.Count; i++)
		{
			GameObject child = PrefabManager.instance.CreateObject("LevelRewardItem", grid.transform);
			child.SetActive(true);
			child.GetComponent<LevelRewardItem>().Init(ilist[i]);
		}
		grid.Reposition();
		transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
		Singleton<BatNet>.Instance.SaveLevels();
		Singleton<BatNet>.Instance.SavePlayerData();
	}

	public override void procTouchUp(GameObject n)
	{
		if (n.name == "SureBtn")
		{
			transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.OutBack).OnComplete(dis);

			// The back callback runs right away, before the 0.2 s closing tween has finished.
			back();

		}
	}

	void dis()
	{
		gameObject.SetActive(false);
	}
}
