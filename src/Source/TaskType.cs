using UnityEngine;

//任务类型
public enum TaskType
{
    MASTER=1, //主线任务
    SUB=2,//支线任务
    DAY=3,//日常任务
}
