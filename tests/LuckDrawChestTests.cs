/*
 * Each test logs in the class's shared player with player.Play, runs one command script and checks
 * the printed screen by substring or regex. The first test reads the gold shown before and after
 * the paid draw and checks the difference against the prize. It then opens the draw again in a
 * fresh run to check that the used free draws and the map's gold are still there. The last test
 * reuses the level 1 scripts of LevelBattleTests to win a chest, opens it, and checks the chest
 * panel in a new run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The luck draw's two boxes (silver for gold, free every ten minutes; gold for diamonds, free once a day),
// the fruit draw's bets, and a chest won in level 1 opened. The player starts with 10000 gold and 98 diamonds.
public class LuckDrawChestTests : IClassFixture<Veteran>
{
    /// <summary>
    /// One player for the whole class, so draws and chests from one test stay on its device for the
    /// others.
    /// </summary>
    readonly Veteran player;

    public LuckDrawChestTests(Veteran player)
    {
        this.player = player;
    }

    static string GoldOnMap(string screen)
    {
        // The anchor ^ with Multiline keeps only lines where GoldLabel starts the line, not
        // indented labels under a panel; Last picks the map's gold shown at the script's end, and
        // the whole matched text is returned for comparison.
        return Regex.Matches(screen, "^GoldLabel \"\\d+\"", RegexOptions.Multiline).Last().Value;
    }

    [Fact]
    public void TheFreeDrawsAndAPaidDrawShowTheirPrizeAndAreSavedAfterARestart()
    {
        string screen = player.Play("click LuckDrawBtn", "wait 2", "click freeGoldBtn", "wait 2", "show WorldMap(Clone)/UI Root/LuckDrawOne(Clone)",
            "click SureBtn", "wait 1", "click freeDmBtn", "wait 2", "show WorldMap(Clone)/UI Root/LuckDrawOne(Clone)", "click SureBtn", "wait 1",
            "click GuideObject", "wait 1", "show WorldMap(Clone)/UI Root/LuckDraw(Clone)/GoldLabel", "click SliverOneBtn", "wait 2",
            "show WorldMap(Clone)/UI Root/LuckDrawOne(Clone)", "show WorldMap(Clone)/UI Root/LuckDraw(Clone)/GoldLabel", "click SureBtn", "wait 1",
            "click BackBtn", "wait 1", "show WorldMap(Clone)/GoldLabel");

        // Splitting on each shown prize panel and dropping the text before the first gives one
        // piece per panel. Each piece runs on to the next panel, so piece 1 also holds the
        // GoldLabel shown before the paid draw and piece 2 the one shown after it.
        string[] prizes = screen.Split("LuckDrawOne(Clone)").Skip(1).ToArray();
        Assert.Equal(3, prizes.Length);
        // Removing \r lets the pattern's \n match when lines end with \r\n.
        Assert.All(prizes, p => Assert.Matches("\n    NameLabel \".+\"", p.Replace("\r", "")));
        Assert.Contains("  MoneyLabel \"10000\"", prizes[0]);
        Assert.Contains("  MoneyLabel \"290\"", prizes[1]);
        // the paid draw takes its 10000 gold (a prize of gold is added back)
        int before = int.Parse(Regex.Match(prizes[1], "GoldLabel \"(\\d+)\"").Groups[1].Value);
        // The first GoldLabel in the third piece is the draw panel's gold after the paid draw; the
        // map's label comes later.
        Match after = Regex.Match(prizes[2], "GoldLabel \"(\\d+)\"");
        // A prize whose name is digits followed by the gold suffix is gold added back. With 20000
        // before and a 500 gold prize, 10500 is expected; any other prize expects 10000.
        Match won = Regex.Match(prizes[2], "NameLabel \"(\\d+)金币\"");
        Assert.Equal(before - 10000 + (won.Success ? int.Parse(won.Groups[1].Value) : 0), int.Parse(after.Groups[1].Value));

        // A new process and login, so only what was saved shows.
        string again = player.Play("click LuckDrawBtn", "wait 2", "show WorldMap(Clone)/UI Root/LuckDraw(Clone)", "click BackBtn", "wait 1", "show WorldMap(Clone)/GoldLabel");

        // One countdown per box, so both free draws count as used.
        Assert.Equal(2, Regex.Matches(again, "TimeLabel \"\\d\\d:\\d\\d:\\d\\d后免费\"").Count);
        Assert.DoesNotContain("freeDmBtn", again);
        Assert.Equal(GoldOnMap(screen), GoldOnMap(again));
    }

    [Fact]
    public void TenDrawsAndAFruitBetWithoutTheGoldOrTheDiamondsAreRefused()
    {
        string screen = player.Play("click LuckDrawBtn", "wait 2", "click GoldTenBtn", "wait 1", "show Dailog(Clone)", "click NoBtn", "wait 1",
            "click SliverTenBtn", "wait 0.5", "show Tips(Clone)", "show WorldMap(Clone)/UI Root/LuckDraw(Clone)/DiamondLabel", "click BackBtn", "wait 1",
            "click FruitLuckDrawBtn", "wait 2", "click LuckItem[0]", "wait 0.5", "show WorldMap(Clone)/UI Root/FruitLuckDraw(Clone)/BetCountLabel", "show Dailog(Clone)");

        // a ten draw costs 2570 diamonds or 90000 gold, a fruit bet 100 diamonds
        Assert.Equal(2, Regex.Matches(screen, "  ContentLabel \"钻石不足，请充值钻石!\"").Count);
        Assert.Contains("  TipLabel \"金币不足\"", screen);
        Assert.Contains("DiamondLabel \"98\"", screen);
        Assert.Contains("BetCountLabel \"0\"", screen);
        Assert.DoesNotContain("LuckDrawTen(Clone)", screen);
    }

    [Fact]
    public void AChestWonInLevelOneOpensForFreeTheFirstTimeAndIsGoneAfterARestart()
    {
        IEnumerable<string> level = LevelBattleTests.OpenLevelOne.Concat(new[] { "click ChallengesBtn", "wait 3", "click SkipBtn" }).Concat(LevelBattleTests.SweepLevelOne())
            .Concat(new[] { "click Close", "wait 1", "click SureBtn", "wait 3", "show WorldMap(Clone)/TreasurePanel" });
        string screen = player.Play(level.ToArray());
        // The chest does not drop on every win, so the level is played once more; if it misses
        // again, the next assertion fails.
        if (!screen.Contains("白银宝箱"))
        {
            screen = player.Play(level.ToArray());
        }
        Assert.Contains("    NeedTimeLabel \"3小时\"", screen);

        screen = player.Play("click TreasureItem(Clone)[0]", "wait 1", "click NewGamePanel(Clone)/HightLight/TreasureItem(Clone)", "wait 1", "show Dailog(Clone)",
            "click SureBtn", "wait 1", "show WorldMap(Clone)/TreasurePanel/TreasureOpen(Clone)", "click TreasureOpenBtn", "wait 1", "click TreasureOpenBtn", "wait 1",
            "click TreasureOpenBtn", "wait 1", "click TreasureOpenBtn", "wait 1", "show WorldMap(Clone)/DiamondLabel");

        Assert.Contains("  ContentLabel \"消耗钻石可立刻解锁，本次解锁免费。\"", screen);
        Assert.Contains("  TitleLabel \"白银宝箱\"", screen);
        Assert.Contains("\n    TreasureEquipItem(Clone)\n", screen.Replace("\r", ""));
        Assert.Contains("DiamondLabel \"98\"", screen);
        // A fresh run after opening shows three NoTreasure entries at that depth, so the chest is
        // gone.
        Assert.Equal(3, Regex.Matches(player.Play("show WorldMap(Clone)/TreasurePanel"), "      NoTreasure").Count);
    }
}
