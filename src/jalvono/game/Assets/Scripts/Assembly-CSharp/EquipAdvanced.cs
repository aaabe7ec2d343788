/*
 * Advancement panel that raises an equipment item's rarity. Init stores the item and the callback,
 * and Refresh draws the current item, up to two next rarity steps, and the chip slot. Refresh also
 * draws up to two material slots with needed and owned amounts, plus a summary line. AdvancedBtn
 * calls UpgradeRare; on a new id it adds that item to the bag, re-equips it if the old one was
 * worn and reports it through the callback. Otherwise it reports null. The add buttons open
 * ClipPathway with Refresh as its back action, so counts redraw when that panel closes.
 */
using System;
using UnityEngine;

public class EquipAdvanced : ButtonInterface
{
	public UIShowItemInfo current;

	public UIShowItemInfo next;

	private Action<ItemInfo> backAction;

	public AdvancedItem composeItem;

	public AdvancedItem nextComposeItem;

	public AdvancedItem nextComposeItem2;

	public GameObject Arrow1;

	public GameObject Arrow2;

	public UIGrid AdvancedItemGrid;

	public UIGrid ArrowGrid;

	public EquipmentItem chips;

	public EquipmentItem item1;

	public EquipmentItem item2;

	public UIGrid AdvancedGrid;

	public Transform AdvancedBtn;

	public UILabel NeedLabel;

	private ItemInfo info;

	private bool isGuide;

	public void Init(ItemInfo its, Action<ItemInfo> back)
	{
		backAction = back;
		info = its;
		Refresh();
	}

	private void Refresh()
	{
		current.Init(info);
		composeItem.Init(info);
		// num holds the id used to build the preview items. At rarity 2 or 9 with a non-zero
		// upgrade id, it switches to that id. For example, rarity 2 with upgrade id 5000 previews
		// id 5000 at rarity 3.
		int num = info.GetId();
		if (info.GetUpgradeID() != 0 && (info.GetRare() == 2 || info.GetRare() == 9))
		{
			num = info.GetUpgradeID();
		}
		Arrow1.SetActive(false);
		Arrow2.SetActive(false);
		ItemInfo itemInfo = null;
		// At or above MAX_RARE there is no next step, and itemInfo stays null, which also hides
		// the second preview below.
		if (info.GetRare() >= GameConfig.MAX_RARE)
		{
			next.gameObject.SetActive(false);
			nextComposeItem.gameObject.SetActive(false);
		}
		else
		{
			Arrow1.SetActive(true);
			next.gameObject.SetActive(true);
			nextComposeItem.gameObject.SetActive(true);
			itemInfo = new ItemInfo(num, 1, 1, info.GetRare() + 1);
			next.Init(itemInfo);
			nextComposeItem.Init(itemInfo);
		}
		if (itemInfo == null || itemInfo.GetRare() >= GameConfig.MAX_RARE)
		{
			nextComposeItem2.gameObject.SetActive(false);
		}
		else
		{
			Arrow2.SetActive(true);
			nextComposeItem2.gameObject.SetActive(true);
			// The second step repeats the id switch using the first preview's rarity; otherwise it
			// keeps num from the first step.
			if (itemInfo.GetUpgradeID() != 0 && (itemInfo.GetRare() == 2 || itemInfo.GetRare() == 9))
			{
				num = itemInfo.GetUpgradeID();
			}
			itemInfo = new ItemInfo(num, 1, 1, itemInfo.GetRare() + 1);
			nextComposeItem2.Init(itemInfo);
		}
		item1.gameObject.SetActive(true);
		item2.gameObject.SetActive(true);
		// A chip not in the bag is shown as a zero-count item with the chip id, so the slot still
		// renders with 0 owned.
		ItemInfo advancedEquipChips = Singleton<PlayerData>.Instance.GetBag().GetEquipChip(info.GetCompId());
		if (advancedEquipChips == null)
		{
			advancedEquipChips = new ItemInfo(info.GetCompId(), 0, false);
		}
		// text builds up "nameXcount" parts joined by three spaces. For example, 20 chips and 5 of
		// a material give "ChipX20   StoneX5".
		string text = Singleton<TextTool>.Instance.LanguageForNGUI(advancedEquipChips.GetName()) + "X" + info.GetAdvancedNeedChipsCount();
		chips.Init(advancedEquipChips, info.GetAdvancedNeedChipsCount(), advancedEquipChips.GetNum());
		// A required count of zero hides the slot and leaves it out of the summary line.
		if (info.GetAdvancedCount1() == 0)
		{
			item1.gameObject.SetActive(false);
		}
		else
		{
			advancedEquipChips = Singleton<PlayerData>.Instance.GetBag().GetEquipAdvItem(info.GetAdvancedId1());
			if (advancedEquipChips == null)
			{
				advancedEquipChips = new ItemInfo(info.GetAdvancedId1(), 0, false);
			}
			item1.Init(advancedEquipChips, info.GetAdvancedCount1(), advancedEquipChips.GetNum());
			item1.gameObject.SetActive(true);
			string text2 = text;
			text = text2 + "   " + Singleton<TextTool>.Instance.LanguageForNGUI(advancedEquipChips.GetName()) + "X" + info.GetAdvancedCount1();
		}
		if (info.GetAdvancedCount2() == 0)
		{
			item2.gameObject.SetActive(false);
		}
		else
		{
			advancedEquipChips = Singleton<PlayerData>.Instance.GetBag().GetEquipAdvItem(info.GetAdvacnedId2());
			if (advancedEquipChips == null)
			{
				advancedEquipChips = new ItemInfo(info.GetAdvacnedId2(), 0, false);
			}
			item2.Init(advancedEquipChips, info.GetAdvancedCount2(), advancedEquipChips.GetNum());
			item2.gameObject.SetActive(true);
			string text2 = text;
			text = text2 + "   " + Singleton<TextTool>.Instance.LanguageForNGUI(advancedEquipChips.GetName()) + "X" + info.GetAdvancedCount2();
		}
		NeedLabel.text = text;
		// AdvancedGrid is flagged to reposition on its next update, while the other two grids lay
		// out immediately.
		AdvancedGrid.repositionNow = true;
		AdvancedItemGrid.Reposition();
		ArrowGrid.Reposition();
	}

