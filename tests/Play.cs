using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;

// The game run from its start as a player runs it: the server stand-in on a free loopback port, and the host
// program playing a script of commands on a device (its own data folder). What the host prints is the screen.
public sealed class Server : IDisposable
{
    readonly WebApplication app = GameServer.ServerHost.Start("http://127.0.0.1:0/");

    public string Url
    {
        get { return app.Urls.First() + "/"; }
    }

    // What the game logged in the last run (its standard error).
    public string Log { get; private set; }

    public string NewDevice()
    {
        return Path.Combine(Path.GetTempPath(), "game-device-" + Guid.NewGuid().ToString("N"));
    }

    public string Play(string device, params string[] commands)
    {
        string script = Path.GetTempFileName();
        File.WriteAllLines(script, commands.Append("quit"));
        ProcessStartInfo start = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--server", Url, "--script", script })
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.Environment["GAME_DATA"] = device;
        using (Process host = Process.Start(start))
        {
            var error = host.StandardError.ReadToEndAsync();
            string screen = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            Log = error.Result;
            return screen;
        }
    }

    public void Dispose()
    {
        GameServer.ServerHost.Stop(app);
    }
}
