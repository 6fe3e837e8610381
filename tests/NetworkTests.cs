/*
 * Tests the game's exchanges with a local ad server: each test gets a free loopback port, starts
 * AdServer there on a temporary file, and writes the JSON to be served into that file before the
 * game starts. The last test runs the built play program twice as separate processes sharing one
 * prefs file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class NetworkTests : IDisposable
{
    readonly string _file = Path.GetTempFileName();
    readonly string _address;
    readonly HttpListener _server;

    public NetworkTests()
    {
        // Port 0 asks the system for a free port, which is read and then released so AdServer can
        // listen on it.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        _address = "http://localhost:" + ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        _server = AdServer.Start(_address, _file);
    }

    public void Dispose()
    {
        _server.Close();
        File.Delete(_file);
    }

    [Fact]
    public void Start_SendsTheHeartbeatAndANewerAdInfoIsSaved()
    {
        File.WriteAllText(_file, "{\"ralvito\": {\"version\": 3, \"videoRate\": 0.9}}");
        using (var game = new Game(adServer: _address))
        {
            game.Run("wait 0.1");
            Assert.Contains("heartbeat from", game.Log);
            Assert.Equal(0.9f, ApplicationModel.adInfo.videoRate);
            Assert.Contains("\"version\":3", PlayerPrefs.GetString("adinfo"));
        }
    }

    [Theory]
    [InlineData("{\"ralvito\": {\"version\": 0, \"videoRate\": 0.9}}")]
    [InlineData("{\"another\": {\"version\": 3, \"videoRate\": 0.9}}")]
    public void AnEqualVersionOrAStatusOtherThanZeroIsIgnored(string served)
    {
        File.WriteAllText(_file, served);
        using (var game = new Game(adServer: _address))
        {
            game.Run("wait 0.1");
            Assert.Contains("ad info asked by", game.Log);
            // The rate stays at 0.3, its value before any served info, when the served version is
            // not newer or the status is not zero.
            Assert.Equal(0.3f, ApplicationModel.adInfo.videoRate);
        }
    }

    [Fact]
    public void WithNoServer_TheErrorIsLoggedAndTheGameGoesOn()
    {
        using (var game = new Game())
        {
            game.Run("click Play", "wait 0.1");
            Assert.Contains("Error: Connection refused", game.Log);
            Assert.Equal("60", game.Label("Time"));
        }
    }

    [Fact]
    public void AdEvents_PostAnAdLog()
    {
        File.WriteAllText(_file, "{}");
        using (var game = new Game(level: 2, adServer: _address))
        {
            game.Run("click Play", "wait 0.1");
            Assert.Contains("status=show&platform=admob&note=default&form=banner", game.Log);
        }
    }

    [Fact]
    public void SavedState_SurvivesARestart()
    {
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        Run(prefs, "click Play\nwait 62\nclick GOHome\nquit\n");
        // -300 is a level 1 loss from no coins, 0 - 300, saved by GOHome in the first run and read
        // back from the file by the second run, which starts from a deleted, empty prefs path.
        Assert.Contains("Coins = -300", Run(prefs, "wait 0.1\nshow\n"));
        File.Delete(prefs);
    }

    static string Run(string prefs, string commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "play.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.Environment["PLAYERPREFS"] = prefs;
        using (var play = Process.Start(start))
        {
            play.StandardInput.Write(commands);
            // Closing input ends the command stream, and the output is read to its end before
            // waiting, so a full output pipe cannot stall the child process.
            play.StandardInput.Close();
            string output = play.StandardOutput.ReadToEnd();
            play.WaitForExit();
            return output;
        }
    }
}
