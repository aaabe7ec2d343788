using Xunit;

// Tasks, achievements, the daily and the seven-day sign-in, the server-opening awards: a reward is paid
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
        // Changing diamonds to gold once completes the gold-hand task, which DoneBtn[0] then
        // claims.
        string claimed = player.Play("click GoldAddBtn", "wait 1", "click BuyBtn", "wait 1", "click CloseBtn", "wait 1",
            "click TaskBtn", "wait 2", "click DoneBtn[0]", "wait 1", "click DoneBtn[0]", "wait 1", "show ActiveLabel", "click BackBtn", "wait 1",
            "click AchievementBtn", "wait 2", "click OKBtn", "wait 1", "click BackBtn", "wait 1",
            "click SignRewardBtn", "wait 2", "click item[0]", "wait 1", "click BackBtn", "wait 1",
            "click SevenDayBtn", "wait 2", "click ReceiveBtn", "wait 1", "click BackBtn", "wait 1", "show GoldLabel", "show DiamondLabel");

        Assert.Contains("ActiveLabel \"20\"", claimed);    // the gold-hand task done by using it once, and the daily tickets
        Assert.Contains("GoldLabel \"32000\"", claimed);    // 10000 + 10000 bought for 10 diamonds + 1000 for the task + 1000 signed in + 10000 on the first of seven days
        Assert.Contains("DiamondLabel \"108\"", claimed);   // 98 - 10 + 20 for owning 10000 gold

        string again = player.Play("click TaskBtn", "wait 2", "show TaskPanel(Clone)", "click BackBtn", "wait 1",
            "click AchievementBtn", "wait 2", "show GameAchievement(Clone)", "click BackBtn", "wait 1",
            "click SignRewardBtn", "wait 2", "click item[0]", "wait 1", "show Tips(Clone)", "click BackBtn", "wait 1",
            "click SevenDayBtn", "wait 2", "show SevenDaySignPanel(Clone)", "click BackBtn", "wait 1", "show GoldLabel", "show DiamondLabel");

        Assert.Contains("ActiveLabel \"20\"", again);
        // The claimed gold-hand task is no longer listed.
        Assert.DoesNotContain("点金手", again);
        Assert.Contains("IsDone <AchievementDone>", again);
        Assert.Contains("TipLabel \"通用货币\"", again);   // the signed day only shows what its reward is
        Assert.Contains("IsDone <SignDone>", again);
        Assert.Contains("GoldLabel \"32000\"", again);
        Assert.Contains("DiamondLabel \"108\"", again);
    }

    [Fact]
    public void RewardsNotYetEarnedAreRefused()
    {
        // Box1 is clicked before its activity is reached, and the seventh award's receive button
        // stays grey.
        string screen = player.Play("click TaskBtn", "wait 2", "click Box1", "wait 0.5", "show Tips(Clone)", "click BackBtn", "wait 1",
            "click OpenServiceAwardBtn", "wait 2", "show AwardPage1", "click AwardBtn7", "wait 1", "show CountLabel[0]");

        Assert.Contains("TipLabel \"未达到活跃度\"", screen);
        Assert.Contains("ReceiveBtn (grey)", screen);
        Assert.Matches("CountLabel \"已累计消费1?2钻石\"", screen);   // the 2 spent on practice, and 10 more if the other test ran first
    }
}
