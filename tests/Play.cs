using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Xunit.Abstractions;
using Xunit.Sdk;

// The game run from its start as a player runs it: the server stand-in on a free loopback port, and the host
// program playing a script of commands on a device (its own data folder). What the host prints is the screen.
public sealed class Server : IDisposable
{
    /// <summary>
    /// Port 0 lets the system choose a free port; Url reads back the address actually bound.
    /// </summary>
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
        // The closing "quit" makes the host exit, so reading its output comes to an end.
        File.WriteAllLines(script, commands.Append("quit"));
        ProcessStartInfo start = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--server", Url, "--script", script })
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        // The device folder holds the game's saves. Each Play on the same folder is a restart that
        // finds what the last run kept.
        start.Environment["GAME_DATA"] = device;
        using (Process host = Process.Start(start))
        {
            // Standard error is drained at the same time as standard output is read. If the unread
            // stream's pipe filled, the host would block and ReadToEnd would never return.
            var error = host.StandardError.ReadToEndAsync();
            string screen = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            // Log is set only after the host has exited, so it holds the whole run.
            Log = error.Result;
            return screen;
        }
    }

    // An order (its JSON) posted to the server as the game posts it; the answer's JSON as the game reads it.
    public string Order(string json)
    {
        using (HttpClient http = new HttpClient())
        {
            // The order travels as Base64 of its UTF-8 JSON in the form field "d", and the answer
            // comes back Base64 the same way.
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["d"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(json)) });
            // Any answer outside 2xx throws here instead of being decoded.
            HttpResponseMessage answer = http.PostAsync(Url, form).Result.EnsureSuccessStatusCode();
            return Encoding.UTF8.GetString(Convert.FromBase64String(answer.Content.ReadAsStringAsync().Result));
        }
    }

    public void Dispose()
    {
        GameServer.ServerHost.Stop(app);
    }
}

// A player past the tutorial, as a new player gets there: a role created on its own device, the tutorial battle
// played to its end (the scripted moves sweep the battle field; the spawns are random, so it is played again
// until the world map comes), then the gift code's mail collected and the role practised up to 学徒三重, where
// every panel of the world map is open (the mail comes with the next poll of the server, every 10 seconds). Each
// test class that uses it has its own server and player.
public sealed class Veteran : IDisposable
{
    public readonly Server Server = new Server();
    public readonly string Device;
    public readonly string TutorialEnd;

    public Veteran()
    {
        Device = Server.NewDevice();
        string[] start = new[] { "wait 6", "click RegistBtn", "wait 1", "type name hero", "type pwd secret", "click RegistButton", "wait 1",
            "type Account hero", "type Password secret", "click LoginBtn", "wait 2", "type NickName 侠客", "click CreateBtn", "wait 5" };
        // The tutorial is tried at most three times and stops once the screen shows the world map.
        // After three failures the last screen stays in TutorialEnd and the setup goes on.
        for (int i = 0; i < 3 && (TutorialEnd == null || !TutorialEnd.Contains("WorldMap(Clone)")); i++)
        {
            TutorialEnd = Server.Play(Device, start.Concat(Tutorial()).Append("show").ToArray());
        }
        // The wait of 11 covers the 10-second poll that brings the WELCOME mail.
        Play("click SettingBtn", "wait 1", "type RedeemCodeLabel WELCOME", "click SureBtn", "wait 11", "click BackBtn", "wait 1",
            "click EmailBtn", "wait 2", "click ReceiveBtn", "wait 2", "click BackBtn", "wait 1",
            "click PlayerBtn", "wait 1", "click UpgradeBtn", "wait 1", "click OkBtn", "wait 1", "click OneKeyPracticeBtn", "wait 1", "click YesBtn", "wait 1",
            "click UpgradeBtn", "wait 1", "click OkBtn", "wait 2", "click UpgradeBtn", "wait 1", "click OkBtn", "wait 1", "click OneKeyPracticeBtn", "wait 1",
            "click YesBtn", "wait 1", "click UpgradeBtn", "wait 1", "click OkBtn", "wait 2");
    }

    public static readonly string[] Login = { "wait 6", "click LoginBtn", "wait 30 BattleBtn", "wait 3" };

    // Logs in on the player's device, plays the commands and returns the screen.
    public string Play(params string[] commands)
    {
        return Server.Play(Device, Login.Concat(commands).ToArray());
    }

    internal static string[] Walk(int x, string seconds)
    {
        return Walk(x, 0, seconds);
    }

    internal static string[] Walk(int x, int y, string seconds)
    {
        return new[] { "drag Joystick " + x + " " + y, "wait " + seconds, "click Joystick" };
    }

    internal static IEnumerable<string> Swing(int times)
    {
        // Each swing is one attack and 0.65 seconds, so Swing(8) takes 5.2 seconds.
        return Enumerable.Repeat(new[] { "click BtnAtk", "wait 0.65" }, times).SelectMany(s => s);
    }

    // Strikes to the right and to the left near the field's bottom, then again higher up.
    static IEnumerable<string> Sweep(string walk)
    {
        return new[] { "drag Joystick 0 -1", "wait 1", "drag Joystick 0 1", "wait 0.18", "click Joystick" }.Concat(Walk(1, walk))
            .Concat(Swing(8)).Concat(Walk(-1, "0.05")).Concat(Swing(8))
            .Concat(new[] { "drag Joystick 0 1", "wait 0.36", "click Joystick" }).Concat(Walk(1, "0.05"))
            .Concat(Swing(8)).Concat(Walk(-1, "0.05")).Concat(Swing(8));
    }

    // The tutorial's steps: walk to the mark, strike, three waves with the skill and the fighting spirit taught
    // between them, the boss with the internal force's QTE.
    static IEnumerable<string> Tutorial()
    {
        return Walk(1, "3").Concat(new[] { "click BtnAtk", "wait 0.7" }).Concat(Sweep("0.6"))
            .Concat(Walk(1, "2.5")).Concat(new[] { "click Skill2", "wait 1" }).Concat(Sweep("1"))
            .Concat(Walk(1, "2")).Concat(new[] { "click FightingSpiritBtn", "wait 1.5" }).Concat(Sweep("1"))
            .Concat(Walk(1, "3")).Concat(new[] { "click BossBtn", "wait 1", "click ForceBtn", "wait 10", "click ForceIcon", "wait 0.5" })
            .Concat(Sweep("0.9")).Concat(Sweep("0.05")).Append("wait 8");
    }

    public void Dispose()
    {
        Server.Dispose();
    }
}

// Runs a class's tests in the order of their names, where a later one changes what the others need.
public sealed class ByName : ITestCaseOrderer
{
    public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
    {
        // A test relying on another test's changes must have the later name.
        return testCases.OrderBy(t => t.TestMethod.Method.Name);
    }
}
