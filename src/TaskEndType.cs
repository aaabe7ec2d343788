// 任务完成条件的种类，值即 TaskConfig.TypeName(见 TaskInfo.TaskTypes)，传给 PlayerData.AddTaskCondition
public enum TaskEndType
{
    Strength = 4,          //封印(修行武圣)
    DaimondTreeCount = 9,  //点金手
}
