/*
 * Keeps a player's items in eight typed lists built from a PlayerPackage_R2, and offers lookup,
 * spending, adding and chip composition over them. Lookups scan one list in order and return the
 * first entry whose id matches, or null or zero when none does. Spending subtracts a count,
 * reports the use through BatNet and saves the changed list. Adding goes through AddItem:
 * ChangeEquip first remaps ids by role, then AddToEquip, AddToExrecise or AddToMercenary may
 * unlock the item or turn it into chips, and the result is merged by id into the list
 * GetItemInList picks for its final type.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemBag
{
	/// <summary>
	/// AddItem and AddItemToList add to the count of an entry with the same id instead of
	/// appending, so entries added through them stay one per id.
	/// </summary>
	public List<ItemInfo> gameMoneyList;

	public List<ItemInfo> exreciseChipList;

	public List<ItemInfo> exreciseList;

	public List<ItemInfo> mercanarList;

	public List<ItemInfo> mercanarChipList;

	public List<ItemInfo> equipList;

	public List<ItemInfo> equipChipList;

	public List<ItemInfo> equipAdvanceList;

	/// <summary>
	/// Copies every package list into fresh ItemInfo objects in package order. Only equipment and
	/// equipment chips are passed through ChangeEquip, using the package's own role id rather than
	/// the current PlayerData role.
	/// </summary>
	public ItemBag(PlayerPackage_R2 pd)
	{
		this.mercanarChipList = new List<ItemInfo>();
		for (int i = 0; i < pd.mercanarChipItems.Count; i++)
		{
			ItemInfo item = new ItemInfo(pd.mercanarChipItems[i]);
			this.mercanarChipList.Add(item);
		}
		this.equipAdvanceList = new List<ItemInfo>();
		for (int j = 0; j < pd.equipAdvanceItems.Count; j++)
		{
			ItemInfo item2 = new ItemInfo(pd.equipAdvanceItems[j]);
			this.equipAdvanceList.Add(item2);
		}
		this.exreciseList = new List<ItemInfo>();
		for (int k = 0; k < pd.exreciseItems.Count; k++)
		{
			ItemInfo item3 = new ItemInfo(pd.exreciseItems[k]);
			this.exreciseList.Add(item3);
		}
		this.mercanarList = new List<ItemInfo>();
		for (int l = 0; l < pd.mercanarItems.Count; l++)
		{
			ItemInfo item4 = new ItemInfo(pd.mercanarItems[l]);
			this.mercanarList.Add(item4);
		}
		this.gameMoneyList = new List<ItemInfo>();
		for (int m = 0; m < pd.gameMoneyItems.Count; m++)
		{
			ItemInfo item5 = new ItemInfo(pd.gameMoneyItems[m]);
			this.gameMoneyList.Add(item5);
		}
		this.exreciseChipList = new List<ItemInfo>();
		for (int n = 0; n < pd.exreciseChipItems.Count; n++)
		{
			ItemInfo item6 = new ItemInfo(pd.exreciseChipItems[n]);
			this.exreciseChipList.Add(item6);
		}
		this.equipChipList = new List<ItemInfo>();
		for (int num = 0; num < pd.equipChipItems.Count; num++)
		{
			ItemInfo info = new ItemInfo(pd.equipChipItems[num]);
			info = this.ChangeEquip(info, pd.role.id);
			this.equipChipList.Add(info);
		}
		this.equipList = new List<ItemInfo>();
		for (int num2 = 0; num2 < pd.equipItems.Count; num2++)
		{
			ItemInfo info2 = new ItemInfo(pd.equipItems[num2]);
			info2 = this.ChangeEquip(info2, pd.role.id);
			this.equipList.Add(info2);
		}
	}

	public bool HasNewEquip()
	{
		for (int i = 0; i < this.equipList.Count; i++)
		{
			if (this.equipList[i].IsNewItem())
			{
				return true;
			}
		}
		return false;
	}

	public bool HasNewMercenary()
	{
		for (int i = 0; i < this.mercanarList.Count; i++)
		{
			if (this.mercanarList[i].IsNewItem())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the count of the first currency entry whose type matches, so a missing currency
	/// reads as 0.
	/// </summary>
	public int GetMoneyNumber(ItemType type)
	{
		for (int i = 0; i < this.gameMoneyList.Count; i++)
		{
			if (this.gameMoneyList[i].GetItemType() == type)
			{
				return this.gameMoneyList[i].GetNum();
			}
		}
		return 0;
	}

	public ItemInfo GetMoneyItemById(int id)
	{
		for (int i = 0; i < this.gameMoneyList.Count; i++)
		{
			if (this.gameMoneyList[i].GetId() == id)
			{
				return this.gameMoneyList[i];
			}
		}
		return null;
	}

	public ItemInfo GetMercenarChipById(int id)
	{
		for (int i = 0; i < this.mercanarChipList.Count; i++)
		{
			if (this.mercanarChipList[i].GetId() == id)
			{
				return this.mercanarChipList[i];
			}
		}
		return null;
	}

	public ItemInfo GetEquipAdvItem(int id)
	{
		for (int i = 0; i < this.equipAdvanceList.Count; i++)
		{
			if (this.equipAdvanceList[i].GetId() == id)
			{
				return this.equipAdvanceList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Subtracts count from the matching advance item and removes the entry once its count is zero
	/// or below. The id and name passed to PropsUse are read from the same object after removal, so
	/// the report still has them. The whole advance list is then saved.
	/// </summary>
	public void UseEquipAdvItem(int id, int count)
	{
		ItemInfo equipAdvItem = this.GetEquipAdvItem(id);
		UnityEngine.Debug.Log("use item = id  = " + id);
		equipAdvItem.Del(count);
		if (equipAdvItem.GetNum() <= 0)
		{
			this.equipAdvanceList.Remove(equipAdvItem);
		}
		Singleton<BatNet>.Instance.PropsUse(Singleton<PlayerData>.Instance.GetNickName(), equipAdvItem.GetId().ToString(), equipAdvItem.GetName(), count);
		Singleton<BatNet>.Instance.SaveEquipAdvList();
	}

	/// <summary>
	/// Follows the same subtract, remove at zero, report and save order as UseEquipAdvItem, for
	/// mercenary chips.
	/// </summary>
	public void UseMercenarChip(int id, int count)
	{
		ItemInfo mercenarChipById = this.GetMercenarChipById(id);
		mercenarChipById.Del(count);
		if (mercenarChipById.GetNum() <= 0)
		{
			this.mercanarChipList.Remove(mercenarChipById);
		}
		Singleton<BatNet>.Instance.PropsUse(Singleton<PlayerData>.Instance.GetNickName(), mercenarChipById.GetId().ToString(), mercenarChipById.GetName(), count);
		Singleton<BatNet>.Instance.SaveEquipMercanarChip();
	}

	/// <summary>
	/// Tries every default chip id, then every fashion chip id, and stops at the first one that
	/// checks can compose. At most one equipment piece is composed per call, so callers that want
	/// all possible pieces must call again until null comes back.
	/// </summary>
	public ItemInfo CheckComposeEquips()
	{
		for (int i = 0; i < GameConfig.defaultChips.Length; i++)
		{
			for (int j = 0; j < GameConfig.defaultChips[i].Length; j++)
			{
				ItemInfo itemInfo = this.checks(GameConfig.defaultChips[i][j]);
				if (itemInfo != null)
				{
					return itemInfo;
				}
			}
		}
		for (int k = 0; k < GameConfig.fashionChips.Length; k++)
		{
			for (int l = 0; l < GameConfig.fashionChips[k].Length; l++)
			{
				ItemInfo itemInfo2 = this.checks(GameConfig.fashionChips[k][l]);
				if (itemInfo2 != null)
				{
					return itemInfo2;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Composes only when the chip is held, the equipment in its GetCompId is not already owned,
	/// and the chip count reaches that equipment's GetComposeNeedChipsCount. For example, with 30
	/// chips held and 30 needed, all 30 are spent and the piece is added. AddItem is called with
	/// needSave true and doNotChange false, so the new piece can still be turned back into chips if
	/// AddToEquip finds it already owned.
	/// </summary>
	private ItemInfo checks(int id)
	{
		ItemInfo equipChipById = this.GetEquipChipById(id);
		if (equipChipById == null)
		{
			return null;
		}
		if (this.GetEquipById(equipChipById.GetCompId()) == null)
		{
			ItemInfo itemInfo = new ItemInfo(equipChipById.GetCompId(), 1, true);
			if (equipChipById.GetNum() >= itemInfo.GetComposeNeedChipsCount())
			{
				this.UseEquipChip(equipChipById, itemInfo.GetComposeNeedChipsCount());
				this.AddItem(itemInfo, true, false);
				return itemInfo;
			}
		}
		return null;
	}

	/// <summary>
	/// Finds the entry by id itself instead of calling GetExerciseChipById. It then subtracts,
	/// removes the entry at zero or below, reports the use, and saves both the item and the whole
	/// exercise chip list.
	/// </summary>
	public void UseExrChip(int id, int count)
	{
		ItemInfo itemInfo = null;
		for (int i = 0; i < this.exreciseChipList.Count; i++)
		{
			if (this.exreciseChipList[i].GetId() == id)
			{
				itemInfo = this.exreciseChipList[i];
				break;
			}
		}
		itemInfo.Del(count);
		if (itemInfo.GetNum() <= 0)
		{
			this.exreciseChipList.Remove(itemInfo);
		}
		Singleton<BatNet>.Instance.PropsUse(Singleton<PlayerData>.Instance.GetNickName(), itemInfo.GetId().ToString(), itemInfo.GetName(), count);
		Singleton<BatNet>.Instance.SaveItemByType(itemInfo);
		Singleton<BatNet>.Instance.SaveExreciseChipList();
	}

	/// <summary>
	/// Saves the single money entry through SaveItemByType rather than a list-wide save.
	/// </summary>
	public void UseMoney(int id, int count)
	{
		ItemInfo itemInfo = null;
		for (int i = 0; i < this.gameMoneyList.Count; i++)
		{
			if (this.gameMoneyList[i].GetId() == id)
			{
				itemInfo = this.gameMoneyList[i];
				break;
			}
		}
		itemInfo.Del(count);
		if (itemInfo.GetNum() <= 0)
		{
			this.gameMoneyList.Remove(itemInfo);
		}
		Singleton<BatNet>.Instance.PropsUse(Singleton<PlayerData>.Instance.GetNickName(), itemInfo.GetId().ToString(), itemInfo.GetName(), count);
		Singleton<BatNet>.Instance.SaveItemByType(itemInfo);
	}

	public ItemInfo GetEquipChip(int id)
	{
		for (int i = 0; i < this.equipChipList.Count; i++)
		{
			if (this.equipChipList[i].GetId() == id)
			{
				return this.equipChipList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Takes the entry itself rather than an id, and only lowers its count before reporting the use
	/// and saving the equipment chips.
	/// </summary>
	public void UseEquipChip(ItemInfo inf, int count)
	{
		inf.Del(count);
		Singleton<BatNet>.Instance.PropsUse(Singleton<PlayerData>.Instance.GetNickName(), inf.GetId().ToString(), inf.GetName(), count);
		Singleton<BatNet>.Instance.SaveEquipChips();
	}

	/// <summary>
	/// Gathers the equipment matching slot, suit position and fashion flag, then keeps the one with
	/// the highest rare. Because the comparison is strict, the earliest entry wins a tie, and null
	/// comes back when nothing matches.
	/// </summary>
	private ItemInfo GetEquip(int equipPos, int related, bool fashion)
	{
		List<ItemInfo> list = new List<ItemInfo>();
		for (int i = 0; i < this.equipList.Count; i++)
		{
			if (this.equipList[i].GetEquipPos() == equipPos && this.equipList[i].GetSuitRelated() == related && this.equipList[i].IsFashion() == fashion)
			{
				list.Add(this.equipList[i]);
			}
		}
		if (list.Count == 0)
		{
			return null;
		}
		ItemInfo itemInfo = list[0];
		for (int j = 0; j < list.Count; j++)
		{
			if (list[j].GetRare() > itemInfo.GetRare())
			{
				itemInfo = list[j];
			}
		}
		return itemInfo;
	}

	public ItemInfo GetExerciseChipById(int id)
	{
		for (int i = 0; i < this.exreciseChipList.Count; i++)
		{
			if (this.exreciseChipList[i].GetId() == id)
			{
				return this.exreciseChipList[i];
			}
		}
		return null;
	}

	public int GetExerciseChipCount(int id)
	{
		for (int i = 0; i < this.exreciseChipList.Count; i++)
		{
			if (this.exreciseChipList[i].GetId() == id)
			{
				return this.exreciseChipList[i].GetNum();
			}
		}
		return 0;
	}

	public ItemInfo GetEquipChipById(int id)
	{
		for (int i = 0; i < this.equipChipList.Count; i++)
		{
			if (this.equipChipList[i].GetId() == id)
			{
				return this.equipChipList[i];
			}
		}
		return null;
	}

	public ItemInfo GetExreciseById(int id)
	{
		for (int i = 0; i < this.exreciseList.Count; i++)
		{
			if (this.exreciseList[i].GetId() == id)
			{
				return this.exreciseList[i];
			}
		}
		return null;
	}

	public ItemInfo GetMercenaryById(int id)
	{
		for (int i = 0; i < this.mercanarList.Count; i++)
		{
			if (this.mercanarList[i].GetId() == id)
			{
				return this.mercanarList[i];
			}
		}
		return null;
	}

	public ItemInfo GetEquipById(int id)
	{
		for (int i = 0; i < this.equipList.Count; i++)
		{
			if (this.equipList[i].GetId() == id)
			{
				return this.equipList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Builds one entry per chip id in GameConfig.defaultChips[ind], where slot i asks GetEquip for
	/// suit position i + 1. An owned piece fills the slot first, then an owned chip, then a fresh
	/// ItemInfo for that chip id, so no slot is left null. For example, with ind 0, slot 2 looks
	/// for related 3 and falls back to defaultChips[0][2].
	/// </summary>
	public ItemInfo[] GetEquipByTypes(int ind, bool fashion)
	{
		ItemInfo[] array = null;
		if (fashion)
		{
			return null;
		}
		if (fashion)
		{
			array = new ItemInfo[GameConfig.fashionChips[ind].Length];
		}
		else
		{
			array = new ItemInfo[GameConfig.defaultChips[ind].Length];
		}
		for (int i = 0; i < array.Length; i++)
		{
			ItemInfo equip = this.GetEquip(ind, i + 1, fashion);
			if (equip != null)
			{
				array[i] = equip;
			}
			else if (fashion)
			{
				array[i] = this.GetEquipChipById(GameConfig.fashionChips[ind][i]);
				if (array[i] == null)
				{
					array[i] = new ItemInfo(GameConfig.fashionChips[ind][i]);
				}
			}
			else
			{
				array[i] = this.GetEquipChipById(GameConfig.defaultChips[ind][i]);
				if (array[i] == null)
				{
					array[i] = new ItemInfo(GameConfig.defaultChips[ind][i]);
				}
			}
		}
		return array;
	}

	/// <summary>
	/// Any type not listed here, including unknown ones, maps to equipAdvanceList. The seven
	/// currency-like types all share gameMoneyList.
	/// </summary>
	public List<ItemInfo> GetItemInList(ItemType ty)
	{
		List<ItemInfo> result = null;
		switch (ty)
		{
		case ItemType.EQUIP:
			result = this.equipList;
			break;
		case ItemType.EQUIP_CHIP:
			result = this.equipChipList;
			break;
		case ItemType.EXERCISE:
			result = this.exreciseList;
			break;
		case ItemType.EXERCISE_CHIP:
			result = this.exreciseChipList;
			break;
		case ItemType.MERCENARY:
			result = this.mercanarList;
			break;
		case ItemType.MERCENARY_CHIP:
			result = this.mercanarChipList;
			break;
		case ItemType.SKILL_STONE:
		case ItemType.MOP_UP:
		case ItemType.GOLD:
		case ItemType.DAIMOND:
		case ItemType.FIGHTSOURCE:
		case ItemType.POWER:
		case ItemType.VS_MONEY:
			result = this.gameMoneyList;
			break;
		default:
			result = this.equipAdvanceList;
			break;
		}
		return result;
	}

	/// <summary>
	/// Each piece goes through AddItem without saving and is then reported with PropsOut at count
	/// 1, on top of the PropsOut that AddItem already sends.
	/// </summary>
	public void AddSuit(int suitId)
	{
		List<ItemInfo> suitById = GameDB.GetSuitById(suitId);
		for (int i = 0; i < suitById.Count; i++)
		{
			this.AddItem(suitById[i], false, false);
			Singleton<BatNet>.Instance.PropsOut(Singleton<PlayerData>.Instance.GetNickName(), suitById[i].GetId().ToString(), suitById[i].GetName(), 1);
		}
	}

	/// <summary>
	/// Counts equipment entries carrying this suit id and reports the suit complete at six or more.
	/// </summary>
	public bool HasSuit(int id)
	{
		int num = 0;
		for (int i = 0; i < this.equipList.Count; i++)
		{
			if (this.equipList[i].GetSuitID() == id)
			{
				num++;
			}
		}
		return num >= 6;
	}

	/// <summary>
	/// Builds the item named by inf's composite id and checks whether that item's composite id
	/// points back to inf.
	/// </summary>
	private bool IsBaseEquip(ItemInfo inf)
	{
		ItemInfo itemInfo = new ItemInfo(inf.GetCompId());
		return inf.GetId() == itemInfo.GetCompId();
	}

	/// <summary>
	/// Maps rarity level to chip count: 0 to 6, 1 to 10, 2 to 18, 3 to 30 and 4 to 50. Any other
	/// level yields 1.
	/// </summary>
	private int GetRareNum(int re)
	{
		int result = 1;
		switch (re)
		{
		case 0:
			result = 6;
			break;
		case 1:
			result = 10;
			break;
		case 2:
			result = 18;
			break;
		case 3:
			result = 30;
			break;
		case 4:
			result = 50;
			break;
		}
		return result;
	}

	/// <summary>
	/// Returns what adding inf would yield, without touching the bag. A base piece that is not yet
	/// owned becomes a fresh single item. Anything else becomes chips: the id comes from
	/// defaultChips[pos][related - 1] and the count from GetRareNum. For example, position 1,
	/// related 3 and real rare level 2 give 18 chips of defaultChips[1][2].
	/// </summary>
	public ItemInfo EquipToChip(ItemInfo inf)
	{
		bool flag = false;
		flag = this.IsBaseEquip(inf);
		bool flag2 = false;
		if (flag)
		{
			if (this.GetEquipById(inf.GetId()) != null)
			{
				flag2 = true;
			}
			if (!flag2)
			{
				inf = new ItemInfo(inf.GetId(), 1, true);
			}
		}
		if (!flag || flag2)
		{
			int num = this.GetRareNum(inf.GetRealRareLv());
			int related = inf.GetSuitConfig().Related;
			int id = GameConfig.defaultChips[inf.GetEquipPos()][related - 1];
			inf = new ItemInfo(id, 1, num, inf.GetRare());
			inf.SetItemToClip(true);
		}
		return inf;
	}

	/// <summary>
	/// Uses the same conversion as EquipToChip, and also broadcasts when a new base piece has rare
	/// 6 or more. When doNotchange is true, the item is kept as given and only marked new. A
	/// converted chip item is marked new as well.
	/// </summary>
	private ItemInfo AddToEquip(ItemInfo inf, bool doNotchange)
	{
		if (!doNotchange)
		{
			bool flag = false;
			flag = this.IsBaseEquip(inf);
			// Keeps the incoming item so the log line can show both the original and the converted
			// name.
			ItemInfo itemInfo = inf;
			bool flag2 = false;
			if (flag)
			{
				UnityEngine.Debug.Log(inf.GetName() + " is base equ");
				if (this.GetEquipById(inf.GetId()) != null)
				{
					flag2 = true;
				}
				if (!flag2)
				{
					inf = new ItemInfo(inf.GetId(), 1, true);
					if (inf.GetRare() >= 6)
					{
						Singleton<BatNet>.Instance.SendBorderCast(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("恭喜玩家 {0} 获得装备{1}"), Singleton<PlayerData>.Instance.GetNickName(), inf.GetName()));
						Singleton<BatNet>.Instance.SendBorderCast(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("恭喜玩家 {0} 获得装备{1}"), Singleton<PlayerData>.Instance.GetNickName(), inf.GetName()));
					}
					UnityEngine.Debug.Log("get base equpit " + inf.GetName());
				}
			}
			if (!flag || flag2)
			{
				int num = this.GetRareNum(inf.GetRealRareLv());
				int related = inf.GetSuitConfig().Related;
				int id = GameConfig.defaultChips[inf.GetEquipPos()][related - 1];
				inf = new ItemInfo(id, 1, num, inf.GetRare());
				inf.SetItemToClip(true);
			}
			UnityEngine.Debug.Log("additem " + itemInfo.GetName() + " autoChange to " + inf.GetName());
		}
		inf.SetNewItem();
		return inf;
	}

	/// <summary>
	/// Unlocks an exercise that is still in state 0: the count becomes 1, it is set to wait for
	/// opening, and exercises are saved. In any other state the item is replaced by chips of its
	/// composite id, counted by GetRareNum. Returning null makes AddItem add nothing.
	/// </summary>
	private ItemInfo AddToExrecise(ItemInfo inf)
	{
		int num = 0;
		// For the role equal to GameConfig.WOMAN_PLAYER, the looked-up exercise id is the item's
		// param plus 14.
		if (Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetRoleId() == GameConfig.WOMAN_PLAYER)
		{
			num = 14;
		}
		ExerciseInfo exrecisesById = Singleton<PlayerData>.Instance.selfData.GetExrecisesById(inf.GetParam() + num);
		if (exrecisesById == null)
		{
			UnityEngine.Debug.LogError("add Excerisitem is null id = " + inf.GetId() + " parma = " + inf.GetParam());
			return null;
		}
		if (exrecisesById.GetState() == 0)
		{
			inf.SetNum(1);
			exrecisesById.SetWaitOpen();
			if (inf.GetRare() >= 6)
			{
				Singleton<BatNet>.Instance.SendBorderCast(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("恭喜玩家\u00A0{0}\u00A0获得秘籍{1}"), Singleton<PlayerData>.Instance.GetNickName(), inf.GetName()));
				Singleton<BatNet>.Instance.SendBorderCast(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("恭喜玩家\u00A0{0}\u00A0获得秘籍{1}"), Singleton<PlayerData>.Instance.GetNickName(), inf.GetName()));
			}
			Singleton<BatNet>.Instance.SaveExecises();
		}
		else
		{
			int num2 = this.GetRareNum(inf.GetRealRareLv());
			inf = new ItemInfo(inf.GetCompId(), 1, num2, inf.GetRare());
			inf.SetItemToClip(true);
		}
		return inf;
	}

	/// <summary>
	/// A mercenary in state 0 or 6 is unlocked at level 1 and saved. Otherwise it becomes chips of
	/// its composite id, the same way as in AddToExrecise. An unknown param returns null, so
	/// nothing is added.
	/// </summary>
	private ItemInfo AddToMercenary(ItemInfo inf)
	{
		MercenarInfo mercenaryById = Singleton<PlayerData>.Instance.GetMercenaryById(inf.GetParam());
		if (mercenaryById == null)
		{
			return null;
		}
		if (mercenaryById.GetState() == 0 || mercenaryById.GetState() == 6)
		{
			inf.SetNum(1);
			mercenaryById.SetLv(1);
			mercenaryById.SetWaitOpen();
			if (inf.GetRare() >= 6)
			{
				Singleton<BatNet>.Instance.SendBorderCast(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("恭喜玩家\u00A0{0}\u00A0获得佣兵{1}"), Singleton<PlayerData>.Instance.GetNickName(), inf.GetName()));
				Singleton<BatNet>.Instance.SendBorderCast(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("恭喜玩家\u00A0{0}\u00A0获得佣兵{1}"), Singleton<PlayerData>.Instance.GetNickName(), inf.GetName()));
			}
			// Auto-assigns only while fewer than three mercenaries are in use and the mercenary
			// guide is done. A BOSS may take only slot 2, and others take the first empty slot of
			// 0 and 1. In both cases the role level must reach that slot's unlock level.
			if (Singleton<PlayerData>.Instance.selfData.GetUseMercenarCount() < 3 && !Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.Mercenary))
			{
				MercenarInfo[] currentMercenar = Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar();
				if (mercenaryById.GetMercanarType() == MercenarType.BOSS)
				{
					if (currentMercenar[2] == null && Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetLv(false) >= GameDB.GetSettings().GetMerUnloack(2))
					{
						Singleton<PlayerData>.Instance.selfData.SetCurrentMercenar(2, mercenaryById);
					}
				}
				else
				{
					for (int i = 0; i < 2; i++)
					{
						if (currentMercenar[i] == null && Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetLv(false) >= GameDB.GetSettings().GetMerUnloack(i))
						{
							Singleton<PlayerData>.Instance.selfData.SetCurrentMercenar(i, mercenaryById);
							break;
						}
					}
				}
			}
			Singleton<BatNet>.Instance.SaveMercanars();
		}
		else
		{
			int num = this.GetRareNum(inf.GetRealRareLv());
			inf = new ItemInfo(inf.GetCompId(), 1, num, inf.GetRare());
			inf.SetItemToClip(true);
		}
		return inf;
	}

	/// <summary>
	/// Order matters. The role remap runs first so type handlers see the right id. The handlers may
	/// change the item's type to chips, and the merge uses whatever type comes out of them. Saving
	/// happens only when needSave is true, but PropsOut and CheckAchieves run for every item that
	/// is not null.
	/// </summary>
	public ItemInfo AddItem(ItemInfo inf, bool needSave = false, bool doNotChange = false)
	{
		inf = this.ChangeEquip(inf, Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetRoleId());
		switch (inf.GetItemType())
		{
		case ItemType.EQUIP:
			inf = this.AddToEquip(inf, doNotChange);
			break;
		case ItemType.EXERCISE:
			inf = this.AddToExrecise(inf);
			break;
		case ItemType.MERCENARY:
			inf = this.AddToMercenary(inf);
			break;
		}
		if (inf == null)
		{
			return null;
		}
		// The list is chosen after conversion, so an equipment piece that became chips lands in
		// equipChipList.
		List<ItemInfo> itemInList = this.GetItemInList(inf.GetItemType());
		bool flag = false;
		for (int i = 0; i < itemInList.Count; i++)
		{
			if (itemInList[i].GetId() == inf.GetId())
			{
				itemInList[i].Add(inf.GetNum());
				flag = true;
				break;
			}
		}
		if (!flag)
		{
			itemInList.Add(inf);
		}
		// After merging, the mop-up entry held by PlayerData's bag is capped at 999 and a tip is
		// shown when it went over.
		if (inf.GetItemType() == ItemType.MOP_UP)
		{
			ItemInfo moneyItemById = Singleton<PlayerData>.Instance.GetBag().GetMoneyItemById(GameConfig.MOPUP_ITEM);
			if (moneyItemById.GetNum() > 999)
			{
				moneyItemById.SetNum(999);
				TipTools.ShowTip("扫荡券数量已经达到上限999个！", 2f);
			}
		}
		if (needSave)
		{
			Singleton<BatNet>.Instance.SaveItemByType(inf);
		}
		Singleton<BatNet>.Instance.PropsOut(Singleton<PlayerData>.Instance.GetNickName(), inf.GetId().ToString(), inf.GetName(), inf.GetNum());
		Singleton<PlayerData>.Instance.CheckAchieves();
		return inf;
	}

	/// <summary>
	/// Merges by id into the list for the item's type, with no role remap, conversion, save or
	/// report.
	/// </summary>
	public void AddItemToList(ItemInfo inf)
	{
		List<ItemInfo> itemInList = this.GetItemInList(inf.GetItemType());
		bool flag = false;
		for (int i = 0; i < itemInList.Count; i++)
		{
			if (itemInList[i].GetId() == inf.GetId())
			{
				itemInList[i].Add(inf.GetNum());
				flag = true;
				break;
			}
		}
		if (!flag)
		{
			itemInList.Add(inf);
		}
	}

	/// <summary>
	/// For the MAN_PLAYER role, equipment at id 1078 or above moves down by 78 and chips at 2078 or
	/// above move down by 78. For any other role, lower ids move up by 78. For example, equipment
	/// 1090 becomes 1012 for MAN_PLAYER, and chip 2005 becomes 2083 for another role. A remapped
	/// item is newly built but keeps the level, count and rare.
	/// </summary>
	private ItemInfo ChangeEquip(ItemInfo info, int roleID)
	{
		if (info.GetId() < 1012 && info.GetId() > 1015)
		{
			return info;
		}
		bool flag = roleID == GameConfig.MAN_PLAYER;
		ItemInfo itemInfo = info;
		if (itemInfo.GetItemType() == ItemType.EQUIP)
		{
			if (flag && itemInfo.GetId() >= 1078)
			{
				itemInfo = new ItemInfo(info.GetId() - 78, info.GetLv(false), info.GetNum(), info.GetRare());
			}
			else if (!flag && itemInfo.GetId() < 1078)
			{
				itemInfo = new ItemInfo(info.GetId() + 78, info.GetLv(false), info.GetNum(), info.GetRare());
			}
		}
		if (itemInfo.GetItemType() == ItemType.EQUIP_CHIP)
		{
			if (flag && itemInfo.GetId() >= 2078)
			{
				itemInfo = new ItemInfo(info.GetId() - 78, info.GetLv(false), info.GetNum(), info.GetRare());
			}
			else if (!flag && itemInfo.GetId() < 2078)
			{
				itemInfo = new ItemInfo(info.GetId() + 78, info.GetLv(false), info.GetNum(), info.GetRare());
			}
		}
		return itemInfo;
	}
}
