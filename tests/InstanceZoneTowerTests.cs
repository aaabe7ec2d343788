using System.Collections.Generic;
using System.Linq;
using Xunit;

// The instance zones (UIInstanceZones, SelectionDifficulty, InstanceZonesReward: pick a trial map and a
// difficulty, fight its standing enemies in GameScene2D, the reward, the daily count) and the internal force
// (UIInternalForce: practise, the seal's exp and level, the daily practices). The server opens maps 1 and 2 or 3
// and 4 by the weekday (all four on Sundays), so a test clicks both buttons of its pair (the closed one is not
// found) or the one that is open.
public class InstanceZoneTowerTests : IClassFixture<Veteran>
{
    readonly Veteran player;

    public InstanceZoneTowerTests(Veteran player)
    {
        this.player = player;
    }

    // The enemies stand off both edges of the screen: strike from each edge back towards the middle, on three rows.
    static IEnumerable<string> Fight()
    {
        // The row starts empty. Concat is lazy, so the same row is replayed each of the three
        // times it is enumerated.
        IEnumerable<string> row = new string[0];
        foreach (int side in new[] { -1, 1 })
        {
            // For each side, the player walks 2.6 s to the edge, then takes five times two swings
            // with a 0.07 s step back.
            row = row.Concat(Veteran.Walk(side, 0, "2.6"));
            for (int i = 0; i < 5; i++)
            {
                row = row.Concat(Veteran.Swing(2)).Concat(Veteran.Walk(-side, 0, "0.07"));
            }
        }
        // The player goes down 1 s, then up 0.25 s for the first row, 0.45 s higher for the second
        // and 0.22 s back down for the third.
        return new[] { "wait 3" }.Concat(Veteran.Walk(0, -1, "1")).Concat(Veteran.Walk(0, 1, "0.25")).Concat(row).Concat(Veteran.Walk(0, 1, "0.45")).Concat(row)
            .Concat(Veteran.Walk(0, -1, "0.22")).Concat(row).Append("wait 6");
    }

    static IEnumerable<string> Try(string maps)
    {
        // For example, Try("1 3") clicks ChallengesBtn1 and ChallengesBtn3. Only the open one is
        // found, and that one is entered with Item1.
        return maps.Split(' ').Select(m => "click ChallengesBtn" + m).Concat(new[] { "wait 1", "click Item1" }).Concat(Fight());
    }

    [Fact]
    public void AZoneFightEndsWithItsRewardAndTakesOneOfTheDaysTries()
    {
        string screen = null;
        // The loop runs at most twice and stops once the win shows 通关.
        for (int i = 0; i < 2 && (screen == null || !screen.Contains("Star1Label \"通关\"")); i++) // played again if a sweep misses
            screen = player.Play(new[] { "click InstanceZonesBtn", "wait 2" }.Concat(Try("1 3"))
                .Concat(new[] { "show GameOverScore(Clone)", "click SureBtn", "wait 4", "show InstanceZones(Clone)" }).ToArray());

        Assert.Contains("  Star1Label \"通关\"", screen);
        Assert.Contains("LevelRewardItem(Clone)", screen);
        // Only the last InstanceZones dump counts: after the fight, 2 of the 3 tries are left.
        Assert.Contains("  MapStateLabel \"挑战次数[ff0000]2[-]/3\"", screen.Substring(screen.LastIndexOf("InstanceZones(Clone)")));

        screen = player.Play("click InstanceZonesBtn", "wait 2", "show InstanceZones(Clone)");

        // The count is kept when the panel is opened afresh.
        Assert.Contains("  MapStateLabel \"挑战次数[ff0000]2[-]/3\"", screen);
    }

    [Fact]
    public void AZoneRefusesAHigherDifficultyThanTheRoleAndAFourthTryOfTheDay()
    {
        // On Sundays both maps of the pair are open: every try goes to the one map.
        string map = player.Play("click InstanceZonesBtn", "wait 2", "show InstanceZones(Clone)").Contains("ChallengesBtn4") ? "4" : "2";
        // Item2 is the higher difficulty, which is refused for this role. The bare "show" dumps
        // the whole screen with the tip.
        List<string> commands = new List<string> { "click InstanceZonesBtn", "wait 2", "click ChallengesBtn" + map, "wait 1",
            "click Item2", "wait 0.5", "show" };
        for (int i = 0; i < 5; i++) // two tries more than the day's three, in case a sweep leaves an enemy standing
        {
            commands.AddRange(Try(map).Concat(new[] { "click SureBtn", "wait 4" }));
        }
        // The map is clicked once more after the day's tries are gone.
        commands.AddRange(new[] { "click ChallengesBtn" + map, "wait 0.5", "show" });

        string screen = player.Play(commands.ToArray());

        int end = screen.LastIndexOf("InstanceZones(Clone)");
        Assert.Contains("TipLabel \"需要达到学徒五重才能挑战\"", screen.Substring(0, end));
        Assert.Contains("  MapStateLabel \"挑战次数[ff0000]0[-]/3\"", screen.Substring(end));
        // The spent map does not open its difficulty choice at all.
        Assert.DoesNotContain("SelectionDifficulty", screen.Substring(end));
        Assert.Contains("TipLabel \"已达到每日最高挑战次数\"", screen.Substring(end));
    }

    [Fact]
    public void PractisingTheForceFillsItsSealLevelsItUpAndStopsWhenTheDaysPracticesAreSpent()
    {
        // One practice is made first. The first dump then shows exp 10/50 and 9 practices left.
        player.Play("click InternalForceBtn", "wait 2", "click ResetBtn", "wait 1", "click BackBtn", "wait 2");

        string screen = player.Play(new[] { "click InternalForceBtn", "wait 2", "show InternalForce(Clone)" }
            .Concat(Enumerable.Repeat(new[] { "click ResetBtn", "wait 0.3" }, 10).SelectMany(c => c)).Append("show").ToArray());

        int end = screen.LastIndexOf("InternalForce(Clone)");
        Assert.Contains("  ForceIcon <ForceIcon1>", screen.Substring(0, end));
        Assert.Contains("    exp \"[FF0000]10[-][99792E]/50\"", screen.Substring(0, end));
        Assert.Contains("  levupCount \"9\"", screen.Substring(0, end));
        Assert.Contains("  ForceIcon <ForceIcon2>", screen.Substring(end));
        Assert.Contains("  levupCount \"0\"", screen.Substring(end));
        Assert.Contains("TipLabel \"今天修炼次数已用完！\"", screen.Substring(end));
    }
}
