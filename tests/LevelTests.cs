/*
 * Plays whole levels through Game: each test starts play, sets the state it needs, and runs the
 * 60-second clock out or pauses it, then checks labels, ApplicationModel, saved PlayerPrefs and
 * the screen shown.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Worked case: level 1 with score 850 gains 850 - 300 = 550 coins, taking the total from 100
    /// to 650; the last column is the level number saved after the win, which stays 5 for level 5.
    /// </summary>
    [Theory]
    [InlineData(1, 850, 3, 2)]
    [InlineData(1, 700, 2, 2)]
    [InlineData(5, 1100, 1, 5)]
    public void TimeUp_WinGivesCoinsStarsTheNextLevelThenTheShop(int level, float score, int stars, int next)
    {
        using (var game = new Game(coin: 100, level: level))
        {
            game.Run("click Play", "wait 1");
            GameManager.Instance.score = score;
            game.Run("wait 61");
            float gained = score - ApplicationModel.Levels[level - 1].Target;
            Assert.Equal(gained + "", game.Label("WinGained"));
            Assert.Equal(100 + gained, ApplicationModel.Coin);
            Assert.Equal(stars, Enumerable.Range(1, 3).Count(i => game.Item("Star" + i).activeSelf));
            Assert.Equal(stars, ApplicationModel.Levels[level - 1].StarGet);
            Assert.Equal(next, PlayerPrefs.GetInt("level"));
            game.Run("wait 2.6");
            Assert.NotNull(game.Item("Shop"));
        }
    }

    [Fact]
    public void TimeUp_LossShowsGameOver_HomeSavesAndGoesToMenu()
    {
        using (var game = new Game(coin: 500))
        {
            game.Run("click Play", "wait 1");
            GameManager.Instance.score = 100;
            game.Run("wait 61");
            // Score 100 against level 1's target of 300 loses 200 coins: 500 - 200 = 300, which is
            // kept under the float gold key once Home is clicked.
            Assert.Equal("-200", game.Label("GOGained"));
            Assert.Equal(300, ApplicationModel.Coin);
            Assert.Equal(1, ApplicationModel.CurrentLevel.LevelId);
            game.Run("click GOHome", "wait 0.1");
            Assert.Equal(300, PlayerPrefs.GetFloat("gold"));
            Assert.Equal("300", game.Label("Coins"));
        }
    }

    [Fact]
    public void Replay_ShowsAVideoWhenTheAdInfoAllowsAndPlaysAgain()
    {
        using (var game = new Game())
        {
            ApplicationModel.adInfo.videoRate = 1;
            game.Run("click Play", "wait 62", "click Replay", "wait 0.1");
            Assert.Contains("ad: rewarded video shown", game.Log);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal("60", game.Label("Time"));
        }
    }

    [Fact]
    public void Pause_FreezesPlayUntilResume_HomeGoesToMenu()
    {
        using (var game = new Game())
        {
            game.Run("click Play", "wait 1.5", "click Pause", "wait 3");
            // Only the 1.5 seconds before the pause count; the 3 paused seconds leave the clock
            // where it was, and the 1.5 seconds after Resume move it on to 58.
            Assert.Equal("59", game.Label("Time"));
            game.Run("click Resume", "wait 1.5");
            Assert.Equal("58", game.Label("Time"));
            game.Run("click Pause", "click Home");
            Assert.NotNull(game.Item("Menu"));
            Assert.Equal(1, Time.timeScale);
        }
    }

    [Fact]
    public void LevelLabel_InChinese()
    {
        var culture = CultureInfo.CurrentUICulture;
        // The stub's systemLanguage reads this culture; the finally block puts the former culture
        // back so later tests are not affected.
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        try
        {
            using (var game = new Game())
            {
                game.Run("click Play", "wait 0.1");
                Assert.Equal("第1关", game.Label("Level"));
            }
        }
        finally { CultureInfo.CurrentUICulture = culture; }
    }
}
