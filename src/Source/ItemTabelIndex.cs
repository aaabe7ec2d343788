using UnityEngine;


public enum ItemTabelIndex
{
  ALL,//全部
  EQUIP,//装备
  ITEMS,//物品
  CHIPS//碎片
}
