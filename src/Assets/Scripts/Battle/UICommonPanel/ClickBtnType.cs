// 排行榜面板的分页，值从1开始，对应 RankBtns 的下标+1
public enum ClickBtnType
{
    BattleRank = 1, //战力榜
    HurtRank = 2,   //世界BOSS伤害榜
    ArenaRank = 3,  //竞技场榜
}
