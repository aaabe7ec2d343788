/*
 * Defines plain data records for a player's offline save, for rank and version payloads, and a
 * builder for a new player's starting profile. PlayerPackage_R2's two-argument constructor reads
 * tables from GameDB and constants from GameConfig to fill every list and array. It branches on
 * the role id (GameConfig.MAN_PLAYER versus any other) and on whether the tutorial is active. Most
 * n-prefixed classes set their fields by calling a runtime info object's getters once in the
 * constructor, and also have an empty constructor that leaves every field at its default.
 * SaveDataPackage wraps any such player object together with the server name and id taken from
 * PlayerData.Instance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs a saved player object with the server it belongs to; the parameterless constructor leaves
/// all three fields null.
/// </summary>
public class SaveDataPackage //保存离线数据的数据包
{
    public object player;
    public string svrName;

    public string svrId;

    public SaveDataPackage()
    {
    }

    /// <summary>
    /// Requires PlayerData.Instance.serverData to be set, because the server name and id are read
    /// from it here; p is stored as given, null included.
    /// </summary>
    public SaveDataPackage(object p)
    {
        this.player = p;
        svrName = PlayerData.Instance.serverData.svrName;
        svrId = PlayerData.Instance.serverData._id;
    }
}

#region R2版的玩家存档

/// <summary>
/// Holds one player's whole save state. The parameterless constructor leaves every list, array and
/// nested record null, the (roleId, isTutor) constructor builds a brand-new player, and the
/// Get...ById methods search the lists linearly.
/// </summary>
public class PlayerPackage_R2//玩家对象
{
    //保存玩家id
    public string pid;

    //货币列表
    public List<nItemData> gameMoneyItems;

    // 援军列表
    public List<nItemData> mercanarItems;

    // 援军碎片列表
    public List<nItemData> mercanarChipItems;

    // 修炼碎片列表
    public List<nItemData> exreciseChipItems;

    // 修炼列表
    public List<nItemData> exreciseItems;

    // 装备列表
    public List<nItemData> equipItems;

    // 装备碎片列表
    public List<nItemData> equipChipItems;

    // 装备进阶列表
    public List<nItemData> equipAdvanceItems;

    // 援军列表
    public List<nMercenarData> nMercanarList;

    // 技能修炼列表
    public List<nExerciseData> nExreciseList;

    /// <summary>
    /// Set by a field initializer, so it is -1 after either constructor until a login time is
    /// assigned.
    /// </summary>
    public long preLoginTime = -1;

    // 签到数据
    public nSignRewardInfo signInfo;

    // 夜光塔列表
    public List<nTreasureData> nTreasureList;

    // 技能
    public List<nSkilldata> nSkillList;

    // 成就
    public List<nAchieveData> nAcheiveList;

    // 任务
    public List<nTaskData> nTaskList;

    // 商店物品列表
    public List<nItemData> shopItemList;

    // 竞技场商店物品列表
    public List<nItemData> arenaShopItemList;

    // 关卡
    public List<nLevelData> nLevelList;

    // 首次充值
    public bool[] firstPay;

    public int chestOdds;

    public string nickName;
    public nRoleDate role;
    public int[] currentMercanar;
    public int[] arenaCurrentMercanar;
    public int[] currentEquips;
    public int[] currentEquips2;
    public int[] currentFashion;
    public nForceData force;
    public nFightData fight;
    public nPowerInfo power;
    public bool isFashion;
    public bool isEquip2;
    public bool[] GuideState;//脚本是否已执行
    public int SevenCount;//7日登陆次数
    public bool SevenIsShow;//7日登陆活动是否开启
    public int[] BuyState;
    public nLuckDrawData luckDrawData;//抽卡
    public int vip;
    public int vipExp;
    public bool autoFight; //自动战斗
    public bool mopUp; //扫荡
    public int freeRelive;//免费复活次数
    public int killCount;
    public long worldBossHurt;
    public int shopRefreshCount = 0;
    public int arenaShopRefreshCount = 0;
    public int DToMCount = 0;
    public List<MailRaw> mails;
    public List<int> arenaUsedSkillList;
    // 战斗技能
    public List<int> battleUsedSkillList;

    // 是否是在新手教程状态
    public bool isTutoria;

    public long startBossCdTime; //世界boss开始cd时间
    public int taskLiveness;//任务活跃度
    public bool[] taskBox;

    public int[] teamBatCount;

    public nMerShopInfo merShop;//商店

    //月卡
    public bool hasMonthCard;
    public long buyMonthCardTime;
    public int monthCardCount;

    // 动态夺宝信息
    public nDynPartyInfo dInfo;

    public long svr_closeTimestamp;

    public int svr_arenaRank;

    public long arenaTimes;
    public int arenaCounts;

    public int luckCounts;

    public bool isMerPuzzle;

    public long svr_createtimestamp;

    public PlayerPackage_R2()
    {
    }

    /// <summary>
    /// Builds the starting save for a new player of role roleId. Items, equipment, chips, exercise
    /// entries, skills and battle skills differ between GameConfig.MAN_PLAYER and every other role
    /// id, and some differ again between tutorial and normal start. Level, task, mercenary, skill
    /// and achievement lists get entries from the matching GameDB tables, so GameDB must be loaded
    /// before this runs; nickName comes from PlayerData.Instance.tempNickName.
    /// </summary>
    public PlayerPackage_R2(int roleId, bool isTutor)
    {
        // Four task box flags start false and four team battle counters start full.
        taskBox = new bool[4];
        teamBatCount = new int[4];
        for (int i = 0; i < teamBatCount.Length; i++)
        {
            // Each of the four slots is set to GameConfig.MAX_TEAMBAT_COUNT.
            teamBatCount[i] = GameConfig.MAX_TEAMBAT_COUNT;
        }
        // Starting currencies as (item id, amount): gold 0, fight 1000, diamond 0, stone 10, power
        // GameConfig.DEFUALT_POWER and mop-up 10.
        gameMoneyItems = new List<nItemData>();
        gameMoneyItems.Add(new nItemData(new ItemInfo(GameConfig.GOLD_ITEMID, 0, false)));
        gameMoneyItems.Add(new nItemData(new ItemInfo(GameConfig.FIGHT_ITEMID, 1000, false)));
        gameMoneyItems.Add(new nItemData(new ItemInfo(GameConfig.DAIMOND_ITEMID, 0, false)));
        gameMoneyItems.Add(new nItemData(new ItemInfo(GameConfig.STONE_ITEMID, 10, false)));
        gameMoneyItems.Add(new nItemData(new ItemInfo(GameConfig.POWER_ITEM, GameConfig.DEFUALT_POWER, false)));
        gameMoneyItems.Add(new nItemData(new ItemInfo(GameConfig.MOPUP_ITEM, 10, false)));

        dInfo = new nDynPartyInfo();
        this.mopUp = true;
        isTutoria = true;//是否是新手教程
        // One first-pay flag for each pay configuration, all set to true below; the length follows
        // the GameDB pay table, and an empty table gives an empty array.
        firstPay = new bool[GameDB.GetPayConfigs().Count];
        for (int i = 0; i < firstPay.Length; i++)
        {
            firstPay[i] = true;
        }
        mails = new List<MailRaw>();
        signInfo = new nSignRewardInfo();
        // A new player starts with three free revives.
        this.freeRelive = 3;
        power = new nPowerInfo(new PowerInfo());
        vip = 0;

        shopItemList = new List<nItemData>();
        arenaShopItemList = new List<nItemData>();
        // vip was set to 0 just above, so vipExp takes the Exp of the VIP level 0 configuration;
        // this line must stay after that assignment.
        vipExp = GameDB.GetVipConfig(vip).Exp;

        // Tutorial players start at a high level: 60 for MAN_PLAYER and 20 for any other role.
        // Android and iPhone builds outside the tutorial start at level 1.
        if (isTutor)
        {
            if (roleId == GameConfig.MAN_PLAYER)
            {
                role = new nRoleDate(new RoleInfo(roleId, 60, 0, 1));
            }
            else
            {
                role = new nRoleDate(new RoleInfo(roleId, 20, 0, 1));
            }
        }
        else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            {
                role = new nRoleDate(new RoleInfo(roleId, 1, 0, 1));
            }
        }
        else
        {
            string str = FileDB.Loads("RememberAccount");
            if (str == null)
                str = string.Empty;
            bool bl = str.Contains("zk");
            bl = false;
            if (bl)
            {
                role = new nRoleDate(new RoleInfo(roleId, 100, 0, 1));
            }
            else
            {
                role = new nRoleDate(new RoleInfo(roleId, 1, 0, 1));
            }

        }
        // Force starts at level 1 with GameConfig.DEFAULT_INFOCE_COUNT, and fight data is built
        // from FightInfo(0).
        force = new nForceData(new ForceInfo(1, GameConfig.DEFAULT_INFOCE_COUNT));
        fight = new nFightData(new FightInfo(0));
        // Both mercenary lineups are zero-filled arrays of GameConfig.MAX_MERCENAR slots.
        currentMercanar = new int[GameConfig.MAX_MERCENAR];
        arenaCurrentMercanar = new int[GameConfig.MAX_MERCENAR];
        this.nickName = (string)PlayerData.Instance.tempNickName;

        // The arena skill list holds four slots, all 0.
        arenaUsedSkillList = new List<int>();
        arenaUsedSkillList.Add(0);
        arenaUsedSkillList.Add(0);
        arenaUsedSkillList.Add(0);
        arenaUsedSkillList.Add(0);

        // The battle skill list always ends up with four entries. In the tutorial these are four
        // skills (2, 4, 6, 7 for MAN_PLAYER; 30, 33, 34, 36 otherwise). Outside the tutorial there
        // is one skill (3 or 29) followed by three 0 slots.
        battleUsedSkillList = new List<int>();
        if (roleId == GameConfig.MAN_PLAYER)
        {
            //默认使用技能为第二四六七
            if (isTutor)
            {
                battleUsedSkillList.Add(2);
                battleUsedSkillList.Add(4);
                battleUsedSkillList.Add(6);
                battleUsedSkillList.Add(7);
            }
            else
            {
                battleUsedSkillList.Add(3);
                battleUsedSkillList.Add(0);
                battleUsedSkillList.Add(0);
                battleUsedSkillList.Add(0);
            }
        }
        else
        {
            if (isTutor)
            {
                battleUsedSkillList.Add(30);
                battleUsedSkillList.Add(33);
                battleUsedSkillList.Add(34);
                battleUsedSkillList.Add(36);
            }
            else
            {
                battleUsedSkillList.Add(29);
                battleUsedSkillList.Add(0);
                battleUsedSkillList.Add(0);
                battleUsedSkillList.Add(0);
            }
        }
 
        var name = GuideIndex.Battle;
        // The length is the number of names in the enum type of GuideIndex.Battle, so there is one
        // flag, starting false, for each guide member; adding a member grows the array in new
        // saves.
        this.GuideState = new bool[System.Enum.GetNames(name.GetType()).Length];
        this.SevenCount = 0;
        this.SevenIsShow = false;
        // Seven buy-state entries, all zero.
        this.BuyState = new int[7];
        // The luck draw record is built from a LuckDrawInfo created for this roleId.
        this.luckDrawData = new nLuckDrawData(new LuckDrawInfo(roleId));
        nTreasureList = new List<nTreasureData>();
        nLevelList = new List<nLevelData>();

        // One level record for each level config, in table order, each taken from a fresh
        // LevelInfo of that id.
        List<LevelConfig> lvList = GameDB.GetLevelConfigs();
        for (int i = 0; i < lvList.Count; i++)
        {
            LevelInfo level = new LevelInfo(lvList[i]._id);
            this.nLevelList.Add(new nLevelData(level));
        }

        equipAdvanceItems = new List<nItemData>();
        // The player starts with 40 of GameConfig.STRENGTH_ITEMID.
        equipAdvanceItems.Add(new nItemData(new ItemInfo(GameConfig.STRENGTH_ITEMID, 40, false)));
       

        // Six starting equipment items, one of each, taken from one of four id ranges. MAN_PLAYER
        // gets 1060–1065 in the tutorial and 1000–1005 otherwise; other roles get 1138–1143 in the
        // tutorial and 1078–1083 otherwise.
        equipItems = new List<nItemData>();

        if (roleId == GameConfig.MAN_PLAYER)
        {
            if (isTutor)
            {
                equipItems.Add(new nItemData(new ItemInfo(1060, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1061, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1062, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1063, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1064, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1065, 1, false)));
            }
            else
            {
                equipItems.Add(new nItemData(new ItemInfo(1000, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1001, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1002, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1003, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1004, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1005, 1, false)));
            }
        }
        else
        {
            if (isTutor)
            {
                equipItems.Add(new nItemData(new ItemInfo(1138, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1139, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1140, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1141, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1142, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1143, 1, false)));

            }
            else
            {
                equipItems.Add(new nItemData(new ItemInfo(1078, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1079, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1080, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1081, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1082, 1, false)));
                equipItems.Add(new nItemData(new ItemInfo(1083, 1, false)));
                    
            }


        }


        // Slot k holds the k-th item added to equipItems above. For example, a non-tutorial
        // MAN_PLAYER gets 1000 in slot 0 through 1005 in slot 5, so this block and the equipItems
        // block must change together.
        currentEquips = new int[6];
        if (roleId == GameConfig.MAN_PLAYER)
        {
            if (isTutor)
            {
                currentEquips[0] = 1060;
                currentEquips[1] = 1061;
                currentEquips[2] = 1062;
                currentEquips[3] = 1063;
                currentEquips[4] = 1064;
                currentEquips[5] = 1065;
            }
            else
            {
                currentEquips[0] = 1000;
                currentEquips[1] = 1001;
                currentEquips[2] = 1002;
                currentEquips[3] = 1003;
                currentEquips[4] = 1004;
                currentEquips[5] = 1005;
            }
        }
        else
        {
            if (isTutor)
            {
                currentEquips[0] = 1138;
                currentEquips[1] = 1139;
                currentEquips[2] = 1140;
                currentEquips[3] = 1141;
                currentEquips[4] = 1142;
                currentEquips[5] = 1143;
            }
            else
            {
                currentEquips[0] = 1078;
                currentEquips[1] = 1079;
                currentEquips[2] = 1080;
                currentEquips[3] = 1081;
                currentEquips[4] = 1082;
                currentEquips[5] = 1083;
            }
        }


        // Both fields now hold the same array object, so writing a slot through either one changes
        // the other until one of them is given a new array.
        currentEquips2 = currentEquips;
        // Six fashion slots, all 0.
        currentFashion = new int[6];

        // Four of each of six equipment chips: 2000–2005 for MAN_PLAYER and 2078–2083 for any
        // other role. The tutorial flag does not affect these.
        equipChipItems = new List<nItemData>();
        if (roleId == GameConfig.MAN_PLAYER)
        {
            equipChipItems.Add(new nItemData(new ItemInfo(2000, 4, false)));
            equipChipItems.Add(new nItemData(new ItemInfo(2001, 4, false)));
            equipChipItems.Add(new nItemData(new ItemInfo(2002, 4, false)));
            equipChipItems.Add(new nItemData(new ItemInfo(2003, 4, false)));
            equipChipItems.Add(new nItemData(new ItemInfo(2004, 4, false)));
            equipChipItems.Add(new nItemData(new ItemInfo(2005, 4, false)));
        }
        else
        {
                equipChipItems.Add(new nItemData(new ItemInfo(2078, 4, false)));
                equipChipItems.Add(new nItemData(new ItemInfo(2079, 4, false)));
                equipChipItems.Add(new nItemData(new ItemInfo(2080, 4, false)));
                equipChipItems.Add(new nItemData(new ItemInfo(2081, 4, false)));
                equipChipItems.Add(new nItemData(new ItemInfo(2082, 4, false)));
                equipChipItems.Add(new nItemData(new ItemInfo(2083, 4, false)));
        }

        nExreciseList = new List<nExerciseData>();
        exreciseItems = new List<nItemData>();
        
        // tp shifts exercise ids by 14 for WOMAN_PLAYER. This is the same offset that nRoleDate
        // adds to its default useExec; every other role id uses 0.
        int tp = 0;
        if (roleId == GameConfig.WOMAN_PLAYER)
        {
            tp = 14;
        }
        // Fourteen exercise items, 300 through 313. Only 300 is owned (count 1), and its
        // nExerciseData gets state 1; the rest get 0. The count-0 itemInfo is built for each id
        // only to read GetParam and GetCompId; for a WOMAN_PLAYER the entry id is that param plus
        // 14.
        for (int i = 300; i <= 313; i++)
        {
            ItemInfo itemInfo = new ItemInfo(i, 0, false);
            if (i == 300)
            {
                exreciseItems.Add(new nItemData(new ItemInfo(i, 1, false)));
                nExreciseList.Add(new nExerciseData(itemInfo.GetParam()+tp, 1, itemInfo.GetCompId()));
            }
            else
            {
                exreciseItems.Add(new nItemData(new ItemInfo(i, 0, false)));
                nExreciseList.Add(new nExerciseData(itemInfo.GetParam()+tp, 0, itemInfo.GetCompId()));
            }
        }
        exreciseChipItems = new List<nItemData>();
        // Matching exercise chips 400 through 413; only 400 starts with 30, and the others start
        // at 0.
        for (int i = 400; i <= 413; i++)
        {

            if (i == 400)
            {
                exreciseChipItems.Add(new nItemData(new ItemInfo(i, 30, false)));
            }
            else
            {
                exreciseChipItems.Add(new nItemData(new ItemInfo(i, 0, false)));
            }

        }

        nMercanarList = new List<nMercenarData>();
        mercanarItems = new List<nItemData>();
        // One mercenary for each config row. The row at index 0 is built with a last argument of 1
        // and its item count set to 1; every other row uses 0. The stored item is the one the
        // mercenary's chip composes into, found through GetChipID and then GetCompId. An empty
        // table leaves both lists empty.
        List<MercenaryConfig> merList = GameDB.GetMercenaryConfigs();
        for (int i = 0; i < merList.Count; i++)
        {
            MercenarInfo inf = null;
            if (i == 0)
            {
                inf = new MercenarInfo(merList[i]._id, 1, 1);
            }
            else
            {
                inf = new MercenarInfo(merList[i]._id, 1, 0);
            }
            ItemInfo itinf = new ItemInfo(inf.GetChipID());
            ItemInfo ntinf = new ItemInfo(itinf.GetCompId(), 0, false);
            if (i == 0)
            {
                ntinf.SetNum(1);
            }
            nMercanarList.Add(new nMercenarData(inf));
            mercanarItems.Add(new nItemData(ntinf));
        }
        mercanarChipItems = new List<nItemData>();
        // The player starts with 30 of mercenary chip 600.
        mercanarChipItems.Add(new nItemData(new ItemInfo(600, 30, false)));

        nSkillList = new List<nSkilldata>();
        List<RoleSkillConfig> cList = GameDB.GetRoleSkillConfigs();
        List<int> tpList = new List<int>();
        // Uses exercise config 1, or 15 for WOMAN_PLAYER (1 plus the offset of 14). Its
        // SkillIDValue list is read with 1-based indices, from 1 through ListCount, into tpList.
        ExercisesConfig config = GameDB.GetExercisesConfig(1);
        if (roleId == GameConfig.WOMAN_PLAYER)
        {
            config = GameDB.GetExercisesConfig(15);
        }
        for (int i = 1; i <= config.SkillIDValue.ListCount(); i++)
        {
            tpList.Add((int)config.SkillIDValue.GetValue(i));
        }
        int count = 0;
        // Only skills whose RoleID equals roleId are added, each at level 1. The last argument is
        // 1 when the skill id appears in tpList and 0 otherwise. count is reset for every row, so
        // a match never carries over to the next skill.
        for (int i = 0; i < cList.Count; i++)
        {
            RoleSkillConfig item = cList[i];
            count = 0;
            if (item.RoleID == roleId)
            {
                for (int j = 0; j < tpList.Count; j++)
                {
                    if (item._id == tpList[j])
                    {
                        Debug.Log(item.Name);
                        count = 1;
                    }
                }
                nSkillList.Add(new nSkilldata(new SkillInfo(item._id, 1, count)));
            }
        }
        nTaskList = new List<nTaskData>();
        List<TaskConfig> tList = GameDB.GetTaskConfigs();
        // One task record for each task config, in table order.
        foreach (var item in tList)
        {
            nTaskList.Add(new nTaskData(new TaskInfo(item._id)));
        }

        nAcheiveList = new List<nAchieveData>();
        List<AchieveConfig> acList = GameDB.GetAchieveConfigs();
        foreach (var item in acList)
        {
            // Achievements with Manwo 0 are given to every role, and the others only to the
            // matching role id; each starts from AchieveInfo(id, 0).
            if (item.Manwo == roleId || item.Manwo == 0)
            {
                nAcheiveList.Add(new nAchieveData(new AchieveInfo(item._id,0)));
            }
        }

    }

    /// <summary>
    /// Returns the first achievement whose id matches, or null when none does. nAcheiveList must be
    /// non-null, which the parameterless constructor does not set up.
    /// </summary>
    public nAchieveData GetAchiveeById(int id)
    {
        for (int i = 0; i < nAcheiveList.Count; i++)
        {
            if (nAcheiveList[i].id == id)
            {
                return nAcheiveList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The same first-match-or-null search over nTaskList, with the same need for a non-null list.
    /// </summary>
    public nTaskData GetTaskById(int id)
    {
        for (int i = 0; i < nTaskList.Count; i++)
        {
            if (nTaskList[i].id == id)
            {
                return nTaskList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The same first-match-or-null search over nMercanarList.
    /// </summary>
    public nMercenarData GetMercenaryById(int id)
    {
        for (int i = 0; i < nMercanarList.Count; i++)
        {
            if (nMercanarList[i].id == id)
            {
                return nMercanarList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The same first-match-or-null search over nSkillList.
    /// </summary>
    public nSkilldata GetSkillById(int id)
    {
        for (int i = 0; i < nSkillList.Count; i++)
        {
            if (nSkillList[i].id == id)
            {
                return nSkillList[i];
            }
        }
        return null;
    }
}

#endregion

#region 排行榜

/// <summary>
/// Rank payload holding the player's own rank in crank and the listed entries in rankList.
/// </summary>
public class RankData
{
    //我的排名
    public int crank;
    //排行榜榜单
    public List<RankInfo> rankList;
}

/// <summary>
/// Boss rank payload; the total damage is held as a string, not a number.
/// </summary>
public class BossRankData
{
    //总伤血量
    public string attack;
    //我的排名
    public int crank;
    //排行榜榜单
    public List<RankInfo> rankList;
}

/// <summary>
/// One entry in a level ranking; usetime is an int kept apart from the long timestamp.
/// </summary>
public class LevelRankInfo
{
    //用户id
    public string _id;
    //头像
    public string icon;

    //用户名
    public string nickName;
    //时间戳
    public long timestamp;
    //时间
    public int usetime;
}

/// <summary>
/// One ranked player's lineup and display data. It uses many of the same field names as
/// PlayerPackage_R2, but role is reduced to a RankRoleData and combat stats come in svr_combat.
/// </summary>
public class RankInfo
{

    // 援军列表
    public List<nMercenarData> nMercanarList;
    public int[] currentMercanar;
    public int[] arenaCurrentMercanar;
    public RankRoleData role;
    public int[] currentEquips;
    public int[] currentEquips2;
    public int[] currentFashion;
    public bool isFashion;
    public bool isEquip2;
    public string nickName;
    public SendPropertyData svr_combat;
    public string _id;
    public string attack;
    public string uid;
    public int svr_arenaRank;
}

public class RankRoleData
{
    public int id;
    //等级 隐藏等级
    public int lv;
}

#endregion

#region 版本号	

/// <summary>
/// Version record that pairs a numeric resource version with a display string and a download
/// address.
/// </summary>
public class VersionData
{
    //资源版本号
    public int versionCode;
    //版本号
    public string versionStr;
    //下载地址
    public string downloadUri;
}

#endregion

#region 保存玩家游戏对象
// 抽卡数据
public class nLuckDrawData
{
    public int luckDrawCount;  // 抽卡次数
    public long freeGoldDrawTime;   //  免费抽卡时间
    public long freeDaimondDrawTime;   // 钻石抽卡时间
    public bool firstGold;  //第一次金币抽卡
    public bool firstDaimond; //第一次钻石抽卡

    public nLuckDrawData()
    {
    }
    /// <summary>
    /// Copies the draw count, the gold and diamond free-draw start times, and the two first-draw
    /// flags from inf.
    /// </summary>
    public nLuckDrawData(LuckDrawInfo inf)
    {
        this.luckDrawCount = inf.GetLuckDrawCount();
        this.freeGoldDrawTime = inf.GetGoldStartTime();
        this.freeDaimondDrawTime = inf.GetDaimondStartTime();
        this.firstDaimond = inf.DaimondFirst;
        this.firstGold = inf.GoldFirst;
    }
}

// 等级
public class nFightData
{
    public int lv;  // 等级
    public int remaingPoint;   //  剩余点数
    public int[] pros;   // 配置属性
    public int tempLv; //临时等级，用于计算可分配属性
    public int levupCount;
    public bool isFrist;

    public nFightData()
    {
    }
    /// <summary>
    /// Reads level, level-up count, remaining points, the configured property array, temporary
    /// level and first flag from fi.
    /// </summary>
    public nFightData(FightInfo fi)
    {
        this.lv = fi.GetLv(false);
        this.levupCount = fi.GetLevupCount();
        this.remaingPoint = fi.GetRemaingPoint();
        this.pros = fi.GetPros();
        this.tempLv = fi.GetTempLv();
        this.isFrist = fi.IsFirst();
    }

}

//物品数据
public class nItemData
{
    public int id;
    public int lv;
    public int num;
    public bool isNew;
    public int rare;
    public nItemData()
    {
    }

    /// <summary>
    /// Reads id, level, count, new flag and rarity from inf, once, when the record is built.
    /// </summary>
    public nItemData(ItemInfo inf)
    {
        this.id = inf.GetId();
        this.lv = inf.GetLv(false);
        this.num = inf.GetNum();
        this.isNew = inf.IsNewItem();
        this.rare = inf.GetRare();
    }
}

// 援军
public class nMercenarData
{
    public int id;   // id
    public int lv;   // 等级
    public int starLv;   // 星星
    public int mode;   // 援军类型
    public int eState;   // 状态

    public nMercenarData()
    {
    }
    /// <summary>
    /// The mercenary mode from inf is stored as an int.
    /// </summary>
    public nMercenarData(MercenarInfo inf)
    {
        this.id = inf.GetId();
        this.lv = inf.GetLv(false);
        this.mode = (int)inf.GetMercenarMode();
        this.starLv = inf.GetStarLv();
        this.eState = inf.GetState();
    }
}
/// <summary>
/// 商店
/// </summary>
public class nMerShopInfo
{
    public List<int> shop;
    public List<bool> state;
    public long startTime;
    public int shopRefreshCount;

    /// <summary>
    /// Reads the shop list, slot states, start time (cast to long) and refresh count from ms.
    /// </summary>
    public nMerShopInfo(MercShopInfo ms)
    {
        this.shop = ms.GetShopList();
        this.state = ms.GetShopState();
        this.startTime = (long)ms.startTime;
        this.shopRefreshCount = ms.GetShopRefreshCount();
    }

    public nMerShopInfo()
    {
    }
}
//签到
public class nSignRewardInfo
{
    public long signRewardTime;    //首次开始签到的时间
    public int allowSignIndex;    //允许签到需要的次数
    public int currentSignIndex;    //当前签到的次数
    public int month;  //当前月份

    /// <summary>
    /// A fresh sign-in record starts with allowSignIndex, currentSignIndex and month all at 1, and
    /// signRewardTime at 0.
    /// </summary>
    public nSignRewardInfo()
    {
        allowSignIndex = 1;
        currentSignIndex = 1;
        month = 1;
    }

    public nSignRewardInfo(SignRewardInfo sinfo)
    {
        this.signRewardTime = sinfo.GetSignTime();
        this.allowSignIndex = sinfo.GetAllowSignIndex();
        this.currentSignIndex = sinfo.GetCurrentSignIndex();
        this.month = sinfo.GetMonth();
    }

}
//体力
public class nPowerInfo
{
    public int buyCount;
    public long powerStartTime;

    public nPowerInfo()
    {
    }

    /// <summary>
    /// Reads the power purchase count and the power start time from pinfo.
    /// </summary>
    public nPowerInfo(PowerInfo pinfo)
    {
        this.buyCount = pinfo.GetBuyCount();
        this.powerStartTime = pinfo.GetStartTime();
    }
}
// 修炼
public class nExerciseData
{
    public int id;
    public int lv; //等级
    public int quality; //品质
    public int usetime; //时间
    public long startTime; // 开始时间
    public int eState; // 状态
    public int compoundChipId;   //用于合成的碎片ID	
    public int starLv;   // 星星

    public nExerciseData()
    {
    }

    public nExerciseData(ExerciseInfo inf)
    {
        this.id = inf.GetId();
        this.lv = inf.GetLv(false);
        this.usetime = inf.GetUseTime();
        this.startTime = inf.GetStartTime();
        this.eState = inf.GetState();
        this.compoundChipId = inf.GetCompoundChipId();

        this.quality = inf.GetQuality();
    }

    /// <summary>
    /// Builds a starter exercise entry at level 1 and quality 1 with no use time; startTime and
    /// starLv stay 0. PlayerPackage_R2 passes state 1 only for its first exercise.
    /// </summary>
    public nExerciseData(int id,int state,int comId)
    {
        this.id = id;
        this.lv = 1;
        this.usetime = 0;
        this.quality = 1;
        this.compoundChipId = comId;
        this.eState=state;
    }
}

// 动态夺宝
public class nDynPartyInfo
{
    public bool isGetPurpleReward;  // 是否领取了紫色宝箱奖励
    public bool[] upgradeReward;     // 人物升级宝箱奖励领取情况

    /// <summary>
    /// A fresh record has the purple reward unclaimed and six upgrade reward flags, none claimed.
    /// </summary>
    public nDynPartyInfo()
    {
        this.isGetPurpleReward = false;
        this.upgradeReward = new bool[6];
    }
    public nDynPartyInfo(DynPartyInfo dp)
    {
        this.isGetPurpleReward = dp.IsGetPurpleReward();
        this.upgradeReward = dp.GetUpgradeReward();
    }
}

//技能数据
public class nSkilldata
{
    public int id;
    public int lv;
    public int eState;

    public nSkilldata()
    {
    }

    /// <summary>
    /// Reads id, level and state from inf.
    /// </summary>
    public nSkilldata(SkillInfo inf)
    {
        this.id = inf.GetId();
        this.lv = inf.GetLv(false);
        this.eState = inf.GetState();
    }
}
//关卡数据
public class nLevelData
{
    public int id;
    public int eState;
    public int star;
    public int isFrist;
    public int rushCount;
    public int refreshCount;
    public int isReceive;  //是否收取奖励

    public nLevelData()
    {
    }

    /// <summary>
    /// Reads id, state, stars, first flag, rush count, refresh count and reward flag from info.
    /// </summary>
    public nLevelData(LevelInfo info)
    {
        this.id = info.GetId();
        this.eState = info.GetState();
        this.star = info.GetStar();
        this.isFrist = info.GetIsFrist();
        this.rushCount = info.GetRushCount();
        this.refreshCount = info.GetRefreshCount();
        this.isReceive = info.GetIsReceive();
    }
}
//任务数据
public class nTaskData
{
    public int id;
    public int eState;
    public int dayCount;

    public nTaskData()
    {
    }

    /// <summary>
    /// Reads id, state and day count from inf.
    /// </summary>
    public nTaskData(TaskInfo inf)
    {
        this.id = inf.GetId();
        this.eState = inf.GetState();
        this.dayCount = inf.GetDayCount();
    }
}

//成就数据
public class nAchieveData
{
    public int id;
    public int eState;

    public nAchieveData()
    {
    }

    public nAchieveData(AchieveInfo inf)
    {
        this.id = inf.GetId();
        this.eState = inf.GetState();
    }
}

// 角色数据
public class nRoleDate
{
    public int id;   // id
    public int lv;   // 等级
    public long startLevTime; // 等级增长起始时间
    public int eState;   // 状态
    public int useExec; // 当前装备哪一个修炼

    public nRoleDate()
    {
    }
    /// <summary>
    /// useExec comes from the role's exercise info when it has one. Otherwise it defaults to 1, or
    /// 15 for WOMAN_PLAYER, using the same offset of 14 that PlayerPackage_R2 adds to exercise ids.
    /// </summary>
    public nRoleDate(RoleInfo inf)
    {
        this.id = inf.GetRoleId();
        this.lv = inf.GetLv(false);
        this.eState = inf.GetState();
        this.startLevTime = inf.GetStartTime();
        int tpId = 0;
        if (id == GameConfig.WOMAN_PLAYER)
        {
            tpId = 14;
        }
        if (inf.GetExerciseInfo() == null)
        {
            this.useExec = 1+tpId;
        }
        else
        {
            this.useExec = inf.GetExerciseInfo().GetId();
        }
    }

}

// 主角等级
public class nForceData
{
    public int lv; //当前等级
    public int levupCount; //升级次数
    public int exp; //当前等级经验

    public nForceData()
    {
    }
    /// <summary>
    /// Reads level, level-up count and current experience from inf.
    /// </summary>
    public nForceData(ForceInfo inf)
    {
        this.lv = inf.GetLv(false);
        this.levupCount = inf.GetLevupCount();
        this.exp = inf.GetExp();
    }

}

// 夜光塔信息
public class nTreasureData
{
    public int type; //类型 0：金币夜光塔 1：钻石夜光塔
    public long startTime;    //免费使用起始时间
    public int eState;   // 状态
    public int usetime;   // 已使用时间 单位：分钟
    public int id;   // 素材id

    public nTreasureData()
    {
    }
    /// <summary>
    /// Reads type, used time, free-use start time, state and id from inf.
    /// </summary>
    public nTreasureData(TreasureInfo inf)
    {
        this.type = inf.GetType();
        this.usetime = inf.GetUseTime();
        this.startTime = inf.GetStartTime();
        this.eState = inf.GetState();
        this.id = inf.GetId();
    }
}
#endregion
