/*
 * Tracks a monthly sign-in calendar: which day's reward may be claimed, which day was reached, and
 * when the last claim happened. GetSignReward puts one item in the player's bag and advances
 * currentSignIndex. ResetSignReward clears the claim time and advances allowSignIndex. Claiming is
 * allowed only while the two indexes match, and both mutators persist through
 * BatNet.SaveSignReward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SignRewardInfo
{
	private long signRewardTime;

	private List<ItemInfo> signList;

	private int allowSignIndex = 1;

	private int currentSignIndex = 1;

	private int month = 1;

	public SignRewardInfo(nSignRewardInfo sn)
	{
		this.signRewardTime = sn.signRewardTime;
		this.allowSignIndex = sn.allowSignIndex;
		this.currentSignIndex = sn.currentSignIndex;
		this.month = sn.month;
	}

	public SignRewardInfo()
	{
		this.signRewardTime = 0L;
		this.allowSignIndex = 1;
		this.currentSignIndex = 1;
		this.month = 1;
	}

	public void SetRewardList(List<ItemInfo> list)
	{
		this.signList = list;
	}

	public List<ItemInfo> GetRewardList()
	{
		return this.signList;
	}

	public int GetMonth()
	{
		return this.month;
	}

	public long GetSignTime()
	{
		return this.signRewardTime;
	}

	public int GetAllowSignIndex()
	{
		return this.allowSignIndex;
	}

	public int GetCurrentSignIndex()
	{
		return this.currentSignIndex;
	}

	/// <summary>
	/// Clears the claim time, and moves allowSignIndex forward only if the reward was already
	/// taken, which leaves the indexes different. It wraps from 30 back to 1; e.g. allow 5, current
	/// 6 becomes allow 6, and claiming is allowed again.
	/// </summary>
	public void ResetSignReward()
	{
		this.signRewardTime = 0L;
		if (!this.AllowGetSignReward())
		{
			this.allowSignIndex++;
			if (this.allowSignIndex > 30)
			{
				this.allowSignIndex = 1;
			}
		}
		Singleton<BatNet>.Instance.SaveSignReward();
	}

	public bool AllowGetSignReward()
	{
		return this.allowSignIndex == this.currentSignIndex;
	}

	public void GetSignReward(SignRewardItem it)
	{
		Debug.Log(it.GetItemInfo().GetName());
		it.ResetItemInfo(Singleton<PlayerData>.Instance.selfData.bag.AddItem(it.GetItemInfo(), true, false));
		this.currentSignIndex++;
		// Wraps once the index reaches the reward list count; with 31 entries, index 30 becomes 31
		// and then 1. SetRewardList must have been called before a claim.
		if (this.currentSignIndex >= this.GetRewardList().Count)
		{
			this.currentSignIndex = 1;
		}
		this.signRewardTime = GameTimer.getTime();
		Singleton<BatNet>.Instance.SaveSignReward();
	}
}
