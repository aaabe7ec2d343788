// 加载提示配置表的一行(GameDB.GetPrompt)，游戏只读它的ID
public class PromptConfig : ConfigBase
{
}
