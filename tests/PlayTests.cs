/*
 * Drives the menu and level scenes through the Game harness. Game takes starting coins, bombs,
 * strength and level, runs scripted steps such as clicks, key presses and timed waits, and exposes
 * label text, scene items and a log. PlayTests covers the menu, opening a level and a plain catch.
 * CatchTests covers misses, bag rewards, magic, TNT, bombs, strength, the pig and the clouds. Each
 * test disposes its Game through a using block, and reads counts from the static ApplicationModel
 * fields.
 */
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
            // Keys and expected texts pair up by position: Target 500, Time 60, Level2, Boom 2 and
            // Strength 1, so the last three echo the counts passed to Game.
            Assert.Equal(new[] { "500", "60", "Level2", "2", "1" }, new[] { "Target", "Time", "Level", "Boom", "Strength" }.Select(game.Label));
            Assert.NotNull(game.Item("Map2(Clone)"));
            Assert.Equal("Background1", GameManager.Instance._render.sprite.name);
            Assert.Contains("ad: banner shown", game.Log);
            // An interstitial must already be loaded once the level has opened.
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
            // A SmallGold scores 50, and Gold brings the total to 200, so Gold is worth 150 here.
            game.Catch("Gold", "touch");
            Assert.Equal("200", game.Label("Score"));
            // The swing angle is sampled right after the reel-back ends, so a different z angle
            // 0.2 seconds later shows the swing running again.
            float angle = PlayerControl.Instance._Origin.localEulerAngles.z;
            game.Run("wait 0.2");
            Assert.NotEqual(angle, PlayerControl.Instance._Origin.localEulerAngles.z);
        }
    }
}

public class CatchTests
{
    [Fact]
    public void Miss_ReelsBackWhenTheHookLeavesTheView()
    {
        using (var game = new Game())
        {
            game.Run("click Play", "wait 0.1");
            var origin = PlayerControl.Instance._Origin;
            while (origin.localEulerAngles.z < 79) Engine.Step();
            game.Run("key down", "wait 2");
            // Two seconds after firing, the hook must already be reeling back with nothing caught,
            // which leaves the score at 0.
            Assert.True(shengziControl.Instace._isBack);
            game.WaitBack();
            Assert.Equal("0", game.Label("Score"));
        }
    }

    [Theory]
    [InlineData(-1, 1, 0)]
    [InlineData(-2, 0, 1)]
    public void Bag_GivesABombOrAStrength(float code, int booms, int strengths)
    {
        using (var game = new Game())
        {
            game.Run("click Play", "wait 0.1");
            // Overwriting the scene bag's score fixes which reward the catch gives.
            game.Item("Bag").GetComponent<GoldControl>().score = code;
            game.Catch("Bag");
            Assert.Equal(new[] { booms, strengths }, new[] { ApplicationModel.BoomCount, ApplicationModel.StrenthCnt });
            // booms + "" turns the count into the label's text.
            Assert.Equal(booms + "", game.Label("Boom"));
        }
    }

    [Fact]
    public void MagicTurnsStonesToGold_AndTheCaughtPigStops()
    {
        using (var game = new Game())
        {
            game.Run("click Play", "wait 0.1");
            var stone = game.Item("Stone");
            // -3 is the magic code, which should replace the Stone with a Gold clone at the same
            // position.
            game.Item("Bag").GetComponent<GoldControl>().score = -3;
            game.Catch("Bag");
            // Unity's overloaded == reports a destroyed object as null, so this confirms the stone
            // was removed.
            Assert.True(stone == null);
            Assert.Equal(stone.transform.position, game.Item("Gold(Clone)").transform.position);

            var pig = game.Item("Pig");
            float x = pig.transform.position.x;
            game.Run("wait 0.5");
            // The pig moves on its own before it is caught.
            Assert.NotEqual(x, pig.transform.position.x);
            pig.GetComponent<PigControl>().speed = 0.01f;
            pig.transform.position = new Vector3(-4, -4.3f);
            game.Catch("PigDiamond");
            x = pig.transform.position.x;
            game.Run("wait 0.5");
            // Once caught with the PigDiamond, the pig must stay put for half a second, and the
            // catch scores 500.
            Assert.Equal(x, pig.transform.position.x);
            Assert.Equal("500", game.Label("Score"));
        }
    }

