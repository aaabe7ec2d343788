/*
 * Fills GameConfig.MAX_CHESTBOX chest slots from the player's treasure list, leaving the remaining
 * slots with null info, and keeps nudging the player with a jump animation on one chest.
 * FixedUpdate refreshes every slot and starts a jump either for a chest whose state is 2 or, when
 * the first condition did not fire, for a random non-empty chest among the first three once three
 * slots are empty or in state 5. isJump, cleared by RestJump two seconds after StartJump, limits
 * this to one jump at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 砸金蛋界面
/// </summary>
public class UITreasurePanel : ButtonInterface
{
	public Transform Items;
	public UIGrid ItemsGrid;
	public UILabel DiamonLabel;
	private TreasureItem[] treasureItems;
	private bool isJump = false;
	private TreasureItem jumpItem;
	public void Init()
	{
		// Old items are moved under the panel before being destroyed, so they leave the grid
		// before Reposition runs.
		if(treasureItems != null)
		{
			foreach(TreasureItem tr in treasureItems)
			{
				tr.transform.SetParent(transform);
				Destroy(tr.gameObject);
			}
		}
		List<TreasureInfo> list = Singleton<PlayerData>.Instance.GetTreasureList();
		treasureItems = new TreasureItem[GameConfig.MAX_CHESTBOX];
		for(int i = 0;i < treasureItems.Length;i++)
		{
			GameObject obj = PrefabManager.instance.CreateObject("TreasureItem",Items);
			TreasureItem it = obj.GetComponent<TreasureItem>();
			treasureItems[i] = it;
			if(i < list.Count)
			{
				it.Init(list[i],transform,RefreshDiamond);
			}
			else
			{
				it.Init(null,transform,RefreshDiamond);
			}
		}
		ItemsGrid.Reposition();
	}

	private void RefreshDiamond()
	{
		DiamonLabel.text = Singleton<PlayerData>.Instance.GetDaimond().ToString();
	}

	void FixedUpdate()
	{
		if(treasureItems != null)
		{
			int wait = 0;
			int stop = 0;
			for(int i = 0;i < treasureItems.Length;i++)
			{
				treasureItems[i].Refresh();
				if(treasureItems[i].GetInfo() != null)
				{
					if(treasureItems[i].GetInfo().GetState() == 2 && !isJump)
					{
						isJump = true;
						jumpItem = treasureItems[i];
						StartJump();
					}
					if(treasureItems[i].GetInfo().GetState() == 5)
					{
						wait++;
					}
				}
				else
				{
					stop++;
					wait++;
				}
			}
			// Three empty slots means there is nothing to animate.
			if(stop == 3)
			{
				return;
			}
			if(wait == 3 && !isJump)
			{
				isJump = true;
				// Range(0,3) yields 0, 1 or 2, and the draw repeats until it hits a slot that
				// holds a chest.
				jumpItem = treasureItems[UnityEngine.Random.Range(0,3)];
				while(jumpItem.GetInfo() == null)
				{
					jumpItem = treasureItems[UnityEngine.Random.Range(0,3)];
				}
				StartJump();
			}
		}
	}

	private void StartJump()
	{
		jumpItem.PlayJump();
		Invoke("RestJump",2f);
	}

	private void RestJump()
	{
		isJump = false;
	}

	public void OpenBoxNoviceGuide()
	{
		if(Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.OpenBox))
		{
			// The delay of 1.8 seconds defers the highlight of the first chest.
			Invoke("SetHightLight",1.8f);
		}
	}

	private void SetHightLight()
	{
		NoviceGuide.SetHightLight(treasureItems[0].transform,"点击后，一段时间后可开启宝箱。\n开启宝箱可随机获得各种道具。",-1,true);
	}

}
