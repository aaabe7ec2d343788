/*
 * Tracks one achievement's claim state and decides from live player data whether it has been
 * earned. CheckNeedOpen reads the configured type and sends control to one Check method, which
 * compares a PlayerData figure against the configured Count. The state moves from 0 to 8
 * (WAITOPEN) when met, later to ALLOWGET via SetAllowget and to ISGET when GetAchieveReward pays
 * out. Every config value is read fresh from GameDB through the id in gv.
 */
using UnityEngine;

public class AchieveInfo : BaseInfo {
	
	public AchieveInfo(int _id,int st)
	{ 
		gv = _id;
		eState = st;
	}
	public AchieveInfo(nAchieveData da)
	{ 
		gv = da.id;
		eState = da.eState;
	}
	/// <summary>
	/// Fires only while the state is still 0 (CLOSE), so a finished achievement is never
	/// re-triggered. It then sets 8, the WAITOPEN value from BaseInfo. Every Check method below
	/// follows this same rule.
	/// </summary>
	private bool CheckKill()
	{
		 
		if(Singleton<PlayerData>.Instance.GetKillCount() >= GetCount()&&GetState()==0)
		{
			eState = 8;
			return true;
		}
		return false;
	}
	private bool CheckStage()
	{
		// Here Count is a level id rather than an amount; the level counts as cleared once it has
		// at least one star.
		LevelInfo level = Singleton<PlayerData>.Instance.GetlevelById(GetCount());
		if(level!=null&&level.GetStar()>0&&GetState()==0)
		{		
			eState = 8;
			return true;
		}
		return false;
	}
	private bool CheckMoney()
	{
		if(Singleton<PlayerData>.Instance.GetGold()>=GetCount()&&GetState()==0)
		{
			eState = 8;
			return true;
		}
		return false;
	}
	private bool CheckExrecise()
	{
		// Count names an exercise item in the bag; that item's param, shifted by 14 for the woman
		// role, gives the exercise id whose state is tested.
		ItemInfo item = Singleton<PlayerData>.Instance.GetBag().GetExreciseById(GetCount());
		int adds =0;
		if(Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetRoleId()  == GameConfig.WOMAN_PLAYER)
			adds = 14;
		if(item != null && Singleton<PlayerData>.Instance.selfData.GetExrecisesById(item.GetParam() + adds).GetState() !=0 && GetState() == 0)
		{		
			eState = 8;
			return true;
		}
		return false;
	}
	private bool CheckSkill()
	{ 
		if(Singleton<PlayerData>.Instance.selfData.GetSkill(GetCount())!=null && Singleton<PlayerData>.Instance.selfData.GetSkill(GetCount()).GetState()!=0 && GetState()==0)
		{ 
			eState = 8;
			return true;
		}
		return false;
	}
	private bool CheckFighter()
	{
		if(Singleton<PlayerData>.Instance.selfData.GetFight().GetLv()>=GetCount()&&GetState()==0)
		{ 
			eState = 8;
			return true;
		}
		return false;
	}
	private bool CheckInforce()
	{
		if(Singleton<PlayerData>.Instance.selfData.GetForceInfo().GetLv()>=GetCount()&&GetState()==0)
		{
			eState = 8;
			return true;
		}
		return false;
	}
	private bool CheckEquip()
	{
		if(Singleton<PlayerData>.Instance.GetBag().HasSuit(GetCount())&&GetState()==0)
		{
			eState = 8;
			return true;
		}
		return false;
	}
	private bool CheckMercenary()
	{
		// The mercenary must exist and be in a state other than CLOSE or TRY, so trial mercenaries
		// do not count.
		ItemInfo item = Singleton<PlayerData>.Instance.GetBag().GetMercenaryById(GetCount());
		if(item!=null && Singleton<PlayerData>.Instance.GetMercenaryById(item.GetParam())!= null&&Singleton<PlayerData>.Instance.GetMercenaryById(item.GetParam()).GetState()!=CLOSE && Singleton<PlayerData>.Instance.GetMercenaryById(item.GetParam()).GetState()!=TRY && GetState()==0)
		{ 
			eState = 8;
			return true;
		}
		return false;
	}

	public void SetAllowget(){ 
		eState =	ALLOWGET ;
	}
	/// <summary>
	/// Types outside 1–9 return false and leave the state as it is.
	/// </summary>
	public bool CheckNeedOpen()
	{
		switch (GetType())
		{
			case 1:
				return CheckKill();
			case 2:
					return CheckStage();
			case 3:
						return CheckMoney();
			case 4:
						return CheckExrecise();
			case 5:
						return CheckSkill();
			case 6:
						
						return CheckFighter();
			case 7:
						return CheckInforce();
			case 8:
						return CheckEquip();
			case 9:
						return CheckMercenary();
		} 
		return false;
	}
	/// <summary>
	/// The state is set to ISGET before the gold and diamond items are added, and only then are
	/// achievements saved, so the saved copy holds both the new state and the rewards.
	/// </summary>
	public void GetAchieveReward()
	{ 
		eState = ISGET;
		Singleton<PlayerData>.Instance.GetBag().AddItem(new ItemInfo(GameConfig.GOLD_ITEMID,GetGoldReward(),true),true,false);
		Singleton<PlayerData>.Instance.GetBag().AddItem(new ItemInfo(GameConfig.DAIMOND_ITEMID,GetDiamondReward(),true),true,false);
		Singleton<BatNet>.Instance.SaveAchievements();
	}
	 AchieveConfig GetConfig()
	{
		return GameDB.GetAchieveConfig(gv);
	} 

	//类型  1为击杀，2为通关阶段，3为金钱，4为修炼，5为技能，6为战力，7为内功,8装备，9战士
	public int GetType()
	{
		return GetConfig().Type;
	}
	public string GetTypeName()
	{
		return Singleton<TextTool>.Instance.LanguageForNGUI(GetConfig().TypeName);
	}
	public string GetDescribe()
	{
		return Singleton<TextTool>.Instance.LanguageForNGUI(GetConfig().Describe);
	}
	public int GetCount()
	{
		return GetConfig().Count;
	}
	public int GetGoldReward()
	{
		return GetConfig().GoldReward;
	}
	public int GetDiamondReward()
	{  
		// The configured diamond value goes through GameConfig.GetDaimond and is truncated toward
		// zero when cast to int.
		float val = GameConfig.GetDaimond(GetConfig().DiamondReward);
        return (int)val;
	}
	public int Points()
	{
		return GetConfig().Points;
	}
	public void save()
	{
	}
}
