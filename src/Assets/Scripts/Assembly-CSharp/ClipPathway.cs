/*
 * Lists the levels whose possible rewards include a given chip or item. Each Init stores the back
 * callback, and the mercenary and exercise overloads first save data through BatNet. Every Init
 * then calls Show with the id to look for. Show scans the level configs and adds one
 * ClipPathwayItem per matching level; with no match it hides itself and opens a dialog whose close
 * destroys the panel. GoBtn opens a battle panel for the chosen level, and closing that map runs
 * the back callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClipPathway : ButtonInterface
{
	public Transform ClipPathwayItems;

	public UIGrid ClipPathwayGrid;

	public UISprite ClipPathwayIcon;

	public UILabel TitleLabel;

	public UISprite RareSprite;

	public GameObject ChipIcon;

	private GameObject tempMap;

	/// <summary>
	/// This runs when the panel is closed or when the battle map it opened is closed. EquipAdvanced
	/// passes its Refresh here, so owned counts redraw on return.
	/// </summary>
	private Action backAction;

	public void Init(ItemInfo inf, Action back = null)
	{
		backAction = back;
		// The chip marker shows only for items from the chips table.
		ChipIcon.SetActive(inf.GetTableIndex() == ItemTabelIndex.CHIPS);
		Show(inf.GetId(), inf.GetName(), inf.GetItemIconName(), inf.GetEquipRareBG());
	}

	public void Init(MercenarInfo inf, Action back = null)
	{
		backAction = back;
		Singleton<BatNet>.Instance.SaveMercanars();
		Show(inf.GetChipID(), inf.GetName(), "MercenaryIcon" + inf.GetId());
	}

	public void Init(ExerciseInfo inf, Action back = null)
	{
		backAction = back;
		Singleton<BatNet>.Instance.SaveExecises();
		Singleton<BatNet>.Instance.SaveSkills();
		Show(inf.GetCompoundChipId(), inf.GetName(), "ExercisesIcon" + inf.GetItemId());
	}

	public void Init(ExercisesConfig inf, Action back = null)
	{
		backAction = back;
		ItemConfig exercisesItemId = GameDB.GetExercisesItemId(inf._id);
		Show(exercisesItemId.CompId, inf.Name, "ExercisesIcon" + exercisesItemId._id);
	}

	private void Show(int chipID, string name, string icon, string rare = "")
	{
		ClipPathwayIcon.spriteName = icon;
		TitleLabel.SetText(name);
		RareSprite.spriteName = rare;
		List<LevelConfig> levelConfigs = GameDB.GetLevelConfigs();
		List<LevelConfig> list = new List<LevelConfig>();
		for (int i = 0; i < levelConfigs.Count; i++)
		{
			LevelInfo levelInfo = new LevelInfo(levelConfigs[i]._id);
			// Levels with ids above 2000 are skipped, although their LevelInfo has already been
			// built.
			if (levelConfigs[i]._id > 2000)
			{
				continue;
			}
			List<ItemInfo> maybeGameAward = levelInfo.GetMaybeGameAward();
			for (int j = 0; j < maybeGameAward.Count; j++)
			{
				if (maybeGameAward[j].GetId() == chipID)
				{
					list.Add(levelConfigs[i]);
					// The break stops at the first matching reward, so a level is listed only once
					// even if the id appears several times in its reward list.
					break;
				}
			}
		}
		if (list.Count > 0)
		{
			for (int k = 0; k < list.Count; k++)
			{
				PrefabManager.instance.CreateObject("ClipPathwayItem", ClipPathwayItems).GetComponent<ClipPathwayItem>()
					.Init(list[k], base.gameObject);
			}
			ClipPathwayGrid.Reposition();
		}
		else
		{
			// The panel is only hidden here; TipBack destroys it when the dialog closes.
			base.gameObject.SetActive(false);
			TipTools.ShowDailog("可以通过充值VIP赠送，挑战世界BOSS，抽奖，开宝箱等途径获得", true, null, null, TipBack);
		}
	}

	private void TipBack()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public override void procTouchUp(GameObject n)
	{
		switch (n.name)
		{
		case "ClipPathwayClose":
			// Unity defers Destroy to the end of the frame, so the back callback below still runs.
			UnityEngine.Object.Destroy(base.gameObject);
			if (backAction != null)
			{
				backAction();
			}
			break;
		case "GoBtn":
		{
			ClipPathwayItem componentInParent = n.GetComponentInParent<ClipPathwayItem>();
			// A locked level, marked grey by ClipPathwayItem.Init, only shows a tip and opens
			// nothing.
			if (componentInParent.GetIsGrey())
			{
				TipTools.ShowTip("关卡未开启", 1f);
				break;
			}
			LevelConfig levelConfig = componentInParent.GetLevelConfig();
			// The battle panel is created as a sibling under the same parent. This panel stays
			// open, and tempMap keeps a reference to the map so CloseMap can destroy it.
			tempMap = PrefabManager.instance.CreateObject("BattlePanel", base.transform.parent);
			tempMap.GetComponent<UIBattlePanel>().Init(levelConfig.MapID, levelConfig._id, CloseMap);
			break;
		}
		}
	}

	private void CloseMap()
	{
		if (backAction != null)
		{
			backAction();
		}
		UnityEngine.Object.Destroy(tempMap);
	}
}
