/*
 * Holds one player's event data: double-exp, double-drop and mercenary-trial time windows, six
 * upgrade-reward flags and the one-time purple equipment reward. Both constructors build the
 * purple candidate list from GameDB through PlayerData, so the player's own data must already be
 * loaded. Reward setters write the flag and save at once through BatNet.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynPartyInfo  {
	private List<ItemInfo> purpleItems;//紫色装配
	private bool isGetPurpleReward;
	private bool[] upgradeReward;
	private long doubleExpEndTime;//双倍经验结束时间
	private long doubleExpStartTime;
	private long doubleDropEndTime;//双倍掉落结束时间
	private long doubleDropStartTime;
	private long merTryEndTime;//佣兵体验时间
	private long merTryStartTime;
    private long teamEndTime;//组队倒计时
	public DynPartyInfo(){
		InitPurple();
		upgradeReward = new bool[6];
	}
	public DynPartyInfo(nDynPartyInfo dn){
		InitPurple();
		// With no saved data, all six reward flags start false. Otherwise the saved array is used
		// as it stands.
		if(dn == null){
			upgradeReward = new bool[6];
			isGetPurpleReward = false;
		}else{
			upgradeReward = dn.upgradeReward;
			isGetPurpleReward = dn.isGetPurpleReward;
		}
	}
	public void SetDoubleExpTime(long start,long end){
		doubleExpStartTime = start;
		doubleExpEndTime = end;
	}
	public long DoubleExpEndTime(){
		return doubleExpEndTime;
	}
	public long DoubleExpStartTime(){
		return doubleExpStartTime;
	}
	public void SetDoubleDropTime(long start,long end){
		doubleDropStartTime = start;
		doubleDropEndTime = end;
	}
	public long DoubleDropEndTime(){
		return doubleDropEndTime;
	}
	public long DoubleDropStartTime(){
		return doubleDropStartTime;
	}
	public void SetMerTryTime(long start,long end){
		merTryStartTime = start;
		merTryEndTime = end;
	}
	public long MerTryEndTime(){
		return merTryEndTime;
	}
	public long MerTryStartTime(){
		return merTryStartTime;
	}
	public int GetDoubleExpTime(){
		// Seconds left in the window, floored at 0 once it has ended.
		int timeDiff = (int)(doubleExpEndTime - GameTimer.getTime());
		if(timeDiff < 0)
			timeDiff = 0;
		return timeDiff;
	}
	public int GetMerTryTime(){
			// Returns 0 before the trial window starts, so a future window reads the same as an
			// expired one.
			if(merTryStartTime > GameTimer.getTime()){
				return 0;
			}
			int timeDiff = (int)(merTryEndTime - GameTimer.getTime());
			if(timeDiff < 0)
				timeDiff = 0;
			return timeDiff;

	}
	public bool[] GetUpgradeReward(){
		return upgradeReward;
	}
	
	public void SetUpgradeReward(int index){
		// index must lie within the flag array, 0–5 for a newly created one.
		upgradeReward[index] = true;	
		Singleton<BatNet>.Instance.SaveDynParty();
	}
	//紫色装配
    public bool IsGetPurpleReward(){
        return isGetPurpleReward;
    }
	public ItemInfo GetPurpleItem(){
		// The int overload of Random.Range excludes the upper bound, so any list entry can be
		// picked. The list must be non-empty. Calling this marks the reward as taken and saves at
		// once.
		int index = Random.Range(0,purpleItems.Count);
		isGetPurpleReward = true;
		Singleton<BatNet>.Instance.SaveDynParty();
		return purpleItems[index];
	}

	private void InitPurple(){
		List<WeightConfig> equProps = GameDB.GetWeightConfigs();
		
		List<ItemInfo> equs = new List<ItemInfo>();
		int i = 1;
		// Gender filter: 1 for the default role and 2 for the woman role. Configs with man 0 suit
		// both roles.
		if(Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetRoleId() == GameConfig.WOMAN_PLAYER)
		{ 
			i = 2;
		}
		for(int j=0; j<equProps.Count; j++){
			if(equProps[j].man == 0 || equProps[j].man == i)
			equs.Add(new ItemInfo(equProps[j]._id,1,1,equProps[j].Rare));
		}
        
		purpleItems = new List<ItemInfo>();
		for(int j = 0; j< equs.Count; j++)
		{ 
			if(equs[j].GetItemType()==ItemType.EQUIP)
			{  
			   EquConfig eq = equs[j].GetEquipConfig();
               // Only equipment whose config Rare lies between 6 and 9 inclusive becomes a
               // candidate.
               if(eq.Rare >= 6 && eq.Rare <= 9){ 
					purpleItems.Add(equs[j]);
               }
			}
		}
	}
}
