/*
 * Drives the shared veteran player through whole UI command scripts and checks the text the screen
 * dumps back. The first test redeems a code, takes the mail, composes, wears and strengthens
 * items, then plays a second script against the same panel. The second test checks the refusals:
 * the level cap after one-key strengthening, advancing below level 10, and a chip. Both tests
 * share one player, so the state one leaves can reach the other.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The equipment panel. Chips (a redeem code's mail) are composed into equipment, worn (the role's attributes
// change), strengthened with 强化符 (item 6), and come back after a restart with the suit shown; the rules: strengthening
// stops at the role's level cap, advancing needs level 10, a chip is neither strengthened nor worn.
public class EquipmentTests : IClassFixture<Veteran>
{
    readonly Veteran player;

    public EquipmentTests(Veteran player)
    {
        this.player = player;
    }

    /// <summary>
    /// Pulls the first capture group of every multiline match, in screen order, as an int. For
    /// example, two dumped lines `  HpLabel "120` and `  HpLabel "150` give [120, 150].
    /// </summary>
    static int[] Numbers(string screen, string pattern)
    {
        return Regex.Matches(screen, pattern, RegexOptions.Multiline).Select(m => int.Parse(m.Groups[1].Value)).ToArray();
    }

    [Fact]
    public void ChipsAreComposedWornAndStrengthenedAndComeBackAfterARestart()
    {
        string screen = player.Play("click SettingBtn", "wait 1", "type RedeemCodeLabel FORGE", "click SureBtn", "wait 11", "click BackBtn", "wait 1",
            "click EmailBtn", "wait 2", "click ReceiveBtn", "wait 2", "click BackBtn", "wait 1",
            "click EquipBtn", "wait 2", "show EquipCompose(Clone)", "click EquipComposeBtn", "wait 1", "show EquipCompose(Clone)", "click EquipComposeBtn", "wait 1",
            "show property", "click Weapon", "click item[1]", "click UseBtn", "click Head", "click item[1]", "click UseBtn", "wait 1", "show property",
            "click Clothes", "wait 1", "click StrengthenBtn", "wait 1", "click StrengthenBtn", "show Tips(Clone)", "wait 2");

        Assert.Contains("  NameLabel \"[b9ff00]精钢长剑[-]\"", screen);
        Assert.Contains("  NameLabel \"[b9ff00]精钢头盔[-]\"", screen);
        // hp[0] comes from the first "show property", before anything is worn; hp[1] comes from
        // the one after the weapon and helmet. Passing the screen as the message prints the whole
        // dump if this fails.
        int[] hp = Numbers(screen, "^  HpLabel \"(\\d+)");
        Assert.True(hp[1] > hp[0], screen);
        Assert.Contains("  TipLabel \"强化成功\"", screen);

        // A second script on the same player, checked only for state left by the first one.
        screen = player.Play("click EquipBtn", "wait 2", "show Weapon", "show Head", "click Clothes", "wait 1", "show ItemList",
            "click Weapon", "wait 1", "click SuitShowBtn", "wait 1", "show SuitPanel");

        Assert.Contains("  Icon <Equip1012>", screen);
        Assert.Contains("  Icon <Equip1013>", screen);
        Assert.Contains("    lv \"Lv.2\"", screen);
        Assert.Contains("  TitleLabel \"精钢套装\"", screen);
    }

    [Fact]
    public void StrengtheningStopsAtTheRolesLevelCapAndAdvancingOrStrengtheningAChipIsRefused()
    {
        string screen = player.Play("click EquipBtn", "wait 2", "click Ring", "wait 1", "click StrengthenBtn", "wait 1", "show strengthItem",
            "click OneKeyStrengthenBtn", "wait 4", "show StrengthenEnd", "click StrengthenEndBtn", "wait 2",
            "click StrengthenBtn", "show Tips(Clone)", "show strengthItem", "show mainItem", "wait 2", "click StrengthenCancelBtn", "wait 1",
            "click AdvancedBtn", "wait 1", "click AdvancedBtn", "show Tips(Clone)", "wait 2", "click AdvancedCancelBtn", "wait 1",
            "click Weapon", "wait 1", "click item[5]", "wait 1", "click StrengthenBtn", "show Tips(Clone)", "wait 2", "click UseBtn", "wait 1", "show Dailog(Clone)");

        string cap = "装备等级最高不能超过人物等级上限，学徒四重可强化。";
        Assert.Contains("  LevelLabel \"LV3\"", screen);
        Assert.Contains("[FFF30A]" + cap, screen);
        Assert.Contains("  TipLabel \"" + cap + "\"", screen);
        Assert.Contains("mainItem\n  RareSprite <EquipRareBG1>\n  EquipIcon <Equip1005>\n  lv \"3\"", screen);
        // The lazy group skips the block's two-space lines up to its first num line, so each "show
        // strengthItem" yields one count. There are three shows: one before the one-key
        // strengthen, two after it.
        int[] strengthenItems = Numbers(screen, "^strengthItem\\n(?:  .*\\n)*?  num \"(\\d+)\"");
        // The count must drop by at least two from the first show to the second, for example from
        // 10 to 8 or lower.
        Assert.True(strengthenItems[1] <= strengthenItems[0] - 2, screen);
        Assert.Contains("  TipLabel \"此装备必须强化到10级才能进阶\"", screen);
        Assert.Contains("  TipLabel \"需要先凑齐碎片合成道具才能强化\"", screen);
        Assert.Contains("  ContentLabel \"可以通过充值VIP赠送，挑战世界BOSS，抽奖，开宝箱等途径获得\"", screen);
    }
}
