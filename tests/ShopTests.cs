/*
 * Exercises the shop through the Game harness: buying a bomb, Ruby and Grass, the Next button, and
 * the rewarded video. OpenShop seeds the coins, loads the Shop scene and waits briefly so its
 * labels exist. Price parses an item's price label.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ShopTests
{
    static Game OpenShop(int coin)
    {
        var game = new Game(coin: coin);
        SceneManager.LoadScene("Shop");
        game.Run("wait 0.1");
        return game;
    }

    static int Price(Game game, string item)
    {
        // Substring(2) drops the label's first two characters before the number is parsed.
        return int.Parse(game.Label(item + "Price").Substring(2));
    }

    [Fact]
    public void Buy_TakesThePriceOnlyWithEnoughCoins_ThenNextGoesToTheLevel()
    {
        using (var game = OpenShop(160))
        {
            Assert.Equal("160", game.Label("Coins"));
            int price = Price(game, "BuyBoom");
            // A price from 50 to 149 keeps the remaining coins between 11 and 110.
            Assert.InRange(price, 50, 149);
            game.Run("click BuyBoom");
            Assert.Equal(1, ApplicationModel.BoomCount);
            Assert.Equal(160 - price + "", game.Label("Coins"));
            // The coin total is also persisted in PlayerPrefs under "gold".
            Assert.Equal(160 - price, PlayerPrefs.GetFloat("gold"));
            game.Run("click BuyRuby");
            // Ruby is too dear for the remaining coins, so its button stays active and Coin is
            // unchanged.
            Assert.True(game.Item("BuyRuby").activeSelf);
            Assert.Equal(160 - price, ApplicationModel.Coin);
            // Time is frozen first so the test can see Next restore timeScale to 1 while it opens
            // Level1.
            Time.timeScale = 0;
            game.Run("click Next", "wait 0.1");
            Assert.Equal("Level1", game.Label("Level"));
            Assert.Equal(1, Time.timeScale);
        }
    }

    [Fact]
    public void Ruby_AddsThreeHundredToADiamond()
    {
        using (var game = OpenShop(1000))
        {
            game.Run("click BuyRuby", "click Next");
            game.Catch("Diamond");
            // 800 means the diamond gains 300 on top of 500.
            Assert.Equal("800", game.Label("Score"));
        }
    }

    [Fact]
    public void Grass_RaisesABagsMoneyByHalf()
    {
        using (var game = OpenShop(1000))
        {
            game.Run("click BuyGrass", "click Next", "wait 0.1");
            float money = 0;
            // Reloads PlayScene until a bag holds more than 449, with up to 300 tries, and the
            // raised value must stay within 1.5 × 449.
            for (int i = 0; i < 300 && money <= 449; i++)
            {
                SceneManager.LoadScene("PlayScene");
                game.Run("wait 0.05");
                money = game.Item("Bag").GetComponent<GoldControl>().score;
            }
            Assert.InRange(money, 450, 449 * 1.5f);
        }
    }

    [Fact]
    public void Video_RewardsOncePerViewWhenAnAdIsReady_ElseItIsDisabled()
    {
        using (var game = new Game())
        {
            game.Run("wait 0.1");
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance.Show();
            SceneManager.LoadScene("Shop");
            game.Run("wait 0.1", "click Video");
            // With no ad loaded, clicking Video only logs that it is disabled.
            Assert.Contains("Video is disabled", game.Log);
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance.LoadAd("default");
            var video = game.Item("Video");
            // Toggling the Video object reruns its enable logic now that an ad is loaded.
            video.SetActive(false);
            game.Run("wait 0.1");
            video.SetActive(true);
            game.Run("wait 0.1", "click Video", "click Video");
            // Two clicks must reward a single view, which leaves coins between 100 and 299.
            Assert.InRange(ApplicationModel.Coin, 100, 299);
        }
    }
}
