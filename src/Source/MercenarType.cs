//佣兵类型
public enum MercenarType
{
	NOVICIATE = 1,//新手型
	SENIOR = 2,//高手型
	WARCRAFT = 3,//战神型
	BOSS = 4,//BOOS型
	MYTH = 5,//神话型
}
