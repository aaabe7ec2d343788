//佣兵战斗模式
public enum MercenarMode
{
	ACT = 0,//攻击型
	DEF = 1,//防御型
	FREE= 2 //自由型
}
