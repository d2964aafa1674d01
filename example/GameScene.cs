/*
 * Assembles the game's one scene in a fixed order: camera, a Managers object holding every manager
 * component, the board with its cell template and number sprites, the snake with its body and bomb
 * templates, and last the canvas with all UI panels. Templates come from prefab and live objects
 * from new GameObject or child. Each template's components are wired into the fields of the script
 * that uses them, and buttons and toggles are bound to game methods. Private fields are filled by
 * reflection through set. Host.BeginScene and Host.EndScene bracket the whole build.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using UnityEngine.UI;
using GameDeclare;

/// <summary>
/// The game's one scene, built in code as the inspector would have it. Art and sounds are blank
/// placeholders named after what they show; templates are prefabs, kept out of the running scene.
/// No game logic lives here: a button calls the game's own public method.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        Host.BeginScene();
        // Layer 8 gets the name GameGrid here, and the cell template is put on layer 8 further
        // down, so the two numbers must stay equal.
        Host.SetLayerName(8, "GameGrid");

        GameObject cam = new GameObject("Main Camera");
        // For an orthographic camera this value is half the view height, so 6 shows 12 units: from
        // y -1 to y 11 around the camera's y of 5.
        cam.AddComponent<Camera>().orthographicSize = 6;
        cam.transform.position = new Vector3(9.5f, 5, -10);

        GameObject mng = new GameObject("Managers");
        mng.AddComponent<AllCfgGen>();
        mng.AddComponent<PlayerData>();
        AudioMng audio = mng.AddComponent<AudioMng>();
        List<AudioClip> clips = new List<AudioClip>();
        // One clip per EAudioClip value, named by the value's name and ordered as Enum.GetValues
        // returns them, which is by the values' numbers.
        foreach (EAudioClip clip in Enum.GetValues(typeof(EAudioClip)))
        {
            clips.Add(new AudioClip(clip.ToString()));
        }
        audio.m_audioClips = clips.ToArray();
        // Two AudioSources sit on the same object. The first is the main source, which Shell.show
        // reports as music; the second is kept for effects.
        audio.m_mainAudioSource = mng.AddComponent<AudioSource>();
        audio.m_effectAudioSource = mng.AddComponent<AudioSource>();
        mng.AddComponent<MyAds>();
        mng.AddComponent<PlayerCtrl>();
        mng.AddComponent<MatchMng>().m_matchEffectObj = prefab("MatchEffect", typeof(ParticleSystem));
        buildItems(mng.AddComponent<GameItemMng>());
        AnalyticsSum sum = mng.AddComponent<AnalyticsSum>();
        // The tracker is named app_quit and registered in the AnalyticsSum's list, which must
        // already exist on the component.
        AnalyticsTracker tracker = mng.AddComponent<AnalyticsTracker>();
        tracker.eventName = "app_quit";
        sum.m_trackerList.Add(tracker);
        mng.AddComponent<MyCustomAnalyticsEvent>();

        GameMap map = new GameObject("GameMap").AddComponent<GameMap>();
        // SplashTest lives on the map object, and buildUI looks it up there with GetComponent, so
        // it must be added before buildUI runs.
        map.gameObject.AddComponent<SplashTest>();
        // The cell template: sprite, an Animator with a 0.5 s Move state that GameGrid.startMove
        // plays, and a 0.9 box that leaves a 0.1 gap between cells, since GameMap places cells one
        // unit apart.
        GameObject grid = prefab("Grid", typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider));
        grid.layer = 8;
        grid.GetComponent<SpriteRenderer>().sprite = new Sprite("cell");
        grid.GetComponent<Animator>().AddState("Move", 0.5f);
        grid.GetComponent<BoxCollider>().size = new Vector3(0.9f, 0.9f, 1);
        GameGrid gameGrid = grid.AddComponent<GameGrid>();
        gameGrid.m_spriteRender = grid.GetComponent<SpriteRenderer>();
        gameGrid.m_animator = grid.GetComponent<Animator>();
        map.m_gridTemp = grid;
        // n doubles from 1 through 2048 and the loop stops at 4096, giving 12 sprites num1 to
        // num2048 at indices 0 to 11.
        for (int n = 1; n <= 2048; n *= 2)
        {
            map.m_snakeSpriteList.Add(new Sprite("num" + n));
        }

        SnakeIII snake = new GameObject("Snake").AddComponent<SnakeIII>();
        // The snake body template gets a SnakeEffectBody whose renderer and animator fields point
        // at the template's own components.
        GameObject body = prefab("SnakeBody", typeof(SpriteRenderer), typeof(Animator));
        SnakeEffectBody effect = body.AddComponent<SnakeEffectBody>();
        effect.m_spriteRender = body.GetComponent<SpriteRenderer>();
        effect.m_animator = body.GetComponent<Animator>();
        snake.m_xiaoChuEffectTemp = body;
        snake.m_bombPrefab = prefab("Bomb", typeof(ParticleSystem));

        GameObject hudCube = new GameObject("Cube");
        hudCube.transform.position = new Vector3(2, 2, 0);
        // The HUD script gets the main camera, and the map so that buildUI can reach its
        // SplashTest.
        buildUI(hudCube.AddComponent<CubeAndHUD>(), cam.GetComponent<Camera>(), map);
        Host.EndScene();
    }

    /// <summary>
    /// Builds eight block templates, one for each grade from 1 to 128, plus five pickup templates
    /// and two empty root objects for spawned items.
    /// </summary>
    private static void buildItems(GameItemMng items)
    {
        // Width for each block, by index: index i is the block for 2^i, so Block16 is index 4 and
        // has width 3.
        int[] widths = { 1, 2, 2, 2, 3, 3, 3, 4 };
        GameObject[] blocks = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            // 1 << i gives 1, 2, 4, up to 128. The same number becomes the sprite name, the label
            // text and, cast to EBlockGrade, the grade.
            int n = 1 << i;
            GameObject go = prefab("Block" + n, typeof(SpriteRenderer), typeof(BoxCollider));
            go.GetComponent<SpriteRenderer>().sprite = new Sprite("block" + n);
            go.GetComponent<BoxCollider>().size = new Vector3(0.9f, 0.9f, 1);
            // Trigger colliders report overlaps as trigger events instead of pushing against each
            // other.
            go.GetComponent<BoxCollider>().isTrigger = true;
            // The width scales the whole block, so a width-3 block spans 3 by 3 units. The same
            // width goes to setUsseGridWidthCount.
            go.transform.localScale = new Vector3(widths[i], widths[i], 1);
            child(go, "Num", typeof(TextMesh)).GetComponent<TextMesh>().text = n.ToString();
            go.AddComponent<Block>().setUsseGridWidthCount(widths[i]);
            go.GetComponent<Block>().m_BlockGrade = (EBlockGrade)n;
            blocks[i] = go;
        }
        // blocks[i] goes to the field named for 2^i, so the array order and the field names must
        // stay matched.
        items.m_tempBlock_1 = blocks[0];
        items.m_tempBlock_2 = blocks[1];
        items.m_tempBlock_4 = blocks[2];
        items.m_tempBlock_8 = blocks[3];
        items.m_tempBlock_16 = blocks[4];
        items.m_tempBlock_32 = blocks[5];
        items.m_tempBlock_64 = blocks[6];
        items.m_tempBlock_128 = blocks[7];
        items.m_addTime = pickup<AddTime>("AddTime");
        // AddTime and AddScore each get three sprites, from lowest bonus to highest. Coin, SameNum
        // and Invincible get none beyond their own sprite.
        items.m_addTime.GetComponent<AddTime>().m_spList = sprites("time+5", "time+10", "time+15");
        items.m_addScore = pickup<AddScore>("AddScore");
        items.m_addScore.GetComponent<AddScore>().m_spList = sprites("score+100", "score+300", "score+500");
        items.m_coin = pickup<Coin>("Coin");
        items.m_sameNum = pickup<SameNum>("SameNum");
        items.m_invincible = pickup<Invincible>("Invincible");
        // Blocks and other pickups get separate roots, matching GameItemMng's separate
        // clearAllBlock and clearAllOtherItem.
        items.m_blockRoot = new GameObject("Blocks").transform;
        items.m_otherItemRoot = new GameObject("OtherItems").transform;
    }

    /// <summary>
    /// Builds a pickup template: the sprite takes the template's name, the 0.9 trigger box matches
    /// the blocks', and T is added through the constructor's component list.
    /// </summary>
    private static GameObject pickup<T>(string name) where T : Component
    {
        GameObject go = prefab(name, typeof(SpriteRenderer), typeof(BoxCollider), typeof(T));
        go.GetComponent<SpriteRenderer>().sprite = new Sprite(name);
        go.GetComponent<BoxCollider>().size = new Vector3(0.9f, 0.9f, 1);
        go.GetComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    /// <summary>
    /// Builds the canvas and its panels. Only the main panel and, from buildSign, the sign panel
    /// start active; every other panel starts hidden and is shown by UIManager.
    /// </summary>
    private static void buildUI(CubeAndHUD hud, Camera cam, GameMap map)
    {
        UIManager ui = new GameObject("Canvas", typeof(RectTransform)).AddComponent<UIManager>();
        Transform canvas = ui.transform;
        hud.m_cam = cam;
        hud.m_tex = text(canvas, "CubeLabel", "cube");
        SplashTest splash = map.GetComponent<SplashTest>();
        // SplashOn and SplashOff sit straight on the canvas, outside any panel, and call the map's
        // SplashTest.
        button(canvas, "SplashOn", splash.startSp);
        button(canvas, "SplashOff", splash.stopSp);

        GameObject main = panel(canvas, "MainUIPanel", true);
        MainUIPanel mainPanel = main.AddComponent<MainUIPanel>();
        mainPanel.m_animator = main.AddComponent<Animator>();
        // Of the three states, only ToGame is given a follow-on state name, Idle, and a
        // MainUIToGame object.
        mainPanel.m_animator.AddState("ToGame", 0.5f, "Idle", new MainUIToGame());
        mainPanel.m_animator.AddState("Idle", 1f);
        mainPanel.m_animator.AddState("Back", 0.5f);
        // The title's Text gets a TextSpacing effect of 4, which Shell.show detects as a
        // BaseMeshEffect to print glyph positions.
        text(main.transform, "Title", "SNAKE").gameObject.AddComponent<TextSpacing>()._textSpacing = 4;
        multi(main.transform, "Menu", "Merge equal numbers", "合并相同的数字");
        button(main.transform, "Endless", mainPanel.startEndlessGame);
        button(main.transform, "Timed", mainPanel.startTimeGame);
        button(main.transform, "Shop", ui.openShopUI);
        button(main.transform, "Settings", ui.openSettingUI);
        button(main.transform, "Help", ui.openHelpingUI);
        button(main.transform, "Producer", ui.openProductorUI);
        ui.m_mainUIPanel = main;

        GameObject play = panel(canvas, "PlayGameUIPanel", false);
        PlayGameUI playUI = play.AddComponent<PlayGameUI>();
        multi(play.transform, "ScoreLabel", "Score", "分数");
        playUI.m_scoreText = text(play.transform, "Score", "0");
        playUI.m_coinText = text(play.transform, "Coins", "0");
        // The Time text sits under the Clock object, and m_timeObj holds Clock apart from the
        // text.
        playUI.m_timeObj = child(play, "Clock");
        playUI.m_timeText = text(playUI.m_timeObj.transform, "Time", "60");
        // Cool starts inactive. Its one Cool state runs 1 s and carries a CEClose object.
        GameObject cool = child(play, "Cool", typeof(Image), typeof(Animator));
        cool.SetActive(false);
        playUI.m_coolShow = cool.AddComponent<CECoolShow>();
        playUI.m_coolShow.m_showImg = cool.GetComponent<Image>();
        playUI.m_coolShow.m_animator = cool.GetComponent<Animator>();
        playUI.m_coolShow.m_animator.AddState("Cool", 1f, null, new CEClose());
        playUI.m_coolSprites = sprites("cool", "goodlike", "good", "nice", "perfect");
        // The head sprites follow the same order as the skin names in buildShop: cat, panda, dog,
        // taxi, police, sheep.
        playUI.m_headSprites = sprites("cat", "panda", "dog", "taxi", "police", "sheep");
        playUI.m_addScoreTemp = prefab("ScoreFloat", typeof(TextMesh));
        playUI.m_particleTemp = prefab("Particle", typeof(ParticleSystem));
        ui.m_gamePlayUIPanel = play;

        GameObject over = panel(canvas, "GameOverUI", false);
        GameOverUIPanel overPanel = over.AddComponent<GameOverUIPanel>();
        multi(over.transform, "OverTitle", "Game over", "游戏结束");
        overPanel.m_scoreText = text(over.transform, "FinalScore", "0");
        overPanel.m_bestScoreText = text(over.transform, "BestScore", "0");
        overPanel.m_coinText = text(over.transform, "EarnedCoins", "0");
        // The Continue button is kept so that setContinueBtnUsable can turn it off after the
        // round's one continue.
        overPanel.m_continueBtn = button(over.transform, "Continue", overPanel.continueGame);
        button(over.transform, "Replay", overPanel.replayGame);
        button(over.transform, "Back", overPanel.backToMenu);
        ui.m_gameOverPanel = over;

        buildShop(ui, canvas);
        buildSign(ui, canvas);

        GameObject setting = panel(canvas, "SettingUI", false);
        SettingUIPanel settingPanel = setting.AddComponent<SettingUIPanel>();
        multi(setting.transform, "SettingTitle", "Settings", "设置");
        button(setting.transform, "Sound", settingPanel.switchSound);
        button(setting.transform, "Language", settingPanel.switchLanguage);
        button(setting.transform, "SettingClose", ui.closeSettingUI);
        ui.m_settingUI = setting;

        // The help and producer panels have no script of their own; UIManager holds their
        // GameObjects directly and closes them through its own methods.
        ui.m_helpingUI = panel(canvas, "HelpingUI", false);
        multi(ui.m_helpingUI.transform, "HelpText", "Swipe to turn, tap to move the first number to the tail", "滑动转向，点击把第一个数字移到尾部");
        button(ui.m_helpingUI.transform, "HelpClose", ui.closeHelpingUI);
        ui.m_productorUI = panel(canvas, "ProductorUI", false);
        multi(ui.m_productorUI.transform, "ProducerText", "Made by the game team", "制作团队");
        button(ui.m_productorUI.transform, "ProducerClose", ui.closeProductorUI);
    }

    /// <summary>
    /// Builds the shop panel with two toggle groups, six skins and four themes, each item built by
    /// goodsItem and added to the panel's lists.
    /// </summary>
    private static void buildShop(UIManager ui, Transform canvas)
    {
        GameObject shop = panel(canvas, "ShopUIPanel", false);
        ShopUIPanel shopPanel = shop.AddComponent<ShopUIPanel>();
        shopPanel.m_animator = shopAnimator(shop);
        multi(shop.transform, "ShopTitle", "Shop", "商店");
        shopPanel.m_coinText = text(shop.transform, "ShopCoins", "0");
        shopPanel.m_watchADBtn = button(shop.transform, "WatchAD", shopPanel.watchAD);
        shopPanel.m_outBgBtn = button(shop.transform, "ShopBack", shopPanel.backToMainFunc);
        shopPanel.m_unableWatchAD = child(shop, "NoMoreAds");
        multi(shopPanel.m_unableWatchAD.transform, "NoMoreAdsText", "No more ads this hour", "本小时广告已看完");

        // A ToggleGroup lets at most one of its toggles be on, so only one skin can be selected at
        // a time.
        ToggleGroup skins = child(shop, "Skins", typeof(ToggleGroup)).GetComponent<ToggleGroup>();
        // These arrays run in parallel with the ids: index i is id i + 1 and enum value i + 1. For
        // example, i = 2 is Dog, id 3, price 50.
        string[] skinNames = { "Cat", "Panda", "Dog", "Taxi", "Police", "Sheep" };
        int[] skinPrices = { 0, 5, 50, 8, 100, 10 };
        for (int i = 0; i < 6; i++)
        {
            SkinGoods goods = goodsItem<SkinGoods>(skins, skinNames[i], i + 1, skinPrices[i]);
            set(goods, "m_nameType", (ESkinGoods)(i + 1));
            goods.m_chipObj = child(goods.gameObject, skinNames[i] + "Chip");
            goods.m_fullIconObj = child(goods.gameObject, skinNames[i] + "Icon");
            // The listener ignores the new value and calls toggleValue. goods is declared inside
            // the loop, so each lambda captures its own item.
            goods.m_toggle.onValueChanged.AddListener(on => goods.toggleValue());
            shopPanel.m_skinGoodsList.Add(goods);
        }
        ToggleGroup themes = child(shop, "Themes", typeof(ToggleGroup)).GetComponent<ToggleGroup>();
        string[] themeNames = { "PearlWhite", "Black", "DeepBlue", "BlackWhite" };
        // Prices by index, as for skins: i = 1 is Black, id 2, free.
        int[] themePrices = { 40, 0, 60, 80 };
        for (int i = 0; i < 4; i++)
        {
            ThemeGoods goods = goodsItem<ThemeGoods>(themes, themeNames[i], i + 1, themePrices[i]);
            set(goods, "m_themeType", (EThemeGoods)(i + 1));
            goods.m_toggle.onValueChanged.AddListener(on => goods.toggleValue());
            shopPanel.m_themeGoodsList.Add(goods);
        }
        ui.m_shopUIPanel = shop;
    }

    /// <summary>
    /// Makes one shop item as a Toggle child of the group. The price goes into m_count, the state
    /// label starts with empty strings, and the private locked-state object is set by reflection.
    /// </summary>
    private static T goodsItem<T>(ToggleGroup group, string name, int id, int price) where T : ShopGoodsBase
    {
        GameObject go = child(group.gameObject, name, typeof(Toggle));
        T goods = go.AddComponent<T>();
        goods.m_goodsID = id;
        goods.m_count = price;
        goods.m_toggle = go.GetComponent<Toggle>();
        goods.m_toggle.group = group;
        goods.m_multiText = multi(go.transform, name + "State", "", "");
        set(goods, "m_unSelectStateObj", child(go, name + "Locked"));
        return goods;
    }

    /// <summary>
    /// Builds the sign panel, which starts active, with seven day slots, and the hidden gain panel
    /// with its reward-item template.
    /// </summary>
    private static void buildSign(UIManager ui, Transform canvas)
    {
        GameObject sign = panel(canvas, "SignUI", true);
        SignUIPanel signPanel = sign.AddComponent<SignUIPanel>();
        signPanel.m_animator = shopAnimator(sign);
        signPanel.m_headChipList = sprites("pandaChip", "taxiChip", "sheepChip");
        signPanel.m_coinSprite = new Sprite("coin");
        signPanel.m_signItems = new List<SignReword>();
        multi(sign.transform, "SignTitle", "Daily sign-in", "每日签到");
        // Three parallel arrays, one entry per day. For example, day 3 (i = 2) is e_coinMult with
        // count 2 and shows x2; day 7 is e_none with 0 and shows ?.
        ESignRewordType[] types = { ESignRewordType.e_coinCount, ESignRewordType.e_coinCount, ESignRewordType.e_coinMult,
            ESignRewordType.e_coinCount, ESignRewordType.e_coinMult, ESignRewordType.e_headChip, ESignRewordType.e_none };
        int[] counts = { 10, 20, 2, 30, 3, 2, 0 };
        string[] descs = { "+10", "+20", "x2", "+30", "x3", "+2", "?" };
        for (int i = 0; i < 7; i++)
        {
            GameObject day = child(sign, "Day" + (i + 1), typeof(Image));
            SignReword reword = day.AddComponent<SignReword>();
            reword.m_type = types[i];
            // For i = 0 the labels read "Day 1 +10" and "第1天 +10".
            multi(day.transform, "Day" + (i + 1) + "Label", "Day " + (i + 1) + " " + descs[i], "第" + (i + 1) + "天 " + descs[i]);
            // Each day has a DayNClaimed child with a "claimed" text; it is handed to the
            // SignReword as its finish object.
            GameObject claimed = child(day, "Day" + (i + 1) + "Claimed");
            text(claimed.transform, "Claimed", "claimed");
            set(reword, "m_finishObj", claimed);
            set(reword, "m_desc", new List<string>() { descs[i], descs[i] });
            set(reword, "m_iconImg", day.GetComponent<Image>());
            set(reword, "m_rewardCount", counts[i]);
            signPanel.m_signItems.Add(reword);
        }
        button(sign.transform, "Claim", signPanel.gainReword);
        button(sign.transform, "SignClose", signPanel.closePanel);
        ui.m_signUI = sign;

        GameObject gain = panel(canvas, "SignGainUI", false);
        SignGainUI gainUI = gain.AddComponent<SignGainUI>();
        // The gain item is a template. Its Image serves as the icon and a Frame child holds a
        // second Image for the frame.
        GameObject item = prefab("GainItem", typeof(Image));
        SignGainObj gainObj = item.AddComponent<SignGainObj>();
        gainObj.m_multText = multi(item.transform, "Reward", "", "");
        gainObj.m_icon = item.GetComponent<Image>();
        gainObj.m_frameIcon = child(item, "Frame", typeof(Image)).GetComponent<Image>();
        gainUI.m_gainObj = item;
        set(gainUI, "m_animator", shopAnimator(gain));
        set(gainUI, "m_gainParent", child(gain, "GainList"));
        set(gainUI, "m_title", multi(gain.transform, "GainTitle", "", ""));
        set(gainUI, "m_frameSprites", sprites("frame1", "frame2", "frame3", "frame4", "frame5", "frame6", "frame7"));
        button(gain.transform, "GainClose", gainUI.closePanel);
        // Unlike the other panels, UIManager keeps the SignGainUI component here, not its
        // GameObject.
        ui.m_signGainUI = gainUI;
    }

    /// <summary>
    /// The shop, sign and sign-gain panels share this animator setup: two 0.3 s states, Shop+ and
    /// Shop-.
    /// </summary>
    private static Animator shopAnimator(GameObject go)
    {
        Animator animator = go.AddComponent<Animator>();
        animator.AddState("Shop+", 0.3f);
        animator.AddState("Shop-", 0.3f);
        return animator;
    }

    /// <summary>
    /// The object is created with the given component types, and Host.MakePrefab's result is
    /// returned in its place.
    /// </summary>
    private static GameObject prefab(string name, params Type[] components)
    {
        return Host.MakePrefab(new GameObject(name, components));
    }

    private static GameObject child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // With worldPositionStays false, the new object's local transform stays at its default, so
        // it sits at the parent's origin.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Every panel carries a RectTransform. The flag sets whether the panel is active from the
    /// start.
    /// </summary>
    private static GameObject panel(Transform canvas, string name, bool active)
    {
        GameObject go = child(canvas.gameObject, name, typeof(RectTransform));
        go.SetActive(active);
        return go;
    }

    private static Text text(Transform parent, string name, string content)
    {
        Text t = child(parent.gameObject, name, typeof(Text)).GetComponent<Text>();
        t.text = content;
        return t;
    }

    /// <summary>A two-language text: an English and a Chinese Text under one MultiLanText.</summary>
    private static MultiLanText multi(Transform parent, string name, string en, string ch)
    {
        // Both Text children get the same name as the container. The English one is added first
        // and the Chinese one second, so the list's index 0 is English and index 1 is Chinese.
        GameObject go = child(parent.gameObject, name);
        MultiLanText multiText = go.AddComponent<MultiLanText>();
        multiText.m_textCmpList.Add(text(go.transform, name, en));
        multiText.m_textCmpList.Add(text(go.transform, name, ch));
        return multiText;
    }

    private static Button button(Transform parent, string name, UnityAction action)
    {
        // The Button is returned for callers that keep a reference, such as Continue, WatchAD and
        // ShopBack.
        Button b = child(parent.gameObject, name, typeof(Button)).GetComponent<Button>();
        b.onClick.AddListener(action);
        return b;
    }

    private static List<Sprite> sprites(params string[] names)
    {
        // One new Sprite per name, in the order given.
        return new List<Sprite>(Array.ConvertAll(names, n => new Sprite(n)));
    }

    /// <summary>Sets a [SerializeField] private field, as the inspector does.</summary>
    private static void set(object target, string field, object value)
    {
        // The lookup runs on the target's runtime type. If no such field is found, GetField
        // returns null and SetValue throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
