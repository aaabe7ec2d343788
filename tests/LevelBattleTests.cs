using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The level battle. Level 1 of the battle map is played to a win (stars, rewards, saved) and to a loss (the
// enemies strike the player down) and a revival; a cleared level is swept; entering or sweeping with too little energy
// is refused.
public class LevelBattleTests : IClassFixture<Veteran>
{
    readonly Veteran player;
    /// <summary>
    /// Static, like won, so the level is won once for the whole class. The lock keeps two facts
    /// from playing it at once.
    /// </summary>
    static readonly object winLock = new object();
    static string won;

    public LevelBattleTests(Veteran player)
    {
        this.player = player;
    }

    /// <summary>
    /// Internal so LuckDrawChestTests can enter the same level.
    /// </summary>
    internal static readonly string[] OpenLevelOne = { "click BattleBtn", "wait 10 Map1", "wait 1", "click Map1", "wait 10 Level1", "wait 1", "click Level1", "wait 1" };

    // Faces one way and strikes three times, then the other way.
    static IEnumerable<string> Strike(int x)
    {
        return Veteran.Walk(x, "0.05").Concat(Veteran.Swing(3)).Concat(Veteran.Walk(-x, "0.05")).Concat(Veteran.Swing(3));
    }

    // At the field's bottom and again higher up: walks (if walk > 0 s), then strikes both ways.
    static IEnumerable<string> Pass(int x, string walk)
    {
        // A null walk adds no step, so the passes strike from where the player already stands.
        var step = walk == null ? new string[0] : Veteran.Walk(x, walk);
        return new[] { "drag Joystick 0 -1", "wait 1", "drag Joystick 0 1", "wait 0.18", "click Joystick" }.Concat(step).Concat(Strike(-x))
            .Concat(new[] { "drag Joystick 0 1", "wait 0.36", "click Joystick" }).Concat(step).Concat(Strike(-x));
    }

    // Level 1's enemies as they stand, swept from the story's end to the fight's end (also used for a chest won there).
    internal static IEnumerable<string> SweepLevelOne()
    {
        return new[] { "wait 1" }.Concat(Pass(-1, "3")).Concat(Pass(1, "5")).Concat(Pass(-1, "5")).Concat(Pass(1, "5"))
            .Concat(Veteran.Walk(1, "3")).Concat(Veteran.Walk(1, "5")).Concat(Veteran.Walk(-1, "3.4")).Concat(Pass(-1, null)).Concat(Pass(1, "4"))
            .Concat(Veteran.Walk(1, "5")).Concat(Veteran.Walk(-1, "3.4")).Concat(Pass(-1, null)).Concat(Pass(1, "4")).Append("wait 6");
    }

    // Level 1 won once for the class: the map before, the score screen, the map after.
    string Win()
    {
        lock (winLock)
        {
            // Played at most twice. The cached result is reused once it holds the score screen.
            for (int i = 0; i < 2 && (won == null || !won.Contains("GameOverScore(Clone)")); i++) // played again if a sweep misses
                won = player.Play(new[] { "show WorldMap(Clone)" }.Concat(OpenLevelOne).Concat(new[] { "click ChallengesBtn", "wait 3", "click SkipBtn" })
                    .Concat(SweepLevelOne()).Concat(new[] { "show GameScene2D", "click Close", "wait 1", "click SureBtn", "wait 4", "show WorldMap(Clone)" }).ToArray());
            return won;
        }
    }

    static int Number(string screen, string label, int which)
    {
        // which picks the n-th top-level match, counted from 0. It throws if the screen has fewer
        // matches.
        return int.Parse(Regex.Matches(screen, "^  " + label + " \"(\\d+)", RegexOptions.Multiline)[which].Groups[1].Value);
    }

    [Fact]
    public void LevelOneIsWonWithStarsAndRewardsAndStaysClearedAfterARestart()
    {
        string screen = Win();

        Assert.Contains("GameOverScore(Clone)", screen);
        Assert.Contains("      MyStars\n        Star1\n        Star2\n        Star3\n", screen);
        Assert.Contains("GetGoldLabel \"120\"", screen);
        Assert.Contains("NameLabel \"[b9ff00]新手长剑碎片[-]\"", screen);
        // This gold is read from the map dump taken before the level was won.
        int gold = Number(screen, "GoldLabel", 0);

        screen = player.Play(OpenLevelOne.Concat(new[] { "show WorldMap(Clone)" }).ToArray());

        // The six lines after Level1 show that it keeps all three stars after reopening.
        Assert.Equal("Level1 <BattleLevelBtnIcon>\n            NameLabel \"青石镇一\"\n            LevelLabel \"\"\n            MyStars\n              Star1\n              Star2\n              Star3",
            Regex.Match(screen, "Level1 <.*(\n.*){6}").Value);
        Assert.Contains("Level2 <BattleLevelBtnIcon>\n", screen);
        // The win's 120 gold was saved, plus whatever else was added since.
        Assert.True(Number(screen, "GoldLabel", 0) >= gold + 120);
    }

    [Fact]
    public void ALossByDeathARevivalAndSweepsSpendEnergyUntilEnteringOrSweepingIsRefused()
    {
        Win();
        // Standing still, the player is struck down by the enemies before the time is up; the free revival brings back
        // full health, and the level is left from the pause panel.
        string screen = player.Play(OpenLevelOne.Concat(new[] { "click ChallengesBtn", "wait 3", "click SkipBtn", "wait 30", "show HPLabel", "wait 150 GameLose(Clone)",
            "wait 3", "show GameScene2D", "click ReviveBtn", "wait 1", "show HPLabel", "click PauseBtn", "wait 1", "click ExitLevelBtn", "wait 4", "show WorldMap(Clone)" }).ToArray());

        // Each reading is a pair of (current, max) health.
        var health = Regex.Matches(screen, "HPLabel \"\\[FF7900\\](\\d+)\\[-\\]/(\\d+)\"").Select(m => (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value))).ToList();
        Assert.Equal(3, health.Count);
        // After 30 s the player is hurt but alive. At the loss health is 0, and after the revival
        // it is full again.
        Assert.InRange(health[0].Item1, 1, health[0].Item2 - 1);
        Assert.Equal((0, health[0].Item2), health[1]);
        Assert.Equal((health[0].Item2, health[0].Item2), health[2]);
        Assert.Contains("GameLose(Clone)", screen);
        // The timer never ran out, so the loss came from the player's death.
        Assert.DoesNotContain("MapTimeLabel \"第1-1关  00:00:00\"", screen);
        Assert.DoesNotContain("GameOverScore(Clone)", screen);
        Assert.Contains("    BattlePanel(Clone)", screen);

        // The day's sweep tickets from the daily task (listed after the energy task at 12 to 14 and 18 to 20 o'clock, the
        // server's time), then one sweep after another until the energy is short.
        int hour = DateTime.UtcNow.AddHours(8).Hour, tickets = hour == 12 || hour == 13 || hour == 18 || hour == 19 ? 1 : 0;
        var sweeps = Enumerable.Repeat(new[] { "click ThreeStarsBtn", "wait 0.5", "click WorldMap(Clone)/UI Root/BattlePanel(Clone)/mopup/SureBtn", "wait 0.5" }, 20).SelectMany(s => s);
        screen = player.Play(new[] { "click TaskBtn", "wait 2", "click DoneBtn[" + tickets + "]", "wait 1", "click WorldMap(Clone)/UI Root/TaskPanel(Clone)/BackBtn", "wait 1" }
            .Concat(OpenLevelOne).Concat(new[] { "show WorldMap(Clone)", "click ThreeStarsBtn", "wait 0.5", "show WorldMap(Clone)", "click WorldMap(Clone)/UI Root/BattlePanel(Clone)/mopup/SureBtn", "wait 0.5" })
            .Concat(sweeps).Concat(new[] { "show WorldMap(Clone)", "click ChallengesBtn", "wait 0.5", "show" }).ToArray());

        Assert.Contains("goldNum \"120\"", screen);
        // The first two energy readings, before and after one sweep, differ by 6: a sweep costs 6
        // energy.
        Assert.Equal(Number(screen, "EnergyLabel", 0) - 6, Number(screen, "EnergyLabel", 1));
        // After up to twenty more sweeps, less than one sweep's energy is left.
        Assert.True(Number(screen, "EnergyLabel", 2) < 6);
        Assert.Contains("TipLabel \"体力不足。\"", screen);
        // The refused entry never loads the battle scene.
        Assert.DoesNotContain("GameScene2D", screen);
    }

    [Fact]
    public void TheLevelRankShowsTheWinnerAndItsRewardIsClaimedOnce()
    {
        Win();
        string[] rank = OpenLevelOne.Concat(new[] { "click WorldMap(Clone)/UI Root/BattlePanel(Clone)/MapShows/RankBtn", "wait 2",
            "show WorldMap(Clone)/UI Root/BattlePanel(Clone)/LevelRankList" }).ToArray();
        // Diamonds are read before the reward is received.
        string screen = player.Play(rank.Append("show WorldMap(Clone)/DiamondLabel").Append("click ReceiveBtn").Append("wait 1").ToArray());

        Assert.Contains("  NameLabel \"侠客\"\n  RankLabel \"1\"", screen);
        Assert.Contains("      NameLabel \"侠客\"\n      RankLabel \"第1名\"", screen);
        // The reward button is shown only before it is claimed.
        Assert.Contains("  ReceiveBtn", screen);

        string again = player.Play(rank.Append("show WorldMap(Clone)/DiamondLabel").ToArray());
        Assert.Contains("RankLabel \"第1名\"", again);
        Assert.DoesNotContain("ReceiveBtn", again);
        Func<string, int> diamonds = s => int.Parse(Regex.Match(s, "^DiamondLabel \"(\\d+)", RegexOptions.Multiline).Groups[1].Value);
        Assert.Equal(diamonds(screen) + 100, diamonds(again));   // the first place's 100 diamonds, kept
    }
}
