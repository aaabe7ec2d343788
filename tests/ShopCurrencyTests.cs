/*
 * Drives the shared Veteran player through shop, exchange, energy and recharge screens with Play
 * command scripts, then reads label values out of the screen text that Play returns. Numbers are
 * pulled with a regex that skips a leading colour code. The first test plays a second script
 * afterwards and checks that gold, diamonds and stones kept their values. xUnit gives every test
 * in the class the same fixture instance, so one test's spending carries into the next.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The shop (buy, refresh), diamonds changed to gold, energy bought, the recharge store (billing answers
// unpaid) and the VIP panel. The player starts with 10000 gold and 98 diamonds.
public class ShopCurrencyTests : IClassFixture<Veteran>
{
    /// <summary>
    /// One fixture instance is shared by both tests of this class.
    /// </summary>
    readonly Veteran player;

    public ShopCurrencyTests(Veteran player)
    {
        this.player = player;
    }

    // The number on the last line that shows the label (its colour code left out).
    static int Number(string screen, string label)
    {
        // Multiline makes ^ match at each line start, " *" allows indentation, and the optional
        // [\w+] skips a colour code. Last() takes the latest showing: for lines GoldLabel "10000"
        // and then GoldLabel "[FF0000]9500", it returns 9500. With no match, Last() throws.
        return int.Parse(Regex.Matches(screen, "^ *" + Regex.Escape(label) + " \"(?:\\[\\w+\\])?(\\d+)", RegexOptions.Multiline).Last().Groups[1].Value);
    }

    [Fact]
    public void BuyingRefreshingAndChangingDiamondsToGoldSpendTheGamesPricesAndStayAfterARestart()
    {
        // Opens the strengthen view and shows its stone count "num". It runs first and is also
        // appended to the second script, so the two counts can be compared.
        string[] strengthStones = { "click EquipBtn", "wait 2", "click StrengthenBtn", "wait 1", "show WorldMap(Clone)/UI Root/EquipPanel(Clone)/Strengthen/strengthItem/num" };
        string screen = player.Play(strengthStones.Concat(new[] { "click BackBtn", "wait 1", "click ShopBtn", "wait 2", "show WorldMap(Clone)/UI Root/ShopPanel(Clone)/GoldLabel",
            "show WorldMap(Clone)/UI Root/ShopPanel(Clone)/DiamondLabel", "click ShopItem[4]", "wait 1",
            "show WorldMap(Clone)/UI Root/ShopPanel(Clone)/BuyPanel/PriceLabel", "click BuyBtn", "wait 1",
            "show WorldMap(Clone)/UI Root/ShopPanel(Clone)/EquipCompose(Clone)", "click EquipComposeBtn", "wait 1",
            "show WorldMap(Clone)/UI Root/ShopPanel(Clone)/GoldLabel", "click RefreshBtn", "wait 1",
            "show WorldMap(Clone)/UI Root/ShopPanel(Clone)/RefreshPanel", "click SureBtn", "wait 1",
            "show WorldMap(Clone)/UI Root/ShopPanel(Clone)/DiamondLabel", "click BackBtn", "wait 1",
            "click GoldAddBtn", "wait 1", "show WorldMap(Clone)/UI Root/DiamondToGold(Clone)", "click BuyBtn", "wait 1", "click CloseBtn", "wait 1",
            "click EnergyBtn", "wait 1", "show WorldMap(Clone)/UI Root/EnergyPanel(Clone)/price", "click OKBtn", "wait 0.5", "show Tips(Clone)",
            "click NoBtn", "wait 1", "show WorldMap(Clone)/GoldLabel", "show WorldMap(Clone)/DiamondLabel", "show WorldMap(Clone)/EnergyLabel" }).ToArray());

        // Cutting at the first PriceLabel keeps only the values shown before anything was bought.
        Assert.Equal(98, Number(screen.Substring(0, screen.IndexOf("PriceLabel")), "DiamondLabel"));
        // The gold expected after the purchase is the gold shown first minus the shown price.
        int gold = Number(screen.Substring(0, screen.IndexOf("PriceLabel")), "GoldLabel") - Number(screen, "PriceLabel");
        // the 强化符 bought go to the bag: the strengthening shows them after the restart
        Match bought = Regex.Match(screen, "强化符\\[-\\](?: \\[\\w+\\]X (\\d+))?");
        // The expected stones are the count shown at the start plus those just bought.
        int stones = int.Parse(Regex.Match(screen, "^num \"(\\d+)\"", RegexOptions.Multiline).Groups[1].Value) + (bought.Groups[1].Success ? int.Parse(bought.Groups[1].Value) : 1);
        // Searching only after EquipCompose(Clone) finds the gold shown once the purchase went
        // through.
        Assert.Contains("GoldLabel \"" + gold + "\"", screen.Substring(screen.IndexOf("EquipCompose(Clone)")));
        Assert.Contains("  Label \"刷新需要耗费50钻石\"", screen);
        // 98 − 50 for the refresh leaves 48.
        Assert.Contains("DiamondLabel \"48\"", screen);
        // Removing \r lets the \n-joined expectation match Windows line endings. The exchange
        // panel offers 10000 gold for 10 diamonds.
        Assert.Contains("  DiamondLabel \"10\"\n  GoldLabel \"10000\"", screen.Replace("\r", ""));
        // 38 diamonds left: the energy's 50 are refused
        Assert.Contains("price \"50\"", screen);
        Assert.Contains("  TipLabel \"钻石不足，请充值钻石!\"", screen);
        // Only the exchange changed the map values: gold is the earlier amount plus 10000, and
        // diamonds are 38.
        Assert.Equal(new[] { gold + 10000, 38 }, new[] { Number(screen, "GoldLabel"), Number(screen, "DiamondLabel") });
        Assert.Contains("EnergyLabel \"120/120\"", screen);

        // The map labels come first, so they are read before the strengthen view is reopened.
        screen = player.Play(new[] { "show WorldMap(Clone)/GoldLabel", "show WorldMap(Clone)/DiamondLabel" }.Concat(strengthStones).ToArray());
        Assert.Equal(new[] { gold + 10000, 38, stones }, new[] { Number(screen, "GoldLabel"), Number(screen, "DiamondLabel"), Number(screen, "num") });
    }

    [Fact]
    public void ARechargeFromTheVipPanelGivesNoDiamondsAndNoVipLevel()
    {
        // Buys in the store through BuyBtn[1], backs out and reopens it, so the store and the
        // labels are shown after the attempted payment.
        string screen = player.Play("show WorldMap(Clone)/DiamondLabel", "click VIPBtn", "wait 2", "show WorldMap(Clone)/UI Root/VIPPanel(Clone)",
            "click WorldMap(Clone)/UI Root/VIPPanel(Clone)/RechargeBtn", "wait 1", "click BuyBtn[1]", "wait 2",
            "click WorldMap(Clone)/UI Root/RechargeStorePanel(Clone)/BackBtn", "wait 1", "click WorldMap(Clone)/UI Root/VIPPanel(Clone)/RechargeBtn", "wait 1",
            "show WorldMap(Clone)/UI Root/RechargeStorePanel(Clone)", "show WorldMap(Clone)/DiamondLabel", "show WorldMap(Clone)/VipLabel");

        Assert.Contains("  VIPLevelLabel \"VIP 1   特权\"", screen);
        Assert.Contains("VipLabel \"0\"", screen);
        Assert.Contains("FirstPayLabel \"首充再送60钻石\"", screen); // the first-pay gift is still there for the unpaid step
        // ^ without spaces takes only the unindented map DiamondLabel lines. Single on their
        // distinct values means the diamonds never changed between the two showings.
        Assert.Single(Regex.Matches(screen, "^DiamondLabel \"(\\d+)\"", RegexOptions.Multiline).Select(m => m.Groups[1].Value).Distinct());
    }
}
