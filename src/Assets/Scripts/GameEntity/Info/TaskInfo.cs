/*
 * Holds one task's state and its per-day progress count, with goal, requirement and rewards read
 * from GameDB's TaskConfig by id. CheckNeedOpen dispatches on the config's TypeName to a check
 * that moves the task to state 4 when its goal is met. Most of those checks are gated by
 * AllowOpen: state 1 and a role level of at least OpenID. GetReward pays gold, diamonds, an
 * optional item and liveness, then sets state 5; Reset returns the task to state 1 with zero
 * progress.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class TaskInfo : BaseInfo
{
	/// <summary>
	/// Labels are indexed by TypeName minus one, so GetTaskType needs TypeName from 1 to 19.
	/// </summary>
	private string[] TaskTypes = new string[]
	{
		"关卡",
		"体力",
		"战魂",
		"封印",
		"秘籍",
		"技能",
		"装备",
		"佣兵",
		"点金手",
		"竞技场",
		"扫荡卷",
		"宝箱",
		"活动副本",
		"月卡",
		"等级",
		"每日普通副本",
		"每日精英副本",
		"佣兵数量",
		"佣兵进阶"
	};

	private int dayCount;

	public TaskInfo(int id)
	{
		this.gv = id;
		this.eState = 1;
		this.dayCount = 0;
	}

	public TaskInfo(nTaskData td)
	{
		this.gv = td.id;
		this.eState = td.eState;
		this.dayCount = td.dayCount;
	}

	public int GetActive()
	{
		return this.GetConfig().Active;
	}

	public void Reset()
	{
		this.eState = 1;
		this.dayCount = 0;
	}

	public int GetDayCount()
	{
		return this.dayCount;
	}

	/// <summary>
	/// Counts progress only when ty equals this task's TypeName; e.g. AddCondition(6, 1) from a
	/// skill level-up feeds type 6 tasks.
	/// </summary>
	public void AddCondition(int ty, int ct)
	{
		if (this.GetTypeName() == ty)
		{
			this.dayCount += ct;
		}
	}

	public bool IsCountTask()
	{
		return (this.GetTypeName() >= 3 && this.GetTypeName() <= 10) || (this.GetTypeName() == 12 || this.GetTypeName() == 13 || this.GetTypeName() == 16 || this.GetTypeName() == 17);
	}

	public bool CheckNeedOpen()
	{
		switch (this.GetTypeName())
		{
		case 1:
			return this.CheckOpenLevel();
		case 2:
			return this.CheckGetPower();
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
		case 10:
		case 12:
		case 13:
		case 16:
		case 17:
			return this.CheckCountTask();
		// Type 11, and type 14 while a month card is held, become claimable whenever not yet
		// claimed (state 5), without AllowOpen's level gate.
		case 11:
			if (this.eState != 5)
			{
				this.eState = 4;
				return true;
			}
			break;
		case 14:
			if (Singleton<PlayerData>.Instance.HasMonthCard() && this.eState != 5)
			{
				this.eState = 4;
				return true;
			}
			break;
		case 15:
			return this.CheckRoleLv();
		case 18:
			return this.CheckMercenary();
		case 19:
			return this.CheckMercenaryStarLv();
		}
		return false;
	}

	private bool CheckRoleLv()
	{
		if (this.AllowOpen() && Singleton<PlayerData>.Instance.selfData.GetLv() >= this.GetCondition())
		{
			this.eState = 4;
			return true;
		}
		return false;
	}

	private bool CheckMercenaryStarLv()
	{
		if (this.AllowOpen() && Singleton<PlayerData>.Instance.GetMercenaryById(this.GetCondition()).GetStarLv() >= this.GetCount())
		{
			this.eState = 4;
			return true;
		}
		return false;
	}

	private bool CheckMercenary()
	{
		if (this.AllowOpen() && Singleton<PlayerData>.Instance.HasMercenarCount() >= this.GetCount())
		{
			this.eState = 4;
			return true;
		}
		return false;
	}

	private bool CheckCountTask()
	{
		if (this.AllowOpen() && this.dayCount >= this.GetCount())
		{
			this.eState = 4;
			return true;
		}
		return false;
	}

	private bool CheckGetPower()
	{
		if (this.eState == 1 || this.eState == 4)
		{
			// Hour 0 counts as 24, so a window can run to midnight. The window includes Condition
			// and excludes Count; e.g. Condition 12, Count 14 accepts hours 12 and 13. Outside the
			// window an unclaimed task falls back to state 1.
			int hour = GameTimer.GetServerDataTime().Hour;
			if (hour == 0)
			{
				hour = 24;
			}
			if (hour >= this.GetCondition() && hour < this.GetCount())
			{
				this.eState = 4;
				return true;
			}
			this.eState = 1;
			return false;
		}
		return false;
	}

	/// <summary>
	/// Only tests whether a claimable task is still inside its hour window; it changes no state.
	/// </summary>
	public bool CheckGetPowerTask()
	{
		if (this.eState == 4)
		{
			int hour = GameTimer.GetServerDataTime().Hour;
			if (hour == 0)
			{
				hour = 24;
			}
			return hour >= this.GetCondition() && hour < this.GetCount();
		}
		return false;
	}

	private bool CheckOpenLevel()
	{
		if (this.AllowOpen())
		{
			LevelInfo levelById = Singleton<PlayerData>.Instance.GetlevelById(this.GetCondition());
			// The goal is met once the level with id Condition has at least one star; no level
			// record means not met.
			if (levelById != null && levelById.GetStar() > 0)
			{
				this.eState = 4;
				return true;
			}
		}
		return false;
	}

	private TaskConfig GetConfig()
	{
		return GameDB.GetTaskConfig(this.gv);
	}

	public int GetTypeName()
	{
		return this.GetConfig().TypeName;
	}

	public string GetTaskType()
	{
		return Singleton<TextTool>.Instance.LanguageForNGUI(this.TaskTypes[this.GetTypeName() - 1]);
	}

	public bool AllowOpen()
	{
		return this.eState == 1 && Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetLv(false) >= this.GetOpenID();
	}

	public int GetType()
	{
		return this.GetConfig().Type;
	}

	public string GetDescribe()
	{
		if (this.GetTypeName() == 15)
		{
			return Singleton<TextTool>.Instance.LanguageForNGUI("达到") + GameDB.GetRoleTitle(this.GetCondition());
		}
		return Singleton<TextTool>.Instance.LanguageForNGUI(this.GetConfig().Describe);
	}

	public int GetCondition()
	{
		return this.GetConfig().Condition;
	}

	public int GetCount()
	{
		return this.GetConfig().Count;
	}

	public int GetOpenID()
	{
		return this.GetConfig().OpenID;
	}

	public int GetGoldReward()
	{
		return this.GetConfig().GoldReward;
	}

	public int GetDiamondReward()
	{
		return GameConfig.GetDaimond(this.GetConfig().DiamondReward);
	}

	public int GetItemID()
	{
		return this.GetConfig().ItemID;
	}

	public int GetItemCount()
	{
		// Type 11 gives the ticket count PlayerData currently allows, type 14 converts the
		// configured count through GetDaimond, and other types use the configured count.
		if (this.GetTypeName() == 11)
		{
			return Singleton<PlayerData>.Instance.AllowRevMopupTickets();
		}
		if (this.GetTypeName() == 14)
		{
			return GameConfig.GetDaimond(this.GetConfig().ItemCount);
		}
		return this.GetConfig().ItemCount;
	}

	public void GetReward()
	{
		Singleton<PlayerData>.Instance.AddGold(this.GetGoldReward());
		Singleton<PlayerData>.Instance.AddDaimond(this.GetDiamondReward());
		if (this.GetTypeName() == 14)
		{
			// Month-card rewards also add the diamond amount as VIP experience.
			Singleton<PlayerData>.Instance.AddVipExp(this.GetDiamondReward());
		}
		if (this.GetItemID() != 0)
		{
			ItemInfo itemInfo = new ItemInfo(this.GetItemID(), this.GetItemCount(), true);
			Singleton<PlayerData>.Instance.GetBag().AddItem(itemInfo, false, false);
		}
		Singleton<PlayerData>.Instance.AddTaskLiveness(this.GetConfig().Active);
		// State 5 is what stops types 11 and 14 from reopening in CheckNeedOpen.
		this.eState = 5;
	}
}
