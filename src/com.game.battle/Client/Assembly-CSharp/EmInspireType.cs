// 触发任务条件的行为，值即 TaskConfig.TypeName(见 TaskInfo.TaskTypes)，直接作 int 传给 PlayerData.AddTaskCondition
public static class EmInspireType
{
    public const int TYPE_NUM_FIGHT_UP = 3;  //战魂升级
    public const int TYPE_NUM_QIANGHUA = 7;  //装备强化
}
