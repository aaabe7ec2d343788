using UnityEngine;

//部队状态
public enum TriggerState {

    Back = 0, //卡肉
    Down = 1, //击倒
    Fly = 2, //飞起
    Vertigo = 3, //眩晕
}
