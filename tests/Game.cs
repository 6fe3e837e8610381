/*
 * Drives one run of the game for a test: the constructor points saved settings and the ad server
 * at test values, captures console output, resets the shared ApplicationModel state and starts the
 * host. Tests then send text commands, read labels and objects, or step the engine frame by frame
 * to aim and fire the hook. Tests run one at a time because the console, environment and model are
 * process-wide.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A game started through play/'s host, with its printed output kept for the test.</summary>
public sealed class Game : IDisposable
{
    public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".json");
    readonly StringWriter _log = new StringWriter();
    readonly TextWriter _console = Console.Out;

    static Game()
    {
        // Set before PlayerPrefs is first used, because it reads the variable once, when the class
        // is first initialised.
        Environment.SetEnvironmentVariable("PLAYERPREFS", PrefsFile);
        Environment.SetEnvironmentVariable("AD_SERVER", "http://localhost:9");
    }

    public Game(int coin = 0, int boom = 0, int strength = 0, int level = 1, string adServer = "http://localhost:9")
    {
        Environment.SetEnvironmentVariable("AD_SERVER", adServer);
        Console.SetOut(TextWriter.Synchronized(_log));
        ApplicationModel.Coin = coin;
        ApplicationModel.BoomCount = boom;
        ApplicationModel.StrenthCnt = strength;
        ApplicationModel.CurrentLevel = ApplicationModel.Levels[level - 1];
        ApplicationModel.adInfo = new AdInfo();
        foreach (var each in ApplicationModel.Levels) each.StarGet = 0;
        PlayerPrefs.SetInt("itemkc", 0);
        PlayerPrefs.SetInt("itemmm", 0);
        Host.Start();
    }

    public string Log { get { return _log.ToString(); } }

    public void Run(params string[] commands)
    {
        foreach (var command in commands) Host.Run(command);
    }

    public string Label(string name)
    {
        return Engine.All<UILabel>().First(l => l.gameObject.name == name && l.gameObject.activeInHierarchy).text;
    }

    public GameObject Item(string name)
    {
        return Engine.Find(name);
    }

    /// <summary>Waits until the swinging rope points at the item, fires, and waits until the hook is back.</summary>
    public void Catch(string name, string fire = "key down", bool waitBack = true)
    {
        Engine.Step();
        var origin = PlayerControl.Instance._Origin;
        var to = Item(name).transform.position - origin.position;
        // Angle from straight down, in degrees: an item one unit right of the origin and one unit
        // below gives atan2(1, 1) = 45.
        double angle = Math.Atan2(to.x, -to.y) * 180 / Math.PI;
        for (int i = 0; i < 400 && Math.Abs(origin.localEulerAngles.z - angle) > 1.7; i++) Engine.Step();
        Run(fire);
        Assert.True(shengziControl.Instace._isFire);
        if (waitBack) WaitBack();
    }

    public void WaitBack()
    {
        var hook = shengziControl.Instace;
        for (int i = 0; i < 1200 && (hook._isFire || hook._isBack || Time.timeScale != 1); i++) Engine.Step();
    }

    public void Dispose()
    {
        // The console is restored first, so later tests and the runner write to the real output
        // even when the assert below fails.
        Console.SetOut(_console);
        Assert.DoesNotContain("Exception:", Log);
    }
}
