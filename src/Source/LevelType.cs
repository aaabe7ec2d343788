//副本到类型
public enum LevelType
{
    NORMAL=1,//普通副本
    HARD=2,//困难副本
    TEAM=3,//奖励副本
    WORLD=4//世界副本
}
