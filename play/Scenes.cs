// The scene files' part: builds "Menu", "PlayScene" and "Shop" with the objects, components and
// prefabs whose fields the scripts use, and registers them with the engine stand-in.
using System;
using System.Linq;
using System.Reflection;
using Spine;
using UnityEngine;

/// <summary>
/// Engine.Load calls these builders with _building set and then sends Awake to the components
/// active in the hierarchy that are not yet awake, so the fields set here are in place when they
/// wake.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The keys are the names that Engine.Start and scene loads use, such as PlayScene from the
        // shop's Next.
        Engine.Scenes["Menu"] = Menu;
        Engine.Scenes["PlayScene"] = PlayScene;
        Engine.Scenes["Shop"] = Shop;
    }

    static void Menu()
    {
        var root = Make("Menu");
        var menu = root.AddComponent<MenuControl>();
        // wealthDesp is not public, so it is set by name through reflection.
        SetPrivate(menu, "wealthDesp", Label("Coins", root.transform).gameObject);
        Button("Play", root.transform, menu.Play);
        root.AddComponent<UmengShareController>();
        // AdController.Start posts a log through NetworkController.instance straight away, so the
        // network controller is built alongside it.
        Make("NetworkController").AddComponent<NetworkController>();
        // Its Awake keeps the first instance across scenes, so building Menu again makes a copy
        // that destroys its own object.
        Make("AdController").AddComponent<AdController>();
    }

    static void PlayScene()
    {
        var ui = Make("UI").transform;
        var gm = Make("GameManager").AddComponent<GameManager>();
        gm._targetLb = Label("Target", ui);
        gm._timeLb = Label("Time", ui);
        gm._CurrentText = Label("Score", ui, "0");
        gm.levelDesp = Label("Level", ui).gameObject;
        gm._boomLb = Label("Boom", Button("Boom", ui, gm.ClickBoom).transform);
        var strength = Button("Strength", ui, gm.ClickStrength).transform;
        gm._strengthLb = Label("Strength", strength).gameObject;
        Make("Mask", strength).AddComponent<UISprite>();
        Button("Pause", ui, gm.PauseButton);

        // The popups start inactive, so Load skips them, as it wakes only components active in the
        // hierarchy.
        var pause = Make("PausePopUp", ui, 0, 0, false).AddComponent<PauseControl>();
        pause.Obj = Make("Panel", pause.transform).transform;
        Button("Resume", pause.Obj, pause.Resume);
        Button("Home", pause.Obj, pause.Home);
        gm.PausePopUp = pause.gameObject;

        var win = Make("WinPopUp", ui, 0, 0, false).AddComponent<Wincontrol>();
        win.Obj = Make("Panel", win.transform).transform;
        win.targetText = Label("WinTarget", win.Obj);
        win.CurrentText = Label("WinScore", win.Obj);
        win.Gained = Label("WinGained", win.Obj);
        var stars = Make("Stars", win.Obj);
        // Star1 to Star3 start hidden under Stars, which goes to GameManager's private starFills.
        for (int i = 1; i <= 3; i++) Make("Star" + i, stars.transform, 0, 0, false);
        SetPrivate(gm, "starFills", stars);
        gm.winObj = win.gameObject;

        var over = Make("GameOverPopUp", ui, 0, 0, false).AddComponent<GOControl>();
        over.Obj = Make("Panel", over.transform).transform;
        over.targetText = Label("GOTarget", over.Obj);
        over.CurrentText = Label("GOScore", over.Obj);
        over.Gained = Label("GOGained", over.Obj);
        Button("GOHome", over.Obj, over.Home);
        Button("Replay", over.Obj, over.RePlay);
        gm.GOObj = over.gameObject;

        gm._boom = Prefab(Make("BoomEffect"));
        gm._render = Make("Background").AddComponent<SpriteRenderer>();
        gm._spr = new[] { new Sprite { name = "Background1" }, new Sprite { name = "Background2" } };
        // Map2 is Map1 mirrored across the pivot, by side -1.
        gm.Map = new[] { Map("Map1", 1), Map("Map2", -1) };

        // At (0, 4.2), the pivot the maps are laid out round.
        var player = Make("Player", null, 0, 4.2f);
        var pc = player.AddComponent<PlayerControl>();
        pc._ske = player.AddComponent<SkeletonAnimation>();
        pc._day = player.AddComponent<LineRenderer>();
        pc._matDay = new Material();
        pc._Origin = Make("Origin", player.transform).transform;
        // The hook hangs 0.31 below Origin, with Ori 0.15 above it and Dir 0.25 below it.
        var hook = Make("Hook", pc._Origin, 0, -0.31f);
        pc._Moc = hook.transform;
        hook.AddComponent<SpriteRenderer>();
        var sc = hook.AddComponent<shengziControl>();
        sc.speed = 4;
        sc.Ori = Make("Ori", hook.transform, 0, 0.15f).transform;
        sc.Dir = Make("Dir", hook.transform, 0, -0.25f).transform;
        sc._ani = hook.AddComponent<Animator>();
        // These effect objects start inactive.
        sc._boomobj = Make("BoomGot", ui, 0, 0, false);
        sc._strengobj = Make("StrengthGot", ui, 0, 0, false);
        sc._goldobj = Make("MagicGot", ui, 0, 0, false);
        sc.lbScoreEff = Label("ScoreEffect", ui);
        // Label makes its object active, so the score effect is hidden afterwards.
        sc.lbScoreEff.gameObject.SetActive(false);

        Make("Cloud1", null, -3, 4.6f).AddComponent<moveCloud>().speed = 0.6f;
        Make("Cloud2", null, 6, 4.4f).AddComponent<moveCloud>().speed = 0.4f;
        Make("EasyTouch").AddComponent<EasyTouch>();
        var audio = Make("Audio").AddComponent<AudioControl>();
        audio._source = audio.gameObject.AddComponent<AudioSource>();
        // OpenSound matches these names exactly, so a sound asked for by another name plays
        // nothing.
        audio._clips = new[] { "fire", "gold", "drag", "explore", "item", "isback" }.Select(n => new AudioClip { name = n }).ToArray();
    }

    /// <summary>
    /// A map laid out round the rope's pivot at (0, 4.2); side -1 mirrors it. Items lie on
    /// separate lines from the pivot so that the swing reaches each.
    /// </summary>
    static GameObject Map(string name, float side)
    {
        var map = Make(name).transform;
        // With side -1 this SmallGold lands at x 2 instead of -2; items at x 0 sit the same on
        // both maps.
        Item(map, "SmallGold", -2 * side, 1.5f, 0.3f, 1.5f, 50);
        Item(map, "SmallGold", 3.5f * side, 1.5f, 0.3f, 1.5f, 50);
        Item(map, "Gold", -6 * side, -1, 0.5f, 2.5f, 150);
        Item(map, "Gold", 2 * side, -2.5f, 0.5f, 2.5f, 150);
        Item(map, "BigGold", -2 * side, -3.5f, 0.8f, 4, 400);
        var stone = Item(map, "Stone", 0, 0.5f, 0.5f, 3, 20);
        stone._isStone = true;
        // The gold the stone holds is a root object of its own, outside the map, made a prefab.
        stone._gold = Prefab(Item(null, "Gold", 0, 0, 0.5f, 2.5f, 150).gameObject);
        Item(map, "Bag", -4 * side, 2, 0.4f, 0, 0)._isBag = true;
        Item(map, "Diamond", 5 * side, 1.5f, 0.3f, 1, 500)._isKc = true;
        var pig = Make("Pig", map, -4 * side, -4.3f).AddComponent<PigControl>();
        // speed is side itself, 1 or -1, so it flips with the map.
        pig.speed = side;
        pig.distance = 2;
        pig._render = pig.gameObject.AddComponent<SpriteRenderer>();
        // The pig's diamond is its child, 0.3 above it, and keeps a link back in _pig.
        var pigDiamond = Item(pig.transform, "PigDiamond", 0, 0.3f, 0.4f, 1, 500);
        pigDiamond._isKc = true;
        pigDiamond._pig = pig;
        Tnt(map, 4 * side, -1.5f);
        Tnt(map, 4.8f * side, -2.3f);
        Item(map, "GoldNearTnt", 3.2f * side, -2.4f, 0.4f, 2, 100);
        // The whole map, items included, is marked as a prefab and returned.
        return Prefab(map.gameObject);
    }

    static GoldControl Item(Transform parent, string name, float x, float y, float radius, float streng, float score)
    {
        var item = Make(name, parent, x, y);
        // Every item gets the gold tag, stones, bags and diamonds too; TNT gets its own tag
        // instead.
        item.tag = "gold";
        item.AddComponent<SpriteRenderer>();
        item.AddComponent<CircleCollider2D>().radius = radius;
        var gold = item.AddComponent<GoldControl>();
        gold.streng = streng;
        gold.score = score;
        return gold;
    }

    static void Tnt(Transform map, float x, float y)
    {
        var tnt = Make("TNT", map, x, y);
        tnt.tag = "tnt";
        tnt.AddComponent<CircleCollider2D>().radius = 0.4f;
        // The SpriteRenderer is added and handed to TNTControl in one statement.
        tnt.AddComponent<TNTControl>()._spr = tnt.AddComponent<SpriteRenderer>();
    }

    static void Shop()
    {
        var shop = Make("Shop").AddComponent<ShopManager>();
        shop._coinLb = Label("Coins", shop.transform);
        Button("Next", shop.transform, shop.Next);
        Offer(shop.transform, "BuyBoom", "boom", 50, 150);
        Offer(shop.transform, "BuyStrength", "strength", 100, 250);
        Offer(shop.transform, "BuyRuby", "ruby", 200, 400);
        Offer(shop.transform, "BuyGrass", "grass", 150, 300);
        var video = Make("Video", shop.transform, 0, -3);
        video.AddComponent<SpriteRenderer>();
        // The Video button's click goes straight to videoControl.click, made in the same
        // statement.
        video.AddComponent<UIButton>().onClick = video.AddComponent<videoControl>().click;
    }

    static void Offer(Transform shop, string name, string dataName, int minPrice, int maxPrice)
    {
        // The button starts with no handler; it gets buy at the end, once the itemShopControl
        // exists.
        var button = Button(name, shop, null);
        var item = button.gameObject.AddComponent<itemShopControl>();
        item._dataName = dataName;
        item.minPrice = minPrice;
        item.maxPrice = maxPrice;
        item._lb = Label(name + "Price", button.transform);
        button.onClick = item.buy;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        // The parent is set before the position, so x and y are relative to the parent, or world
        // coordinates with none.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    static GameObject Prefab(GameObject root)
    {
        Engine.Prefab(root);
        return root;
    }

    static UILabel Label(string name, Transform parent, string text = "")
    {
        var label = Make(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static UIButton Button(string name, Transform parent, Action onClick)
    {
        var button = Make(name, parent).AddComponent<UIButton>();
        button.onClick = onClick;
        return button;
    }

    static void SetPrivate(object target, string field, object value)
    {
        // GetField without DeclaredOnly still misses private fields of base classes; a field not
        // found gives null, and SetValue then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
