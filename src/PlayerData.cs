/*
 * Holds the local player's whole game state as one singleton: the player's own RoleData, a
 * tutorial RoleData and opponent RoleData, plus counters and lists for tasks, achievements,
 * levels, shops, mail, mercenaries, chests, VIP and the month card. Init rebuilds all of it from a
 * PlayerPackage_R2 snapshot and must run before most other methods, which assume selfData and the
 * lists already exist. Many mutators persist at once through BatNet.Instance save calls.
 * ResetHourSys, ResetDaySys and ResetMonthSys apply the periodic resets, UpdateTimes ticks every
 * running timer once, and ResetTimes applies a lump of elapsed time to the same timers.
 * GetBattleNum and its Calc helpers reduce a RoleData's stats to one combat-power score.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 全球的玩家数据类
/// </summary>
public class PlayerData : Singleton<PlayerData>
{
    /// <summary>
    /// The local player's role. It is null until Init runs, and GetNickName, the currency getters,
    /// ResetDaySys and SetPreLoginTime check it for that reason.
    /// </summary>
    public RoleData selfData;
    /// <summary>
    /// Built by CreateTutorialData from selfData's role id. UpdateFight falls back to it only when
    /// selfData is null.
    /// </summary>
    public RoleData TutorialData;
    /// <summary>
    /// Opponent roles. Either CreateOtherPlayer or SetOtherDatas replaces the whole list, and
    /// UpdateFight reads only its first entry.
    /// </summary>
    public List<RoleData> otherData;

    /// <summary>
    /// Here it is only tested for null: when it is set, UpdateTimes and ResetTimes also run the
    /// relive countdown, and when isAtkBoss is true they drive the boss's own timers.
    /// </summary>
    public WorldBossInfo boss;
    public ObscuredBool isTutoria;

    /// <summary>
    /// Countdown until the boss can be fought again. UpdateTimes lowers it by one step per tick,
    /// and BossReliveTimeReset lowers it by a given amount; both stop at zero. Init recomputes it
    /// from startBossCdTime.
    /// </summary>
    ObscuredInt reliveTime;//boss复活时间
    /// <summary>
    /// Written by ResetBossCd from GameTimer.getTime and read back by Init to rebuild reliveTime
    /// after a restart.
    /// </summary>
    public ObscuredLong startBossCdTime;//进入比较cd的时间点
    public ObscuredLong preLoginTime;
    /// <summary>
    /// Returned by GetNickName while selfData is still null, so a name can be shown before Init.
    /// </summary>
    public ObscuredString tempNickName;
    /// <summary>
    /// Init copies it from the package's preLoginTime. It is a separate field from preLoginTime,
    /// which only SetPreLoginTime writes.
    /// </summary>
    public ObscuredLong tempLoginTime;


    public ObscuredBool isAtkBoss;
    public ObscuredBool stopUpdateRolePro;
    public ObscuredString tid = "1";
    public ObscuredString uid;
    public ObscuredString pids;
    public ServerListData serverData;

    SignRewardInfo signInfo;

    /// <summary>
    /// After Init it holds one entry for every mercenary config, whether or not the player has
    /// unlocked that mercenary.
    /// </summary>
    List<MercenarInfo> mercanarList;

    List<LevelInfo> levels;
    List<AchieveInfo> achieve;
    List<TaskInfo> task;
    /// <summary>
    /// Starts as true, so the red mark shows until SetOpenServiceRed clears it.
    /// </summary>
    ObscuredBool isOpenServiceRed = true;

    /// <summary>
    /// Indexed by GuideIndex values. true means the guide is finished, so NeedGuide returns the
    /// negation.
    /// </summary>
    bool[] GuideState;
    ObscuredInt SevenCount;
    ObscuredBool SevenIsShow;
    /// <summary>
    /// Init always makes it seven elements long, and SetBuyState writes one slot by index.
    /// </summary>
    ObscuredInt[] BuyState;//0全部，其他为购买的总数量
    LuckDrawInfo luckDraw;


    ObscuredBool autoFight;
    ObscuredBool mopUp;


    List<ItemInfo> shopItemList;
    List<ItemInfo> arenaShopItemList;

    public ObscuredBool showRereshShopRedPoint;
    List<MailRaw> email;

    ObscuredInt multReward = 0;
    ObscuredInt multExp = 0;

    bool[] firstPay;

    /// <summary>
    /// AddChestBox reads this counter to pick a chest's odds and then steps it. It resets after
    /// reaching 20.
    /// </summary>
    ObscuredInt chestOdds;//前面有几个翻牌
    List<TreasureInfo> treasureList;

    ObscuredLong tempWorldBossHurt;


    ObscuredInt vip = 0;
    ObscuredInt vipExp = 0;

    ObscuredInt killCount = 0;

    /// <summary>
    /// One flag per liveness reward box, set to true once the box is claimed. Init creates four
    /// boxes when the save has none, and ResetDaySys clears every flag.
    /// </summary>
    ObscuredBool[] taskBox;
    ObscuredInt taskLiveness;
    /// <summary>
    /// Remaining team battle count for each slot. Init's default and ResetDaySys refill four slots
    /// to MAX_TEAMBAT_COUNT, and SetTeamBatCount lowers one slot.
    /// </summary>
    ObscuredInt[] teamBatCount;

    /// <summary>
    /// DelFreeRelive lowers this without a floor, so callers check GetFreeRelive first.
    /// </summary>
    ObscuredInt freeRelive;
    ObscuredInt shopRefreshCount;
    ObscuredInt arenaShopRefreshCount;
    ObscuredInt DToMCount;
    ObscuredInt revMopUpTickets;

    /// <summary>
    /// The month card state is three fields: hasMonthCard, the number of months bought, and the
    /// time of the last purchase. GetMonthCardRemainingDay uses all three.
    /// </summary>
    ObscuredBool hasMonthCard;
    ObscuredInt monthCardCount;
    ObscuredLong buyMonthCardTime;

    /// <summary>
    /// Needs selfData already built. It makes the tutorial role from a fresh package with the same
    /// role id, links the role info back to its RoleData, and then calls GetCurrentPro on it.
    /// </summary>
    public void CreateTutorialData()
    {
        TutorialData = new RoleData(new PlayerPackage_R2(selfData.GetRoleInfo().GetRoleId(), true), false);
        TutorialData.GetRoleInfo().setRoleData(TutorialData);
        TutorialData.GetRoleInfo().GetCurrentPro();
    }

    PowerInfo power;
    MercShopInfo merShop;

    DynPartyInfo dParty;

    /// <summary>
    /// Raw flag string from outside. GetFrlist treats only the exact text "1" as true.
    /// </summary>
    string frList;
    ObscuredInt tryMercanaryID = 0;

    /// <summary>
    /// Init replaces a saved value of 0 with 100, and clears arenaCounts in the same step.
    /// </summary>
    ObscuredLong arenaTimes = 0;
    ObscuredInt arenaCounts = 0;
    ObscuredInt luckCounts = 0;

    ObscuredBool isMerPuzzle;

    public void SetTryMercanaryID(int id)
    {
        tryMercanaryID = id;
    }
    public int GetTryMercanaryID()
    {
        return tryMercanaryID;
    }


    public bool GetMerPuzzle()
    {
        return isMerPuzzle;
    }

    public void SetMerPuzzle(bool isMer)
    {
        isMerPuzzle = isMer;
    }

    public void SetFrlist(string list)
    {

        frList = list;
    }

    public bool GetFrlist()
    {
        // null, an empty string and any text other than "1" all give false.
        return frList == "1";
    }

    public void CreateOtherPlayer(List<PlayerPackage_R2> pr2)
    {
        // Replaces the list rather than appending. Each opponent is built with true as the second
        // constructor argument, where selfData uses false, and each role info is pointed back at
        // its own RoleData.
        otherData = new List<RoleData>();
        for (int i = 0; i < pr2.Count; i++)
        {
            RoleData data = new RoleData(pr2[i], true);
            data.GetRoleInfo().setRoleData(data);
            otherData.Add(data);
        }
    }

    public DynPartyInfo GetDynParty()
    {
        return dParty;
    }

    public int GetRoleIdForJson(int rid)
    {
        // Maps a role id to the code used for item lookups: GameConfig.MAN_PLAYER gives 1 and any
        // other id gives 2. Both shop refreshes pass the result to GameDB.GetItemByType.
        int role = 0;
        if (rid == GameConfig.MAN_PLAYER)
            role = 1;
        else
            role = 2;
        return role;
    }
    public int GetReliveTime()
    {
        return reliveTime;
    }

    public bool CheckSkillRed()
    {
        // GetAllSkill is called on every pass. The method returns true as soon as any skill needs
        // a red mark, and false when the player has no skills.
        for (int i = 0; i < selfData.GetAllSkill().Count; i++)
        {
            if (selfData.GetAllSkill()[i].CheckNeedShowRed())
                return true;
        }
        return false;
    }

    public bool[] GetTaskBoxState()
    {
        // Copies the obscured flags into a plain bool array, so callers can read box states
        // without changing taskBox.
        bool[] arr = new bool[taskBox.Length];
        for (int i = 0; i < taskBox.Length; i++)
        {
            arr[i] = taskBox[i];
        }
        return arr;
    }

    public bool CheckAllowGetTaskBox(int index)
    {
        // Box indexes start at 0 while liveness configs start at 1, so box 0 uses config 1. A
        // claimed box returns false at once. Otherwise taskLiveness is compared with the config's
        // Liveness text parsed as an int: liveness 60 against "50" gives true. int.Parse throws on
        // text that is not a number.
        if (taskBox[index])
            return false;
        LivenessReward lr = GameDB.GetLivenessConfig(index + 1);
        if (taskLiveness >= int.Parse(lr.Liveness))
            return true;
        return false;
    }

    public List<ItemInfo> GetTaskBoxReward(int index)
    {
        // Marks the box as claimed before granting anything, and does not check
        // CheckAllowGetTaskBox itself, so callers run that check first. Item ids and counts are
        // paired by index.
        taskBox[index] = true;
        LivenessReward lr = GameDB.GetLivenessConfig(index + 1);
        List<ItemInfo> items = new List<ItemInfo>();
        for (int i = 0; i < lr.GetItemIds().Count; i++)
        {
            items.Add(new ItemInfo(lr.GetItemIds()[i], lr.GetItemCounts()[i], true));
        }
        for (int i = 0; i < items.Count; i++)
        {
            // Each reward goes into the bag, and the same list is returned so the caller can show
            // what was granted.
            selfData.bag.AddItem(items[i], true);
        }
        return items;
    }

    public void Resetrelivetime()
    {
        reliveTime = 0;
    }

    public int GetTaskLiveness()
    {
        return taskLiveness;
    }

    public void AddTaskLiveness(int d)
    {
        // There is no floor or cap, so a negative d lowers liveness.
        taskLiveness = taskLiveness + d;
    }
    public void ResetBossCd()
    {
        // Starts a full boss cooldown: it records the current time so Init can rebuild the
        // countdown, sets the countdown to BOSS_CD, and saves.
        startBossCdTime = GameTimer.getTime();
        reliveTime = GameConfig.BOSS_CD;
        BatNet.Instance.SavePlayerData();
    }

    public void UseReliveTime()
    {
        // Called once per UpdateTimes tick while a boss exists, and clamped so it never goes below
        // zero.
        reliveTime--;
        if (reliveTime < 0)
            reliveTime = 0;
    }

    public bool HasAdvExecise()
    {
        for (int i = 0; i < selfData.GetAllExrecises().Count; i++)
        {
            // An exercise counts when its state is 8 or when AllowAdvanced is true.
            if (selfData.GetAllExrecises()[i].GetState() == 8 ||
                selfData.GetAllExrecises()[i].AllowAdvanced())
            {
                return true;
            }
        }
        return false;
    }

    public bool HasUpgradeExecise()
    {
        for (int i = 0; i < selfData.GetAllExrecises().Count; i++)
        {
            // This first pass is a veto: if any exercise is upgrading or has a finished upgrade
            // waiting, the method returns false no matter what the second pass would find.
            if (selfData.GetAllExrecises()[i].IsUpgrading() || selfData.GetAllExrecises()[i].UpgradeIsComplate())
            {
                return false;
            }
        }
        for (int i = 0; i < selfData.GetAllExrecises().Count; i++)
        {
            // Otherwise it returns true when at least one active exercise is below its maximum
            // level.
            if (selfData.GetAllExrecises()[i].IsActive() && !selfData.GetAllExrecises()[i].IsMaxLv())
            {
                return true;
            }
        }
        return false;
    }

    public bool HasUpgradeRareEquip()
    {
        // Walks equipment types 0 to 4. A type with no items returns null and is skipped.
        for (int j = 0; j < 5; j++)
        {
            ItemInfo[] items = selfData.GetEquipByTypes(j);
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    // Equipment chips are skipped, and any other item counts when it can be
                    // upgraded in rarity, is new, or has state 8.
                    if (items[i].GetItemType() != ItemType.EQUIP_CHIP)
                    {
                        if (items[i].CheckAllowUpgradRare() || items[i].IsNewItem()
                            || items[i].GetState() == 8)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    public bool HasStrengthEquip()
    {
        // Same walk over types 0 to 4, returning true for the first non-chip item that can be
        // strengthened.
        for (int j = 0; j < 5; j++)
        {
            ItemInfo[] items = selfData.GetEquipByTypes(j);
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    if (items[i].CheckAllowStrength() && items[i].GetItemType() != ItemType.EQUIP_CHIP)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public bool HasAdvMercenary()
    {
        for (int i = 0; i < mercanarList.Count; i++)
        {
            // A mercenary counts when its state is 8, when it can advance, or when it is new.
            if (mercanarList[i].GetState() == 8 || mercanarList[i].CheckAdvanced() || mercanarList[i].IsNewItem())
            {
                return true;
            }
        }
        return false;
    }

    public bool HasUpgradeMercenary()
    {
        for (int i = 0; i < mercanarList.Count; i++)
        {
            if (mercanarList[i].CheckUpdrage())
                return true;
        }
        return false;
    }

    public bool HasMonthCard()
    {
        return hasMonthCard;
    }

    public int GetMonthCardCount()
    {
        return monthCardCount;
    }

    public int GetRevMopupTicket()
    {
        return revMopUpTickets;
    }

    public int AllowRevMopupTickets()
    {
        // Without VIP the default ticket count applies. Otherwise the count comes from the config
        // of the current VIP level only.
        if (vip == 0)
            return GameConfig.DEFAULT_REVTICKETS;
        return GameDB.GetVipConfig(vip).ticketCount;
    }

    public int GetDtoMRemiang()
    {
        // Remaining uses are the maximum minus uses so far, floored at zero: with a maximum of 5
        // and a count of 7 the result is 0, not -2.
        int num = GetMaxDToMCount() - GetDToMCount();
        if (num < 0)
            num = 0;
        return num;
    }

    public int GetDToMCount()
    {
        return DToMCount;
    }

    public void AddDToMCount()
    {
        DToMCount++;
        // Each use also feeds the DaimondTreeCount task condition by 1, and AddTaskCondition saves
        // the tasks.
        AddTaskCondition((int)(TaskEndType.DaimondTreeCount), 1);
    }

    public int GetMaxDToMCount()
    {
        // Like AllowRevMopupTickets, it uses GameConfig's default at VIP 0 and the current VIP
        // config's goldTree value above that.
        if (vip == 0)
            return GameConfig.DEFAULT_DTMCOUNT;
        return GameDB.GetVipConfig(vip).goldTree;
    }

    public bool HasNewEmail()
    {
        // Returns true as soon as any mail has isGet still false, and false when there is no mail.
        for (int i = 0; i < email.Count; i++)
        {
            if (!email[i].isGet)
                return true;
        }
        return false;
    }

    public int GetFreeRelive()
    {
        return freeRelive;
    }

    public void DelFreeRelive()
    {
        freeRelive--;
    }


    public int GetRefreshShopcount()
    {
        return shopRefreshCount;
    }

    public int GetRefreshShopPrice()
    {
        Debug.Log("shorefrouc count ==== " + shopRefreshCount);
        // The price is indexed by today's refresh count and capped at the last table entry. With a
        // three-entry table and a count of 5, the third price is used. GameConfig.GetDaimond
        // converts the table value before it is returned.
        if (shopRefreshCount < GameConfig.SHOP_REFRESH_PRICE.Length)
            return GameConfig.GetDaimond(GameConfig.SHOP_REFRESH_PRICE[shopRefreshCount]);
        else
            return GameConfig.GetDaimond(GameConfig.SHOP_REFRESH_PRICE[(GameConfig.SHOP_REFRESH_PRICE.Length - 1)]);
    }

    public int GetArenaRefreshShopcount()
    {
        return arenaShopRefreshCount;
    }
    public int GetArenaRefreshShopPrice()
    {
        Debug.Log("arenaShopRefreshCount " + arenaShopRefreshCount);
        // Uses the same price table as the main shop, but indexed by the arena shop's own refresh
        // count.
        if (arenaShopRefreshCount < GameConfig.SHOP_REFRESH_PRICE.Length)
            return GameConfig.GetDaimond(GameConfig.SHOP_REFRESH_PRICE[arenaShopRefreshCount]);
        else
            return GameConfig.GetDaimond(GameConfig.SHOP_REFRESH_PRICE[(GameConfig.SHOP_REFRESH_PRICE.Length - 1)]);
    }

    public void SetOtherDatas(List<RoleData> data)
    {
        otherData = data;
    }
    public PowerInfo GetPowerInfo()
    {
        return power;
    }

    /// <summary>
    /// boss复活时间矫正
    /// </summary>
    /// <param name="timeDiff"></param>
    public void BossReliveTimeReset(int timeDiff)
    {
        // Subtracts the elapsed amount and floors the result at zero: 30 left minus 45 elapsed
        // leaves 0.
        reliveTime -= timeDiff;
        if (reliveTime < 0)
            reliveTime = 0;
    }

    /// <summary>
    /// 读取主角的数据
    /// </summary>
    /// <param name="pd"></param>
    public void Init(PlayerPackage_R2 pd)
    {
        // Init fills the fields roughly in the order later steps need them. selfData is built
        // before the shops, mercenaries and achievements, which read it, and the final property
        // recalculation comes after mercanarList exists. A save with no box array gets four
        // unclaimed boxes; otherwise the saved flags are copied one by one.
        if (pd.taskBox == null)
        {
            taskBox = new ObscuredBool[4];
        }
        else
        {
            taskBox = new ObscuredBool[pd.taskBox.Length];
            for (int i = 0; i < pd.taskBox.Length; i++)
            {
                taskBox[i] = pd.taskBox[i];
            }
        }

        // A save with no team battle counts gets four full slots. Otherwise the saved counts are
        // copied as they are.
        if (pd.teamBatCount == null)
        {
            teamBatCount = new ObscuredInt[4];
            for (int i = 0; i < teamBatCount.Length; i++)
            {
                teamBatCount[i] = GameConfig.MAX_TEAMBAT_COUNT;
            }
        }
        else
        {
            teamBatCount = new ObscuredInt[pd.teamBatCount.Length];
            for (int i = 0; i < pd.teamBatCount.Length; i++)
            {
                teamBatCount[i] = pd.teamBatCount[i];
            }
        }

        taskLiveness = pd.taskLiveness;

        isTutoria = pd.isTutoria;
        startBossCdTime = pd.startBossCdTime;
        // The countdown is BOSS_CD minus the time spent since the cooldown began, floored at zero.
        // With BOSS_CD 600 and 200 elapsed, 400 remain.
        int diff = GameTimer.ComputeUseTime(startBossCdTime);
        reliveTime = GameConfig.BOSS_CD - diff;
        if (reliveTime < 0)
            reliveTime = 0;
        arenaTimes = pd.arenaTimes;

        // A stored 0 is treated as "never set": arenaTimes becomes 100 and the arena count is
        // cleared instead of being restored.
        if (pd.arenaTimes == 0)
        {
            arenaTimes = 100;
            arenaCounts = 0;
        }
        else
        {
            arenaTimes = pd.arenaTimes;
            arenaCounts = pd.arenaCounts;
        }

        luckCounts = pd.luckCounts;

        hasMonthCard = pd.hasMonthCard;
        monthCardCount = pd.monthCardCount;
        buyMonthCardTime = pd.buyMonthCardTime;

        tempWorldBossHurt = pd.worldBossHurt;
        tempLoginTime = pd.preLoginTime;
        killCount = pd.killCount;
        chestOdds = pd.chestOdds;
        DToMCount = pd.DToMCount;

        treasureList = new List<TreasureInfo>();
        for (int i = 0; i < pd.nTreasureList.Count; i++)
        {
            treasureList.Add(new TreasureInfo(pd.nTreasureList[i]));
        }

        shopRefreshCount = pd.shopRefreshCount;
        arenaShopRefreshCount = pd.arenaShopRefreshCount;
        // Unlike taskBox and teamBatCount, this copy has no null fallback, so the package must
        // carry a firstPay array.
        firstPay = new bool[pd.firstPay.Length];

        for (int i = 0; i < firstPay.Length; i++)
        {
            firstPay[i] = pd.firstPay[i];
        }



        email = new List<MailRaw>();
        for (int i = 0; i < pd.mails.Count; i++)
        {
            // Mails with items are always kept. Mails without items are kept only while younger
            // than ten days, with the difference treated as seconds and cut to whole days by
            // integer division: an age of 9.9 days counts as 9 and the mail stays.
            if (pd.mails[i].HasItems())
            {
                email.Add(pd.mails[i]);
            }
            else
            {
                //签到的，十天后删除
                if (GameTimer.GetDifTime(pd.mails[i].timestamp) / 3600 / 24 < 10)
                    email.Add(pd.mails[i]);
            }
        }

        levels = new List<LevelInfo>();
        for (int i = 0; i < pd.nLevelList.Count; i++)
        {
            levels.Add(new LevelInfo(pd.nLevelList[i]));
        }

        vip = pd.vip;
        vipExp = pd.vipExp;
        autoFight = pd.autoFight;
        mopUp = pd.mopUp;
        freeRelive = pd.freeRelive;

        // selfData is created here, and everything below that uses the role id or the bag depends
        // on this order.
        selfData = new RoleData(pd, false);
        GameConfig.InitChipsPos(selfData.GetRoleInfo().GetRoleId());
        isMerPuzzle = pd.isMerPuzzle;
        // An empty saved shop is rolled fresh, and RefreshShopItem also saves the result.
        // Otherwise each saved entry is rebuilt as an ItemInfo.
        if (pd.shopItemList.Count == 0)
        {
            RefreshShopItem(selfData.GetRoleInfo().GetRoleId());
        }
        else
        {
            shopItemList = new List<ItemInfo>();
            for (int i = 0; i < pd.shopItemList.Count; i++)
            {
                shopItemList.Add(new ItemInfo(pd.shopItemList[i]));
            }
        }

        // A missing arena shop list and an empty one both cause a fresh roll.
        if (pd.arenaShopItemList == null)
        {
            RefreshArenaShopItem(selfData.GetRoleInfo().GetRoleId());
        }
        else
        {
            if (pd.arenaShopItemList.Count == 0)
            {
                RefreshArenaShopItem(selfData.GetRoleInfo().GetRoleId());
            }
            else
            {
                arenaShopItemList = new List<ItemInfo>();
                for (int i = 0; i < pd.arenaShopItemList.Count; i++)
                {
                    arenaShopItemList.Add(new ItemInfo(pd.arenaShopItemList[i]));
                }
            }

        }

        luckDraw = new LuckDrawInfo(pd.luckDrawData, selfData.GetRoleInfo().GetRoleId());

        // Walks every mercenary config. Mercenaries without saved data are created with the
        // arguments (id, 1), and a zero-count ItemInfo for their chip's compound id is put into
        // the bag's list. Mercenaries with saved data are restored and placed into the
        // current-mercenary slots.
        mercanarList = new List<MercenarInfo>();
        List<MercenaryConfig> mercenaryConfig = GameDB.GetMercenaryConfigs();
        for (int i = 0; i < mercenaryConfig.Count; i++)
        {
            nMercenarData _data = pd.GetMercenaryById(mercenaryConfig[i]._id);
            if (_data == null)
            {
                MercenarInfo mers = new MercenarInfo(mercenaryConfig[i]._id, 1);
                ItemInfo chip = new ItemInfo(mers.GetChipID());
                ItemInfo item = new ItemInfo(chip.GetCompId(), 0, false);
                mercanarList.Add(mers);
                selfData.bag.AddItemToList(item);
                continue;
            }

            MercenarInfo newmers = new MercenarInfo(_data, false);
            mercanarList.Add(newmers);

            // Every slot whose saved id matches gets this mercenary, so one id listed in several
            // slots fills each of them.
            for (int j = 0; j < pd.currentMercanar.Length; j++)
            {
                if (pd.currentMercanar[j] == newmers.GetId())
                {
                    selfData.GetCurrentMercenar()[j] = newmers;
                }
            }

        }

        //guide
        GuideIndex ind = GuideIndex.Battle;
        // The array is sized to the number of GuideIndex names. The saved array is copied by its
        // own length, so it must not be longer than that. When it is shorter, the remaining guides
        // stay false, which means they still need to be shown.
        GuideState = new bool[Enum.GetNames(ind.GetType()).Length];
        for (int i = 0; i < pd.GuideState.Length; i++)
        {
            GuideState[i] = pd.GuideState[i];
        }

        SevenCount = pd.SevenCount;
        SevenIsShow = pd.SevenIsShow;
        // Always seven slots. When the save has no buy state, every slot stays zero.
        BuyState = new ObscuredInt[7];
        if (pd.BuyState != null)
        {
            for (int i = 0; i < pd.BuyState.Length; i++)
            {
                BuyState[i] = pd.BuyState[i];
            }
        }

        achieve = new List<AchieveInfo>();
        List<AchieveConfig> achieveConfig = GameDB.GetAchieveConfigs();
        for (int i = 0; i < achieveConfig.Count; i++)
        {
            // Saved achievements are always restored. An unsaved config gets a new entry only when
            // its Manwo is 0 or equals the player's role id, so achievements meant for the other
            // role are left out.
            nAchieveData ach = pd.GetAchiveeById(achieveConfig[i]._id);
            if (ach == null)
            {
                if (achieveConfig[i].Manwo == 0 || achieveConfig[i].Manwo == selfData.GetRoleInfo().GetRoleId())
                    achieve.Add(new AchieveInfo(achieveConfig[i]._id, 0));
            }
            else
            {
                achieve.Add(new AchieveInfo(ach));
            }
        }

        task = new List<TaskInfo>();
        List<TaskConfig> taskConfig = GameDB.GetTaskConfigs();
        for (int i = 0; i < taskConfig.Count; i++)
        {
            // Every task config gets an entry, either restored or new. The local variable is named
            // task like the field, which is why the field is written this.task here.
            nTaskData task = pd.GetTaskById(taskConfig[i]._id);
            if (task == null)
            {
                this.task.Add(new TaskInfo(taskConfig[i]._id));
            }
            else
            {
                this.task.Add(new TaskInfo(task));
            }
        }

        // A missing mercenary shop or sign record gets a default-constructed one, so GetMerShop
        // and GetSignInfo are not null after Init.
        if (pd.merShop == null)
        {
            merShop = new MercShopInfo();
        }
        else
        {
            merShop = new MercShopInfo(pd.merShop);
        }


        if (pd.signInfo != null)
        {
            signInfo = new SignRewardInfo(pd.signInfo);
        }
        else
        {
            signInfo = new SignRewardInfo();
        }

        power = new PowerInfo(pd.power);
        dParty = new DynPartyInfo(pd.dInfo);

        // The last steps link the role info to selfData, reset its current properties, and
        // recompute skill properties for the player and for every mercenary built above.
        selfData.GetRoleInfo().setRoleData(selfData);
        selfData.GetRoleInfo().ResetCurrentPro();
        UpdateRoleSkillPro();

    }

    /// <summary>
    /// 获取七天大礼记录次数
    /// </summary>
    /// <returns></returns>
    public int GetSevenCount()
    {
        return this.SevenCount;
    }
    /// <summary>
    /// 更新七天大礼次数
    /// </summary>
    public void SetSevenCount()
    {
        SevenCount++;
    }
    /// <summary>
    /// 七天大礼是否展示
    /// </summary>
    /// <returns></returns>
    public bool GetSevenIsShow()
    {
        return this.SevenIsShow;
    }
    /// <summary>
    /// 七天大礼是否展示
    /// </summary>
    /// <param name="value"></param>
    public void SetSevenIsShow(bool value)
    {
        this.SevenIsShow = value;
    }
    /// <summary>
    /// 每天购买记录
    /// </summary>
    /// <returns></returns>
    public int[] GetBuyState()
    {
        // Returns a plain int copy, so callers cannot change the stored counts.
        int[] arr = new int[BuyState.Length];
        for (int i = 0; i < BuyState.Length; i++)
        {
            arr[i] = BuyState[i];
        }
        return arr;
    }

    /// <summary>
    /// 每日购买记录
    /// </summary>
    /// <param name="i"></param>
    /// <param name="count"></param>
    public void SetBuyState(int i, int count)
    {
        // Only indexes 0 to 6 exist, because Init always makes seven slots.
        BuyState[i] = count;
    }

    public int[] GetTeamBatCount()
    {
        int[] counts = new int[teamBatCount.Length];
        for (int i = 0; i < teamBatCount.Length; i++)
        {
            counts[i] = teamBatCount[i];
        }
        return counts;
    }

    public void SetTeamBatCount(int i)
    {
        // Lowers the count for slot i with no floor. The parameter is a slot index, not a new
        // value.
        teamBatCount[i]--;
    }

    public long GetArenaTimes()
    {
        return arenaTimes;
    }

    public void SetArenaTimes(long time)
    {
        arenaTimes = time;
    }

    public int GetArenaCounts()
    {
        return arenaCounts;
    }

    public void SetArenaCounts()
    {
        arenaCounts++;
    }
    public void ResetArenaCount()
    {
        arenaCounts = 0;
    }

    public MercShopInfo GetMerShop()
    {
        return merShop;
    }

    public long GetBuyMonthCardTime()
    {
        return this.buyMonthCardTime;
    }

    public int GetMonthCardRemainingDay()
    {

        // Total days run from the purchase time to the same moment monthCardCount months later.
        // Whole days elapsed since purchase are then subtracted. One month bought at the start of
        // a 31-day month gives 31, and 5 days later the result is 26. A negative result clears the
        // card and returns 0. With a count of 0, both values are 0 on the purchase day, so the
        // method returns 0 without clearing.
        DateTime now = GameTimer.CreateServerDataTime(buyMonthCardTime);
        DateTime datum = now.AddMonths(monthCardCount);
        TimeSpan span = datum.Subtract(now);
        int days = span.Days;

        span = GameTimer.CreateServerDataTime(GameTimer.getTime()).Subtract(now);
        int useDays = span.Days;
        int ret = days - useDays;
        if (ret < 0)
        {
            Singleton<PlayerData>.Instance.ResetMonthCard();
            ret = 0;
        }
        return ret;

    }
    public int GetFruitLuck()
    {
        return luckCounts;
    }
    public void SetFruitLuck()
    {
        luckCounts++;
    }

    public string GetNickName()
    {
        // Before Init there is no role, so the temporary name is returned.
        if (selfData == null)
            return tempNickName;
        return selfData.GetNickName();
    }

    public List<TaskInfo> GetAllTask()
    {
        return task;
    }

    public TaskInfo GetTaskById(int id)
    {
        // Linear search by id. Returns null when no task matches.
        for (int i = 0; i < task.Count; i++)
        {
            if (task[i].GetId() == id)
                return task[i];
        }
        return null;
    }

    public int GetInforceCount()
    {
        return GameConfig.DEFAULT_INFOCE_COUNT;
    }

    public void ResetHourSys(int h)
    {
        // The hour is wrapped into 0 to 23, so 29 is treated as 5. Each check below is
        // independent, so more than one can fire in the same call.
        h = h % 24;
        if (h == GameConfig.RESET_INFORCE_TIME)
        {
            // At the force reset hour, the count is set to the VIP-dependent maximum and the
            // player data is saved.
            selfData.GetForceInfo().ResetCount(GetMaxInforceCount());
            BatNet.Instance.SavePlayerData();
        }

        // At hour 5 the mercenary shop rerolls, resets its refresh count and turns on its red
        // mark.
        if (null != merShop && 5 == h)
        {
            merShop.Refresh();
            merShop.RefreshCount();
            merShop.needShowRed = true;
        }


        if (selfData != null)
        {
            // At hours 12, 18 and 21 both item shops reroll, which saves each shop, the shop red
            // point is set, and the player data is saved.
            if (h == 12 || h == 18 || h == 21)
            {
                showRereshShopRedPoint = true;
                RefreshShopItem(selfData.GetRoleInfo().GetRoleId());
                RefreshArenaShopItem(selfData.GetRoleInfo().GetRoleId());
                BatNet.Instance.SavePlayerData();
            }
        }


    }

    public void ResetMonthSys()
    {
        Debug.Log("新的一月");
        // Replaces the sign record with a fresh one and saves it.
        signInfo = new SignRewardInfo();
        BatNet.Instance.SaveSignReward();
    }

    public void ResetDaySys()
    {
        //签到重制
        Debug.Log("新的一天");
        // Does nothing before Init. Only tasks of the DAY type are reset, along with liveness and
        // every box flag.
        if (selfData != null)
        {
            //任务清空
            if (task != null)
            {
                for (int i = 0; i < task.Count; i++)
                {
                    if (task[i].GetType() == (int)TaskType.DAY)
                    {
                        task[i].Reset();
                    }
                }
                taskLiveness = 0;
                for (int i = 0; i < taskBox.Length; i++)
                {
                    taskBox[i] = false;
                }
                BatNet.Instance.SaveTasks();
            }
            //体力重置
            if (power != null)
            {
                GetPowerInfo().Reset();
            }
            // Daily counters go back to zero: diamond tree uses, both shop refresh counts and
            // arena fights.
            DToMCount = 0;
            shopRefreshCount = 0;
            arenaShopRefreshCount = 0;
            arenaCounts = 0;
            // GetMonthCardRemainingDay already clears the card when the result is negative. This
            // check also clears it when exactly zero days remain.
            if (Singleton<PlayerData>.Instance.GetMonthCardRemainingDay() == 0)
            {
                Singleton<PlayerData>.Instance.ResetMonthCard();
            }
            // luckDraw is not null-checked here, unlike power, signInfo and levels.
            luckDraw.ResetLuckDrawCount();
            if (signInfo != null)
            {
                signInfo.ResetSignReward();
            }

            //关卡清空
            if (levels != null)
            {
                levels.ForEach(x => x.ResetRushCount());
                levels.ForEach(x => x.ResetRefreshCount());
                BatNet.Instance.SaveLevels();
            }

            // A new four-slot array replaces the old one, whatever length was saved, and each slot
            // is refilled to the maximum.
            teamBatCount = new ObscuredInt[4];
            for (int i = 0; i < teamBatCount.Length; i++)
            {
                teamBatCount[i] = GameConfig.MAX_TEAMBAT_COUNT;
            }

            //刷新七天大礼状态
            SetSevenIsShow(false);
            BatNet.Instance.SaveSevenCount();

            BatNet.Instance.SavePlayerData();
            BatNet.Instance.SaveArenaCounts();
            BatNet.Instance.SaveBuyState();
            BatNet.Instance.SaveLuckData();


        }
    }

    public SignRewardInfo GetSignInfo()
    {
        return signInfo;
    }

    public List<TaskInfo> GetTaskByType(TaskType type)
    {
        // Keeps tasks of the given type that can be opened or collected, then orders them in three
        // groups: state 4 first, then states 0 and 1, then the rest. Order inside each group is
        // kept.
        List<TaskInfo> tls = new List<TaskInfo>();
        for (int i = 0; i < task.Count; i++)
        {
            if (task[i].GetType() == (int)type)
            {
                if (task[i].AllowOpen() || task[i].AllowGet())
                {
                    tls.Add(task[i]);
                }
            }
        }

        List<TaskInfo> infos = new List<TaskInfo>();


        for (int i = 0; i < tls.Count; i++)
        {
            if (tls[i].GetState() == 4)
            {
                infos.Add(tls[i]);
                // Stepping i back after RemoveAt keeps the loop on the element that slid into the
                // freed index.
                tls.RemoveAt(i);
                i--;
            }
        }


        for (int i = 0; i < tls.Count; i++)
        {
            if (tls[i].GetState() == 0 || tls[i].GetState() == 1)
            {
                infos.Add(tls[i]);
                tls.RemoveAt(i);
                i--;
            }
        }

        for (int i = 0; i < tls.Count; i++)
        {
            infos.Add(tls[i]);
        }

        return infos;
    }

    public List<AchieveInfo> GetSortAchieve()
    {
        // Groups achievements by state 4, then state 0, then the rest, like GetTaskByType. For
        // types 1, 2, 3, 6 and 7, only the first achievement of each type found in the first two
        // groups is returned, and the others of that type in those states are dropped. With two
        // state-4 type-1 achievements and one state-0 type-1, only the first of the state-4 pair
        // appears.
        List<int> achIds = new List<int> { 1, 2, 3, 6, 7 };
        List<int> recordIds = new List<int>();
        // The copy lets the sort remove entries without touching the achieve list itself.
        List<AchieveInfo> copys = new List<AchieveInfo>();
        for (int i = 0; i < achieve.Count; i++)
        {
            copys.Add(achieve[i]);
        }
        List<AchieveInfo> returnData = new List<AchieveInfo>();

        for (int i = 0; i < copys.Count; i++)
        {
            if (copys[i].GetState() == 4)
            {
                if (achIds.IndexOf(copys[i].GetType()) != -1)
                {
                    if (recordIds.IndexOf(copys[i].GetType()) == -1)
                    {
                        recordIds.Add(copys[i].GetType());
                        returnData.Add(copys[i]);
                    }
                    copys.RemoveAt(i);
                    i--;
                }
                else
                {
                    returnData.Add(copys[i]);
                    copys.RemoveAt(i);
                    i--;
                }
            }
        }

        for (int i = 0; i < copys.Count; i++)
        {
            if (copys[i].GetState() == 0)
            {
                if (achIds.IndexOf(copys[i].GetType()) != -1)
                {
                    if (recordIds.IndexOf(copys[i].GetType()) == -1)
                    {
                        recordIds.Add(copys[i].GetType());
                        returnData.Add(copys[i]);
                    }
                    copys.RemoveAt(i);
                    i--;
                }
                else
                {
                    returnData.Add(copys[i]);
                    copys.RemoveAt(i);
                    i--;
                }
            }
        }

        for (int i = 0; i < copys.Count; i++)
        {
            returnData.Add(copys[i]);
        }

        return returnData;
    }

    public void OpenNextLevel(int id, LevelType type)
    {
        // Opens the level that follows by id. A level that does not exist is skipped.
        LevelInfo level = GetlevelById(id + 1);
        if (level != null)
            level.Open();

        //检测是否解锁精英关卡
        if (type == LevelType.NORMAL && id % 10 == 0)
        {
            level = GetlevelById(id - 9 + 1000);
            if (level != null)
                level.Open();
        }
        BatNet.Instance.SaveLevels();
    }

    public List<LevelInfo> GetAllLevelInfo()
    {
        return levels;
    }

    public LevelInfo GetlevelById(int id)
    {
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].GetId() == id)
                return levels[i];
        }
        return null;
    }

    public List<LevelInfo> GetLevelByMap(int id, LevelType type)
    {
        List<LevelInfo> infos = new List<LevelInfo>();
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].GetMapID() == id && levels[i].GetLevelType() == type)
                infos.Add(levels[i]);
        }
        return infos;
    }

    public bool CheckMapIsOpenHard(int id)
    {
        // A map counts as opened for hard mode only when every normal level on it is open and has
        // at least one star. A map with no normal levels returns true.
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].GetMapID() == id && levels[i].IsNormalLevel())
            {
                if (levels[i].GetState() == 0 || levels[i].GetStar() == 0)
                    return false;
            }
        }
        return true;
    }

    public LevelInfo GetFirstLevelByMap(int id)
    {
        // Reads the levels list by position rather than by id: map 2 reads index 11. The result
        // therefore depends on the order in which Init added the saved levels.
        return levels[(id - 1) * 10 + 1];
    }

    public bool CheckShowLevelRed()
    {
        for (int i = 0; i < levels.Count; i++)
        {
            // Team and world levels are ignored. A red mark is due when any other level is open
            // but has no stars.
            if (levels[i].GetLevelType() != LevelType.TEAM && levels[i].GetLevelType() != LevelType.WORLD)
            {
                if (levels[i].GetState() != 0 && levels[i].GetStar() == 0)
                    return true;
            }
        }
        return false;
    }

    public List<TreasureInfo> GetTreasureList()
    {
        return treasureList;
    }

    public bool HasUpgradeChestBox()
    {
        for (int i = 0; i < treasureList.Count; i++)
        {
            // Null entries are skipped. Returns true when any chest is upgrading.
            if (treasureList[i] != null && treasureList[i].IsUpgrading())
            {
                return true;
            }
        }
        return false;
    }

    public void RemoveChestBox(TreasureInfo inf)
    {
        treasureList.Remove(inf);
        BatNet.Instance.SaveTreasure();
    }

    public int GetChestOdds()
    {
        return chestOdds;

    }

    public TreasureInfo AddChestBox()
    {

        // Returns null without changing anything when the chest list is full.
        if (treasureList.Count == GameConfig.MAX_CHESTBOX)
        {
            return null;
        }
        int odds = 1;
        // Odds follow the counter's position in a 21-chest cycle. Positions that are not multiples
        // of 4 give 1, position 0 gives 1, positions 4, 8, 12 and 16 give 2, and position 20 gives
        // 3. At 20 the counter is set to -1, so the increment below brings it back to 0.
        if (chestOdds % 4 == 0)
        {
            if (chestOdds == 0)
            {
                odds = 1;
            }
            else if (chestOdds == 20)
            {
                odds = 3;
                chestOdds = -1;
            }
            else
            {
                odds = 2;
            }
        }


        chestOdds++;

        TreasureInfo newTreasure = new TreasureInfo(odds);
        treasureList.Add(newTreasure);
        BatNet.Instance.SaveTreasure();
        return newTreasure;

    }

    public List<MailRaw> GetMails()
    {
        return email;
    }

    public void AddMails(MailRaw mr)
    {
        // At capacity, the oldest mail is dropped only when it has no items. Otherwise nothing is
        // removed and the list grows past MAX_EMAIL.
        if (email.Count == GameConfig.MAX_EMAIL)
        {
            if (!email[0].HasItems())
            {
                email.RemoveAt(0);
            }
        }
        email.Add(mr);
        BatNet.Instance.SavePlayerData();
    }

    public void RemoveMail(MailRaw mr)
    {
        email.Remove(mr);
        BatNet.Instance.SavePlayerData();
    }

    public List<int> GetBattleUsedSkillList()
    {
        return selfData.BattleUsedSkillList;
    }

    public void SetBattleUsedSkillList(List<int> list)
    {
        // Stores the list on the role and saves that same list.
        selfData.BattleUsedSkillList = list;
        BatNet.Instance.SaveBattleUsedSkillList(list);
    }

    public void SetMultReward(int i)
    {
        multReward = i;
    }
    public void SetMultExp(int i)
    {
        multExp = i;
    }
    public int GetMultReward()
    {
        // A stored 0 is read as 1. Outside the double-drop window, the stored multiplier is
        // overwritten with 1, so it does not come back by itself when a later window opens. Unlike
        // GetMultExp, this needs serverData.dropDouble to be non-null.
        if (multReward == 0)
            multReward = 1;
        if (GameTimer.getTime() > Singleton<PlayerData>.Instance.serverData.dropDouble.endingTime ||
            GameTimer.getTime() < Singleton<PlayerData>.Instance.serverData.dropDouble.startTime)
        {
            multReward = 1;
        }
        return multReward;
    }
    public int GetMultExp()
    {
        // When no double-exp event is set, the method returns 1 without touching the stored value.
        // Outside the event window, the stored value is overwritten with 1, as in GetMultReward.
        if (multExp == 0)
            multExp = 1;
        if (Singleton<PlayerData>.Instance.serverData.expDouble == null)
            return 1;
        if (GameTimer.getTime() > Singleton<PlayerData>.Instance.serverData.expDouble.endingTime ||
            GameTimer.getTime() < Singleton<PlayerData>.Instance.serverData.expDouble.startTime)
        {
            multExp = 1;
        }
        return multExp;
    }
    public void UpdateRoleSkillPro()
    {//重新计算人物技能信息
        selfData.UpdateRoleSkillPro();
        // The null check lets this run before Init has built the mercenary list.
        if (null != mercanarList)
            mercanarList.ForEach(x => x.UpdateProperty());

    }
    /// <summary>
    /// 刷新商店
    /// </summary>
    public void RefreshShopItem(int rid)
    {

        // Rolls one item for each shop config id from 1 to SHOP_MAX_ITEMS. A config with no
        // matching item is skipped, so the shop can end up with fewer entries. Unity's integer
        // Random.Range leaves out its upper bound, so the amount falls between 1 and Param - 1,
        // and a result of 0 is raised to 1. Equipment is turned into its chip through the bag, and
        // the finished shop is saved.
        shopItemList = new List<ItemInfo>();
        for (int i = 1; i <= GameConfig.SHOP_MAX_ITEMS; i++)
        {
            ShopConfig conf = GameDB.GetShopConfig(i);
            List<ItemInfo> items = GameDB.GetItemByType((ItemType)conf.Type, conf.Rare, GetRoleIdForJson(rid), false);
            if (items.Count == 0)
            {
                Debug.LogError("refersh shop but no match item...........");
                continue;
            }
            ItemInfo ii = items[UnityEngine.Random.Range(0, items.Count)];
            ii.SetNum(UnityEngine.Random.Range(1, conf.Param));
            if (ii.GetNum() == 0)
                ii.SetNum(1);
            if (ii.GetItemType() == ItemType.EQUIP)
            {
                ii = GetBag().EquipToChip(ii);
            }
            shopItemList.Add(ii);
        }
        BatNet.Instance.SaveShopItem();
    }

    public void RefreshArenaShopItem(int rid)
    {
        arenaShopItemList = new List<ItemInfo>();
        // Arena shop configs use ids 101 to SHOP_MAX_ITEMS + 100, and true is passed as the last
        // lookup argument where the main shop passes false. The rest matches RefreshShopItem.
        for (int i = 101; i <= GameConfig.SHOP_MAX_ITEMS + 100; i++)
        {
            ShopConfig conf = GameDB.GetShopConfig(i);
            List<ItemInfo> items = GameDB.GetItemByType((ItemType)conf.Type, conf.Rare, GetRoleIdForJson(rid), true);
            if (items.Count == 0)
            {
                Debug.LogError("refersh shop but no match item..........." + conf.Type + "---" + conf.Rare);
                continue;
            }
            ItemInfo ii = items[UnityEngine.Random.Range(0, items.Count)];
            ii.SetNum(UnityEngine.Random.Range(1, conf.Param));
            if (ii.GetNum() == 0)
                ii.SetNum(1);
            if (ii.GetItemType() == ItemType.EQUIP)
            {
                ii = GetBag().EquipToChip(ii);
            }
            arenaShopItemList.Add(ii);
        }
        BatNet.Instance.SaveArenaShopItem();
    }

    public void AddShoprefreshCount()
    {
        shopRefreshCount++;
    }
    public void AddArenaShopRefreshCount()
    {
        arenaShopRefreshCount++;
    }

    public List<ItemInfo> GetShopItemList()
    {
        return shopItemList;
    }
    public List<ItemInfo> GetArenaShopItemList()
    {
        return arenaShopItemList;
    }

    public void OpenAutoFight()
    {
        autoFight = true;
    }

    public void OpenMopUp()
    {
        mopUp = true;
    }

    public bool AutoFight()
    {
        // Reaching OPEN_AUTO_LV unlocks auto fight regardless of the stored flag, which a VIP
        // reward can set earlier.
        if (Singleton<PlayerData>.Instance.selfData.GetLv() >= GameConfig.OPEN_AUTO_LV)
            return true;
        return autoFight;
    }

    public bool MopUp()
    {
        return mopUp;
    }

    public int GetMaxInforceCount()
    {
        // Walks VIP configs from 0 up to the current level. The last one with addType2 7 sets the
        // maximum to the default plus its addCount2, so bonuses replace each other instead of
        // adding up. With a default of 5, VIP 3 giving 2 and VIP 5 giving 4, a VIP 6 player gets
        // 9.
        int max = GameConfig.DEFAULT_INFOCE_COUNT;
        for (int i = 0; i <= vip; i++)
        {
            VipConfig config = GameDB.GetVipConfig(i);
            if (config.addType2 == 7)
            {
                max = GameConfig.DEFAULT_INFOCE_COUNT + config.addCount2;
            }
        }
        return max;
    }

    public int ComputeVsTicket()
    {
        // Same walk as GetMaxInforceCount, except that the last matching config's addCount2
        // replaces the default instead of being added to it.
        int ticket = GameConfig.DEFAULT_VS_TICKET;
        for (int i = 0; i <= vip; i++)
        {
            VipConfig config = GameDB.GetVipConfig(i);
            if (config.addType2 == (int)VIP_TYPE.VsTicket)
            {
                ticket = config.addCount2;
            }
        }
        return ticket;
    }

    public int GetVipExp()
    {
        return vipExp;
    }

    public void AddVipExp(int t)
    {
        Debug.Log("add exp + " + t + " vip lv = " + vip);
        // vipExp holds the experience still needed for the next level, so incoming experience is
        // subtracted. When it reaches zero or less, the player gains a level (unless already at
        // MAXVIP), the next requirement is loaded, both of that level's rewards are granted, and
        // any overflow is applied by recursion. Needing 100 and gaining 250 levels up once. If the
        // next level needs 200, the remaining 150 leaves 50 still needed.
        vipExp = vipExp - t;
        if (vipExp <= 0)
        {
            int down = Mathf.Abs(vipExp);
            vipExp = 0;
            // At the top level, the requirement stays 0 and the overflow is discarded.
            if (vip >= GameConfig.MAXVIP)
            {
                vip = GameConfig.MAXVIP;
                return;
            }
            else
            {
                vip++;
                vipExp = GameDB.GetVipConfig(vip).Exp;
                AddVipReward(GameDB.GetVipConfig(vip).addType, GameDB.GetVipConfig(vip).addId, GameDB.GetVipConfig(vip).addCount);
                AddVipReward(GameDB.GetVipConfig(vip).addType2, GameDB.GetVipConfig(vip).addId2, GameDB.GetVipConfig(vip).addCount2);
            }
            if (down != 0)
            {
                AddVipExp(down);
            }
        }
    }

    public float GetVipProgress()
    {
        // Works out to vipExp divided by the current level's Exp: 50 out of 200 gives 0.25. Exp
        // must not be zero.
        float pro = (vipExp) / ((GameDB.GetVipConfig(vip).Exp) / 100f) / 100f;
        return pro;
    }

    public bool[] FirstPays()
    {
        return firstPay;
    }

    public bool GetFirstPay(int index)
    {
        // Indexes past the array read as true.
        if (index >= firstPay.Length)
            return true;
        return firstPay[index];
    }

    public void SetFirstPay(int index)
    {
        // Clears the flag for that purchase. Index 0 is the month card: it adds a month, marks the
        // card as owned and restamps the purchase time, and GetMonthCardRemainingDay counts from
        // that new time.
        if (index >= firstPay.Length)
            return;
        firstPay[index] = false;
        if (index == 0)//月卡
        {
            monthCardCount++;
            hasMonthCard = true;
            buyMonthCardTime = GameTimer.getTime();
        }
    }

    public void ResetMonthCard()
    {
        monthCardCount = 0;
        hasMonthCard = false;
    }

    void AddVipReward(int ty, int ids, int count)
    {
        // Applies one VIP reward by type. Auto fight and mop-up set their flag and save. AddItem
        // grants the item only when its id is non-zero. AddSuit adds the suit to the bag, equips
        // it and saves the equipment. Other types do nothing.
        switch ((VIP_TYPE)ty)
        {
            case VIP_TYPE.AutoFight:
                OpenAutoFight();
                BatNet.Instance.SavePlayerData();
                break;
            case VIP_TYPE.MopUp:
                OpenMopUp();
                BatNet.Instance.SavePlayerData();
                break;
            case VIP_TYPE.VsTicket:
                ComputeVsTicket();
                break;
            case VIP_TYPE.AddItem:
                if (ids != 0)
                {
                    ItemInfo ii = selfData.bag.AddItem(new ItemInfo(ids, count, true), true);
                }
                break;
            case VIP_TYPE.AddSuit:
                selfData.bag.AddSuit(ids);
                selfData.EquipSuit(ids);
                BatNet.Instance.SaveEquip();
                break;
        }
    }

    public int GetVip()
    {
        return vip;
    }
    public void AddVip()
    {
        vip++;
    }

    public LuckDrawInfo GetLuckDraw()
    {
        return luckDraw;
    }

    public void CloseGuide(GuideIndex ind)
    {
        // Marks the guide as finished, clears the world map's guide flag, and saves the whole
        // guide array.
        GuideState[(int)ind] = true;

        WorldMapView.IsGuide = false;
        BatNet.Instance.SaveGuides(GuideState);
    }

    public void OpenGuide(GuideIndex ind)
    {
        GuideState[(int)ind] = false;
    }

    public bool NeedGuide(GuideIndex ind)
    {
        return !GuideState[(int)ind];
    }

    public List<AchieveInfo> GetAllAchieve()
    {
        return achieve;
    }

    public int GetFightSource()
    {
        // Before Init these currency getters return 0 instead of reading a bag.
        if (selfData == null)
            return 0;
        return selfData.bag.GetMoneyNumber(ItemType.FIGHTSOURCE);
    }

    public int GetDaimond()
    {
        if (selfData == null)
            return 0;
        return selfData.bag.GetMoneyNumber(ItemType.DAIMOND);
    }

    public int GetVSMoney()
    {
        if (selfData == null)
            return 0;
        return selfData.bag.GetMoneyNumber(ItemType.VS_MONEY);
    }

    public long GetWorldBossHurt()
    {
        return tempWorldBossHurt;
    }
    public void AddWorldBossHurt(long l)
    {
        tempWorldBossHurt += l;
    }

    public void SetNickName(string n)
    {
        selfData.SetNickName(n);
        BatNet.Instance.SavePlayerData();
    }

    public void AddKillCount(int i)
    {
        killCount = killCount + i;
    }

    public int GetKillCount()
    {
        return killCount;
    }

    /// <summary>
    /// 玩家给佣兵增加修行
    /// </summary>
    public void AddForceExp()
    {
        selfData.GetForceInfo().AddExp();
        // Each call also feeds the Strength task condition by 1, which saves the tasks.
        Singleton<PlayerData>.Instance.AddTaskCondition((int)TaskEndType.Strength, 1);
    }

    public ItemBag GetBag()
    {
        return selfData.bag;
    }

    public int GetPlayerIconID()
    {
        // The icon is the id of the item in the second shown-equipment slot.
        return selfData.GetShowEquips()[1].GetId();
    }

    /// <summary>
    /// 获取装备碎片升级的物品
    /// </summary>
    /// <returns></returns>
    public ItemInfo GetAutoComposeItems()
    {
        return selfData.bag.CheckComposeEquips();
    }

    /// <summary>
    /// 获取修行碎片升级的物品
    /// </summary>
    /// <returns></returns>
    public ItemInfo GetAutoComposeExerise()
    {
        // Looks at unopened exercises in order and opens at most one per call. An exercise already
        // waiting to open is opened with no chip cost. Otherwise, if the player holds enough
        // chips, they are spent, the exercise opens, and the result count is set to 1. When the
        // bag has no chip stack, a new ItemInfo for the chip id stands in for it. Returns null
        // when nothing can open.
        for (int i = 0; i < selfData.GetAllExrecises().Count; i++)
        {
            if (!selfData.GetAllExrecises()[i].IsOpen())
            {
                ItemInfo ii = selfData.bag.GetExerciseChipById(selfData.GetAllExrecises()[i].GetCompoundChipId());
                if (ii == null)
                    ii = new ItemInfo(selfData.GetAllExrecises()[i].GetCompoundChipId());
                ItemInfo res = selfData.bag.GetExreciseById(ii.GetCompId());
                if (selfData.GetAllExrecises()[i].IsWaitOpen())
                {
                    selfData.GetAllExrecises()[i].SetOpen();
                    return res;
                }
                if (ii.GetNum() >= selfData.GetAllExrecises()[i].GetNeedChipCount())
                {
                    selfData.GetAllExrecises()[i].SetOpen();
                    Singleton<PlayerData>.Instance.GetBag().UseExrChip(ii.GetId(), selfData.GetAllExrecises()[i].GetNeedChipCount());
                    res.SetNum(1);
                    return res;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 获取佣兵碎片升级的物品
    /// </summary>
    /// <returns></returns>
    public ItemInfo GetAutoCompseMercenary()
    {
        // Mercenary version of GetAutoComposeExerise, with the same order and single open per
        // call. In the chip case, the result is looked up in the bag again after the chips are
        // spent.
        for (int i = 0; i < mercanarList.Count; i++)
        {
            if (!mercanarList[i].IsOpen())
            {
                ItemInfo ii = selfData.bag.GetMercenarChipById(mercanarList[i].GetChipID());
                if (ii == null)
                    ii = new ItemInfo(mercanarList[i].GetChipID());
                ItemInfo res = selfData.bag.GetMercenaryById(ii.GetCompId());
                if (mercanarList[i].IsWaitOpen())
                {
                    mercanarList[i].SetOpen();
                    return res;
                }
                if (ii.GetNum() >= mercanarList[i].GetlevupNeedChip())
                {
                    Debug.Log("mercenliast[i] " + mercanarList[i].GetName() + " chipid = " + mercanarList[i].GetChipID() + " getleveneeechip = "+ mercanarList[i].GetlevupNeedChip());

                    mercanarList[i].SetOpen();
                    Singleton<PlayerData>.Instance.GetBag().UseMercenarChip(ii.GetId(), mercanarList[i].GetlevupNeedChip());
                    res.SetNum(1);
                    return selfData.bag.GetMercenaryById(ii.GetCompId());
                }
            }
        }
        return null;
    }

    public int[] GetEquipsSaveData()
    {
        // Builds save arrays of item ids, one per slot. Empty slots stay 0. This array's length
        // comes from GetEquip1 while its values come from equips.
        int[] ids = new int[selfData.GetEquip1().Length];
        for (int i = 0; i < ids.Length; i++)
        {
            if (selfData.equips[i] != null)
                ids[i] = selfData.equips[i].GetId();
        }
        return ids;
    }

    public int[] GetEquips2SaveData()
    {
        int[] ids = new int[selfData.GetCurrentEquips().Length];
        for (int i = 0; i < ids.Length; i++)
        {
            if (selfData.equips2[i] != null)
                ids[i] = selfData.equips2[i].GetId();
        }
        return ids;
    }

    public int[] GetCurrentFashionSaveData()
    {
        int[] ids = new int[selfData.equipsF.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            if (selfData.equipsF[i] != null)
                ids[i] = selfData.equipsF[i].GetId();
        }
        return ids;
    }

    public int HasMercenarCount()
    {
        int num = 0;
        // Counts only mercenaries that are open, not every entry in the list.
        for (int i = 0; i < mercanarList.Count; i++)
        {
            if (mercanarList[i].IsOpen())
                num++;
        }
        return num;
    }
    public MercenarInfo GetMercenaryById(int id)
    {
        for (int i = 0; i < mercanarList.Count; i++)
        {
            if (mercanarList[i].GetId() == id)
                return mercanarList[i];
        }
        return null;
    }

    public List<MercenarInfo> GetMercenaryByType(int t)
    {
        List<MercenarInfo> infos = new List<MercenarInfo>();
        for (int i = 0; i < mercanarList.Count; i++)
        {
            if ((int)mercanarList[i].GetMercanarType() == t)
            {
                infos.Add(mercanarList[i]);
            }
        }
        return infos;
    }

    public List<MercenarInfo> GetAllMercenarInfo()
    {
        return mercanarList;
    }

    public ExerciseInfo GetUpgradeExciseInfo()
    {
        for (int i = 0; i < selfData.GetAllExrecises().Count; i++)
        {
            if (selfData.GetAllExrecises()[i].IsUpgrading())
            {
                return selfData.GetAllExrecises()[i];
            }
        }
        return null;
    }

    public void GetAllAchieveReward()
    {
        // Claims the reward of every achievement whose state is COMPLETE, one at a time.
        for (int i = 0; i < achieve.Count; i++)
        {
            if (achieve[i].GetState() == (int)AchieveState.COMPLETE)
            {
                achieve[i].GetAchieveReward();
            }
        }
    }

    public int GetSkillStone()
    {
        return Singleton<PlayerData>.Instance.GetBag().GetMoneyNumber(ItemType.SKILL_STONE);
    }

    public int GetGold()
    {
        return Singleton<PlayerData>.Instance.GetBag().GetMoneyNumber(ItemType.GOLD);
    }

    public int GetStrengthSampleCount()
    {
        return Singleton<PlayerData>.Instance.GetBag().GetMoneyItemById(GameConfig.STRENGTH_ITEMID).GetNum();
    }

    public void AddDaimond(int i)
    {
        Singleton<PlayerData>.Instance.GetBag().AddItem(new ItemInfo(GameConfig.DAIMOND_ITEMID, i, false));
    }

    public bool UseDaimond(int i)
    {
        // Spends only when the balance covers the amount. On false the bag is left unchanged.
        // UseVSMoney, UseMopup, UseGold and UseSkillStone follow the same pattern.
        if (GetDaimond() >= i)
        {
            selfData.bag.UseMoney(GameConfig.DAIMOND_ITEMID, i);
            return true;
        }
        return false;
    }

    public bool UseVSMoney(int i)
    {
        if (GetVSMoney() >= i)
        {
            selfData.bag.UseMoney(GameConfig.VSMONEY_ITEM, i);
            return true;
        }
        return false;
    }

    public int GetMopUp()
    {
        return GetBag().GetMoneyNumber(ItemType.MOP_UP);
    }
    public bool UseMopup(int i)
    {
        if (GetBag().GetMoneyNumber(ItemType.MOP_UP) >= i)
        {
            selfData.bag.UseMoney(GameConfig.MOPUP_ITEM, i);
            return true;
        }
        return false;
    }

    public void AddGold(int i)
    {
        Singleton<PlayerData>.Instance.GetBag().AddItem(new ItemInfo(GameConfig.GOLD_ITEMID, i, false), true);
    }

    /// <summary>
    /// 增加任务的时候要增加就增加
    /// </summary>
    public void AddTaskCondition(int ty, int i)
    {
        // Every task receives the condition and decides for itself whether it applies. Each call
        // saves the task list.
        task.ForEach(x => x.AddCondition(ty, i));
        BatNet.Instance.SaveTasks();
    }

    public void SetOpenServiceRed(bool value)
    {
        isOpenServiceRed = value;
    }

    public bool GetOpenServiceRed()
    {
        return isOpenServiceRed;
    }

    public bool CheckTask()
    {
        bool need = false;
        for (int i = 0; i < task.Count; i++)
        {
            // Every task is asked to refresh its open state before its state is read, so the loop
            // does not stop at the first match. Returns true when any task is in state 4.
            task[i].CheckNeedOpen();
            if (task[i].GetState() == 4)
                need = true;

        }
        return need;
    }

    public void CheckAchieves()
    {
        bool need = false;
        if (achieve == null)
            return;
        // Every achievement is checked, and the achievements are saved only when at least one
        // reported a change.
        for (int i = 0; i < achieve.Count; i++)
        {
            if (achieve[i].CheckNeedOpen())
                need = true;
        }
        if (need)
            BatNet.Instance.SaveAchievements();
    }

    public bool UseGold(int i)
    {
        if (GetGold() >= i)
        {
            selfData.bag.UseMoney(GameConfig.GOLD_ITEMID, i);
            return true;
        }
        return false;
    }

    public bool UseSkillStone(int i)
    {
        if (GetSkillStone() >= i)
        {
            selfData.bag.UseMoney(GameConfig.STONE_ITEMID, i);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 更新pk战力对比
    /// </summary>
    public void UpdateFight()
    {
        // Ticks the fight timer of the player role, or of the tutorial role when there is no
        // player role. Only the first opponent is ticked, and otherData must not be an empty list.
        if (selfData != null)
        {
            selfData.GetFight().UseTime();
        }
        else if (TutorialData != null)
        {
            TutorialData.GetFight().UseTime();
        }

        if (otherData != null && otherData[0] != null)
        {
            otherData[0].GetFight().UseTime();
        }
    }
    /// <summary>
    /// 重设带时间的相关数据
    /// </summary>
    /// <param name="timeDiff"></param>
    public void ResetTimes(int timeDiff)
    {
        // Applies one lump of elapsed time to the same timers that UpdateTimes ticks, in the same
        // order. The boss timer runs only while isAtkBoss is set, and selfData must exist.
        if (boss != null)
        {
            BossReliveTimeReset(timeDiff);
        }
        ExerciseInfo upgradeExercise = GetUpgradeExciseInfo();
        if (upgradeExercise != null)
        {
            upgradeExercise.TimeReset(timeDiff);
        }
        if (isAtkBoss)
        {
            boss.TimeReset(timeDiff);
        }
        if (power != null)
        {
            power.TimeReset(timeDiff);
        }

        selfData.GetRoleInfo().ResetTime(timeDiff);
        if (luckDraw != null)
            luckDraw.TimeReset(timeDiff);

        if (treasureList != null)
        {
            treasureList.ForEach(x => x.TimeReset(timeDiff));
        }
    }


    public void UpdateTimes()
    {
        // Single-tick counterpart of ResetTimes. Each timer advances by one step when its owner
        // exists.
        if (boss != null)
        {
            UseReliveTime();
        }
        ExerciseInfo upgradeExercise = GetUpgradeExciseInfo();
        if (upgradeExercise != null)
        {
            upgradeExercise.UpdateRemainigTime();
        }
        if (isAtkBoss)
        {
            boss.Update();
        }
        if (power != null)
        {
            power.UpdateRemainigTime();
        }

        selfData.GetRoleInfo().UpdateRemainigTime();
        if (luckDraw != null)
            luckDraw.UpdateTime();

        if (treasureList != null)
        {
            treasureList.ForEach(x => x.UpdateRemainigTime());
        }

    }

    public void SetPreLoginTime(long l)
    {
        // Before Init the value is not stored at all, which also avoids a save with no role
        // loaded.
        if (selfData != null)
        {
            preLoginTime = l;
            BatNet.Instance.SavePlayerData();
        }
    }

    public int GetSelfDataBattleNum()
    {
        return GetBattleNum(selfData);
    }
    public int GetBattleNum(RoleData data)
    {
        // The score is the sum of the role, skill, fight-source, force, exercise and mercenary
        // parts. Force adds 280 per level, so level 10 adds 2800. The role needs at least three
        // mercenary slots, and empty slots add 0.
        int _rolenum = CalcRoleNum(data);
        int _skillnum = CalcSkillNum(data);
        int _fsourceNum = CalcFSourceNum(data);
        int _forceNum = data.GetForceInfo().GetLv(false) * 280;
        int _exrNum = CalcExrNum(data);

        int _mernum = 0;
        // The first two slots use the full mercenary formula. The third uses CalcMercenary2, which
        // counts only attack and critical damage.
        int _mrnum1 = CalcMercenary(data.GetCurrentMercenar()[0]);
        int _mrnum2 = CalcMercenary(data.GetCurrentMercenar()[1]);
        int _mrnum3 = CalcMercenary2(data.GetCurrentMercenar()[2]);

        _mernum = _mrnum1 + _mrnum2 + _mrnum3;

        int allNum = _rolenum + _skillnum + _fsourceNum + _forceNum + _exrNum + _mernum;

        return allNum;

    }

    public int CalcMercenary(MercenarInfo mers)
    {
        if (mers == null)
            return 0;
        BaseProperty mae = mers.GetProperty();
        float hp = mae.GetHp();
        float mp = mae.GetMp();
        float atk = mae.GetAtk();
        float defence = mae.GetDef();
        // One is subtracted from accuracy, so a base accuracy of 1 adds nothing. Stun and critical
        // odds are capped at 1.
        float cc = mae.GetAccuracy() - 1;
        float dd = mae.GetDodge();
        float vertigo = mae.GetVertigo();
        if (vertigo > 1f)
            vertigo = 1f;
        float crit = mae.GetCrit();
        float oritodds = mae.GetCritOdds();
        if (oritodds > 1f)
            oritodds = 1f;
        float speed = mae.GetSpeed() * 100f;



        float r_hp = hp / 6f;
        float r_df = defence * 12f;
        float r_atk = atk * 4f;
        float r_damage = atk * oritodds * (crit - 1f) * 4f;
        float r_mp = 0;
        float r_cc = cc * 10000f;
        float r_dd = dd * 10000f;
        float r_vertigo = vertigo * 10000f;
        float r_speed = speed;


        // The weighted sum is halved. With hp 600, attack 100, critical odds 0.5, critical 1.5 and
        // every other stat zero, the sum is 100 + 400 + 100 = 600, which gives 300 before skills.
        float res = (r_hp + r_mp + r_atk + r_df + r_damage + r_cc + r_dd + r_vertigo + r_speed) / 2f;
        List<MercenarSkillInfo> infos = mers.GetSkills();
        int num = 0;
        for (int i = 0; i < infos.Count; i++)
        {
            // Each skill not named as the normal attack adds 1500 after the halving.
            if (infos[i].GetConfig().StateName != "普通攻击")
                num++;
        }
        res += num * 1500;

        return (int)res;

    }

    public int CalcMercenary2(MercenarInfo mers)
    {
        if (mers == null)
            return 0;
        BaseProperty mae = mers.GetProperty();

        float atk = mae.GetAtk();
        float crit = mae.GetCrit();
        float oritodds = mae.GetCritOdds();
        if (oritodds > 1f)
            oritodds = 1f;

        float r_atk = atk * 4f;
        float r_damage = atk * oritodds * (crit - 1f) * 4f;


        // Attack times 4 plus the critical term, halved. With attack 100, odds 0.5 and critical
        // 1.5, the result is (400 + 100) / 2 = 250.
        float res = (r_atk + r_damage) / 2f;

        return (int)res;
    }

    private int CalcFSourceNum(RoleData data)
    {
        // The fight-source properties are refreshed before they are read, and the role's current
        // properties are reset so the critical term uses the role's own attack and critical value
        // together with the fight-source odds.
        data.GetFight().UpdateProperty();
        BaseProperty mae = data.GetFight().GetProperty();

        float hp = mae.GetHp();
        float mp = mae.GetMp();
        float atk = mae.GetAtk();
        float defence = mae.GetDef();
        float cc = mae.GetAccuracy();
        float dd = mae.GetDodge();
        float odds = mae.GetCritOdds();



        float keeptime = data.GetFight().GetTestKeeptime();

        RoleInfo info = data.GetRoleInfo();
        info.ResetCurrentPro();
        BaseProperty myInfo = info.GetCurrentPro();



        float r_hp = hp / 6f;
        float r_df = defence * 12f;
        float r_atk = atk * 4f;
        float r_mp = mp * 1f * 25;

        float r_damage = myInfo.GetAtk() * odds * (myInfo.GetCrit() - 1f) * 4f;
        float r_cc = cc * 10000f;
        float r_dd = dd * 10000f;


        // The sum is divided by 4 and scaled by keeptime / 100, so a keeptime of 50 halves the
        // result. Mana counts at 25 per point here, with no offset.
        float res = (r_hp + r_mp + r_atk + r_df + r_damage + r_cc + r_dd) / 4f * (keeptime / 100f);

        return (int)res;
    }

    private int CalcSkillNum(RoleData data)
    {
        int num = 0;
        // Only skills whose state is not 0 are counted.
        List<SkillInfo> copyskills1 = data.GetAllSkill();
        List<SkillInfo> skills = new List<SkillInfo>();
        for (int i = 0; i < copyskills1.Count; i++)
        {
            if (copyskills1[i].GetState() != 0)
            {
                skills.Add(copyskills1[i]);
            }
        }
        int r_type0Num = 0;
        int type0LvAll = 0;
        for (int i = 0; i < skills.Count; i++)
        {
            num += skills[i].GetLv(false);
            if (skills[i].GetType() == 0)//主动技能单独算
            {
                r_type0Num++;
                type0LvAll += skills[i].GetLv(false);
            }
        }

        // Each type-0 skill scores 2000 plus 200 per level. Each other skill scores 200 plus 6 per
        // level. One type-0 skill at level 3 and two others at levels 5 and 2 give 2000 + 600 +
        // 400 + 42 = 3042.
        int res = r_type0Num * 2000 + type0LvAll * 200 + (skills.Count - r_type0Num) * 200 + (num - type0LvAll) * 6;

        return res;
    }

    private int CalcExrNum(RoleData data)
    {
        int allLv = 0, allQuality = 0;

        List<ExerciseInfo> copyexrs1 = data.GetAllExrecises();
        List<ExerciseInfo> copyexrs = new List<ExerciseInfo>();
        for (int i = 0; i < copyexrs1.Count; i++)
        {
            if (copyexrs1[i].GetState() != 0)
            {
                copyexrs.Add(copyexrs1[i]);
            }
        }

        for (int i = 0; i < copyexrs.Count; i++)
        {
            allLv += copyexrs[i].GetLv(false);
        }

        for (int i = 0; i < copyexrs.Count; i++)
        {
            allQuality += copyexrs[i].GetQuality();
        }

        int num = copyexrs.Count;

        // Each counted exercise adds 100, each level 4 and each quality point 50. Two exercises at
        // levels 10 and 5 with qualities 2 and 3 give 200 + 60 + 250 = 510.
        int res = num * 100 + allLv * 4 + allQuality * 50;

        return res;

    }

    private int CalcRoleNum(RoleData data)
    {

        RoleInfo info = data.GetRoleInfo();
        // Current properties are reset before they are read, so the score reflects the role's
        // present state.
        info.ResetCurrentPro();
        BaseProperty mae = info.GetCurrentPro();

        float hp = mae.GetHp();
        float mp = mae.GetMp();
        float atk = mae.GetAtk();
        float defence = mae.GetDef();
        float cc = mae.GetAccuracy() - 1f;
        float dd = mae.GetDodge();
        float vertigo = mae.GetVertigo();
        if (vertigo > 1f)
            vertigo = 1f;
        float crit = mae.GetCrit();
        float oritodds = mae.GetCritOdds();
        if (oritodds > 1f)
            oritodds = 1f;
        float speed = mae.GetSpeed() * 100f;
        float lf = data.GetMaxWater();
        float lg = data.GetMaxThunder();
        float lh = data.GetMaxLight();
        float li = data.GetMaxDark();



        float r_hp = hp / 6f;
        float r_df = defence * 12f;
        float r_atk = atk * 4f;
        float r_damage = atk * oritodds * (crit - 1f) * 4f;
        // Mana is offset by 50, so 50 mana adds nothing.
        float r_mp = (mp - 50) * 25;
        float r_cc = cc * 10000f;
        float r_dd = dd * 10000f;
        float r_vertigo = vertigo * 10000f;
        float r_speed = speed;
        // The four element maximums scale other stats: water scales hp / 50, thunder scales the
        // capped stun value times 200, light scales attack / 10, and dark scales raw mana.
        float r_life = lf * hp / 50f;
        float r_thunder = lg * vertigo * 200f;
        float r_light = lh * atk / 10f;
        float r_dark = li * mp;



        // Unlike the mercenary and fight-source scores, the role's sum is not divided.
        float res = r_hp + r_mp + r_atk + r_df + r_damage + r_cc + r_dd + r_vertigo + r_speed + r_life + r_thunder + r_light + r_dark;

        return (int)res;
    }
}
