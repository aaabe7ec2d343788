/*
 * Holds the game's global tuning values as public static fields, plus two helpers. GetDaimond
 * rounds a scaled amount to a multiple of ten, and InitChipsPos fills the shared defaultChips and
 * fashionChips tables for one of the two player roles. None of the fields is const or readonly, so
 * any code can change them at run time and every reader sees the change.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameConfig
{
    public static string HTTP_URL = "http://api.game-server.example:3088/";

    public static string CURRENTLANGUAGE = "chinese";
    //英雄满级
    public static int ROLE_MAX_LV=100;
    //技能满级
    public static int SKILL_MAX_LV=20;
    //玩家Id
    public static int MAN_PLAYER=10001;
    public static int MAN_EXE_ID = 1;
    /// <summary>
    /// Only MAN_PLAYER is compared against in InitChipsPos and SkillBtn; any other role id,
    /// including this one, takes their second branch.
    /// </summary>
    public static int WOMAN_PLAYER=10002;
    public static int WOMAN_EXE_ID = 15;
    //vip等级
    public static int MAXVIP=15;
    //英雄的品质上线
    public static int MAX_RARE=15;
    //守护灵的最高品质
    public static int EXE_MAX_RARE=12;
    //守护灵相性最高品质
    public static int EXERCISE_MAX_RARE = 4;
    //多少天后重置爬塔
    public static int RESET_INFORCE_TIME = 5;
    //突刺boss的转换时间
    public static int WORLDBOSS_IN_TIME = 300;
    //商店位置一页最大商品数量
    public static int SHOP_MAX_ITEMS = 12;

    //初始化数据
    //vs次数
    public static int DEFAULT_VS_TICKET = 5;
    //体力
    public static int DEFUALT_POWER = 120;
    public static int DEFUALT_BUYPOWER_COUNT = 0;
    //体力回复时间
    public static int RE_POWER_TIME = 360;
    //爬塔次数
    public static int DEFAULT_INFOCE_COUNT = 10;
    //技能上限
    public static int SKILL_MAX_COUNT = 4;
    //宝箱数量
    public static int MAX_CHESTBOX = 3;
    public static int MAN_PLOT = 1;
    public static int WOMAN_PLOT = 24;
    //邮件上限
    public static int MAX_EMAIL = 20;
    //爬塔重置价格
    public static int FIGHT_RESET_PRICE = 500;
    public static int[] BUY_POWER_PRICE = { 50, 50, 100, 100, 200, 200, 400, 400, 500 };
    public static int[] SHOP_REFRESH_PRICE = { 50, 50, 100, 100, 200, 200, 400, 400, 600, 600, 800, 800, 1000 };

    //突刺地图开启
    public static int WORLD_BOSS_MAP_OPEN = 13;
    //突刺cd
    public static int BOSS_CD = 60;
    //重置突刺CD
    public static int RESET_BOSSCD_PRICE = 50;
    public static int DEFAULT_DTMCOUNT = 5;
    //每日领取竞技场拨币
    public static int DEFAULT_REVTICKETS = 20;

    /// <summary>
    /// Fifteen entries, matching MAX_RARE. EQUIP_ICON_RARESTRING runs parallel to it: each of its
    /// entries is just the suffix of the label at the same index, or empty where that label has
    /// none.
    /// </summary>
    public static string[] RARESTRING = { "绿", "绿 +1", "蓝", "蓝 +1", "蓝 +2", "紫", "紫 +1", "紫 +2", "紫 +3", "橙", "橙 +1", "橙 +2", "橙 +3", "橙 +4", "红" };
    public static string[] EQUIP_ICON_RARESTRING = { "", "+1", "", "+1", "+2", "", "+1", "+2", "+3", "", "+1", "+2", "+3", "+4", "" };
    public static int MAX_LIVENESS = 100;
    public static int MAX_RELIVE = 3;
    //竞技场时效
    public static int ARENA_TIME = 100;
    public static int MAX_TEAMBAT_COUNT = 3;
    /// <summary>
    /// Four composite-format strings, each with one {0} placeholder wrapped in bracket markup; they
    /// line up with EXE_RARE_STRING and EXE_RARE_ADDS, which also have four entries, and with
    /// EXERCISE_MAX_RARE, which is 4.
    /// </summary>
    public static string[] EXE_RARESTRING = {"[b9ff00]{0}[-]","[0dfaff]{0}[-]","[f22fff]{0}[-]","[FFF30A]{0}[-]" };
    public static string[] EXE_RARE_STRING= {"绿","蓝","紫","橙"};

    public static int FIGHT_MAX_LV = 200;
    public static int FIGHT_POINT_MAX_LV = 30;
    public static int OPEN_AUTO_LV = 15;
    public static int OPEN_TEAM_LV = 35;
    public static int ARENA_RESET_DIAMOND = 40;
    public static int ARENA_COUNT  = 5;
    public static int ARENA_CD = 5;
    public static int BOSS_SKILL_CD = 40;
    //代打次数上限
    public static int MER_PUZZLE_COUNT = 30;

    public static int RUSH_COUNT = 3;
    //特殊材料材料ID
    public static int STRENGTH_ITEMID=6;
    public static int LUCKY_ITEMID=7;
    public static int PER_ITEMID=8;
    public static int GOLD_ITEMID=3000;
    //拨币ID
    public static int DAIMOND_ITEMID=3001;
    //征服点
    public static int FIGHT_ITEMID = 3002;
    //统帅之力
    public static int FORCE_ITEMID = 3003;
    //精力
    public static int POWER_ITEM = 3004;
    //VS专用拨币ID
    public static int VSMONEY_ITEM=3005;

    //扫荡卷
    public static int MOPUP_ITEM = 2;
    //精炼石
    public static int STONE_ITEMID=1;
    //物品上限等级
    public static int MAX_ITEM_LV=15;
    //突破上限等级
    public static int ALLOW_ADV_LV=10;
    //雇佣兵上限
    public static int MAX_MERCENAR=3;
    //高级夺标抽卡次数
    public static int  LUCK_DRAW_COUNT=5;
    //金币免费CD
    public static int FREE_GOLD_TIME=600;
    //钻石免费CD
    public static int FREE_DAIMOND_TIME=86400;
    public static int GOLD_ONEDRAW_PRICE=10000;
    public static int GOLD_TENDRAW_PRICE=90000;
    public static int DAIMOND_ONEDRAW_PRICE=286;
    public static int DAIMOND_TENDRAW_PRICE=2572;
    public static int GOLD_TENDRAW_FIRST_ITEM=1046;
    public static int DAIMOND_TENDRAW_FIRST_ITEM=1065;
    public static int ARENA_RMB = 12;

	//守护灵伙伴等级
	public static int EXE_MAX_LV=20;
	
    /// <summary>
    /// Four multipliers, one per entry of EXE_RARE_STRING.
    /// </summary>
    public static float[] EXE_RARE_ADDS = { 0.8f, 1, 1.2f, 1.4f };
    public static int MAXEQUIPS=6;
    public static int MAP_COUNT=9;
    public static int MAP_LEVEL_COUNT=10;
    public static int VS_COUNT=3;
    public static int TEAM_COUNT=2;

    public static float DAIMOND_SCALE=1.0f;
    public static float VRENA_HP_SCALE=2.0f;

    public static float REDUCE_CRIT_DAMAGE_PRE_DEF = 0.0005f;

    public static long ROLE_NOTIFICATION_ID = 1001;
    public static long EXE_NOTIFICATION_ID = 1002;
    public static long BOX_NOTIFICATION_ID = 1003;
    public static long BOSS_NOTIFICATION_ID = 1004;
    public static long ARENA_NOTIFICATION_ID = 1005;
    public static long POWER_NOTIFICATION_ID = 1006;

    /// <summary>
    /// Each entry joins a numeric prefix directly to a name with no separator.
    /// </summary>
    public static List<string> EnableList = new List<string>
    {
		"1Flower stick","2Woman","3Wlof","6Eagle","7Wind sheep","8Tiger army","9Warrior women",
        "11Spider","12Tianlong","13Fire monkey","16Paladin",
		"19Skeleton mage","21Titan","22Elf arrow","23Naga",
        "201Mr Zheng","203Nieyao","205Zombie king","209Orc king","210Dark king"
    };

    /// <summary>
    /// Scales by DAIMOND_SCALE, then rounds half up to the nearest multiple of ten: 37 gives 3.7 +
    /// 0.5 = 4.2, truncated to 4, returning 40; 35 also gives 40 and 34 gives 30. Because the cast
    /// truncates toward zero, negative inputs round differently, e.g. -37 gives -30.
    /// </summary>
    public static int GetDaimond(float daimond)
    {
	    float daimond1 = daimond * GameConfig.DAIMOND_SCALE;
		daimond1 /= 10;
		return (int)(daimond1 + 0.5) * 10;
    }

    /// <summary>
    /// Filled only by InitChipsPos; both stay null until it is called, and each call replaces them
    /// for the given role.
    /// </summary>
    public static int[][] defaultChips;
    public static int[][] fashionChips;
    /// <summary>
    /// Any rid other than MAN_PLAYER gets the second set. Each table has MAXEQUIPS rows and indices
    /// 0 to 5 are written explicitly, so MAXEQUIPS must stay at least 6. Each defaultChips row
    /// holds six ids and each fashionChips row holds one.
    /// </summary>
    public static void InitChipsPos(int rid)
    {
        if (rid == MAN_PLAYER)
        {
            defaultChips = new int[MAXEQUIPS][];
            defaultChips[0] = new int[] { 2000, 2012, 2042, 2048, 2060, 2066 };
            defaultChips[1] = new int[] { 2001, 2013, 2043, 2049, 2061, 2067 };
            defaultChips[2] = new int[] { 2002, 2014, 2044, 2050, 2062, 2068 };
            defaultChips[3] = new int[] { 2003, 2015, 2045, 2051, 2063, 2069 };
            defaultChips[4] = new int[] { 2004, 2016, 2046, 2052, 2064, 2070 };
            defaultChips[5] = new int[] { 2005, 2017, 2047, 2053, 2065, 2071 };

            fashionChips = new int[MAXEQUIPS][];
            fashionChips[0] = new int[] { 2072 };
            fashionChips[1] = new int[] { 2073 };
            fashionChips[2] = new int[] { 2074 };
            fashionChips[3] = new int[] { 2075 };
            fashionChips[4] = new int[] { 2076 };
            fashionChips[5] = new int[] { 2077 };
        }
        else
        {
            defaultChips = new int[MAXEQUIPS][];
            defaultChips[0] = new int[] { 2078, 2090, 2120, 2126, 2138, 2144 };
            defaultChips[1] = new int[] { 2079, 2091, 2121, 2127, 2139, 2145 };
            defaultChips[2] = new int[] { 2080, 2092, 2122, 2128, 2140, 2146 };
            defaultChips[3] = new int[] { 2081, 2093, 2123, 2129, 2141, 2147 };
            defaultChips[4] = new int[] { 2082, 2094, 2124, 2130, 2142, 2148 };
            defaultChips[5] = new int[] { 2083, 2095, 2125, 2131, 2143, 2149 };

            fashionChips = new int[MAXEQUIPS][];
            fashionChips[0] = new int[] { 2150 };
            fashionChips[1] = new int[] { 2151 };
            fashionChips[2] = new int[] { 2152 };
            fashionChips[3] = new int[] { 2153 };
            fashionChips[4] = new int[] { 2154 };
            fashionChips[5] = new int[] { 2155 };
        }

    }

}
