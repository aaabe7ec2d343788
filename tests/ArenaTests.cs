using Xunit;

// The arena: set the team and skills, challenge an opponent the server holds, fight, see the rank list
// and the records; the daily challenge count is kept; a challenge within the cool-down costs diamonds, the reward
// shop arena coins.
public class ArenaTests : IClassFixture<Veteran>
{
    readonly Veteran player;
    /// <summary>
    /// Static because xUnit makes a new test class instance for each fact: the one fight is cached
    /// here and shared by both facts.
    /// </summary>
    static string fight;

    public ArenaTests(Veteran player)
    {
        this.player = player;
    }

    // A second player (a new role on its own device) for the arena to offer, then the first challenge of the day
    // against it, with a mercenary and a skill chosen; the result, the rank list and the records.
    string Fight()
    {
        // The rival is registered and the first challenge is fought only once. The second fact
        // depends on that challenge having been made, so that its own challenge falls in the
        // cool-down.
        if (fight == null)
        {
            player.Server.Play(player.Server.NewDevice(), "wait 6", "click RegistBtn", "wait 1", "type name rival", "type pwd secret", "click RegistButton", "wait 1",
                "type Account rival", "type Password secret", "click LoginBtn", "wait 2", "type NickName 对手", "click CreateBtn", "wait 5");
            fight = player.Play("click ArenaBtn", "wait 3", "show ArenaPanel(Clone)", "click ArenaPlayer[0]", "wait 1",
                "click ArenaMercenaryIconBtn[0]", "wait 1", "click MercenarySelectIcon[0]", "wait 1", "click ArenaSkillIconBtn[0]", "wait 1", "click SkillSelectIcon", "wait 1",
                "click TweenBG", "wait 1", "show ArenaChallengePanel(Clone)", "click ArenaChallengeBtn", "wait 110 ArenaGameOverPanel(Clone)", "wait 1", "show ArenaGameOverPanel(Clone)", "click SureBtn", "wait 5",
                "show CountLabel", "click RankingListBtn", "wait 2", "show RankList", "click RecordBtn", "wait 2", "show RecordList");
        }
        return fight;
    }

    [Fact]
    public void AChallengeFightsTheOtherPlayerAndShowsInTheRanksAndRecords()
    {
        string screen = Fight();

        // The rival created above is offered at rank 2, below this player.
        Assert.Contains("      NameLabel \"对手\"\n      LevelLabel \"学徒一重\"\n      RankNumLabel \"2\"", screen);
        Assert.Contains("  CountLabel \"5/5\"", screen);
        Assert.Contains("      Icon <MercenaryIcon1001>", screen);
        Assert.Contains("  ScoreStar <ScoreWin>", screen);
        // The count read before the fight is 5/5 and afterwards 4/5, so one challenge of the day
        // has been spent.
        Assert.Contains("CountLabel \"4/5\"", screen);
        Assert.Contains("    NumLabel \"1\"\n    Icon <PlayerIcon1001>\n    LevelLabel \"学徒三重\"\n    NameLabel \"侠客\"", screen);
        Assert.Contains("    NumLabel \"2\"\n    Icon <PlayerIcon1001>\n    LevelLabel \"学徒一重\"\n    NameLabel \"对手\"", screen);
        Assert.Contains("    ScoreIcon <ScoreWin>", screen);
        Assert.Contains("    LeftPlayerName \"侠客\"", screen);
        Assert.Contains("    RightPlayerName \"对手\"", screen);

        string again = player.Play("click ArenaBtn", "wait 3", "show CountLabel", "click RecordBtn", "wait 2", "show RecordList");
        Assert.Contains("    RightPlayerName \"对手\"", again);
        // The spent challenge is still counted after the arena is opened again.
        Assert.DoesNotContain("CountLabel \"5/5\"", again);
    }

    [Fact]
    public void AChallengeInTheCoolDownCostsDiamondsAndTheRewardShopCostsArenaCoinsBothRefusedWithoutThem()
    {
        // This call makes sure the day's first challenge has been fought, so the next one asks for
        // diamonds.
        Fight();

        string screen = player.Play("show DiamondLabel", "click ArenaBtn", "wait 3", "click ArenaPlayer[0]", "wait 1", "show Dailog(Clone)", "click YesBtn", "wait 1",
            "show DiamondLabel", "show ArenaChallengePanel(Clone)", "click ArenaChallengeBtn", "wait 110 ArenaGameOverPanel(Clone)", "wait 1", "click SureBtn", "wait 5", "click ArenaPlayer[0]", "wait 1",
            "click YesBtn", "wait 1", "show Dailog(Clone)", "click NoBtn", "wait 1", "show DiamondLabel", "click RewardBtn", "wait 2", "show ArenaLabel",
            "click ShopItem[0]", "wait 1", "click BuyBtn", "wait 1", "show Tips(Clone)");

        // The diamonds go from 98 to 48, so a challenge in the cool-down costs 50. With 48 left,
        // the second paid challenge is refused.
        Assert.StartsWith("DiamondLabel \"98\"", screen);
        Assert.Contains("  ContentLabel \"距离挑战时间还有", screen);
        Assert.Contains("DiamondLabel \"48\"\nArenaChallengePanel(Clone)", screen);
        Assert.Contains("  ContentLabel \"钻石不足，请充值钻石!\"", screen);
        // The refusal takes no diamonds, and with 0 arena coins the shop refuses too.
        Assert.Contains("DiamondLabel \"48\"\nArenaLabel \"0\"", screen);
        Assert.Contains("  TipLabel \"竞技币不足\"", screen);
    }
}
