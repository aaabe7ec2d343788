/*
 * Times the opening of a treasure chest whose type selects its wait in hours. StartOpen records
 * the start time, zeroes elapsed time, sets state 3 and saves through BatNet. While in state 3,
 * TimeReset adds elapsed time, and a chest loaded in state 3 recomputes elapsed time from its
 * saved start. TimeToDiamond prices skipping the remaining wait.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class TreasureInfo : BaseInfo
{
	private int type;

	/// <summary>
	/// Hours to open, indexed by type, so type must be 0 to 3; type 0 needs no wait.
	/// </summary>
	private int[] needTime = new int[]
	{
		0,
		3,
		8,
		12
	};

	public TreasureInfo(int type)
	{
		this.type = type;
		this.startLevTime = GameTimer.getTime();
		this.useTime = 0f;
		this.eState = 5;
	}

	public TreasureInfo(nTreasureData da)
	{
		this.eState = da.eState;
		this.type = da.type;
		this.startLevTime = da.startTime;
		this.useTime = 0f;
		if (this.eState == 3)
		{
			this.useTime = (float)GameTimer.ComputeUseTime(da.startTime);
		}
	}

	public void TimeReset(int timeDiff)
	{
		if (this.eState == 3)
		{
			this.useTime += (float)timeDiff;
		}
	}

	public void StartOpen()
	{
		this.startLevTime = GameTimer.getTime();
		this.useTime = 0f;
		this.eState = 3;
		this.SavePro();
	}

	public void Open()
	{
		this.useTime = 0f;
	}

	public int GetUseTime()
	{
		return (int)(float)this.useTime;
	}

	public int GetType()
	{
		return this.type;
	}

	public int GetOpenNeedHours()
	{
		return this.needTime[this.type];
	}

	public int TimeToDiamond()
	{
		if (this.GetRemainigTimes() <= 0)
		{
			return 0;
		}
		// Remaining time is charged per 180 units, scaled by DAIMOND_SCALE and rounded up; e.g.
		// 3600 remaining at scale 1 costs 20.
		return Mathf.CeilToInt(this.GetRemainigTimes() / 180f * GameConfig.DAIMOND_SCALE);
	}

	protected override int GetLevupNeedTime()
	{
		// The player's multiplier shortens the wait; a multiplier of 2 turns an 8-hour (28800 s)
		// wait into 14400.
		return this.GetOpenNeedTime() / Singleton<PlayerData>.Instance.GetMultExp();
	}

	protected override void ProcLevup()
	{
	}

	public int GetOpenNeedTime()
	{
		return this.GetOpenNeedHours() * 60 * 60;
	}

	protected override void SavePro()
	{
		Singleton<BatNet>.Instance.SaveTreasure();
	}
}
