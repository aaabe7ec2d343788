using UnityEngine;

public enum Transition
{   
	None,//Caution: 这个是删除全部节点使用的！不是一个状态！
	ToWorldMap,//打开世界地图
	ToExercises,//打开修炼面板
	ToLuckDraw,//打开抽卡面板
 	ToSkillsPanel,//打开技能面板 
 	ToEquipPanel,//打开装备面板 
 	ToPlayerPanel,//打开角色面板
 	ToMercenaryPanel,//打开佣兵面板 
 	ToForgePanel,//打开锻造面板
 	ToVIPPanel,//打开VIP面板
 	ToGameAchievement,//打开成就游戏
 	ToTaskPanel,//打开任务面板
 	ToEnergyPanel,//打开体力面板
 	ToShopPanel,//打开商店面板
 	ToSettingPanel,//打开设置面板//
 	ToEmailPanel,//打开邮箱面板
 	ToPechargeStorePanel,//打开充值商店面板
	ToFightingSpirit,//打开斗诀
	ToInternalForce,//打开心法
	ToBattlePanel,//打开战斗界面
	ToInstanceZones,//打开副本战斗地图界面
	ToArenaPanel,//竞技场
	ToSignRewardPanel,//签到领奖
	ToWorldBossPanel,//世界BOSS活动界面
	ToMercenaryShop,//佣兵商店界面
	ToOpenServiceAward, //开服奖励
	ToRankPanel, //排行榜
    ToOpenBox,//打开开宝箱界面
    ToFruitLuckDraw, //打开果实抽奖界面
}
