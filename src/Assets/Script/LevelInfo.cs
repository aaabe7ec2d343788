/*
 * Holds one level's per-player progress (stars, first-clear flag, sweep and refresh counters,
 * share-reward flag) in ObscuredInt fields, and reads everything else from the level's LevelConfig
 * looked up through GameDB. Counters change in memory only, while SetFrist and SetIsReceive
 * persist straight away through BatNet.SaveLevels. Drop methods roll each of the four configured
 * drop slots, swap equipment ids for non-male players, add the results to the bag and then save
 * all items once.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

public class LevelInfo : BaseInfo
{
	ObscuredInt star;//星数
    /// <summary>
    /// Starts at 0; the id-based constructor also sets it to 0 for level 1.
    /// </summary>
    ObscuredInt isFrist = 0;
	ObscuredInt rushCount;//已经快速扫荡次数
	ObscuredInt refreshCount;//刷新次数
	
	ObscuredInt isReceive;//是否领取了分享的奖励


	/// <summary>
	/// Restores a level from saved data, copying every tracked field, including eState and gv from
	/// the base class.
	/// </summary>
	public LevelInfo (nLevelData nd)
	{
		 gv = nd.id;
		 eState = nd.eState;
		 star = nd.star;
         isFrist = nd.isFrist;
		 rushCount = nd.rushCount;
		 refreshCount = nd.refreshCount;
		 isReceive = nd.isReceive;
	}
	
	/// <summary>
	/// Builds a fresh level with eState 0, except level 1, which starts with eState 1.
	/// </summary>
	public LevelInfo (int id)
	{
		eState = 0;
		gv = id;
		if (id == 1) {
            isFrist = 0;
			eState = 1;
        }
	}
    //获取已经快速扫荡次数
    public int GetRushCount()
    {
		return rushCount;
	}
    //添加快速扫荡次数
    public void AddRushCount()
    {
        rushCount++;
    }
    //重置快速扫荡次数
    public void ResetRushCount()
    {
        rushCount = 0;
    }
    //重置刷新次数
    public void ResetRefreshCount()
    {
        refreshCount = 0;
    }
    //获取剩余快速扫荡次数
    public int GetRemaingRushCount()
    {
		// Nothing clamps the result, so it goes negative once rushCount passes
		// GameConfig.RUSH_COUNT.
		return GameConfig.RUSH_COUNT - rushCount;
	}
    //获取刷新次数
    public int GetRefreshCount()
    {
		return refreshCount;
	}
    //添加刷新次数
    public void AddRefreshCount()
    {
		refreshCount ++;
	}
    //设置当前关卡所获得的星数
    public void SetStar (int st)
	{
		// Keeps only the best result: with 2 stored, SetStar(1) leaves 2 and SetStar(3) stores 3.
		if (star < st) {
			star = st;
		}
	}

    //是否首通过了关卡
    public void SetFrist(int st)
    {
        this.isFrist = st;
        // Saves the levels right after the change; the rush and refresh counters are not saved
        // here.
        Singleton<BatNet>.Instance.SaveLevels();
    }

    public int GetIsFrist()
    {
        return isFrist;
    }
    //设置是否领取了分享的奖励
    public void SetIsReceive(int value)
	{
		this.isReceive = value;
        Singleton<BatNet>.Instance.SaveLevels();
	}
	public int GetIsReceive()
	{
		return isReceive;
    }
    /// <summary>
    /// 是否是普通关卡
    /// </summary>
    /// <returns></returns>
    public bool IsNormalLevel ()
	{	
		if (GetLevelType () == LevelType.NORMAL) {	
			return true;	
		}
		return false;
	}
    /// <summary>
    /// 是否是困难副本
    /// </summary>
    /// <returns></returns>
    public bool IsHardLevel ()
	{
		if (GetLevelType () == LevelType.HARD) {
			return true;	
		}
		return false;
	}
    /// <summary>
    /// 获取关卡类型
    /// </summary>
    /// <returns></returns>
    public LevelType GetLevelType ()
	{
		// Casts the raw config Type to LevelType, so IsNormalLevel and IsHardLevel depend on the
		// config values matching the enum.
		return (LevelType)GetConfig ().Type;
	}
    /// <summary>
    /// 关卡获得的星数
    /// </summary>
    /// <returns></returns>
    public int GetStar ()
	{
		return star;
	}
    /// <summary>
    /// 解锁关卡需要的玩家等级
    /// </summary>
    /// <returns></returns>
    public int NeedRoleLv ()
	{
		return GetConfig().OpenLv;
	}

    private LevelConfig GetConfig()
    {
        // Looks the config up again on every call, so a changed GameDB entry shows through at
        // once.
        return GameDB.GetLevelConfig (gv);
    }
    /// <summary>
    /// 关卡对应的地图id
    /// </summary>
    /// <returns></returns>
    public int GetMapID ()
	{
		return GetConfig().MapID;
	}
    /// <summary>
    /// 关卡代表地图id下的子编号（一般是1-2-3），区别普通关卡和困
    /// 难关卡
    /// </summary>
    /// <returns></returns>
    public int GetLevelID ()
	{
		return GetConfig().LevelID;
	}
    //获取关卡对应的地图简介
    public string GetMapNote ()
	{
		return GetConfig().MapNote;
	}
    //获取关卡简介
    public string GetLevelNote ()
	{
		return GetConfig().LevelNote;
	}
    /// <summary>
    /// 关卡p的对应剧情id
    /// </summary>
    /// <returns></returns>
    public int GetStoryId ()
	{	
		// The story id depends on the player's sex, so map text and story differ per character.
		if (Singleton<PlayerData>.Instance.selfData.IsMan()) {
			return GetConfig().ManStoryId;	
		}
		return GetConfig().GirlStoryId;
	}
    public int GetGoldReward()
    {
        // Config gold scaled by the player's reward multiplier, e.g. 100 gold with multiplier 2
        // gives 200.
        return GetConfig().GoldReward * Singleton<PlayerData>.Instance.GetMultReward();
    }

    public string GetMapDesc ()
	{
		string result = string.Empty;
		PlotInfo pinfo = new PlotInfo (GetStoryId());
		result += pinfo.GetName();
		result += "\n";
		// Follows the plot chain through GetNext1 until it returns 0, putting each plot name on
		// its own line.
		while (pinfo.GetNext1() != 0) {
			pinfo = new PlotInfo (pinfo.GetNext1());
			result += pinfo.GetName ();
			result += "\n";
		}

		// Strips every '|' from the joined names before returning.
		while (result.IndexOf ("|") != -1) {
			result = result.Replace ("|", string.Empty);
		}
		return result;
	}

    public int GetMaxCount ()
	{
		int result = -1;
		// Types 2 and 3 give 3; types 1 and 4, and any other type, give -1.
		switch (GetConfig().Type) {
		case 1:
			result = -1;
			break;
			
		case 2:
			result = 3;
			break;
			
		case 3:
			result = 3;
			break;
		
		case 4:
			//世界boss
			result = -1;
			break;
		}
		return result;
	}
    //根据关卡的类型决定进一个关卡需要消耗的体力值
    //普通关卡每次进入关卡，就会减少6点体力值
    //困难关卡每次进入关卡，会减少12点体力
    //限时关卡
    //世界boss
    public int GetEnergy ()
	{
		int result = 0;
		// Type 3 costs 5 and type 4 costs 0; any type not listed also costs 0.
		switch (GetConfig().Type) {
		case 1:
			result = 6;
			break;
			
		case 2:
			result = 12;
			break;
			
		case 3:
			result = 5;
			break;
		
		case 4:
			//世界boss
			result = 0;
			break;
		}
		return result;
	}
	//打完一个普通关卡后的掉落可能出现的物品，第一界面展示用
    public List<ItemInfo> GetMaybeGameAward ()
	{
		List<ItemInfo> result = new List<ItemInfo> ();
		// Lists every configured drop with no random roll; a slot id of 0 means the slot is empty.
		if (GetConfig().EquDropID1 != 0) {
			ItemInfo info = new ItemInfo (GetConfig().EquDropID1);
			result.Add (GetItemInfo (info));
		}
        //存在掉落二级装备的物品
        if (GetConfig().EquDrop2ID != 0) {
			ItemInfo info2 = new ItemInfo (GetConfig().EquDrop2ID);
			result.Add (GetItemInfo (info2));
		}
        //存在掉落三级装备的物品
        if (GetConfig().EquDropID3 != 0) {
			ItemInfo info3 = new ItemInfo (GetConfig().EquDropID3);
			result.Add (GetItemInfo (info3));
		}
        //存在掉落四级装备的物品
        if (GetConfig().EquDropID4 != 0) {
			ItemInfo info4 = new ItemInfo (GetConfig().EquDropID4);
			result.Add (GetItemInfo (info4));
		}
		return result;
	}
    //打完一个普通关卡掉落的物品（扫荡界面用）
    public List<ItemInfo> GetGameAward ()
	{
		List<ItemInfo> result = new List<ItemInfo> ();
		// Odds of 1 or more always pass the roll, since Random.Range(0f, 1f) never exceeds 1.
		if (RandomChoose (GetConfig().EquOdds1) && GetConfig().EquDropID1 != 0) {
			int count = 1;
			if (GetConfig().EquOdds1 > 1f)
				count = (int)GetConfig().EquOdds1;
			count = count * Singleton<PlayerData>.Instance.GetMultReward();
			ItemInfo info = new ItemInfo (GetConfig().EquDropID1, count, true);
			result.Add (GetItemInfo (info));
		}
		if (RandomChoose (GetConfig().EquOdds2) && GetConfig().EquDrop2ID != 0) {
			int count = 1;
			if (GetConfig().EquOdds2 > 1f)
				count = (int)GetConfig().EquOdds2;
			count = count * Singleton<PlayerData>.Instance.GetMultReward();
			ItemInfo info = new ItemInfo (GetConfig().EquDrop2ID, count, true);
			result.Add (GetItemInfo (info));
		}
		
		if (RandomChoose (GetConfig().EquOdds3) && GetConfig().EquDropID3 != 0) {
			int count = 1;
			if (GetConfig().EquOdds3 > 1f)
				count = (int)GetConfig().EquOdds3;
			count = count * Singleton<PlayerData>.Instance.GetMultReward();
			ItemInfo info = new ItemInfo (GetConfig().EquDropID3, count, true);
			result.Add (GetItemInfo (info));
		}
		
		if (RandomChoose (GetConfig().EquOdds4) && GetConfig().EquDropID4 != 0) {
			int count = 1;
			if (GetConfig().EquOdds4 > 1f)
				count = (int)GetConfig().EquOdds4;
			count = count * Singleton<PlayerData>.Instance.GetMultReward();
			ItemInfo info = new ItemInfo (GetConfig().EquDropID4, count, true);
			result.Add (GetItemInfo (info));
		}
		//没有掉落时给出概率最高的物品
		if (result.Count < 1) {
			// Fallback so a sweep never comes back empty: picks the slot with the highest positive
			// odds and a non-zero id, giving one item times the multiplier.
			List<float> odds = new List<float> () { GetConfig().EquOdds1, GetConfig().EquOdds2, GetConfig().EquOdds3, GetConfig().EquOdds4 };
			List<int> ids = new List<int> () { GetConfig().EquDropID1, GetConfig().EquDrop2ID, GetConfig().EquDropID3, GetConfig().EquDropID4 };
			int index = 0;
			float x = 0;
			for (int i = 0; i < odds.Count; i++) {
				if (odds [i] > x && ids [i] != 0) {
					x = odds [i];
					index = i;
				}
			}
			int count = 1;
			count = count * Singleton<PlayerData>.Instance.GetMultReward();
			ItemInfo info = new ItemInfo (ids [index], count, true);
			result.Add (GetItemInfo (info));
		}
		
		List<ItemInfo> tempResult = new List<ItemInfo> ();
		for (int i = 0; i < result.Count; i++) {
			// Returns what the bag reports back from AddItem, not the rolled items themselves.
			tempResult.Add (Singleton<PlayerData>.Instance.GetBag ().AddItem (result [i], false, false));			
		}
		// Saves all items once, after every drop has been added.
		Singleton<BatNet>.Instance.SaveAllItem();
		return tempResult;
	}
	
	ItemInfo GetItemInfo (ItemInfo info)
	{
		ItemInfo result = info;
		// For non-male players, equipment and equipment chips map to the id plus 78, keeping count
		// and new flag.
		if (info.GetItemType () == ItemType.EQUIP || info.GetItemType () == ItemType.EQUIP_CHIP) {
			if (!Singleton<PlayerData>.Instance.selfData.IsMan ()) {
				result = new ItemInfo (info.GetId () + 78, info.GetNum (), info.IsNewItem ());
			}
		}
		return result;
	}
    /// <summary>
    /// 随机获取概率
    /// </summary>
    /// <param name="odds"></param>
    /// <returns></returns>
    bool RandomChoose (float odds)
	{
		if (Random.Range (0f, 1f) <= odds) {
			return true;
		}
		return false;
	}
    //获取概率参数，如果不足1，获取概率值
    //大于1去整数部分，然后小于1，获取概率值
    int GetCount (float odds)
	{
		int count = 0;
		// Whole units of odds each give one item, e.g. 2.3 gives 2 and leaves 0.3 as the chance of
		// a third.
		while (odds > 1) {
			odds--;
			count++;
		}
		if (Random.value < odds) {
			count ++;
		}
		return count;
	}
}
