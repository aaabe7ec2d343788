/*
 * Tracks a levelled stat-point tree and a timed buff built from it. Points are spent into eight
 * counters in pros, and each counter i maps to config entry i+1. UpdateProperty turns the counters
 * into property as InitNum + EverLevel × points for each entry. Start arms a countdown whose
 * length comes from config entry 8 and the eighth counter, then copies property into currentPro.
 * UseTime is called repeatedly to run the countdown down, and Stop clears the buff and rebuilds
 * the player role's current stats. AddSourceLv spends fight source to earn new levels and points.
 */
using UnityEngine;

public class FightInfo : BaseInfo
{
    /// <summary>
    /// Amount removed from keepTime on each UseTime call while the countdown runs.
    /// </summary>
    const float SPAND_TIME = 0.1f;

    private int remainingPoint    = 0;            //可加点书
    /// <summary>
    /// Eight point counters. Index i uses config id i+1, and index 7 also sets the countdown length
    /// in Start.
    /// </summary>
    private int[] pros            = null;
    /// <summary>
    /// Sub-step toward the next lv. It runs 0..3, and the fourth paid step rolls it over into a new
    /// level.
    /// </summary>
    private int tempLv            = 0;            
    private int levupCount        = 0;
    private bool isFrist          = true;
    private bool isStart          = false;

    public float keepTime = 0;
    private System.Action<float, bool> callback;
   
    public FightInfo(int l)
    {
        // A fresh tree starts with one spendable point per level, the same rule Reset uses.
        lv = l;
        this.remainingPoint = l;
        this.levupCount = 0;
        this.pros   = new int[8];
        isFrist = true;
        currentPro = new BaseProperty();
        UpdateProperty();
    }

    public FightInfo(nFightData fi)
    {
        this.remainingPoint = fi.remaingPoint;
        this.lv             = fi.lv;
        this.levupCount     = fi.levupCount;
        this.tempLv         = fi.tempLv;
        // The array is shared with fi, not copied, so later changes through SetPros or Reset also
        // show up in fi.pros.
        this.pros           = fi.pros;
        this.isFrist        = fi.isFrist;
        currentPro          = new BaseProperty();
        UpdateProperty();
    }

    protected override void SavePro()
    {
    }

    /// <summary>
    /// Both property and currentPro are replaced. Example: InitNum 10, EverLevel 2 and 3 points in
    /// that counter give a stat of 16.
    /// </summary>
    public override void UpdateProperty()
    {
        property = new BaseProperty();
        currentPro = new BaseProperty();
        for (int i = 0; i < pros.Length; i++)
        {
            property.AddPros(new BaseProperty(GetConfig(i + 1).AttID, GetConfig(i + 1).InitNum + GetConfig(i + 1).EverLevel * pros[i]));
        }
    }

    public float GetKeepTime()
    {
        return keepTime;
    }
  
    /// <summary>
    /// Does nothing unless Start has run. Example: keepTime 0.15 reports about 0.05 with false. The
    /// next call goes below zero, so keepTime is clamped to 0, the timer stops, and the callback
    /// gets (0, true).
    /// </summary>
    public void UseTime()
    {
        if (isStart)
        {
            keepTime -= SPAND_TIME;

            if (keepTime < 0)
            {
                this.isStart = false;
                keepTime = 0f;

                if (callback != null)
                {
                    callback(keepTime, true);
                }
            }
            else
            {
                if (callback != null)
                {
                    callback(keepTime, false);
                }
            }
        }
    }

    public int GetLevupCount()
    {
        return levupCount;
    }

    public int GetRemaingPoint()
    {
        return remainingPoint;
    }
    
    public void ResetCurrentPro()
    {
        currentPro = new BaseProperty();
    }
    
