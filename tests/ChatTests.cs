using Xunit;

// A chat line is sent through the chat room and comes back into the chat panel with the sender's name; the
// lines shown are kept when the world map is built again; an empty line is not sent; a broadcast that a player's
// game sends to the server scrolls on the map.
public class ChatTests : IClassFixture<Veteran>
{
    readonly Veteran player;

    public ChatTests(Veteran player)
    {
        this.player = player;
    }

    static int Count(string text, string part)
    {
        // Splitting on the part gives one more piece than it has occurrences. For example, "a|b|c"
        // split on "|" gives 3 pieces, so the count is 2.
        return text.Split(part).Length - 1;
    }

    [Fact]
    public void TwoLinesSentComeBackInTheChatPanelWithTheSendersName()
    {
        string screen = player.Play("click ShowBtn", "wait 1", "type ChatInputLabel 你好世界", "click SendBtn", "wait 1",
            "type ChatInputLabel 第二行", "click SendBtn", "wait 2", "show ChatItems");

        Assert.Contains("    NameLabel \"侠客\"\n    ChatUILabel \"[01CDEF]你好世界[-]\"", screen);
        Assert.Contains("    NameLabel \"侠客\"\n    ChatUILabel \"[01CDEF]第二行[-]\"", screen);
    }

    [Fact]
    public void AnEmptyLineIsNotSentAndTheLinesShownAreKeptAfterABattle()
    {
        string screen = player.Play("click ShowBtn", "wait 1", "click SendBtn", "wait 2", "show ChatItems",
            "type ChatInputLabel 战前一句", "click SendBtn", "wait 2",
            "click InstanceZonesBtn", "wait 2", "click ChallengesBtn1", "wait 1", "click Item1", "wait 5",
            "click PauseBtn", "wait 1", "click ExitLevelBtn", "wait 5", "click BackBtn", "wait 3", "show WorldMap(Clone)/ChatPanel");

        // This is the last ChatPanel dump. The text before it holds only the show after the empty
        // send.
        int back = screen.IndexOf("ChatPanel");
        // No chat line was added by clicking send with nothing typed.
        Assert.DoesNotContain("ChatLabel(Clone)", screen.Substring(0, back));
        // The line appears exactly once: rebuilding the map neither loses it nor shows it twice.
        Assert.Equal(1, Count(screen.Substring(back), "ChatUILabel \"[01CDEF]战前一句[-]\""));
    }

    [Fact]
    public void ABroadcastSentToTheServerScrollsOnTheMap()
    {
        // The broadcast is pushed from the server side, not typed on this device.
        player.Server.Order("{\"eventname\":\"sendBroadcast\",\"args\":{\"content\":\"恭喜玩家 路人 获得装备龙鳞戒指\",\"svrId\":\"1\"}}");

        string screen = player.Play("wait 10", "show BroadcastRoot");

        Assert.Contains("  ScrollTips(Clone)\n    TipLabel \"恭喜玩家 路人 获得装备龙鳞戒指\"", screen);
    }
}
