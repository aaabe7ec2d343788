using Xunit;

// A new role plays the tutorial battle and comes to the world map; started again, the same
// player comes back with its data; the world map shows the player and opens a panel and returns from it.
public class WorldMapTests : IClassFixture<Veteran>
{
    readonly Veteran player;

    public WorldMapTests(Veteran player)
    {
        this.player = player;
    }

    [Fact]
    public void TheTutorialLeadsToTheWorldMapAndTheRoleComesBackOnTheNextStart()
    {
        // The tutorial ends at a lower level than the restarted role shows. So the world map after
        // a restart shows the kept role, not the tutorial's.
        Assert.Contains("WorldMap(Clone)", player.TutorialEnd);
        Assert.Contains("  LevelLabel \"学徒一重\"", player.TutorialEnd);

        string screen = player.Play("show WorldMap(Clone)");

        Assert.Contains("  NameLabel \"侠客\"", screen);
        Assert.Contains("  LevelLabel \"学徒三重\"", screen);
        Assert.Contains("  GoldLabel \"10000\"", screen);
        Assert.DoesNotContain("GameSceneTutorial", screen);
    }

    [Fact]
    public void APanelOpensFromTheMapAndGoesBackToIt()
    {
        string screen = player.Play("click SettingBtn", "wait 1", "show UI Root", "click BackBtn", "wait 1", "show UI Root");

        // This splits the output into the dump with the panel open and the dump after returning.
        int back = screen.LastIndexOf("UI Root");
        Assert.Contains("SettingPanel(Clone)", screen.Substring(0, back));
        Assert.DoesNotContain("SettingPanel(Clone)", screen.Substring(back));
    }
}
