/*
 * Holds the game's static configuration tables in memory and serves typed lookups over them.
 * InitDBNew must run first: it reads each table's bytes through FileDB, decodes them with the
 * platform default encoding and parses them with ConfigBase into int-keyed dictionaries. Until
 * then every getter fails on a null dictionary. Single-record getters index a dictionary directly,
 * so an unknown id throws KeyNotFoundException. List getters copy a table's values into a new
 * list, while filtered getters scan a whole table on each call, some after shifting the key by the
 * player's IsMan flag or role id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class GameDB
{
    /// <summary>
    /// Every table maps an integer id to a parsed record and stays null until InitDBNew assigns it;
    /// records are stored as ConfigBase and cast back to their own type by the getters.
    /// </summary>
    static Dictionary<int, ConfigBase> exercisesConfig = null;//秘籍配置
    static Dictionary<int, ConfigBase> attributeConfig = null;//属性配置
    static Dictionary<int, ConfigBase> roleConfig = null;//角色配置
    static Dictionary<int, ConfigBase> roleSkillConfig = null;//角色技能配置
    static Dictionary<int, ConfigBase> roleASkillConfig = null;//角色进阶技能配置文件
    static Dictionary<int, ConfigBase> settingConfig = null;//系统配置
    static Dictionary<int, ConfigBase> mercenaryConfig = null;//角色配置
    static Dictionary<int, ConfigBase> mercenaryStarLvConfig = null;
    static Dictionary<int, ConfigBase> itemConfig = null;//物品配置
    static Dictionary<int, ConfigBase> suitConfig = null;//套装配置
    static Dictionary<int, ConfigBase> equConfig = null;//装备配置
    static Dictionary<int, ConfigBase> forceConfig = null;//武圣配置
    static Dictionary<int, ConfigBase> fightConfig = null;
    static Dictionary<int, ConfigBase> monstSkillConfig = null;//怪物技能配置
    static Dictionary<int, ConfigBase> equAdvancedConfig = null;
    static Dictionary<int, ConfigBase> equLvConfig = null;
    static Dictionary<int, ConfigBase> plotConfig = null;
    static Dictionary<int, ConfigBase> achieveConfig = null;
    static Dictionary<int, ConfigBase> shopConfig = null;
    static Dictionary<int, ConfigBase> payConfig = null;
    static Dictionary<int, ConfigBase> weightConfig = null;
    static Dictionary<int, ConfigBase> vipConfig = null;
    static Dictionary<int, ConfigBase> nameConfig = null;
    static Dictionary<int, ConfigBase> levelConfig = null;
    static Dictionary<int, ConfigBase> openConfig = null;
    static Dictionary<int, ConfigBase> taskConfig = null;
    static Dictionary<int, ConfigBase> chestConfig = null;

    static Dictionary<int, ConfigBase> moneyConfig = null;

    static Dictionary<int, ConfigBase> promptConfig = null;
    static Dictionary<int, ConfigBase> livenessConfig = null;

    static Dictionary<int, ConfigBase> battleMonsterConfig = null;
    static Dictionary<int, ConfigBase> fruitLuckDrawConfig = null;

    static Dictionary<int, ConfigBase> buyConfig = null;
    static Dictionary<int, ConfigBase> sevenConfig = null;
    static Dictionary<int, ConfigBase> monsterConfig = null;
    static Dictionary<int, ConfigBase> stateConfig = null;

    static Dictionary<int, ConfigBase> levelRankConfig = null;

    /// <summary>
    /// Loads every table in one pass, and calling it again replaces each dictionary with a fresh
    /// parse. The resource name and parsed type usually match the field, but some differ:
    /// RoleLevelConfig fills roleConfig, MercenarylvConfig fills mercenaryStarLvConfig and
    /// LivenessReward fills livenessConfig. A new table therefore needs its name, type and field
    /// kept in step.
    /// </summary>
    public static void InitDBNew()
    {
        string s = Encoding.Default.GetString(FileDB.LoadByte("NameConfig"));
        nameConfig = ConfigBase.GetConfigListFormData<NameConfig>(s);

        s = Encoding.Default.GetString(FileDB.LoadByte("MonsterConfig"));
        monsterConfig = ConfigBase.GetConfigListFormData<MonsterConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("StateConfig"));
        stateConfig = ConfigBase.GetConfigListFormData<StateConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("ExercisesConfig"));
        exercisesConfig = ConfigBase.GetConfigListFormData<ExercisesConfig>(s);

        s = Encoding.Default.GetString(FileDB.LoadByte("AttributeConfig"));
        attributeConfig = ConfigBase.GetConfigListFormData<AttributeConfig>(s);

        s = Encoding.Default.GetString(FileDB.LoadByte("RoleLevelConfig"));
        roleConfig = ConfigBase.GetConfigListFormData<RoleLevelConfig>(s);

        s = Encoding.Default.GetString(FileDB.LoadByte("RoleSkillConfig"));
        roleSkillConfig = ConfigBase.GetConfigListFormData<RoleSkillConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("RoleASkillConfig"));
        roleASkillConfig = ConfigBase.GetConfigListFormData<RoleASkillConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("SettingsConfig"));
        settingConfig = ConfigBase.GetConfigListFormData<SettingsConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("MercenaryConfig"));
        mercenaryConfig = ConfigBase.GetConfigListFormData<MercenaryConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("ItemConfig"));
        itemConfig = ConfigBase.GetConfigListFormData<ItemConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("SuitConfig"));
        suitConfig = ConfigBase.GetConfigListFormData<SuitConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("EquConfig"));
        equConfig = ConfigBase.GetConfigListFormData<EquConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("ForceConfig"));
        forceConfig = ConfigBase.GetConfigListFormData<ForceConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("FightingSpiritConfig"));
        fightConfig = ConfigBase.GetConfigListFormData<FightingSpiritConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("MonsterASkillConfig"));
        monstSkillConfig = ConfigBase.GetConfigListFormData<MonsterASkillConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("EquAdvancedConfig"));
        equAdvancedConfig = ConfigBase.GetConfigListFormData<EquAdvancedConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("EquLvConfig"));
        equLvConfig = ConfigBase.GetConfigListFormData<EquLvConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("PlotConfig"));
        plotConfig = ConfigBase.GetConfigListFormData<PlotConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("AchieveConfig"));
        achieveConfig = ConfigBase.GetConfigListFormData<AchieveConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("ShopConfig"));
        shopConfig = ConfigBase.GetConfigListFormData<ShopConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("BattleMonsterConfig"));
        battleMonsterConfig = ConfigBase.GetConfigListFormData<BattleMonsterConfig>(s);

        s = Encoding.Default.GetString(FileDB.LoadByte("FruitLuckDrawConfig"));
        fruitLuckDrawConfig = ConfigBase.GetConfigListFormData<FruitLuckDrawConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("PayConfig"));
        payConfig = ConfigBase.GetConfigListFormData<PayConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("WeightConfig"));
        weightConfig = ConfigBase.GetConfigListFormData<WeightConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("VipConfig"));
        vipConfig = ConfigBase.GetConfigListFormData<VipConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("LevelConfig"));
        levelConfig = ConfigBase.GetConfigListFormData<LevelConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("OpenConfig"));
        openConfig = ConfigBase.GetConfigListFormData<OpenConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("TaskConfig"));
        taskConfig = ConfigBase.GetConfigListFormData<TaskConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("MercenarylvConfig"));
        mercenaryStarLvConfig = ConfigBase.GetConfigListFormData<MercenarylvConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("ChestConfig"));
        chestConfig = ConfigBase.GetConfigListFormData<ChestConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("MoneyConfig"));
        moneyConfig = ConfigBase.GetConfigListFormData<MoneyConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("PromptConfig"));
        promptConfig = ConfigBase.GetConfigListFormData<PromptConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("LivenessReward"));
        livenessConfig = ConfigBase.GetConfigListFormData<LivenessReward>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("BuyConfig"));
        buyConfig = ConfigBase.GetConfigListFormData<BuyConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("SevenConfig"));
        sevenConfig = ConfigBase.GetConfigListFormData<SevenConfig>(s);
        s = Encoding.Default.GetString(FileDB.LoadByte("LevelRankConfig"));
        levelRankConfig = ConfigBase.GetConfigListFormData<LevelRankConfig>(s);
    }

    public static void InitDB()
    {

    }
    // 取得购买信息
    public static BuyConfig GetBuyConfig(int id){ return (BuyConfig)buyConfig[id]; }
    // 取得七日奖励信息
    public static SevenConfig GetSevenConfig(int id) { return (SevenConfig)sevenConfig[id]; }
    // 取得红包信息
    public static FruitLuckDrawConfig GetFruitLuckDrawConfig(int id){return (FruitLuckDrawConfig)fruitLuckDrawConfig[id];}
    // 取得活跃度奖励配置
    public static List<LivenessReward> GetLivenessConfigs()
    {
        // Copies the table's values, in the dictionary's enumeration order, into a new list; the
        // caller may reorder or trim the list without touching the table, though the records
        // themselves are shared.
        List<LivenessReward> l = new List<LivenessReward>();
        foreach (LivenessReward c in GameDB.livenessConfig.Values)
        {
            l.Add(c);
        }
        return l;
    }
    public static LivenessReward GetLivenessConfig(int id) { 
        return (LivenessReward)livenessConfig[id]; 
    }
    public static PromptConfig GetPrompt()
    {
        // Picks a random prompt by id. Random.Range with int arguments excludes its upper bound,
        // so with 5 prompts the key is 1 to 5. This relies on prompt ids being exactly 1..Count; a
        // gap in the numbering would sometimes throw KeyNotFoundException.
        return (PromptConfig)promptConfig[UnityEngine.Random.Range(1, promptConfig.Values.Count + 1)];
    }
    //取得货币配置
    public static MoneyConfig GetMoneyConfig(int id) { 
        return (MoneyConfig)moneyConfig[id]; 
    }
    //取得宝箱信息
    public static List<ChestConfig> GetChestConfigs()
    {
        // Same copy-to-new-list pattern as GetLivenessConfigs; the order is the dictionary's
        // enumeration order, not sorted by id.
        List<ChestConfig> l = new List<ChestConfig>();
        foreach (ChestConfig c in GameDB.chestConfig.Values)
        {
            l.Add(c);
        }
        return l;
    }
    //取得奇遇星级激活配置
    public static MercenarylvConfig GetMercenaryStarLvconfig(int id){
        return (MercenarylvConfig)mercenaryStarLvConfig[id];
    }

    //取得任务详细配置
    public static TaskConfig GetTaskConfig(int id)
    {
        // Throws KeyNotFoundException for an unknown task id rather than returning null.
        return (TaskConfig)taskConfig[id];
    }
    //取得任务配置表
    public static List<TaskConfig> GetTaskConfigs()
    {
        List<TaskConfig> l = new List<TaskConfig>();
        foreach (TaskConfig c in GameDB.taskConfig.Values)
        {
            l.Add(c);
        }
        return l;
    }
    //取得开服活动配置表（七天）
    public static List<OpenConfig> GetOpenConfigs()
    {
        List<OpenConfig> l = new List<OpenConfig>();
        foreach (OpenConfig c in GameDB.openConfig.Values)
        {
            l.Add(c);
        }
        return l;
    }
    //取得开服更多活动详细配置
    public static OpenConfig GetOpenConfig(int id)
    {
        return (OpenConfig)openConfig[id];
    }

    public static LevelConfig GetLevelConfig(int id) { return (LevelConfig)levelConfig[id]; }

    public static List<LevelConfig> GetLevelConfigs()
    {
        List<LevelConfig> vs = new List<LevelConfig>();
        foreach (LevelConfig v in levelConfig.Values)
        {
            vs.Add((LevelConfig)v);
        }
        return vs;
    }
    //地图名列表
    public static List<string> GetMapNames() 
    {
        List<string> vs = new List<string>();
        foreach (LevelConfig v in levelConfig.Values)
        {
            // Keeps one level per map: the one whose id leaves remainder 1 against MAP_LEVEL_COUNT
            // and whose Type is 1. With a count of 10, ids 1, 11 and 21 qualify, which assumes
            // level ids run in consecutive blocks of MAP_LEVEL_COUNT per map.
            if(v._id%GameConfig.MAP_LEVEL_COUNT==1&&v.Type==1)
                vs.Add(v.MapNote);
        }
        return vs;
    }

    //读取某个地图的副本列表
    public static List<LevelConfig> GetInstanceZonesConfigs(int mapID)
    {
        List<LevelConfig> vs = new List<LevelConfig>();
        foreach (LevelConfig v in levelConfig.Values)
        {
            // Only Type 3 levels on the given map are collected; levels of other types on the same
            // map are left out.
            if (v.Type == 3&&v.MapID ==mapID)
                vs.Add(v);
        }
        return vs;
    }
    //读取一个地图的信息
    public static LevelConfig[] GetMapLevelConfigs(int mapID)
    {
        // Slots are indexed by LevelID - 1, so each LevelID must lie in 1..MAP_LEVEL_COUNT or the
        // assignment throws IndexOutOfRangeException. Slots with no matching level stay null, and
        // a repeated LevelID keeps the last one enumerated.
        LevelConfig[] vs = new LevelConfig[GameConfig.MAP_LEVEL_COUNT];
        foreach (LevelConfig v in levelConfig.Values)
        {
            if (v.MapID == mapID)
                vs[v.LevelID-1] = (LevelConfig)v;
        }
        return vs;
    }
    //获取名字列表
    public static List<NameConfig> GetAllNames() 
    {
        List<NameConfig> vs = new List<NameConfig>();
        foreach (NameConfig v in nameConfig.Values)
        {
            vs.Add((NameConfig)v);
        }
        return vs;
    }
    //获取部位对应套装物品
    public static List<ItemInfo> GetSuitById(int id){
        List<ItemInfo> l=new List<ItemInfo>();
        List<ItemConfig> items = GetItemConfigs();
        foreach (ItemConfig item in items)
        {
            // Builds an ItemInfo for every item config so that its type and suit id can be read;
            // the whole item table is scanned on each call, and matches are returned as new
            // ItemInfo instances.
            ItemInfo item1 = new ItemInfo(item._id, 1,true);
            // Non-equipment items are skipped before the suit id is read.
            if (item1.GetItemType() == ItemType.EQUIP)
            {
                if (item1.GetSuitID() == id) {
                    l.Add(item1);
                }
            }

        }
        return l;
	}
    //按类型获取可购买物品
    public static List<ItemInfo> GetItemByType(ItemType type, int rare,int role, bool isArena=false)
    {
        List<ItemInfo> l = new List<ItemInfo>();
        List<ItemConfig> items = GetItemConfigs();
        foreach (ItemConfig item in items)
        {
            // An item passes when its type matches, its rarity is at most rare, its man field is 0
            // or equals role, and it has a price: JingjiGold for the arena, otherwise a nonzero
            // diamond or gold price. For example, with rare 3 a rarity-4 item is dropped before
            // any price check.
            ItemInfo item1 = new ItemInfo(item._id, 1, true);
            if (item1.GetItemType() == type)
            {
                if (item1.GetRare() <= rare)
                {
                    if (item.man == 0 || item.man == role)
                    {
                        if (isArena)
                        {
                            if (item.JingjiGold != 0)
                            {
                                l.Add(item1);
                            }
                        }else if (item.PurchaseDiamand != 0 || item.PurchaseGold != 0)
                        {
                            l.Add(item1);
                        }
                    }
                }
            }
        }
        return l;
    }

    //获得vip配置
    public static VipConfig GetVipConfig(int lv) {
        // Levels above MAXVIP are clamped to it before the offset below is applied.
        if (lv > GameConfig.MAXVIP) {
            lv = GameConfig.MAXVIP;
        }
        // When player data is loaded and IsMan is false, the key moves 16 ahead to a second block
        // of VIP rows, so level 3 reads key 19. With no player data yet, the first block is used.
        if(Singleton<PlayerData>.Instance.selfData!=null&&!Singleton<PlayerData>.Instance.selfData.IsMan())
            lv+=16;
        return (VipConfig)vipConfig[lv]; 
    }
    //取得排行榜配置表
    public static List<WeightConfig> GetWeightConfigs()
    {
        List<WeightConfig> l = new List<WeightConfig>();
        foreach (WeightConfig c in weightConfig.Values)
        {
            l.Add(c);
        }
        return l;
    }
    //取得充值配置表
    public static PayConfig GetPayConfig(int id) { return (PayConfig)payConfig[id]; }
    public static List<PayConfig> GetPayConfigs()
    {
        List<PayConfig> l = new List<PayConfig>();
        foreach (PayConfig c in GameDB.payConfig.Values)
        {
            l.Add(c);
        }
        return l;
    }
    //新版获取所有道具配置，尽量不要遍历每次只拿单独一个配置

    public static List<ItemConfig> GetItemConfigs()
    {
        // Allocates a fresh list of every item on each call, a cost that GetSuitById and
        // GetItemByType both pay.
        List<ItemConfig> l = new List<ItemConfig>();
        foreach( ItemConfig c in itemConfig.Values )
        {
            l.Add(c);
        }
        return l;
    }

    //获取商店深度配置
    public static ShopConfig GetShopConfig(int id) { return (ShopConfig)shopConfig[id]; }
    //取得所有物品一般用于随机
    public static List<ItemInfo> GetAllItems()
    {
        List<ItemInfo> l = new List<ItemInfo>();
        foreach (ItemConfig c in itemConfig.Values)
        {
            // Unlike GetSuitById, builds each ItemInfo with the four-argument constructor, passing
            // the config's Rare value.
            l.Add(new ItemInfo(c._id, 1,1,c.Rare));
        }
        return l;
    }
    //取得成就配置
    public static AchieveConfig GetAchieveConfig(int id) { return (AchieveConfig)achieveConfig[id]; }
    public static List<AchieveConfig> GetAchieveConfigs() {
        List<AchieveConfig> l=new List<AchieveConfig>();
        foreach (AchieveConfig c in achieveConfig.Values) {
            l.Add(c);
        }
        return l;
    }
    //取剧情配置
    public static PlotConfig GetPlotConfig(int id) { return (PlotConfig)plotConfig[id]; }
    //取得等级配置
    public static EquLvConfig GetEquLvConfig(int lv) { return (EquLvConfig)equLvConfig[lv]; }
    //取得进阶条件倍数配置
    public static EquAdvancedConfig GetEquAdvancedConfig(int id) { return (EquAdvancedConfig)equAdvancedConfig[id]; }
    //取得怪物技能配置
    public static MonsterASkillConfig GetMonstSkillConfig(int id) { return (MonsterASkillConfig)monstSkillConfig[id]; }
    // 取得当前战斗力等级
    public static FightingSpiritConfig GetFightingSpiritConfig(int lv) { return (FightingSpiritConfig)fightConfig[lv]; }
    // 取得当前武圣等级
    public static ForceConfig GetForceConfig(int lv) { return (ForceConfig)forceConfig[lv]; }
    // 装备
    public static EquConfig GetEquConfig(int id) { return (EquConfig)equConfig[id]; }
    // 套装
    public static SuitConfig GetSuitConfig(int id) { return (SuitConfig)suitConfig[id]; }
    // 物品
    public static ItemConfig GetItemConfig(int id) { return (ItemConfig)itemConfig[id]; }
    // 取角色配置
    public static MercenaryConfig GetMercenaryConfig(int id) { return (MercenaryConfig)mercenaryConfig[id]; }

    // 技能奇遇列表
    public static List<RoleSkillConfig> GetRoleSkillConfigs() {
        List<RoleSkillConfig> l=new List<RoleSkillConfig>();
        // Lists every role skill config in a new list of the shared records, like the other list
        // getters.
        foreach (RoleSkillConfig caonfig in roleSkillConfig.Values) {
            l.Add(caonfig);
        }
        return l;
    }
    // 技能单个
    public static RoleSkillConfig GetRoleSkillConfig(int id) { return (RoleSkillConfig)roleSkillConfig[id]; }
    // 武将列表
    public static List<MercenaryConfig> GetMercenaryConfigs() {
        List<MercenaryConfig> l = new List<MercenaryConfig>();
        foreach (MercenaryConfig caonfig in mercenaryConfig.Values)
        {
            l.Add(caonfig);
        }
        return l;
    }
    // 取得单个秘籍
    public static ExercisesConfig GetExercisesConfig(int id) { return (ExercisesConfig)exercisesConfig[id]; }
    // 装备秘籍列表
    public static List<ExercisesConfig> GetExercisesConfigs(){
        List<ExercisesConfig> l=new List<ExercisesConfig>();
         foreach (ExercisesConfig v in exercisesConfig.Values)
        {
            l.Add((ExercisesConfig)v);
        }
        return l;
    }
    //取得秘籍物品对应ID
    public static ItemConfig GetExercisesItemId(int id) {
        // Shifts the id down by 14 when IsMan is false before matching, so 20 becomes 6; selfData
        // must already be set because it is read without a null check.
        if (!Singleton<PlayerData>.Instance.selfData.IsMan())
        {
            id -= 14;
        }
        foreach (ItemConfig itemconfig in itemConfig.Values) {
            // Type 7 items carry the id in Param, and the first match in enumeration order wins.
            // When none matches, an error is logged and null returned, so callers must check for
            // null.
            if (itemconfig.Type == 7 && itemconfig.Param == id)
            {
                return itemconfig;
            }
        }
        Debug.LogError("好像没有这个秘籍");
        return null;
    }
    // 属性类型
    public static AttributeConfig GetAttributeConfig(int id) { return (AttributeConfig)attributeConfig[id]; }


    // 角色等级配置表
    public static RoleLevelConfig GetRoleCofig(int id) { return (RoleLevelConfig)roleConfig[id]; }
    public static string GetRoleTitle(int id) {
        // Rows for the WOMAN_PLAYER role sit 100 ids above the others, so id 5 reads row 105; the
        // title text is then passed through TextTool for the current language. This overload needs
        // selfData loaded.
        if (Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetRoleId() == GameConfig.WOMAN_PLAYER)
            id += 100;
        return Singleton<TextTool>.Instance.LanguageForNGUI(GetRoleCofig(id).Title);
    }
    /// <summary>
    /// Same lookup as the overload above, but the role id comes from the caller, so no loaded
    /// player data is needed.
    /// </summary>
    public static string GetRoleTitle(int roldId,int id)
    {
        if (roldId == GameConfig.WOMAN_PLAYER)
            id += 100;
        return Singleton<TextTool>.Instance.LanguageForNGUI(GetRoleCofig(id).Title);
    }
    
    // 角色进阶配置表
    public static RoleASkillConfig GetRoleASkillConfig(int id) { return (RoleASkillConfig)roleASkillConfig[id]; }
    /// <summary>
    /// Returns the live dictionary, not a copy; any change a caller makes alters the table for
    /// every later lookup.
    /// </summary>
    public static Dictionary<int, ConfigBase> GetRoleASkillConfigs() { return roleASkillConfig; }
    // 系统配置表
    public static SettingsConfig GetSettings() { return (SettingsConfig)settingConfig[1]; }

    // 怪物配置表
    public static MonsterConfig GetMonsterConfig(int id) { return (MonsterConfig)monsterConfig[id]; }

    //战斗地图中怪物的配置
    public static MonsterConfig GetBattleMapMonsterConfig(int id) {
        // Scans every battle monster row whose LevelID equals id and walks its EnemyIDValue with
        // 1-based indices up to ListCount. The first enemy id above 200 and at most 299 is looked
        // up in the monster table, so values 105, 230 return monster 230. The result is null when
        // no matching row holds such an id.
        foreach (BattleMonsterConfig config in battleMonsterConfig.Values)
        {
            if (config.LevelID == id) {
                for (int j = 1; j <= config.EnemyIDValue.ListCount(); j++)
                {
                    if (config.EnemyIDValue.GetValue(j) > 200 && config.EnemyIDValue.GetValue(j) <= 299)
                    {
                        return GameDB.GetMonsterConfig((int)config.EnemyIDValue.GetValue(j));
                    }
                }
            }
        }
        return null;
    }

    //读取战斗地图配置文件
    public static Dictionary<int, ConfigBase> GetBattleMapMonsterConfigs()
    {
        // Hands out the live table, so callers share it and can modify it.
        return battleMonsterConfig;
    }

    public static Dictionary<int, ConfigBase> GetStateConfigs()
    {
        // Like GetBattleMapMonsterConfigs, returns the table itself rather than a copy.
        return stateConfig;
    }

    public static int GetLevelRankCount(int id)
    {
        // Zero doubles as the not-found marker below, so a matching rank whose Number1 is 0 also
        // falls through to the default row.
        int result = 0;
        foreach (LevelRankConfig levelRank in levelRankConfig.Values)
        {
            // Stops at the first row with that Rank; any later row with the same Rank is ignored.
            if (id == levelRank.Rank)
            {
                result = levelRank.Number1;
                break;
            }
        }
        if (result == 0)
        {
            // Falls back to the row with Rank 0 as a default, so id 7 with no Rank 7 row returns
            // that row's Number1, and the result is 0 if no Rank 0 row exists either.
            foreach (LevelRankConfig levelRank in levelRankConfig.Values)
            {
                if (levelRank.Rank == 0)
                {
                    result = levelRank.Number1;
                    break;
                }
            }
        }
        return result;
    }
}
