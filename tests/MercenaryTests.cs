/*
 * Steps expands shorthand into commands with waits, and tests read indices and names from one
 * run's screen to build the next run's script. The first test collects diamonds with the code
 * LUCKY888 and finds the tab holding the icon marked tryBorder. It then builds the team, upgrades,
 * refreshes and buys, and checks in a new run that all of it was saved. The star test relies on 棍僧
 * being in slot 1, put there by the panel's guide.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The mercenary panel sets the team (the server's try mercenary among them), upgrades and raises stars;
// the mercenary shop refreshes and sells for diamonds; all of it comes back after a restart.
public class MercenaryTests : IClassFixture<Veteran>
{
    readonly Veteran player;

    public MercenaryTests(Veteran player)
    {
        this.player = player;
    }

    // Opens the panel; the first time, its guide puts 棍僧 in the team and is left through the detail's back button.
    static readonly string[] Panel = { "click MercenaryBtn", "wait 2", "drag NewGamePanel(Clone)/HightLight/MercenaryIcon Mercenary1", "wait 1",
        "click NewGamePanel(Clone)/HightLight/MercenaryIcon", "wait 1", "click WorldMap(Clone)/UI Root/MercenaryDetail(Clone)/BackBtn", "wait 1" };

    static string[] Steps(params string[] commands)
    {
        // "panel" becomes the Panel commands. A show command gets no wait. Every other command,
        // even a wait, is followed by wait 2 if it ends in one of the named buttons, else wait 1:
        // "click MercenaryShopBtn" is followed by wait 2, but "click SureBuyBtn" by wait 1, since
        // SureBtn$ does not match it.
        return commands.SelectMany(c => c == "panel" ? Panel : c.StartsWith("show") ? new[] { c }
            : new[] { c, Regex.IsMatch(c, "(ShopBtn|MercenaryBtn|EmailBtn|ReceiveBtn|SureBtn)$") ? "wait 2" : "wait 1" }).ToArray();
    }

    [Fact]
    public void ATeamOfTwoAnUpgradeAndAPurchaseComeBackAfterARestart()
    {
        string refused = player.Play(Steps("click MercenaryShopBtn", "click GuideObject", "click BuyBtn[0]", "click SureBuyBtn", "show Dailog(Clone)",
            "click NoBtn", "show WorldMap(Clone)/UI Root/MercenaryShop(Clone)/DiamondLabel", "click BackBtn",
            "click SettingBtn", "type RedeemCodeLabel LUCKY888", "click SureBtn", "click BackBtn", "wait 11", "click EmailBtn", "click ReceiveBtn",
            "click BackBtn", "show DiamondLabel"));
        Assert.Contains("ContentLabel \"钻石不足，请充值钻石!\"", refused);
        Assert.Contains("DiamondLabel \"98\"", refused);
        // 986 is the 98 shown before plus the mail's 888.
        Assert.Contains("DiamondLabel \"986\"", refused);

        // the try mercenary of the week: its type's tab and its place there
        string tabs = player.Play(Steps(new[] { "panel" }
            .Concat(Enumerable.Range(1, 5).SelectMany(t => new[] { "click Btn" + t, "show MercenaryGrid" })).ToArray()));
        // Grid t-1 is the one shown after clicking Btn t.
        string[] grids = tabs.Split("MercenaryGrid\n").Skip(1).ToArray();
        // If no grid holds tryBorder, FindIndex gives -1 and the next line throws.
        int tab = System.Array.FindIndex(grids, g => g.Contains("tryBorder"));
        string[] lines = grids[tab].Split('\n').Select(l => l.Trim()).ToArray();
        int tryIcon = Enumerable.Range(0, lines.Length).Where(i => lines[i] == "MercenaryIcon").ToList().IndexOf(System.Array.IndexOf(lines, "tryBorder") - 1);
        string tryName = Regex.Match(grids[tab].Substring(grids[tab].IndexOf("tryBorder")), "NameLabel \"(.*)\"").Groups[1].Value;

        // The try mercenary goes to slot 2. Mercenary1 is upgraded three times, and the third try
        // is refused with a tip. The shop is then refreshed.
        string team = player.Play(Steps("panel", "click Btn" + (tab + 1), "drag MercenaryIcon[" + tryIcon + "] Mercenary2", "click Mercenary1",
            "click UpgradeBtn", "click UpgradeOKBtn", "click UpgradeBtn", "click UpgradeOKBtn", "show WorldMap(Clone)/UI Root/MercenaryDetail(Clone)",
            "click UpgradeBtn", "click UpgradeOKBtn", "show Tips(Clone)", "click WorldMap(Clone)/UI Root/MercenaryDetail(Clone)/BackBtn", "click BackBtn",
            "click MercenaryShopBtn", "click RefreshBtn", "click YesBtn", "show WorldMap(Clone)/UI Root/MercenaryShop(Clone)"));
        Assert.Contains("LevelLabel \"3\"", team);
        Assert.Contains("AllGoldLabel \"8900\"", team);
        Assert.Contains("UpgradeBtn <UpgradeBtn> (grey)", team);
        Assert.Contains("TipLabel \"佣兵等级不能超过人物等级！\"", team);
        Assert.Contains("DiamondLabel \"936\"", team);

        // the first item that the diamonds pay for
        string[] items = team.Substring(team.LastIndexOf("MercenaryShopItems")).Split("MercenaryShopItem(Clone)").Skip(1).ToArray();
        // Price is 0 where no diamond price shows, so those items are skipped; with no affordable
        // item pick is -1 and the next lines fail.
        int pick = System.Array.FindIndex(items, b => Price(b) > 0 && Price(b) <= 936);
        // BuyBtn[n] counts only buttons that show, so items without one are skipped. If items 0
        // and 2 have buttons and item 1 not, pick 3 gives BuyBtn[2].
        int buyBtn = items.Take(pick).Count(b => b.Contains("BuyBtn"));
        string name = Regex.Match(items[pick], "NameLabel \"(.*)\"").Groups[1].Value;
        // The type digit picks the tab to check in the new run.
        string type = Regex.Match(items[pick], "MercenaryTypeIcon(\\d)").Groups[1].Value;
        string bought = player.Play(Steps("click MercenaryShopBtn", "click BuyBtn[" + buyBtn + "]", "click SureBuyBtn",
            "show WorldMap(Clone)/UI Root/MercenaryShop(Clone)/DiamondLabel", "click EquipComposeBtn"));
        // A price of 300 expects 636.
        Assert.Contains("DiamondLabel \"" + (936 - Price(items[pick])) + "\"", bought);

        string restart = player.Play(Steps("click MercenaryBtn", "click EquipComposeBtn", "show WorldMap(Clone)/UI Root/MercenaryPanel(Clone)/Team",
            "click Btn" + type, "show MercenaryGrid", "click BackBtn", "click MercenaryShopBtn", "show MercenaryShopItems"));
        // Up to three or four lines may come between a slot and its name, and up to five between
        // the bought name and its price label.
        Assert.Matches("Mercenary1\n +content\n(.*\n){0,3} +NameLabel \"棍僧\"\n +LevelLabel \"3\"", restart);
        Assert.Matches("Mercenary2\n +content\n(.*\n){0,4} +NameLabel \"" + tryName + "\"", restart);
        Assert.Matches("Icon <MercenaryIcon\\d+>\n +NameLabel \"" + name + "\"", restart);
        Assert.Matches("NameLabel \"" + name + "\"\n(.*\n){0,5} +PriceLabel \"已购买 \"", restart);
    }

    static int Price(string item)
    {
        // The number in a PriceLabel with the suffix the regex names; 0 when there is none.
        Match price = Regex.Match(item, "PriceLabel \"(\\d+)钻石\"");
        return price.Success ? int.Parse(price.Groups[1].Value) : 0;
    }

    [Fact]
    public void StarsRiseFromChipsAndNotWithoutThem()
    {
        // Advancing twice: the first succeeds and uses the chips, and the second is refused.
        string screen = player.Play(Steps("panel", "click Mercenary1", "click AdvancedBtn", "click AdvancedOKBtn", "show Tips(Clone)",
            "click AdvancedBtn", "click AdvancedOKBtn", "show Tips(Clone)", "show AdvancedLabel",
            "click MercenarySkill2", "show MercenarySkillIntroduction"));
        Assert.Contains("TipLabel \"进阶成功\"", screen);
        Assert.Contains("TipLabel \"碎片不足\"", screen);
        Assert.Matches("AdvancedLabel \"\\[FF0000\\]\\d+\\[-\\]/30\"", screen);   // short of the next star (more if the shop test bought its chips)
        Assert.Contains("name \"猛击\"", screen);

        // A new run, so the star and the team member must have been saved.
        string restart = player.Play("click MercenaryBtn", "wait 2", "show WorldMap(Clone)/UI Root/MercenaryPanel(Clone)/Team/Mercenary1");
        Assert.Contains("NameLabel \"棍僧\"", restart);
        Assert.Contains("Star2 <Star>", restart);
    }
}
