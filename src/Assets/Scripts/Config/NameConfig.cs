// 随机名字配置表的一行(GameDB.GetAllNames)，游戏只读它的ID
public class NameConfig : ConfigBase
{
}
