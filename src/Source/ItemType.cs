//物品类型配置
public enum ItemType
{
  //************************物品***************************
  SKILL_STONE = 1, //技能石
  MOP_UP = 2,//扫荡券
  GOLD_ITEM = 3,//金币箱子

  EQUIP_UP = 4,//装备升级石
  EQUIP_ADD = 5,//强化材料
  RE_POWER = 6,//体力药水

  EXERCISE = 7,//修炼典籍
  EXERCISE_CHIP = 8,//修炼典籍碎片
  
  MERCENARY = 9,//佣兵书
  MERCENARY_CHIP = 10,//佣兵碎片

  EQUIP = 11,//装备
  EQUIP_CHIP = 12,//装备碎片

  GOLD = 13,//金币
  DAIMOND = 14,//钻石
  FIGHTSOURCE = 15,//战斗力
  FORCE = 16,//真气
  POWER = 17,//体力
  VS_MONEY = 18,//竞技券
}
