/*
 * Runs one visit to the world boss. Construction shows loading and asks the server for the boss.
 * CheckIn then either reports DEAD or TIME through startBoss, or chains the reward-list,
 * attack-registration and random-player requests before reporting OK. During the fight AttackBoss
 * batches damage, and each Update tick counts bossTime down, periodically sends the batch and
 * replaces boss with the server's reply.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class WorldBossInfo
{
	/// <summary>
	/// Drives the revive price; it starts at 1 and Relive adds one each time.
	/// </summary>
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt reliveCount = 1;

	private bool isInit;

	/// <summary>
	/// Invoked with a success flag and a reason: "OK", "DEAD" or "TIME".
	/// </summary>
	private Action<bool, string> startBoss;

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt id;

	private BossInfo boss;

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat delayTime;

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat tempTime;

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt bossTime;

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredLong totalAtk;

	public List<BossReward> bossRewardList;

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredLong serverTotalAtk;

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat worldBossAdd;

	private long maxHurt;

	public WorldBossInfo(Action<bool, string> sb)
	{
		this.startBoss = sb;
		this.delayTime = 5f;
		this.tempTime = 5f;
		ShowLoading.Soon();
		Singleton<BatNet>.Instance.GetBossInfo(new Action<ResponsePackage>(this.CheckIn), true);
	}

	public long GetBossHp()
	{
		return this.boss.chp;
	}

	public long GetBossAllHp()
	{
		return this.boss.hp;
	}

	public int GetRelivePrice()
	{
		// The price grows linearly with revives and is capped at 300 before GetDaimond; e.g. with
		// a base of 50, reliveCount 7 gives 350, capped to 300.
		int num = GameConfig.RESET_BOSSCD_PRICE * this.reliveCount;
		if (num > 300)
		{
			num = 300;
		}
		return GameConfig.GetDaimond(num);
	}

	public void Relive()
	{
		this.reliveCount++;
	}

	public bool AddWorldBossPro(float f)
	{
		// The bonus is capped at 1, and false is returned once an addition passes the cap.
		this.worldBossAdd += f;
		if (this.worldBossAdd > 1f)
		{
			this.worldBossAdd = 1f;
			return false;
		}
		return true;
	}

	public float GetWorldBossPro()
	{
		return this.worldBossAdd;
	}

	public int GetBossLv()
	{
		return this.boss.lv;
	}

	public string GetKiller()
	{
		return this.boss.killer.nickName;
	}

	public int GetBossId()
	{
		return this.boss.id;
	}

	public int GetBossTime()
	{
		return this.bossTime;
	}

	public void AttackBoss(long ak)
	{
		if (ak > this.maxHurt)
		{
			this.maxHurt = ak;
			Debug.Log("reset max hurt = " + this.maxHurt);
		}
		this.totalAtk += ak;
		// totalAtk is the unsent batch that Update clears; serverTotalAtk is the running total
		// that GetSumHurt reports.
		this.serverTotalAtk += ak;
	}

	public void SetTotalAtk(long st)
	{
		this.serverTotalAtk = st;
		// A server total of zero also clears the best single hit.
		if (st == 0L)
		{
			this.maxHurt = 0L;
		}
	}

	public long GetSumHurt()
	{
		return this.serverTotalAtk;
	}

	public long GetMaxHurt()
	{
		return this.maxHurt;
	}

	private void CheckIn(ResponsePackage rp)
	{
		ShowLoading.Reset();
		this.boss = rp.GetResData<BossInfo>();
		int num = 0;
		// A start 120 seconds ahead gives -120, so bossTime becomes 120. A start already passed
		// leaves num at 0, so a living boss is still entered. TIME is reported only when the start
		// is more than 300 ahead.
		int num2 = GameTimer.ComputeUseTime(long.Parse(this.boss.startTime));
		if (num2 < 0)
		{
			num = Math.Abs(num2);
		}
		if (num <= 300 && this.boss.chp > 0L)
		{
			Singleton<BatNet>.Instance.GetBossReward(new Action<ResponsePackage>(this.GetReward));
			this.bossTime = num;
		}
		else if (this.boss.chp <= 0L)
		{
			this.startBoss.Invoke(false, "DEAD");
		}
		else
		{
			this.startBoss.Invoke(false, "TIME");
		}
	}

	private void StartBoss(ResponsePackage rp)
	{
		Singleton<BatNet>.Instance.GetRandomPlayer(new Action(this.GetRandomPlayer), 3);
	}

	private void GetRandomPlayer()
	{
		Singleton<PlayerData>.Instance.isAtkBoss = true;
		this.startBoss.Invoke(true, "OK");
	}

	private void GetReward(ResponsePackage rp)
	{
		this.bossRewardList = rp.GetResData<List<BossReward>>();
		Debug.Log("bossrelristj ls =============================== " + this.bossRewardList.Count);
		Singleton<BatNet>.Instance.InitAttackBoss(new Action<ResponsePackage>(this.StartBoss), new object[]
		{
			this.boss.id,
			Singleton<PlayerData>.Instance.pids,
			Singleton<PlayerData>.Instance.selfData.GetNickName(),
			0
		});
	}

	public void TimeReset(int timeDiff)
	{
		this.bossTime -= timeDiff;
		// Applies time that passed between ticks: the countdown drops, and the send timer advances
		// so the next Update may send at once.
		this.tempTime += (float)timeDiff;
	}

	public void Update()
	{
		this.bossTime--;
		if (this.bossTime < 0)
		{
			this.bossTime = 0;
		}
		this.tempTime++;
		// With delayTime 5 the batch goes out every fifth tick. The reply overwrites boss, so the
		// hp read afterwards follows the server.
		if (this.tempTime >= this.delayTime)
		{
			this.tempTime = 0f;
			long num = this.totalAtk;
			this.totalAtk = 0L;
			Debug.Log("atack bosese  " + num);
			Singleton<BatNet>.Instance.AttackBoss(new Action<ResponsePackage>(this.BossInfo), num);
		}
	}

	public BossInfo GetWorldBoss()
	{
		return this.boss;
	}

	private void BossInfo(ResponsePackage rp)
	{
		this.boss = rp.GetResData<BossInfo>();
	}
}
