using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    [Fact]
    public void Start_MenuShowsCoinsAndStartsAnalytics()
    {
        using (var game = new Game(coin: 120))
        {
            Assert.Equal("120", game.Label("Coins"));
            Assert.Contains("Umeng: session started", game.Log);
        }
    }

    [Fact]
    public void Play_OpensTheLevelWithItsMapLabelsAndAds()
    {
        using (var game = new Game(boom: 2, strength: 1, level: 2))
        {
            game.Run("click Play", "wait 0.1");
            Assert.Equal(new[] { "500", "60", "Level2", "2", "1" }, new[] { "Target", "Time", "Level", "Boom", "Strength" }.Select(game.Label));
            Assert.NotNull(game.Item("Map2(Clone)"));
            Assert.Equal("Background1", GameManager.Instance._render.sprite.name);
            Assert.Contains("ad: banner shown", game.Log);
            Assert.True(EasyMobile.AdManager.IsInterstitialAdReady());
        }
    }

    [Fact]
    public void Fire_CatchesGoldScoresItAndTheSwingResumes()
    {
        using (var game = new Game())
        {
            game.Run("click Play");
            game.Catch("SmallGold");
            Assert.Equal("50", game.Label("Score"));
            game.Catch("Gold", "touch");
            Assert.Equal("200", game.Label("Score"));
            float angle = PlayerControl.Instance._Origin.localEulerAngles.z;
            game.Run("wait 0.2");
            Assert.NotEqual(angle, PlayerControl.Instance._Origin.localEulerAngles.z);
        }
    }
}
