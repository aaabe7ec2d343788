/*
 * Keeps one player's lucky-draw state for the gold and daimond pools: the free-draw timers, the
 * remaining free gold draws, the first-ten-draw flags and four cumulative weight tables. The
 * tables are built from the weight configs filtered by role. DrawOne rolls against one table,
 * makes the hit into an item, shifts equipment ids by selfData.IsMan() and adds the item to the
 * bag. The free and ten-draw methods wrap DrawOne and then save all items through BatNet, while
 * UpdateTime or TimeReset advance the timers that CheckAllowShowRed reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class LuckDrawInfo
{
	
	int luckDrawCount;
	/// <summary>
	/// These count up from 0 after each free draw and stop at FREE_GOLD_TIME or FREE_DAIMOND_TIME;
	/// a value at or above the limit means that free draw is ready.
	/// </summary>
	int freeGoldDrawTime;
	int freeDaimondDrawTime;

	long goldStartTime;
	long daimondStartTime;

	//总的（金币）权重
	List<WeightConfig> goldWeigthConfig;
	List<WeightConfig> daimondWeigthConfig;
	/// <summary>
	/// Used only for the tenth slot of a ten-draw once the matching first flag is true:
	/// blueGoldWeigth for gold, mercaneraWeigth for daimond.
	/// </summary>
	List<WeightConfig> blueGoldWeigth;
	List<WeightConfig> mercaneraWeigth;
	int totalGoldWeigth;
	int totalDaimondWeight;

	int totalTenGoldWeight;
	int totalTenDaimondWeight;

	/// <summary>
	/// While false, the tenth slot of a ten-draw gives a fixed item instead of a weighted roll; the
	/// draw methods only read these, and they change through the properties or saved data.
	/// </summary>
	bool goldFirst;
	bool daimondFirst;
	public LuckDrawInfo (int rid)
	{
		luckDrawCount = GameConfig.LUCK_DRAW_COUNT;
		freeGoldDrawTime = 0;
		freeDaimondDrawTime = 0;
		goldStartTime = 0;
		daimondStartTime = 0;
		InitTempWeightConfig (rid);
		goldFirst = false;
		daimondFirst = false;
	}
	
	/// <summary>
	/// The elapsed counters are not stored; they come from GameTimer.ComputeUseTime on the stored
	/// start times, clamped at 0.
	/// </summary>
	public LuckDrawInfo (nLuckDrawData data, int rid)
	{
		goldFirst = data.firstGold;
		daimondFirst = data.firstDaimond;
		goldStartTime = data.freeGoldDrawTime;
		daimondStartTime = data.freeDaimondDrawTime;
		luckDrawCount = data.luckDrawCount;
		long t = GameTimer.ComputeUseTime (data.freeGoldDrawTime);
		if (t < 0)
			t = 0;
		freeGoldDrawTime = (int)t;
		t = GameTimer.ComputeUseTime (data.freeDaimondDrawTime);
		if (t < 0)
			t = 0;
		freeDaimondDrawTime = (int)t;
		InitTempWeightConfig (rid);
	}

	public bool GoldFirst {
		get {
			return goldFirst;
		}
		set {
			goldFirst = value;
		}
	}

	public bool DaimondFirst {
		get {
			return daimondFirst;
		}
		set {
			daimondFirst = value;
		}
	}

	public void ResetLuckDrawCount ()
	{
		luckDrawCount = GameConfig.LUCK_DRAW_COUNT;
	}

	/// <summary>
	/// Rebuilds all four tables from scratch. Each qualifying entry adds its weight to a running
	/// total and stores that total on itself, so every list holds rising cumulative bounds. One
	/// entry can join several lists, each with its own cumulative field.
	/// </summary>
	void InitTempWeightConfig (int rid)
	{
		baseList = GameDB.GetWeightConfigs ();
		goldWeigthConfig = new List<WeightConfig> ();
		daimondWeigthConfig = new List<WeightConfig> ();
		blueGoldWeigth = new List<WeightConfig> ();
		mercaneraWeigth = new List<WeightConfig> ();
		totalGoldWeigth = 0;
		totalDaimondWeight = 0;
		totalTenGoldWeight = 0;
		totalTenDaimondWeight = 0;
		int man = Singleton<PlayerData>.Instance.GetRoleIdForJson (rid);
		for (int i = 0; i < baseList.Count; i++) {
				if (baseList [i].man == 0 || baseList [i].man == man) {
					// Example: gold weights 5, 3, 2 give tempGoldWeight 5, 8, 10 and
					// totalGoldWeigth 10; entries with weight 0 stay out of this list.
					if (baseList [i].CompId1 != 0) {
						totalGoldWeigth += baseList [i].CompId1;
						baseList [i].tempGoldWeight = totalGoldWeigth;
						goldWeigthConfig.Add (baseList [i]);
					}
					
					if (baseList [i].Ten1 != 0) {
						totalTenGoldWeight += baseList [i].Ten1;
						baseList [i].tempGoldTenWeight = totalTenGoldWeight;
						blueGoldWeigth.Add (baseList [i]);
					}
					if (baseList [i].CompId2 != 0) {
						totalDaimondWeight += baseList [i].CompId2;
						baseList [i].tempDaimondWeigth = totalDaimondWeight;
						daimondWeigthConfig.Add (baseList [i]);
					}
					if (baseList [i].Ten2 != 0) {
						totalTenDaimondWeight += baseList [i].Ten2;
						baseList [i].tempDaimondTenWeight = totalTenDaimondWeight;
						mercaneraWeigth.Add (baseList [i]);
					}
				}			
		}
	}

	public List<ItemInfo> GetGoldLuckDrawItems ()
	{
		return GetLuckDrawItems (goldWeigthConfig, blueGoldWeigth);
	}
	
	public List<ItemInfo> GetDaimondLuckDrawItems ()
	{
		return GetLuckDrawItems (daimondWeigthConfig, mercaneraWeigth);
	}
	
	/// <summary>
	/// Builds a preview of every distinct id from both tables in first-seen order, then groups them
	/// into equipment, mercenaries, exercise items and ITEMS-table items. Each group is sorted by
	/// descending rarity and appended in that order. Ids that fit none of the four checks are left
	/// out.
	/// </summary>
	public List<ItemInfo> GetLuckDrawItems (List<WeightConfig> weightList, List<WeightConfig> weightList2)
	{
		List<ItemInfo> result = new List<ItemInfo> ();
		List<int> imList = new List<int> ();
		for (int i = 0; i < weightList.Count; i++) {
			if (imList.IndexOf (weightList [i]._id) == -1) {
				imList.Add (weightList [i]._id);
			}
		}
		for (int i = 0; i < weightList2.Count; i++) {
			if (imList.IndexOf (weightList2 [i]._id) == -1) {
				imList.Add (weightList2 [i]._id);
			}
		}

		//先显示装备，之后是佣兵，再者是练习，最后是道具，各自按品质排序
		//装备
		ItemInfo zhuangbei;
		List<ItemInfo> InfoEquip = new List<ItemInfo>();
		for (int i = 0; i < imList.Count; i++) {
			zhuangbei = new ItemInfo(imList [i],0,false);
			if(zhuangbei.GetItemType() == ItemType.EQUIP)
				InfoEquip.Add(zhuangbei);
		}
		InfoEquip.Sort (delegate(ItemInfo x, ItemInfo y) {
			return y.GetRare().CompareTo(x.GetRare());
		});
		//雇佣兵
		List<ItemInfo> InfoMer = new List<ItemInfo>();
		for (int i = 0; i < imList.Count; i++) {
			zhuangbei = new ItemInfo(imList [i],0,false);
			if(zhuangbei.GetItemType() == ItemType.MERCENARY)
				InfoMer.Add(zhuangbei);
		}
		InfoMer.Sort (delegate(ItemInfo x, ItemInfo y) {
			return y.GetRare().CompareTo(x.GetRare());
		});
		//练习
		List<ItemInfo> InfoEx = new List<ItemInfo>();
		for (int i = 0; i < imList.Count; i++) {
			zhuangbei = new ItemInfo(imList [i],0,false);
			if(zhuangbei.GetItemType() == ItemType.EXERCISE)
				InfoEx.Add(zhuangbei);
		}
		InfoEx.Sort (delegate(ItemInfo x, ItemInfo y) {
			return y.GetRare().CompareTo(x.GetRare());
		});
		//ITEMS道具
		List<ItemInfo> InfoWp = new List<ItemInfo>();
		for (int i = 0; i < imList.Count; i++) {
			zhuangbei = new ItemInfo(imList [i],0,false);
			if(zhuangbei.GetTableIndex() == ItemTabelIndex.ITEMS)
				InfoWp.Add(zhuangbei);
		}
		InfoWp.Sort (delegate(ItemInfo x, ItemInfo y) {
			return y.GetRare().CompareTo(x.GetRare());
		});


		//排序完毕，装入
		//装备
		for (int i = 0; i < InfoEquip.Count; i++) {
			result.Add(InfoEquip[i]);
		}
		//雇佣兵
		for (int i = 0; i < InfoMer.Count; i++) {
			result.Add(InfoMer[i]);
		}
		//练习
		for (int i = 0; i < InfoEx.Count; i++) {
			result.Add(InfoEx[i]);
		}
		//道具
		for (int i = 0; i < InfoWp.Count; i++) {
			result.Add(InfoWp[i]);
		}

		return result;
	}

	public long GetGoldStartTime ()
	{
		return goldStartTime;
	}
	
	public long GetDaimondStartTime ()
	{
		return daimondStartTime;
	}

	/// <summary>
	/// Adds a whole span at once; the limit is checked before adding, so a counter can end above
	/// its limit, which the &gt;= checks still treat as ready.
	/// </summary>
	public void TimeReset (int timeDiff)
	{
		if (freeGoldDrawTime < GameConfig.FREE_GOLD_TIME) {
			freeGoldDrawTime += timeDiff;
		}
		if (freeDaimondDrawTime < GameConfig.FREE_DAIMOND_TIME) {
			freeDaimondDrawTime += timeDiff;
		}
	}
	
	public void UpdateTime ()
	{
		if (freeGoldDrawTime < GameConfig.FREE_GOLD_TIME) {
			freeGoldDrawTime ++;
		}
		if (freeDaimondDrawTime < GameConfig.FREE_DAIMOND_TIME) {
			freeDaimondDrawTime ++;
		}
	}
	
	/// <summary>
	/// The daimond free draw has no count: it always restarts the timer, then draws from the single
	/// daimond table and saves.
	/// </summary>
	public ItemInfo FreeDaimondDraw ()
	{
		daimondStartTime = GameTimer.getTime ();
		freeDaimondDrawTime = 0;
		ItemInfo item = DrawOne (false);
        Singleton<BatNet>.Instance.SaveAllItem();
		return item;
	}
	
	public ItemInfo FreeGoldDraw ()
	{
		// The timer restarts only while draws remain, so going from 1 to 0 leaves the timer as it
		// was. No check here stops a draw at 0; AllowFreeGoldDraw reports whether any remain.
		luckDrawCount --;
		if (luckDrawCount > 0) {
			goldStartTime = GameTimer.getTime ();
			freeGoldDrawTime = 0;
		}
		ItemInfo item = DrawOne (true);
        Singleton<BatNet>.Instance.SaveAllItem();
		return item;
	}
	
	public ItemInfo DrawOne (bool isGold)
	{
		if (isGold) {
			return DrawOne (true, goldWeigthConfig, totalGoldWeigth);
		} else {
			return DrawOne (false, daimondWeigthConfig, totalDaimondWeight);
		}
	}
	
	/// <summary>
	/// number == -1 selects the single-draw cumulative fields and the Param1 or Param2 counts; any
	/// other value selects the ten-draw fields and Ten1Numb or Ten2Numb. The list and total passed
	/// in must therefore belong to the same kind of table.
	/// </summary>
	public ItemInfo DrawOne (bool isGold, List<WeightConfig> wList, int totalWeight, int number = -1)
	{
        // Runs once per DrawOne call, so a ten-draw whose tenth slot is the fixed item records it
        // nine times.
        Singleton<PlayerData>.Instance.AddTaskCondition(12, 1);
		int drawResult = 0;
		List<WeightConfig> distributedList = wList;
		if (isGold) {
			drawResult = Random.Range (0, totalWeight);
		} else {
			drawResult = Random.Range (0, totalWeight);
		}
        int sequence = -1;
		for (int i = 0; i < distributedList.Count; i++) {
			int tempCompare = 0;
			if (isGold) {
				if (number == -1) {
                    tempCompare = distributedList [i].tempGoldWeight;
                }
				else
					tempCompare = distributedList [i].tempGoldTenWeight;
			} else {
				if (number == -1)
					tempCompare = distributedList [i].tempDaimondWeigth;
				else
					tempCompare = distributedList [i].tempDaimondTenWeight;
			}
			// A roll equal to an entry's bound belongs to the next entry: with bounds 5, 8, 10, a
			// roll of 5 picks index 1. The roll stays below the total, which is the last bound, so
			// it cannot match the last entry.
			if (drawResult == tempCompare) {
				sequence = i + 1;
				break;
			}
        }
		if (sequence == -1) {
			for (int i = 0; i < distributedList.Count; i++) {
				int tempCompare = 0;
				if (isGold) {
					if (number == -1)
						tempCompare = distributedList [i].tempGoldWeight;
					else
						tempCompare = distributedList [i].tempGoldTenWeight;
				} else {
					if (number == -1)
						tempCompare = distributedList [i].tempDaimondWeigth;
					else
						tempCompare = distributedList [i].tempDaimondTenWeight;
				}
				// Otherwise the first bound above the roll wins: with bounds 5, 8, 10, rolls 0 to
				// 4 pick index 0 and rolls 6 or 7 pick index 1.
				if (tempCompare > drawResult) {
					sequence = i;
					break;
				}
			}
			if (sequence < 0) {
				sequence = 0;
            }
        }
		int id = 0;
		int count = 0;

		id = distributedList [sequence]._id;
		if (number == -1)
		if (isGold) {
			count = Random.Range (0, distributedList [sequence].Param1);
		} else {
			count = Random.Range (0, distributedList [sequence].Param2);
		}
		else if (isGold) {
			count = Random.Range (0, distributedList [sequence].Ten1Numb);
		} else {
			count = Random.Range (0, distributedList [sequence].Ten2Numb);
		}
		// The int overload of Random.Range excludes its upper end, so a Param1 of 5 yields 0 to 4.
		// Raising 0 to 1 makes 1 twice as likely as 2, 3 or 4, and a Param of 0 or 1 always gives
		// 1.
		if (count < 1) {
			count = 1;
		}
        ItemInfo result = new ItemInfo(id, 1, count, distributedList[sequence].Rare);

			
		// Equipment ids from 1078 and chip ids from 2078 are moved by 78 to match
		// selfData.IsMan(): equipment 1080 becomes 1002 when it is true, and 1002 becomes 1080
		// when it is false.
		if (result.GetItemType () == ItemType.EQUIP) {
			if (Singleton<PlayerData>.Instance.selfData.IsMan () && result.GetId () >= 1078) {	
				result = new ItemInfo (id - 78, 1, count, distributedList [sequence].Rare);	
			} else if (!Singleton<PlayerData>.Instance.selfData.IsMan () && result.GetId () < 1078) {
				result = new ItemInfo (id + 78, 1, count, distributedList [sequence].Rare);
			}
		} else if (result.GetItemType () == ItemType.EQUIP_CHIP) {
			if (Singleton<PlayerData>.Instance.selfData.IsMan () && result.GetId () >= 2078) {	
				result = new ItemInfo (id - 78, 1, count, distributedList [sequence].Rare);	
			} else if (!Singleton<PlayerData>.Instance.selfData.IsMan () && result.GetId () < 2078) {
				result = new ItemInfo (id + 78, 1, count, distributedList [sequence].Rare);
			}				
		} 

		result = Singleton<PlayerData>.Instance.GetBag ().AddItem (result, false, false);
		return result;
	}
	
	public List<ItemInfo> GoldDrawTen ()
	{
		List<ItemInfo> result = new List<ItemInfo> ();
		for (int i = 0; i < 9; i++) {
			result.Add (DrawOne (true));
		}
        // While GoldFirst is false, the tenth slot is GOLD_TENDRAW_FIRST_ITEM, plus 78 when
        // IsMan() is false, added straight to the bag. Otherwise it rolls blueGoldWeigth with
        // number 1. GoldFirst is not changed here.
        if (!GoldFirst)
        {
			int id = GameConfig.GOLD_TENDRAW_FIRST_ITEM;
			if (!Singleton<PlayerData>.Instance.selfData.IsMan ())
				id += 78;
			result.Add (Singleton<PlayerData>.Instance.GetBag ().AddItem (new ItemInfo (id, 1, true), false, false));
		}else
		{
			result.Add (DrawOne (true, blueGoldWeigth, totalTenGoldWeight, 1));
		}
        Singleton<BatNet>.Instance.SaveAllItem();
		return result;
	}
	
	public List<ItemInfo> DaimondDrawTen ()
	{
        List<ItemInfo> result = new List<ItemInfo> ();
		for (int i = 0; i < 9; i++) {
			result.Add (DrawOne (false));
		}

        if (!DaimondFirst)
        {
            int id = GameConfig.DAIMOND_TENDRAW_FIRST_ITEM;
            if (!Singleton<PlayerData>.Instance.selfData.IsMan())
                id += 78;
            result.Add(Singleton<PlayerData>.Instance.GetBag().AddItem(new ItemInfo(id, 1, true), false, false));
        }else
		{
			result.Add(DrawOne(false, mercaneraWeigth, totalTenDaimondWeight, 1));
		}
        Singleton<BatNet>.Instance.SaveAllItem();
        return result;
	}
	
	public bool CheckAllowShowRed ()
	{
		// Reads the PlayerData singleton's LuckDrawInfo, not this instance. Gold needs a remaining
		// free draw and a full timer; daimond needs only its timer.
		if (Singleton<PlayerData>.Instance.GetLuckDraw ().AllowFreeGoldDraw () && Singleton<PlayerData>.Instance.GetLuckDraw ().GetFreeGoldTime () >= GameConfig.FREE_GOLD_TIME) { 
			return true;
		}
		
		if (Singleton<PlayerData>.Instance.GetLuckDraw ().GetFreeDaimondTime () >= GameConfig.FREE_DAIMOND_TIME) {
			return true;
		}
		
		return false;
	}
	
	public bool AllowFreeGoldDraw ()
	{
		if (luckDrawCount > 0) {
			return true;
		}
		return false;
	}
	
	public int GetLuckDrawCount ()
	{	
		return luckDrawCount;
	}
	
	public int GetFreeGoldTime ()
	{
		return freeGoldDrawTime;
	}
	
	public int GetFreeDaimondTime ()
	{
		return freeDaimondDrawTime;
	
	}

	List<WeightConfig> baseList;
}