    /// <summary>
    /// Reads hp, mp and the four multipliers before ResetCurrentPro so they can be restored
    /// afterwards. Only these six values survive the reset of the role's current stats.
    /// </summary>
    public void Stop()
    {
        currentPro = new BaseProperty();
        int hp = Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().GetHp(false);
        int mp = Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().GetMp(false);
        float hpMult = Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().GetHpMult();
        float mpMult = Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().GetMpMult();
        float atkMult = Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().GetAtkMult();
        float defMult = Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().GetDefMult();

        Singleton<PlayerData>.Instance.selfData.GetRoleInfo().ResetCurrentPro();

        Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().SetHpMult(hpMult);
        Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().SetMpMult(mpMult);
        Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().SetAtkMult(atkMult);
        Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().SetDefMult(defMult);
        Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().SetHp(hp);
        Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro().SetMp(mp);
    
        isStart = false;
    }


    public bool IsStarted()
    {
        return isStart;
    }

    /// <summary>
    /// Pass the callback here, since UseTime reports only to the one stored. currentPro becomes a
    /// copy of property as it stands now, so points spent later do not change a running buff.
    /// </summary>
    public void Start(System.Action<float, bool> cb)
    {
        this.callback = cb;
        this.keepTime = GetConfig(8).InitNum + GetConfig(8).EverLevel * pros[7];
        this.currentPro = new BaseProperty(property, true);
        Debug.Log("property. hp = " + property.GetHp(false));
        isStart = true;
    }

    public float GetTestKeeptime()
    {
        return GetConfig(8).InitNum + GetConfig(8).EverLevel * pros[7];
    }

    /// <summary>
    /// Refuses when the counter is already at FIGHT_POINT_MAX_LV or no points are left. It does not
    /// call UpdateProperty, so stats change only on the next rebuild.
    /// </summary>
    public bool SetPros(int i)
    {        
        if (pros[i] >= GameConfig.FIGHT_POINT_MAX_LV)
        {
            return false;
        }
        
        if (remainingPoint <= 0)
        {
            return false;
        }
        
        pros[i]++;
        remainingPoint--;
        SavePro();
        return true;
    }

    public int GetLevupNeddSource()
    {
        // The cost is looked up for the step about to be bought, tempLv + 1.
        return (int)GameDB.GetSettings().FightingSpiritExpValue.GetValue(tempLv + 1);
    }

    /// <summary>
    /// Checks the fight source first, then spends it from the bag and saves player data. Example:
    /// at tempLv 3, a successful call sets tempLv to 0 and raises both lv and remainingPoint by
    /// one.
    /// </summary>
    public bool AddSourceLv()
    {
        if (lv >= GameConfig.FIGHT_MAX_LV)
        {
            return false;
        }
        
        if (Singleton<PlayerData>.Instance.GetFightSource() >= GetLevupNeddSource())
        {
            Singleton<PlayerData>.Instance.GetBag().UseMoney(GameConfig.FIGHT_ITEMID, GetLevupNeddSource());
            Singleton<PlayerData>.Instance.AddTaskCondition(EmInspireType.TYPE_NUM_FIGHT_UP, 1);
            tempLv++;

            if (tempLv > 3)
            {
                tempLv = 0;
                remainingPoint++;
                lv++;
            }
        
            Singleton<BatNet>.Instance.SavePlayerData();
            return true;
        }
        return false;
    }

    public FightingSpiritConfig GetConfig(int id)
    {
        return GameDB.GetFightingSpiritConfig(id);
    }

    /// <summary>
    /// Refunds every spent point. The refund equals the current level, matching the level-based
    /// starting points.
    /// </summary>
    public void Reset()
    {
        remainingPoint = GetLv();
        for (int i = 0; i < pros.Length; i++)
        {
            pros[i] = 0;
        }
        SavePro();
    }

    public int GetTempLv()
    {
        return tempLv;
    }
    
    /// <summary>
    /// Returns the live array, so any edit made by a caller changes this object's counters.
    /// </summary>
    public int[] GetPros()
    {
        return pros;
    }

    public bool IsFirst()
    {
        return isFrist;
    }
    
    public void SetFirst()
    {
        isFrist = false;
    }

}
