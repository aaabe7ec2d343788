/*
 * The tests read numbers and labels from the printed screen: Diamonds takes every DiamondLabel
 * value in screen order, and Title builds the level text for a level from 1 to 10. All tests share
 * one player and server, so the mail, rename and sound setting from the first test are what the
 * later runs show. The redeem code test expects the code WELCOME to be used already, because the
 * fixture's setup redeemed it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// A redeem code checked by the server sends a mail, whose attachment is collected; the sound switch is kept on
// the device; the role is renamed for diamonds; the player panel upgrades the role by the server's level; the rank
// panel lists the players the server holds.
public class MailSettingsRankTests : IClassFixture<Veteran>
{
    readonly Veteran player;

    public MailSettingsRankTests(Veteran player)
    {
        this.player = player;
    }

    /// <summary>
    /// Matches labels at any indent, so index 0 is whichever DiamondLabel is shown first.
    /// </summary>
    static int[] Diamonds(string screen)
    {
        return Regex.Matches(screen, "DiamondLabel \"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
    }

    [Fact]
    public void AMailsAttachmentIsCollectedTheSoundIsSwitchedOffAndTheRoleRenamed()
    {
        // The first rename is refused and its dialog declined. The code's mail is fetched after
        // waiting 11 seconds, one server poll. The second rename, made after collecting the
        // attachment, succeeds.
        string screen = player.Play("show WorldMap(Clone)/DiamondLabel", "click SettingBtn", "wait 1",
            "type PlayerNameLabel 大侠", "click EditBtn", "wait 0.5", "click YesBtn", "wait 1", "show Dailog(Clone)", "click NoBtn", "wait 0.5",
            "click SoundCloseBtn", "type RedeemCodeLabel LUCKY888", "click SureBtn", "wait 1", "click BackBtn", "wait 11",
            "click EmailBtn", "wait 2", "show EmailPanel(Clone)", "click ReceiveBtn", "wait 2", "click BackBtn", "wait 1",
            "show WorldMap(Clone)/DiamondLabel", "click SettingBtn", "wait 1", "type PlayerNameLabel 大侠", "click EditBtn", "wait 0.5",
            "click YesBtn", "wait 0.5", "show Tips(Clone)", "click BackBtn", "wait 2");

        int[] diamonds = Diamonds(screen);
        Assert.Contains("ContentLabel \"钻石不足，请充值钻石!\"", screen);
        Assert.Contains("  DescLabel \"恭喜您兑换成功，请领取礼包：LUCKY888\"", screen);
        Assert.Contains("      NameLabel \"888钻石\"", screen);
        // The second DiamondLabel is the map's after collection; starting from 98, it reads 986.
        Assert.Equal(diamonds[0] + 888, diamonds[1]);
        Assert.Contains("  TipLabel \"设置成功\"", screen);

        screen = player.Play("show WorldMap(Clone)/DiamondLabel", "click SettingBtn", "wait 1", "show SettingPanel(Clone)", "click BackBtn", "wait 1",
            "click EmailBtn", "wait 2", "show EmailPanel(Clone)", "click BackBtn", "wait 1",
            "click PlayerBtn", "wait 1", "show PlayerPanel(Clone)", "click BackBtn", "wait 1", "click RankBtn", "wait 2", "show RankPanel(Clone)");

        // The rename took 200, so 98 + 888 - 200 = 786 in a new run.
        Assert.Equal(diamonds[0] + 888 - 200, Diamonds(screen)[0]);
        Assert.Contains("  SoundOpenBtn <SoundOpen> (grey)\n  SoundCloseBtn <SoundClose>\n", screen);
        Assert.Contains("  TitleLabel \"没有邮件\"", screen);
        Assert.Contains("  Info\n    NameLabel \"大侠\"", screen);
        Assert.Contains("      RankLabel \"1\"\n      NameLabel \"大侠\"", screen);
    }

    static string Title(int lv)
    {
        // lv indexes the ten-character string from 1: Title(3) takes index 2. lv 0 or above 10
        // throws.
        return "学徒" + "一二三四五六七八九十"[lv - 1] + "重";
    }

    // A practice that an earlier upgrade started is first finished for diamonds, where there is one.
    [Fact]
    public void TheRoleUpgradesToTheServersLevelThenPracticesOrPaysDiamondsForTheNext()
    {
        string screen = player.Play("click PlayerBtn", "wait 1", "click OneKeyPracticeBtn", "wait 0.5", "click YesBtn", "wait 1.5", "show PlayerPanel(Clone)",
            "click UpgradeBtn", "wait 1", "click OkBtn", "wait 2", "show PlayerPanel(Clone)", "click OneKeyPracticeBtn", "wait 0.5", "click YesBtn", "wait 1.5",
            "show PlayerPanel(Clone)");

        // Splitting on each shown panel gives the states before the upgrade, after it, and after
        // the second practice.
        string[] shows = screen.Split("PlayerPanel(Clone)\n").Skip(1).ToArray();
        // First throws if no level from 1 to 10 matches the upgraded panel.
        int lv = Enumerable.Range(1, 10).First(n => shows[1].Contains("    LevelLabel \"" + Title(n) + "\""));
        Assert.Contains("OneKeyPracticeBtn", shows[1]);
        Assert.DoesNotContain("UpgradeBtn", shows[1]);
        Assert.Contains("    LevelLabel \"" + Title(lv + 1) + "\"", shows[2]);
        Assert.Contains("UpgradeBtn <UpgradeBtn>", shows[2]);

        screen = player.Play("show WorldMap(Clone)/LevelLabel", "click RankBtn", "wait 2", "show RankPanel(Clone)");
        Assert.StartsWith("LevelLabel \"" + Title(lv + 1) + "\"", screen);
        // The text is taken from the rank panel's Player section on, so the map's label shown
        // first does not satisfy this check.
        Assert.Contains("    LevelLabel \"" + Title(lv + 1) + "\"", screen.Substring(screen.IndexOf("  Player\n")));
    }

    [Fact]
    public void TheServerRefusesEmptyExpiredInvalidAndUsedRedeemCodes()
    {
        // The first SureBtn is pressed with the field still empty.
        string[] commands = new[] { "click SettingBtn", "wait 1", "click SureBtn", "wait 0.5", "show Tips(Clone)", "wait 2" };
        foreach (string code in new[] { "SPRING2016", "NOSUCHCODE", "WELCOME2", "WELCOME" })
        {
            commands = commands.Concat(new[] { "type RedeemCodeLabel " + code, "click SureBtn", "wait 1", "show Tips(Clone)", "wait 2" }).ToArray();
        }
        // Only tip lines are kept, in the order shown, one for the empty field and then one per
        // code.
        string[] tips = player.Play(commands).Split('\n').Where(l => l.StartsWith("  TipLabel")).ToArray();

        Assert.Equal(new[] { "  TipLabel \"请输入兑换码\"", "  TipLabel \"兑换码已过期\"", "  TipLabel \"兑换码无效\"",
            "  TipLabel \"此礼包兑换码已经使用过\"", "  TipLabel \"兑换码已使用\"" }, tips);
    }
}