	public override void procTouchUp(GameObject n)
	{
		switch (n.name)
		{
		case "AdvancedBtn":
		{
			// The guide closes on every press, even when the upgrade then fails.
			EndNoviceGuide();
			Debug.Log("press btn befro rare = " + info.GetRare());
			int id = info.GetId();
			// The old id is kept for comparison. UpgradeRare returns -1 on failure and otherwise
			// an id that is compared with the old one.
			int num = info.UpgradeRare();
			if (num == -1)
			{
				// The failure tip depends on the level: below ALLOW_ADV_LV the player is told to
				// strengthen the item first, otherwise the materials or chips are short.
				if (info.GetLv() < GameConfig.ALLOW_ADV_LV)
				{
					AudioTools.instance.GetAudioManager().PlaySE("StrengthenLose");
					TipTools.ShowTip(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("此装备必须强化到{0}级才能进阶"), GameConfig.ALLOW_ADV_LV));
				}
				else
				{
					AudioTools.instance.GetAudioManager().PlaySE("StrengthenLose");
					TipTools.ShowTip("材料、碎片不足");
				}
			}
			else if (backAction != null)
			{
				// If the returned id equals the old one, the caller receives null instead of a new
				// item.
				if (id != num)
				{
					AudioTools.instance.GetAudioManager().PlaySE("AdvancedSuccess");
					ItemInfo itemInfo = new ItemInfo(num, 1, true);
					Singleton<PlayerData>.Instance.GetBag().AddItem(itemInfo, true);
					// The worn equipment is swapped only when the slot for this item's position
					// holds the old id.
					if (Singleton<PlayerData>.Instance.selfData.GetEquipByPos(itemInfo.GetEquipPos()).GetId() == id)
					{
						Singleton<PlayerData>.Instance.selfData.ChangeEquip(itemInfo);
					}
					// info now points to the upgraded item, so later presses act on it.
					info = itemInfo;
					backAction(info);
				}
				else
				{
					backAction(null);
				}
			}
			break;
		}
		case "AdvancedCancelBtn":
			if (backAction != null)
			{
				backAction(null);
			}
			break;
		case "ChipAddBtn":
			Debug.Log("获取途径");
			// ClipPathway is created under this panel's parent, and Refresh is passed as its back
			// action.
			PrefabManager.instance.CreateObject("ClipPathway", base.transform.parent).GetComponent<ClipPathway>().Init(chips.GetInfo(), Refresh);
			break;
		case "Item1AddBtn":
			Debug.Log("获取途径");
			PrefabManager.instance.CreateObject("ClipPathway", base.transform.parent).GetComponent<ClipPathway>()
				.Init(item1.GetInfo(), Refresh);
			break;
		case "Item2AddBtn":
			Debug.Log("获取途径");
			PrefabManager.instance.CreateObject("ClipPathway", base.transform.parent).GetComponent<ClipPathway>()
				.Init(item2.GetInfo(), Refresh);
			break;
		case "item1Btn":
			TipTools.ShowTip(item1.GetInfo().GetNote());
			break;
		case "chipItemBtn":
			TipTools.ShowTip(chips.GetInfo().GetNote());
			break;
		case "item2Btn":
			TipTools.ShowTip(item2.GetInfo().GetNote());
			break;
		}
	}

	public void OpenNoviceGuide()
	{
		if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.EquipAdvanced))
		{
			NoviceGuide.ClearHightLight();
			isGuide = true;
			// isGuide stays set until EndNoviceGuide clears it and marks the guide as closed.
			NoviceGuide.SetHightLight(AdvancedBtn, "点击进阶，消耗进阶材料和装备碎片\n可提升进阶等级，只有当装备强化到10级\n或10级以上方可进阶");
		}
	}

	public void EndNoviceGuide()
	{
		isGuide = false;
		NoviceGuide.ClearHightLight();
		NoviceGuide.NoviceGuideGameObject.SetActive(false);
		Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.EquipAdvanced);
	}
}
