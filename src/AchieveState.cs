// 成就状态，值即 AchieveInfo 的 eState
public enum AchieveState
{
    COMPLETE = BaseInfo.ALLOWGET, //已完成，可领取奖励
}