    [Fact]
    public void Tnt_ExplodesGoldAndTntNearbyAndComesBackWorthFive()
    {
        using (var game = new Game())
        {
            game.Run("click Play", "wait 0.1");
            game.Catch("TNT");
            // Catching TNT should destroy the nearby gold and itself, leave the farther Gold, and
            // score 5.
            Assert.Null(game.Item("GoldNearTnt"));
            Assert.Null(game.Item("TNT"));
            Assert.NotNull(game.Item("Gold"));
            Assert.Equal("5", game.Label("Score"));
        }
    }

    [Fact]
    public void Boom_DropsTheCatchOnlyWhileReelingWithABomb()
    {
        using (var game = new Game(boom: 1))
        {
            // Boom clicked while nothing is reeling leaves the single bomb unspent.
            game.Run("click Play", "wait 0.1", "click Boom");
            Assert.Equal(1, ApplicationModel.BoomCount);
            game.Catch("BigGold", waitBack: false);
            // Two seconds in, BigGold is being reeled back, so Boom spends the bomb and drops it
            // for a score of 0.
            game.Run("wait 2", "click Boom");
            Assert.Equal(0, ApplicationModel.BoomCount);
            game.WaitBack();
            Assert.Null(game.Item("BigGold"));
            Assert.Equal("0", game.Label("Score"));
            game.Catch("Gold", waitBack: false);
            // With no bomb left, Boom does nothing, and the Gold still scores 150.
            game.Run("wait 1", "click Boom");
            game.WaitBack();
            Assert.Equal("150", game.Label("Score"));
        }
    }

    [Fact]
    public void Strength_SpeedsTheReelAndCoolsDown()
    {
        using (var game = new Game(strength: 2))
        {
            game.Run("click Play");
            game.Catch("BigGold", waitBack: false);
            // Strength used while reeling BigGold spends one of two charges, and 0.6 seconds later
            // the reel has ended.
            game.Run("wait 2", "click Strength", "wait 0.6");
            Assert.False(shengziControl.Instace._isBack);
            Assert.Equal(1, ApplicationModel.StrenthCnt);
            // A Mask fill between 0.5 and 0.99 shows the cooldown still running.
            Assert.InRange(game.Item("Mask").GetComponent<UISprite>().fillAmount, 0.5f, 0.99f);
            // A second click during the cooldown is ignored, so the count stays 1 and BigGold
            // scores 400.
            game.Run("click Strength");
            Assert.Equal(1, ApplicationModel.StrenthCnt);
            Assert.Equal("400", game.Label("Score"));
        }
    }

    [Fact]
    public void StrengthWhileTheHookGoesDown_LeavesItGoing_AndSpeedsALightCatch()
    {
        using (var game = new Game(strength: 1))
        {
            game.Run("click Play");
            game.Catch("SmallGold");
            game.Catch("Diamond", waitBack: false);
            var hook = shengziControl.Instace;
            var rest = new Vector3(0, -0.31f, 0);
            game.Run("wait 0.1");
            // This is the hook's distance from its rest point 0.1 seconds into the shot, used as a
            // baseline.
            float down = Vector3.Distance(hook.transform.localPosition, rest);
            game.Run("click Strength", "wait 0.5");
            Assert.True(hook._isFire);
            // A larger distance after Strength shows the hook kept extending, with _isFire still
            // set.
            Assert.True(Vector3.Distance(hook.transform.localPosition, rest) > down);
            for (int i = 0; i < 300 && !hook._isBack; i++) Engine.Step();
            // Distance over speed gives the reel time at the speed read when the reel starts.
            float reel = Vector3.Distance(hook.transform.localPosition, rest) / hook.speed;
            int frames = 0;
            for (; frames < 600 && hook._isBack; frames++) Engine.Step();
            // frames / 60f counts steps as seconds at 60 per second, and the loop caps at 600 and
            // 300 guard against a hook that never changes state.
            Assert.InRange(frames / 60f, 0, reel);
        }
    }

    [Fact]
    public void Clouds_DriftLeftAndWrap()
    {
        using (var game = new Game())
        {
            game.Run("click Play", "wait 0.1");
            var cloud = game.Item("Cloud1").transform;
            // The cloud starts just right of -9, and 0.1 seconds of leftward drift must wrap it to
            // between 8.9 and 9 at the same height.
            cloud.position = new Vector3(-8.995f, 4);
            game.Run("wait 0.1");
            Assert.InRange(cloud.position.x, 8.9f, 9);
            Assert.Equal(4, cloud.position.y);
        }
    }
}
