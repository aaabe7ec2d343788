using UnityEngine;

//任务触发条件
public enum TaskTriggerType {

    Idle = 0, //待机
    Back = 1, //应用程序被切回前台
    Die = 2, //目标被打死
    Down = 3, //目标进入倒地
    Fly = 4,//目标进入投出
    Vertigo = 5, //目标进入眩晕
    Block = 6, //防御成功
}
