using UnityEngine;

public enum ChestType {
    SILVER = 1,//银宝箱
    GOLD = 2,//金宝箱
    MAGIC = 3,//魔法宝箱
}
