using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

// The world boss: attack it (the server keeps its HP and the damage ranks), the rank list and rewards,
// inspire and revive for diamonds; the entry refused once the boss is killed. The tests run in the order of their
// names: the last kills the boss, which then stays away for the hour.
[TestCaseOrderer("ByName", "Tests")]
public class WorldBossTests : IClassFixture<Veteran>
{
    readonly Veteran player;

    public WorldBossTests(Veteran player)
    {
        this.player = player;
    }

    // Walks to the right and strikes both ways, three times over (the boss comes from the right).
    static string[] Fight()
    {
        string[] walk = Veteran.Walk(1, "1.5"), turn = Veteran.Walk(-1, "0.05");
        // Six swings, 0.6 s apart.
        string[] swing = Enumerable.Repeat(new[] { "click BtnAtk", "wait 0.6" }, 6).SelectMany(s => s).ToArray();
        return Enumerable.Repeat(walk.Concat(swing).Concat(turn).Concat(swing), 3).SelectMany(s => s).ToArray();
    }

    // The boss as the server keeps it (the order the boss panel sends), as the game reads it.
    JsonNode Boss()
    {
        return JsonNode.Parse(player.Server.Order("{\"eventname\":\"reqBossInfo\",\"args\":{\"svrId\":\"1\"}}"))["args"];
    }

    [Fact]
    public void AttackingTheBossLowersItsHpOnTheServerAndRanksThePlayer()
    {
        string screen = player.Play(new[] { "click WorldBossBtn", "wait 5", "click DekaronBtn", "wait 3" }.Concat(Fight())
            .Concat(new[] { "click PauseBtn", "wait 7", "show WorldBossPanel", "click RankingListBtn", "wait 1", "show Item1", "click RankingRewardBtn", "wait 1", "show RewardGrid" }).ToArray());

        // The hurt is read from the boss panel. The rank row below must show the same number.
        string hurt = Regex.Match(screen, "    HurtLabel \"(\\d+)\"").Groups[1].Value;
        Assert.NotEqual("0", hurt);
        Assert.Contains("    RanklingListLabel \"1\"", screen);
        Assert.Contains("Item1\n  RankLabel \"1\"\n  NameLabel \"侠客\"\n  HurtLabel \"" + hurt + "\"", screen);
        Assert.Contains("    NameLabel \"第1名\"", screen);
        JsonNode boss = Boss();
        // This holds only while this player is the boss's sole attacker. This test's name sorts
        // first, so it runs before the kill.
        Assert.Equal((long)boss["hp"] - long.Parse(hurt), (long)boss["chp"]);

        // Started again, the hurt shown comes back from the server.
        string again = player.Play("click WorldBossBtn", "wait 5", "show HurtLabel");
        Assert.Contains("HurtLabel \"" + hurt + "\"", again);
    }

    [Fact]
    public void InspireAndReviveCostDiamondsAndAreRefusedWithoutThem()
    {
        // Leaves the fight through pause and confirm, then opens the boss panel again and pays to
        // revive.
        string[] leave = { "click PauseBtn", "wait 1", "click BackBtn", "wait 1", "click YesBtn", "wait 4", "click WorldBossBtn", "wait 5", "show RelivePrice", "click ReviveBtn", "wait 2" };
        string screen = player.Play(new[] { "click WorldBossBtn", "wait 5", "click IncentiveBtn", "wait 1", "show IncentiveLabel", "click DekaronBtn", "wait 3" }.Concat(leave)
            .Concat(new[] { "show HPLabel", "click PauseBtn", "wait 1", "click IncentiveBtn", "wait 1", "show Dailog(Clone)", "show IncentiveLabel", "click NoBtn", "wait 1", "click DekaronBtn", "wait 1" })
            .Concat(leave).Concat(new[] { "show Dailog(Clone)" }).ToArray());

        Assert.Contains("IncentiveLabel \"当前属性加成10%\"", screen);
        Assert.Contains("RelivePrice \"50\"", screen);
        // The back-reference makes current HP equal the maximum, so the revive refilled it.
        Assert.Matches("HPLabel \"\\[FF7900\\](\\d+)\\[-\\]/\\1\"", screen);
        // Two refusals are expected: the second inspire and the second revive, after the first
        // ones spent the diamonds.
        Assert.Equal(2, Regex.Matches(screen, "  ContentLabel \"钻石不足，请充值钻石!\"").Count);

        // started again: the diamonds spent are kept, and so is the cool-down of leaving a fight (waited out here)
        string again = player.Play("show DiamondLabel", "click WorldBossBtn", "wait 5", "show ReliveTime", "wait 60");
        Assert.StartsWith("DiamondLabel \"18\"", again);
        // Less than a minute of cool-down is left. The wait lets it pass, so the kill test can
        // enter.
        Assert.Contains("ReliveTime \"00:00:", again);
    }

    // Fought, left, and the boss killed by another player meanwhile (the next comes in an hour): the next entry is
    // refused, and the game's timers run on (the free silver draw's count-down).
    [Fact]
    public async Task TheNextEntryAfterTheBossIsKilledIsRefusedAndTheTimersRunOn()
    {
        long chp = (long)Boss()["chp"];
        string draws = "show WorldMap(Clone)/UI Root/LuckDraw(Clone)";
        Task<string> play = Task.Run(() => player.Play(new[] { "click WorldBossBtn", "wait 5", "click DekaronBtn", "wait 3" }.Concat(Fight())
            .Concat(new[] { "click PauseBtn", "wait 1", "click BackBtn", "wait 1", "click YesBtn", "wait 20", "click WorldBossBtn", "wait 1", "show Tips(Clone)",
                "wait 3", "click LuckDrawBtn", "wait 2", "click freeGoldBtn", "wait 2", "click SureBtn", "wait 1", draws, "wait 3", draws }).ToArray()));
        // Polls until the server's HP drops, so the other player's kill lands after this player's
        // blows. Sent earlier, the fight itself would be refused.
        while (!play.IsCompleted && (long)Boss()["chp"] == chp)   // the player's blows have reached the server
            await Task.Delay(500);
        player.Server.Order("{\"eventname\":\"attackBoss\",\"args\":{\"svrId\":\"1\",\"pid\":\"other\",\"nickName\":\"路人\",\"attack\":100000000}}");
        string screen = await play;

        Assert.Contains("TipLabel \"世界BOSS尚未出现，请稍后再来\"", screen);
        // The two count-down readings are a "wait 3" apart. The range allows for timing jitter.
        var left = Regex.Matches(screen, "TimeLabel \"(\\d\\d:\\d\\d:\\d\\d)后免费\"").Select(m => TimeSpan.Parse(m.Groups[1].Value).TotalSeconds).ToList();
        Assert.Equal(2, left.Count);
        Assert.InRange(left[0] - left[1], 2, 4);
    }
}
