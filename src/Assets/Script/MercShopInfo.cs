/*
 * Holds a three-slot mercenary shop: the offered mercenary ids, which slots are bought, a start
 * time set by LookRed, and a paid-refresh counter. Refresh rolls a new offer from the mercenary
 * configs, BuyMer marks slots bought and saves player data, and GetRefreshShopPrice makes the
 * refresh counter into a price. The restoring constructor takes the offer from saved data instead
 * of rolling one.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

using CodeStage.AntiCheat.ObscuredTypes;
using System;
public class MercShopInfo
{
	List<int> mers;
	List<bool> isBuy;
	public static int spMerId = 1101;
	public ObscuredBool needShowRed;
	public ObscuredLong startTime;

	List<MercenaryConfig> allowMers;

	ObscuredInt maxShowCount = 3;
	ObscuredBool hasBuySpMer;
	ObscuredInt shopRefreshCount;

	public MercShopInfo ()
	{
		needShowRed = true;
		Refresh ();
	}
	
	/// <summary>
	/// needShowRed and hasBuySpMer are not restored here, so they keep their default values until
	/// set.
	/// </summary>
	public MercShopInfo (nMerShopInfo ms)
	{
		mers = ms.shop;
		isBuy = ms.state;
		startTime = ms.startTime;
		shopRefreshCount = ms.shopRefreshCount;
	}

	public void LookRed ()
	{ 
		SetStartTime ();
		needShowRed = false;
		Singleton<BatNet>.Instance.SavePlayerData ();
	}

	/// <summary>
	/// Only a call made while startTime is 0 sets it; later calls keep the first start.
	/// </summary>
	public void SetStartTime ()
	{
		if (startTime == 0) {			
			startTime = GameTimer.getTime ();
		}
	}
	
	public int UseTime ()
	{
		return GameTimer.ComputeUseTime (startTime);
	}
	
	public List<int> GetShopList ()
	{
		return mers;
	}
	
	public List<bool> GetShopState ()
	{
		return isBuy;
	}

	public void BuyMer (MercenarInfo mci)
	{
		for (int i = 0; i < mers.Count; i++) {
			if (mers [i] == mci.GetId ()) {
				isBuy [i] = true;
			}
		}
		Singleton<BatNet>.Instance.SavePlayerData ();
	}

	/// <summary>
	/// Once true, hasBuySpMer stays true on this instance; this method sets it from IsOpen(), while
	/// Refresh uses GetState() != 0.
	/// </summary>
	public bool HasBuySpMer ()
	{
		if (Singleton<PlayerData>.Instance.GetMercenaryById (spMerId) != null && Singleton<PlayerData>.Instance.GetMercenaryById (spMerId).IsOpen ()) {
			hasBuySpMer = true;
		}
		return hasBuySpMer;
	}

	public void AddRefreshCount ()
	{
		shopRefreshCount ++;
	}
	
	public int GetShopRefreshCount ()
	{
		return shopRefreshCount;
	}

	public void RefreshCount ()
	{
		shopRefreshCount = 0;
	}

	/// <summary>
	/// Counts past the end of SHOP_REFRESH_PRICE reuse its last entry: with three prices, counts 0
	/// to 2 use their own and 3 or more use the third.
	/// </summary>
	public int GetRefreshShopPrice ()
	{
		if ((int)shopRefreshCount < GameConfig.SHOP_REFRESH_PRICE.Length) {
			return GameConfig.GetDaimond (GameConfig.SHOP_REFRESH_PRICE [(int)shopRefreshCount]);
		} else {
			return GameConfig.GetDaimond (GameConfig.SHOP_REFRESH_PRICE [GameConfig.SHOP_REFRESH_PRICE.Length-1]);
		}
	}

	public void Refresh ()
	{
		if (Singleton<PlayerData>.Instance.GetMercenaryById (spMerId) != null && Singleton<PlayerData>.Instance.GetMercenaryById (spMerId).GetState () != 0) {
			hasBuySpMer = true;
		}
		
		List<MercenaryConfig> normerList = new List<MercenaryConfig> ();
		List<MercenaryConfig> warcraftList = new List<MercenaryConfig> ();
		List<MercenaryConfig> bossList = new List<MercenaryConfig> ();
		allowMers = new List<MercenaryConfig> ();
		List<MercenaryConfig> merList = GameDB.GetMercenaryConfigs ();
		for (int i = 0; i < merList.Count; i++) {
			// Mercenaries with RBM 0 and spMerId itself are never offered.
			if (merList [i].RBM !=0 && merList[i]._id != spMerId) {
				allowMers.Add (merList [i]);
				MercenarInfo mi = new MercenarInfo (merList [i]._id, 1, 1);
				switch (mi.GetMercanarType ()) {
				case MercenarType.NOVICIATE:
				case MercenarType.SENIOR:
					normerList.Add (merList [i]);
					break;
					
				case MercenarType.WARCRAFT:
					warcraftList.Add (merList [i]);
					break;
					
				case MercenarType.BOSS:
					bossList.Add (merList [i]);
					break;
				}
			}
		}

		Debug.Log ("normer.count = " + normerList.Count + " wfMerf = " + warcraftList.Count + " boss= " + bossList.Count);

		mers = new List<int> ();
		isBuy = new List<bool> ();
		for (int i = 0; i < maxShowCount; i++) {
			isBuy.Add (false);			
		}
		int index = 0;
		for (int i = index; i < maxShowCount; i++) {
			int result = 0;
			// The int overload returns 0 to 100, which is 101 values: 0 to 9 picks a boss (10
			// values), 10 to 19 a warcraft mercenary (10) and 20 to 100 a noviciate or senior one
			// (81).
			int rand = UnityEngine.Random.Range (0, 101);
			if (rand < 10) {
				result = 0;
			} else if (rand < 20) {
				result = 1;
			} else {
				result = 2;
			}
			switch (result) {
			case 0:
				// Each pick removes its config, so one refresh never offers a mercenary twice. The
				// chosen category must still hold a candidate, because Random.Range(0, 0) returns
				// 0 and index 0 is then read.
				int bRand = UnityEngine.Random.Range (0, bossList.Count);
				MercenaryConfig bossConfig = bossList [bRand];
					bossList.RemoveAt (bRand);
					mers.Add (bossConfig._id);
				break;
				
			case 1:
				int wRand = UnityEngine.Random.Range (0, warcraftList.Count);
				MercenaryConfig warCfonfig = warcraftList [wRand];
					warcraftList.RemoveAt (wRand);
					mers.Add (warCfonfig._id);
				break;
				
			case 2:
				int nRand = UnityEngine.Random.Range (0, normerList.Count);
				MercenaryConfig normer = normerList [nRand];
					normerList.RemoveAt (nRand);
					mers.Add (normer._id);
				break;
			}
		}
	}
}
