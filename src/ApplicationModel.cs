using System;
using UnityEngine;
using Newtonsoft.Json;

[Serializable]
public class Level
{
    public int LevelId;
    public float Target;
    public int TimeSeconds;
    public float MaxGold;
    public int StarGet;

    public Level(int levelId, float target, int timeSeconds, float maxGold)
    {
        LevelId = levelId;
        Target = target;
        TimeSeconds = timeSeconds;
        MaxGold = maxGold;
    }
}

/// <summary>
/// Ad settings served by the ad-settings server; only a newer version replaces the saved one.
/// </summary>
[Serializable]
public class AdInfo
{
    public int version;
    /// <summary>Chance, 0..1, that a replay shows a video ad.</summary>
    public float videoRate = 0.3f;
}

/// <summary>
/// The player's state between scenes: current level, items, coins and ad settings, saved to and
/// loaded from PlayerPrefs.
/// </summary>
public static class ApplicationModel
{
    public const string APPID_RALVITO = "ralvito";

    // The ad-settings server's address is a setting (AD_SERVER), this machine by default.
    private static string server { get { return Environment.GetEnvironmentVariable("AD_SERVER") ?? "http://localhost:8089"; } }
    public static string GET_AD_INFO { get { return server + "/adinfo"; } }
    public static string ACTIVE_INFO { get { return server + "/active"; } }
    public static string POST_AD_LOG { get { return server + "/adlog"; } }

    public static readonly Level[] Levels =
    {
        new Level(1, 300, 60, 900),
        new Level(2, 500, 60, 1100),
        new Level(3, 700, 60, 1300),
        new Level(4, 900, 60, 1500),
        new Level(5, 1100, 60, 1700),
    };

    public static Level CurrentLevel;
    public static int BoomCount, StrenthCnt, Coin;
    public static AdInfo adInfo;

    public static string Language
    {
        get { return Application.systemLanguage == SystemLanguage.ChineseSimplified ? "zh_cn" : "en_us"; }
    }

    static ApplicationModel()
    {
        Coin = (int)PlayerPrefs.GetFloat("gold");
        BoomCount = PlayerPrefs.GetInt("boom");
        StrenthCnt = PlayerPrefs.GetInt("strength");
        foreach (var level in Levels) level.StarGet = PlayerPrefs.GetInt("star" + level.LevelId);
        CurrentLevel = Levels[PlayerPrefs.GetInt("level", 1) - 1];
        adInfo = JsonConvert.DeserializeObject<AdInfo>(PlayerPrefs.GetString("adinfo")) ?? new AdInfo();
    }

    public static void RestorePerfab()
    {
        PlayerPrefs.SetFloat("gold", Coin);
        PlayerPrefs.SetInt("boom", BoomCount);
        PlayerPrefs.SetInt("strength", StrenthCnt);
        PlayerPrefs.SetInt("level", CurrentLevel.LevelId);
        foreach (var level in Levels) PlayerPrefs.SetInt("star" + level.LevelId, level.StarGet);
        PlayerPrefs.SetString("adinfo", JsonConvert.SerializeObject(adInfo));
        PlayerPrefs.Save();
    }

    /// <summary>The last level stays current once it is won.</summary>
    public static void UnlockNextLevel()
    {
        if (CurrentLevel.LevelId < Levels.Length) CurrentLevel = Levels[CurrentLevel.LevelId];
    }

    public static bool ChallengeVideoAd()
    {
        return UnityEngine.Random.Range(0f, 1f) < adInfo.videoRate;
    }
}
