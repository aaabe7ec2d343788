/*
 * Uses a fresh Server per test to check that creating a role fails both with an empty nickname and
 * with one another account already took.
 */
using System.Linq;
using Xunit;

// Register or log in, pick a server, create a role, load the player.
public class StartTests
{
    /// <summary>
    /// Registers the account with password "secret", then logs in with the same pair, leaving the
    /// game at role creation.
    /// </summary>
    static string[] NewAccount(string account)
    {
        return new[] { "wait 6", "click RegistBtn", "wait 1", "type name " + account, "type pwd secret", "click RegistButton", "wait 1",
            "type Account " + account, "type Password secret", "click LoginBtn", "wait 2" };
    }

    [Fact]
    public void ARoleNeedsANameThatNoOneHasTaken()
    {
        // The server is disposed when the test ends, so its accounts go with it.
        using (Server server = new Server())
        {
            // bob takes the nickname first, on a device of his own.
            server.Play(server.NewDevice(), NewAccount("bob").Concat(new[] { "type NickName 阿狸", "click CreateBtn", "wait 3" }).ToArray());
            string device = server.NewDevice();

            string emptyName = server.Play(device, NewAccount("alice").Concat(new[] { "click CreateBtn", "wait 1", "show" }).ToArray());
            // Same device as alice, and LoginBtn is clicked without typing an account again.
            string takenName = server.Play(device, "wait 6", "click LoginBtn", "wait 2", "type NickName 阿狸", "click CreateBtn", "wait 1", "show");

            // Both refusals must show the same tip and keep CreatePanel open.
            foreach (string screen in new[] { emptyName, takenName })
            {
                Assert.Contains("TipLabel \"名字不可用，请换一个！\"", screen);
                Assert.Contains("  CreatePanel", screen);
            }
        }
    }
}
