using Xunit;

// Job 15: tasks, achievements, the daily and the seven-day sign-in, the server-opening awards: a reward is paid
// once, stays claimed after a restart, and is refused before it is earned.
public class TaskAwardTests : IClassFixture<Veteran>
{
    readonly Veteran player;

    public TaskAwardTests(Veteran player)
    {
        this.player = player;
    }

    [Fact]
    public void RewardsArePaidOnceAndStayClaimedAfterARestart()
    {
        string claimed = player.Play("click TaskBtn", "wait 2", "click DoneBtn", "wait 1", "show ActiveLabel", "click BackBtn", "wait 1",
            "click AchievementBtn", "wait 2", "click OKBtn", "wait 1", "click BackBtn", "wait 1",
            "click SignRewardBtn", "wait 2", "click item[0]", "wait 1", "click BackBtn", "wait 1",
            "click SevenDayBtn", "wait 2", "click ReceiveBtn", "wait 1", "click BackBtn", "wait 1", "show GoldLabel", "show DiamondLabel");

        Assert.Contains("ActiveLabel \"10\"", claimed);
        Assert.Contains("GoldLabel \"21000\"", claimed);    // 10000 + 1000 signed in + 10000 on the seven-day first day
        Assert.Contains("DiamondLabel \"118\"", claimed);   // 98 + 20 for owning 10000 gold

        string again = player.Play("click TaskBtn", "wait 2", "show TaskPanel(Clone)", "click BackBtn", "wait 1",
            "click AchievementBtn", "wait 2", "show GameAchievement(Clone)", "click BackBtn", "wait 1",
            "click SignRewardBtn", "wait 2", "click item[0]", "wait 1", "show Tips(Clone)", "click BackBtn", "wait 1",
            "click SevenDayBtn", "wait 2", "show SevenDaySignPanel(Clone)", "click BackBtn", "wait 1", "show GoldLabel", "show DiamondLabel");

        Assert.Contains("ActiveLabel \"10\"", again);
        Assert.DoesNotContain("扫荡卷", again);
        Assert.Contains("IsDone <AchievementDone>", again);
        Assert.Contains("TipLabel \"通用货币\"", again);   // the signed day only shows what its reward is
        Assert.Contains("IsDone <SignDone>", again);
        Assert.Contains("GoldLabel \"21000\"", again);
        Assert.Contains("DiamondLabel \"118\"", again);
    }

    [Fact]
    public void RewardsNotYetEarnedAreRefused()
    {
        string screen = player.Play("click TaskBtn", "wait 2", "click Box1", "wait 0.5", "show Tips(Clone)", "click BackBtn", "wait 1",
            "click OpenServiceAwardBtn", "wait 2", "show AwardPage1", "click AwardBtn7", "wait 1", "show CountLabel[0]");

        Assert.Contains("TipLabel \"未达到活跃度\"", screen);
        Assert.Contains("ReceiveBtn (grey)", screen);
        Assert.Contains("CountLabel \"已累计消费2钻石\"", screen);
    }
}
