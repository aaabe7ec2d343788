/*
 * Tracks the player's power: one unit regenerates per GameConfig.RE_POWER_TIME of elapsed time,
 * extra power can be bought for diamonds, and power is spent by UsePower. The amount is held in
 * the player's bag as the GameConfig.POWER_ITEM money item, so reading, adding, buying and
 * spending all go through the bag. This class keeps only the regeneration timer (useTime,
 * startLevTime and eState from BaseInfo) and the purchase count. Regeneration is capped by the
 * VIP-dependent GetMaxPower; purchases are not.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class PowerInfo : BaseInfo
{
    private int buyCount;

    private long powerStartTime;

    private Action rePowerCallback;

    public PowerInfo()
    {
        buyCount = 0;
        powerStartTime = GameTimer.getTime();
    }

    /// <summary>
    /// Restores from saved data. Each whole regeneration interval since the saved start time grants
    /// one power. If any were granted, the clock restarts at now, and the leftover stays in
    /// useTime. Example with an interval of 300: 750 elapsed gives 2 power and useTime 150.
    /// </summary>
    public PowerInfo(nPowerInfo info)
    {
        buyCount = info.buyCount;
        eState = 3;
        startLevTime = info.powerStartTime;
        useTime = (float) GameTimer.ComputeUseTime(startLevTime);
        int count = (int)useTime/GameConfig.RE_POWER_TIME;
        for (int i= 0 ;i<count; i++ )
        {
            AddPower();
        }
        if (count > 0)
        {
            startLevTime = GameTimer.getTime();
        }
        useTime %= GameConfig.RE_POWER_TIME;

    }

    /// <summary>
    /// Applies a time jump. Each whole interval in useTime plus timeDiff grants one power and the
    /// remainder is kept. With an interval of 300, useTime 200 and timeDiff 250 give 1 power and
    /// useTime 150.
    /// </summary>
    public void TimeReset(int timeDiff)
    {
        int count = (int)(useTime + timeDiff)/GameConfig.RE_POWER_TIME;
        for (int i = 0; i<count ;i ++)
        {
            AddPower();
        }
        useTime = (int)(useTime + timeDiff)%GameConfig.RE_POWER_TIME;
    }

    public int GetBuyCount()
    {
        return buyCount;
    }

    public void Reset()
    {
        buyCount = 0;
    }

    /// <summary>
    /// The allowance is the VIP tier's buyPower plus the default count, minus purchases already
    /// made.
    /// </summary>
    public int GetRemaningBuyCount()
    {
        VipConfig config = GameDB.GetVipConfig(Singleton<PlayerData>.Instance.GetVip());
        return (config.buyPower + GameConfig.DEFUALT_BUYPOWER_COUNT) - buyCount;
    }

    /// <summary>
    /// The price rises with each purchase by indexing BUY_POWER_PRICE with buyCount. Past the end
    /// of the table the last entry is reused, so with 3 entries the fourth and later purchases all
    /// cost entry 2.
    /// </summary>
    public int GetPrice()
    {
        if (buyCount >= GameConfig.BUY_POWER_PRICE.Length)
        {
            return GameConfig.GetDaimond(GameConfig.BUY_POWER_PRICE[GameConfig.BUY_POWER_PRICE.Length-1]);
        }
        return GameConfig.GetDaimond(GameConfig.BUY_POWER_PRICE[buyCount]);
    }

    public void SetCallBack(Action cb)
    {
        rePowerCallback = cb;
    }

    protected override int GetLevupNeedTime()
    {
        return GameConfig.RE_POWER_TIME;
    }

    /// <summary>
    /// Each completed cycle grants one power, keeps state 3 and restarts the clock at now, so
    /// regeneration continues cycle after cycle; the optional callback is then notified.
    /// </summary>
    protected override void ProcLevup()
    {
        AddPower();
        eState = 3;
        startLevTime = GameTimer.getTime();
        if (rePowerCallback != null)
        {
            rePowerCallback();
        }
    }

    /// <summary>
    /// VIP tiers 0 up to the player's VIP are scanned in order, and the last one whose addType2 is
    /// 6 sets the cap. If no tier matches, DEFUALT_POWER applies.
    /// </summary>
    public int GetMaxPower()
    {
        int max = GameConfig.DEFUALT_POWER;
        for (int i = 0; i <= Singleton<PlayerData>.Instance.GetVip(); i++)
        {
            VipConfig config = GameDB.GetVipConfig(i);
            if (config.addType2 == 6)
            {
                max = config.addCount2;
            }
        }
        return max;
    }

    public int GetPower()
    {
        int num = 0;
        ItemInfo item = Singleton<PlayerData>.Instance.selfData.bag.GetMoneyItemById(GameConfig.POWER_ITEM);
        if (item == null)
        {
            num = 0;
        }
        else
        {
            num = item.GetNum();
        }
        return num;
    }

    public bool IsMaxPower()
    {
        if(GetPower() >= GetMaxPower())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Diamonds are charged first. Only if that succeeds does the purchase count rise and 120 power
    /// get added, and this amount is not limited by AddPower's cap.
    /// </summary>
    public bool BuyPower()
    {
        int c = 120;
        if (!Singleton<PlayerData>.Instance.UseDaimond(GetPrice()))
            return false;
        buyCount++;
        Singleton<PlayerData>.Instance.selfData.bag.AddItem(new ItemInfo(GameConfig.POWER_ITEM, c, false), true, false);
        return true;
    }

    /// <summary>
    /// Adds one unit only while the bag amount is below GetMaxPower; a missing bag item counts as
    /// zero.
    /// </summary>
    public void AddPower()
    {
        int power = 0;
        ItemInfo item = Singleton<PlayerData>.Instance.selfData.bag.GetMoneyItemById(GameConfig.POWER_ITEM);
        if (item == null)
        {
            power = 0;
        }
        else
        {
            power = item.GetNum();
        }

        if (power < GetMaxPower())
        {
            power++;
            Singleton<PlayerData>.Instance.selfData.bag.AddItem(new ItemInfo(GameConfig.POWER_ITEM, 1, false), false, false);
        }
    }

    /// <summary>
    /// Starts the regeneration clock if it was not already in state 3, then deducts i units. With
    /// too little power nothing changes and false is returned.
    /// </summary>
    public bool UsePower(int i = 1)
    {
        if (GetPower() >= i)
        {
            if (eState != 3)
            {
                eState = 3;
                startLevTime = GameTimer.getTime();
            }
            Singleton<PlayerData>.Instance.selfData.bag.UseMoney(GameConfig.POWER_ITEM, i);
            return true;
        }
        return false;
    }
}
