/*
 * Tests for the skills panel, the guardian spirit book and the fighting spirit, driven through the
 * shared Veteran fixture. Each test hands Play a sequence of click, wait, drag and show commands
 * and checks the returned screen text for labels, icons and tips. Several tests call Play a second
 * time and check that the earlier values read back the same. Where a value is not fixed ahead of
 * time, such as a level or a diamond count, the Numbers helper pulls it out of the screen so later
 * expectations can be built from it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// The skills panel upgrades a skill for skill stones and sets the battle skills; a guardian spirit (secret
// book) is practised and advanced; the fighting spirit is practised up a level and its point spent; all come back on the
// next start. Then the costs and limits they rest on.
public class SkillsSpiritTests : IClassFixture<Veteran>
{
    /// <summary>
    /// Panel path prefixes. They are joined with child names to form full paths for the click and
    /// show commands.
    /// </summary>
    const string Skills = "WorldMap(Clone)/UI Root/SkillsPanel(Clone)/";
    const string Book = "WorldMap(Clone)/UI Root/ExercisesDetailed(Clone)/";
    const string Spirit = "WorldMap(Clone)/UI Root/FightingSpirit(Clone)/";

    /// <summary>
    /// xUnit makes one fixture for the whole class and shares it across every test here, so game
    /// state can carry from one test to the next.
    /// </summary>
    readonly Veteran player;

    public SkillsSpiritTests(Veteran player)
    {
        this.player = player;
    }

    // The numbers that a pattern's first group finds in the screen, in order.
    static int[] Numbers(string screen, string pattern)
    {
        // The pattern needs a capturing group of digits, or int.Parse throws. With no match the
        // array is empty, so a caller's [0] throws and the test fails.
        return Regex.Matches(screen, pattern).Select(m => int.Parse(m.Groups[1].Value)).ToArray();
    }

    [Fact]
    public void ASkillIsUpgradedAndTheBattleSkillsAreChosenAndBothStayAfterARestart()
    {
        string screen = player.Play("click SkillsBtn", "wait 2", "click UpSkillBtn", "wait 1", "show SkillItem[0]", "show MoneyLabel",
            "click ChangeSkillBtn", "wait 1", "drag ArenaSkillItem[0] Skill2", "wait 1", "show UseSkills",
            "click " + Skills + "ArenaSkillPanel(Clone)/BackBtn", "wait 1", "click BackBtn", "wait 2");

        // Show output indents each child line by two spaces, so these strings also pin where a
        // label sits under its parent.
        Assert.Contains("  LevelNumLabel \"2\"", screen);
        Assert.Contains("MoneyLabel \"[FF0000]5[-]/10\"", screen);
        // After the drag, Skill1 is left with no image and Skill2 holds the dragged skill's icon.
        Assert.Contains("  Skill1 <noimage>\n  Skill2 <SkillIcon3>", screen);

        // This second run reads the same level and slots back again.
        screen = player.Play("click SkillsBtn", "wait 2", "show SkillItem[0]", "click ChangeSkillBtn", "wait 1", "show UseSkills");

        Assert.Contains("  LevelNumLabel \"2\"", screen);
        Assert.Contains("  Skill1 <noimage>\n  Skill2 <SkillIcon3>", screen);
    }

    [Fact]
    public void AnUpgradeTheStonesCannotPayIsRefusedAndALockedSkillNamesTheBookThatOpensIt()
    {
        string screen = player.Play("click SkillsBtn", "wait 2", "click UpSkillBtn", "wait 2.5", "click UpSkillBtn", "wait 0.5",
            "show Tips(Clone)", "show SkillItem[0]", "click RightArrow", "wait 1", "show " + Skills + "Desc1", "click UnlockBtn", "wait 1",
            "show SkillTipPanel", "click ExeUpgradeBtn", "wait 1", "show WorldMap(Clone)/UI Root");

        Assert.Contains("TipLabel \"技能石不足\"", screen);
        Assert.Contains("  LevelNumLabel \"2\"", screen);
        Assert.Contains("Desc1\n  SkillDescLabel \"回旋斩击", screen);
        Assert.Contains("  UnlockBtn", screen);
        Assert.Contains("易筋经[-][DEDA78]修炼到[-][b9ff00]1[-][DEDA78]级后开启此技能！", screen);
        Assert.Contains("  Exercises(Clone)", screen);
    }

    [Fact]
    public void AGuardianSpiritIsAdvancedAndPractisedForDiamondsAndStaysSoAfterARestart()
    {
        string screen = player.Play("click ExercisesBtn", "wait 2", "show WorldMap(Clone)/UI Root/Exercises(Clone)/DiamondLabel", "click item_0", "wait 1", "show " + Book + "Exercise/HasState",
            "click AdvancedBtn", "wait 0.5", "show " + Book + "Upgrade", "show IconCountLabel", "click " + Book + "Exercise/PracticeBtn", "wait 1",
            "click OneKeyPracticeBtn", "wait 0.5", "show ContentLabel", "click YesBtn", "wait 1", "show " + Book + "Exercise/HasState",
            "click " + Book + "BackBtn", "wait 1", "show WorldMap(Clone)/UI Root/Exercises(Clone)/DiamondLabel");

        // lv[0] and lv[1] are the first two LevelLabel matches in screen order, before and after
        // the one-key practice.
        int[] lv = Numbers(screen, "LevelLabel \"LV(\\d+)\"");
        int[] diamonds = Numbers(screen, "DiamondLabel \"(\\d+)\"");
        // Only the first cost found is used. For example, if the first diamond label reads 500 and
        // the cost is 120, the second diamond label must read 380.
        int cost = Numbers(screen, "需要耗费 (\\d+) 钻石")[0];
        Assert.Equal(lv[0] + 1, lv[1]);
        Assert.Equal(diamonds[0] - cost, diamonds[1]);
        Assert.Contains("  RareIcon <SkillBtn2>", screen);
        Assert.Contains("IconCountLabel \"[FF0000]10[-]/50\"", screen);

        screen = player.Play("click ExercisesBtn", "wait 2", "show item_0");

        Assert.Contains("  Icon <SkillBtn2>", screen);
        Assert.Contains("LevelLabel \"LV" + lv[1] + "\"", screen);
    }

    [Fact]
    public void AdvancingWithoutTheChipsIsRefusedAndAPractiseGoesOnWhileTheGameIsClosed()
    {
        string screen = player.Play("click ExercisesBtn", "wait 2", "click item_0", "wait 1", "click AdvancedBtn", "wait 2.5", "click AdvancedBtn",
            "wait 0.5", "show Tips(Clone)", "show IconCountLabel", "click " + Book + "Exercise/PracticeBtn", "wait 1", "show " + Book + "Exercise");

        Assert.Contains("TipLabel \"碎片不足\"", screen);
        Assert.Contains("IconCountLabel \"[FF0000]10[-]/50\"", screen);
        int lv = Numbers(screen, "LevelLabel \"LV(\\d+)\"")[0];
        // The pattern only matches while hours and minutes are zero, so this is the practice time
        // left in seconds.
        int left = Numbers(screen, "TimeLabel \"00:00:(\\d+)\"")[0];

        // Away for the rest of the practice: back in the game, it is done at once. Then a switch asked for during the
        // next practice and confirmed after it has ended starts the book's practice again.
        Thread.Sleep(left * 1000);
        // The wait covers a whole practice at the next level. With lv at 2 it is 15 * 3 + 1 = 46
        // seconds, so YesBtn is only clicked after that practice has ended.
        screen = player.Play("click ExercisesBtn", "wait 1", "show item_0", "click item_0", "wait 1", "click " + Book + "Exercise/PracticeBtn",
            "wait 1", "click " + Book + "Exercise/PracticeBtn", "wait " + (15 * (lv + 1) + 1), "click YesBtn", "wait 1", "show " + Book + "Exercise");

        // The finished practice has raised the level by one.
        Assert.Contains("LevelLabel \"LV" + (lv + 1) + "\"", screen);
        // The level two above the start, with a running TimeLabel under State, shows that a new
        // practice is under way.
        Assert.Contains("LevelLabel \"LV" + (lv + 2) + "\"\n  State\n    TimeLabel \"00:", screen);
    }

    [Fact]
    public void TheFightingSpiritRisesALevelEveryFourPractisesUntilItsSpiritRunsOutAndItsPointStaysAfterARestart()
    {
        string screen = player.Play("click FightingSpiritBtn", "wait 2", "click TipSureBtn", "show " + Spirit + "LevelLabel",
            "click PracticeBtn", "click PracticeBtn", "click PracticeBtn", "click PracticeBtn", "wait 0.5",
            "show " + Spirit + "LevelLabel", "show FightingSpiritLabel", "click Item1", "wait 0.5", "show " + Spirit + "Items/Item1",
            "click PracticeBtn", "click PracticeBtn", "click PracticeBtn", "wait 0.5", "show Tips(Clone)", "show FSCountLabel", "click BackBtn", "wait 2");

        // The first LevelLabel is from before the four practices, so the screen must show level 0
        // before level 1.
        Assert.Contains("LevelLabel \"第0级\"", screen);
        Assert.Contains("LevelLabel \"第1级\"\nFightingSpiritLabel \"1\"", screen);
        Assert.Contains("Item1\n  LevelLabel \"1\"", screen);
        Assert.Contains("TipLabel \"战魂不足...\"", screen);
        // Zero is shown against 200 once the three extra practices find no fighting spirit left.
        Assert.Contains("FSCountLabel \"[FF0000]0[-]/200\"", screen);

        screen = player.Play("click FightingSpiritBtn", "wait 2", "show " + Spirit + "LevelLabel", "show " + Spirit + "Items/Item1");

        Assert.Contains("LevelLabel \"第1级\"", screen);
        Assert.Contains("Item1\n  LevelLabel \"1\"", screen);
    }

    [Fact]
    public void OnlyTheFirstResetOfTheFightingSpiritIsFreeAndAPointIsSpentOnlyWhenThereIsOne()
    {
        string screen = player.Play("click FightingSpiritBtn", "wait 2", "click TipSureBtn", "click ResetBtn", "wait 0.5", "show ContentLabel",
            "click YesBtn", "wait 0.5", "click ResetBtn", "wait 0.5", "show ContentLabel", "click YesBtn", "wait 0.5", "show ContentLabel",
            "click NoBtn", "click Item2", "wait 2.5", "click Item2", "wait 0.5", "show Tips(Clone)", "show FightingSpiritLabel");

        // The first reset prompt says the reset is free. The second one asks for 500 diamonds, and
        // the third reports too few diamonds.
        Assert.Contains("第一次免费！", screen);
        Assert.Contains("ContentLabel \"是否花费500钻石将战魂加点重置?\"", screen);
        Assert.Contains("ContentLabel \"钻石不足，请充值钻石!\"", screen);
        Assert.Contains("TipLabel \"修炼次数不足！\"", screen);
        // The label stays 0 because no point was spent, and the tip shown is the refusal.
        Assert.Contains("FightingSpiritLabel \"0\"", screen);
    }
}
