/*
 * Builds the splash and game scenes entirely in code and registers each builder with Engine under
 * its scene name. Each builder creates GameObjects through Make, adds components and fills their
 * serialized fields by reflection through Set. It also wires button listeners and marks template
 * objects such as the enemy, popup and character icon with Engine.MarkPrefab. AdSettingsUrl must
 * be set before GameScene is built, because it is copied into NetworkManager at that moment.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built as Unity would load them: objects in an order in which every Awake,
/// OnEnable and Start finds what it reads, with the serialized fields the scripts use. No art.
/// </summary>
public static class Scenes
{
    /// <summary>Address of the ad settings that NetworkManager loads (file:// or http://), if any.</summary>
    public static string AdSettingsUrl;

    /// <summary>
    /// Must run before any LoadScene of these names. Program calls it right after Engine.Reset.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("SplashScene", BuildSplash);
        Engine.RegisterScene("GameScene", BuildGame);
    }

    static void BuildSplash()
    {
        // SoundController is the first object of the splash scene.
        Add<SoundController>(Make("SoundController"));
        var ga = Make("GAManager");
        // GAManager's googleAnalytics field points at the GoogleAnalyticsV4 added to the same
        // object, which also gets DontDestroyOnLoadObject.
        Set(Add<GAManager>(ga), "googleAnalytics", Add<GoogleAnalyticsV4>(ga));
        Add<DontDestroyOnLoadObject>(ga);

        var splash = Add<SplashScene>(Make("Splash"));
        // The background button is made without a handler, and the splash's OnClickBackground is
        // added on the next line instead.
        var background = Button("SplashBackground", splash.transform, null);
        background.onClick.AddListener(splash.OnClickBackground);
        Set(splash, "_background", background.image);
        // The two logo images go into _ipls in this order, Logo1 first.
        Set(splash, "_ipls", new[] { Add<Image>(Make("Logo1", splash.transform)), Add<Image>(Make("Logo2", splash.transform)) });
    }

    static void BuildGame()
    {
        var cam = Make("Main Camera");
        // The camera gets CameraAspect and PB_Camera, so PB_Camera records its starting position
        // on Awake.
        Add<CameraAspect>(cam);
        Add<PB_Camera>(cam);

        // The field: ground, player, follower and spawner.
        var field = Add<BasePosition>(Make("Field")).transform;
        var ground = Make("Ground", field);
        // The ground is tagged Ground and has a 20 by 1 box collider at local y -3.5.
        ground.tag = "Ground";
        ground.transform.localPosition = new Vector3(0f, -3.5f);
        Add<BoxCollider2D>(ground).size = new Vector2(20f, 1f);

        var playerObject = Make("Player", field);
        // The player starts at local (-2, -2.5), one unit above the ground's centre.
        playerObject.transform.localPosition = new Vector3(-2f, -2.5f);
        var player = Add<PB_Player>(playerObject);
        // The player's rigidbody is kinematic, so it is not moved by the physics engine.
        Add<Rigidbody2D>(playerObject).isKinematic = true;
        Add<BoxCollider2D>(playerObject);
        var playerSprite = Make("Sprite", playerObject.transform);
        Add<SpriteRenderer>(playerSprite);
        Add<Animator>(playerSprite);
        // The fever particle object is created inactive because the third argument of Make is
        // false.
        Add<FeverParticle>(Make("Particle", playerObject.transform, false));
        Add<PlayerAura>(Make("Aura", playerObject.transform));
        // The four helmet and spike effects sit under Field, not under the player. They are public
        // fields assigned directly, while private fields go through Set.
        player._appleHelmetFX = Add<ParticleSystem>(Make("AppleHelmetFX", field));
        player._pineappleHelmetFX = Add<ParticleSystem>(Make("PineappleHelmetFX", field));
        player._appleSpikeFX = Add<ParticleSystem>(Make("AppleSpikeFX", field));
        player._pineappleSpikeFX = Add<ParticleSystem>(Make("PineappleSpikeFX", field));
        Set(player, "_rightAttackEffectPrefab", Effect("RightAttackEffect"));
        Set(player, "_underAttackEffectPrefab", Effect("UnderAttackEffect"));

        // The targeting object's animator and sprite are on its own GameObject.
        var follower = Make("TargetingObject", field);
        var targeting = Add<TargetingObject>(follower);
        Set(targeting, "_animator", Add<Animator>(follower));
        Set(targeting, "_sprite", Add<SpriteRenderer>(follower));

        var spawnerObject = Make("Spawner", field);
        spawnerObject.transform.localPosition = new Vector3(7f, -2.5f);
        var spawner = Add<PB_Spawner>(spawnerObject);
        // The enemy template is created at the root, not under the spawner, and is marked as a
        // prefab before it is handed to the spawner.
        var enemy = Make("Enemy");
        enemy.tag = "Enemy";
        Add<PB_Enemy>(enemy);
        Add<SpriteRenderer>(enemy);
        Add<BoxCollider2D>(enemy).isTrigger = true;
        Engine.MarkPrefab(enemy);
        Set(spawner, "_enemyPrefab", enemy);
        var difficulty = Add<DifficultyWave>(Make("DifficultyWave", spawnerObject.transform));
        Set(spawner, "_difficultyWave", difficulty);
        // There are three levels, passed as name, nextLevelCount, random and waves. Level1, for
        // example, has nextLevelCount 10, is not random, and its first wave has 1 repeat of
        // AppleNormal and PineappleNormal. Only Level3 is random.
        difficulty.waveContainers = new[]
        {
            Waves("Level1", 10, false, Wave(1, DetailEnemyType.AppleNormal, DetailEnemyType.PineappleNormal), Wave(0, DetailEnemyType.AppleWing, DetailEnemyType.PineappleWing)),
            Waves("Level2", 20, false, Wave(0, DetailEnemyType.AppleHelmet, DetailEnemyType.PineappleNormal), Wave(0, DetailEnemyType.PineappleHelmet, DetailEnemyType.AppleWing)),
            Waves("Level3", 30, true, Wave(0, DetailEnemyType.AppleSpike, DetailEnemyType.PineappleSpike, DetailEnemyType.AppleNormal),
                Wave(1, DetailEnemyType.AppleWingSpike, DetailEnemyType.PineappleWingSpike, DetailEnemyType.PineappleHelmet)),
        };
        // Waves creates each container at the root. Here they are moved under DifficultyWave with
        // worldPositionStays false.
        foreach (var container in difficulty.waveContainers) container.transform.SetParent(difficulty.transform, false);

        var backgroundObject = Make("Background");
        var background = Add<BackgroundView>(backgroundObject);
        // Two background tiles are created with index 0 and 1, each scaled to 7.2 by 12.8.
        var tiles = new ScrollBg[2];
        for (int i = 0; i < tiles.Length; i++)
        {
            var tile = Make("Bg" + i, backgroundObject.transform);
            tile.transform.localScale = new Vector3(7.2f, 12.8f, 1f);
            tiles[i] = Add<ScrollBg>(tile);
            tiles[i].index = i;
        }
        Set(background, "_scrollBgs", tiles);

        // The canvas.
        var canvas = Make("Canvas").transform;
        var controller = Add<PB_Controller>(Make("Controller", canvas));
        // The left and right buttons call the controller's handlers and are also stored in its
        // fields.
        Set(controller, "_leftButton", Button("LeftButton", controller.transform, controller.OnDownLeftButton));
        Set(controller, "_rightButton", Button("RightButton", controller.transform, controller.OnDownRightButton));
        Button("ScreenTapButton", controller.transform, controller.OnTapScreen);

        var title = Add<TitleView>(Make("TitleView", canvas));
        title._title = Add<Animator>(Make("Title", title.transform));
        title._titleReward = Button("TitleRewardButton", title.transform, title.OnClickTitleRewardButton);
        // The title reward button starts hidden.
        title._titleReward.gameObject.SetActive(false);
        title._startText = Label("StartText", title.transform, "TAP TO START").gameObject;
        title._characterListButton = Button("CharacterListButton", title.transform, title.OnClickCharacterListButton).gameObject;
        title._tutorialButton = Button("TutorialButton", title.transform, title.OnClickTutorialButton).gameObject;
        title._rankingButton = Button("RankingButton", title.transform, title.OnClickRankingButton).gameObject;

        // Both score boards get their text label from Board.
        var scoreBoard = Board<ScoreBoard>("ScoreBoard", canvas);
        var highScoreBoard = Board<ScoreBoard>("HighScoreBoard", canvas);
        var combo = Make("ComboCounter", canvas);
        var comboText = Label("ComboText", combo.transform, string.Empty);

        var slideBonus = Add<PC_SlideBonus>(Make("SlideBonus", canvas));
        Set(slideBonus, "_bonusNumberText", Label("BonusText", slideBonus.transform, string.Empty));
        var fever = Add<PC_Fever>(Make("FeverGauge", canvas));
        Set(fever, "_feverBg", Add<Image>(Make("FeverBg", fever.transform)));
        Set(fever, "_feverGauge", Add<Image>(Make("Gauge", fever.transform)));
        // FeverCutIn starts inactive, as do the continue, result, pause, character list and debug
        // panels below.
        var cutIn = Add<FeverCutIn>(Make("FeverCutIn", canvas, false));

        var continueView = Add<ContinueView>(Make("ContinueView", canvas, false));
        Set(continueView, "_coinBoard", Board<CoinBoard>("ContinueCoin", continueView.transform));
        Button("ContinueRetryButton", continueView.transform, continueView.OnClickRetryButton);
        Button("ContinueResultButton", continueView.transform, continueView.OnClickResultButton);

        var resultView = Add<ResultView>(Make("ResultView", canvas, false));
        Set(resultView, "_scoreBoard", Board<ScoreBoard>("ResultScore", resultView.transform));
        Set(resultView, "_bestScoreImage", Add<Image>(Make("BestScore", resultView.transform)).gameObject);
        Set(resultView, "_coinBoard", Board<CoinBoard>("ResultCoin", resultView.transform));
        Button("TwitterButton", resultView.transform, resultView.OnClickTwitterButton);
        Button("FacebookButton", resultView.transform, resultView.OnClickFacebookButton);
        Button("ReviewButton", resultView.transform, resultView.OnClickReviewButton);
        Button("ResultRankingButton", resultView.transform, resultView.OnClickRankingButton);
        var resultEnemy = Make("ResultEnemy", canvas);
        Add<Animator>(resultEnemy);

        var pauseView = Add<PauseView>(Make("PauseView", canvas, false));
        Button("PauseResumeButton", pauseView.transform, pauseView.OnClickRestartButton);
        Button("PauseRetryButton", pauseView.transform, pauseView.OnClickRetryButton);
        Button("PauseTitleButton", pauseView.transform, pauseView.OnClickTitleButton);
        var pauseButton = Button("PauseButton", canvas, null);

        var list = Add<CharacterListView>(Make("CharacterListView", canvas, false));
        Set(list, "_grid", Make("Grid", list.transform).transform);
        Set(list, "_coinNumber", Board<CoinBoard>("ListCoin", list.transform));
        Set(list, "_coinButton", Button("CoinButton", list.transform, list.OnClickCoinButton));
        Set(list, "_rewardButton", Button("RewardButton", list.transform, list.OnClickCoinButton));
        Button("ReturnButton", list.transform, list.OnClickReturnButton);
        // The character icon template gets its Image before Button(iconObject, ...), the overload
        // that adds no Image of its own.
        var iconObject = Make("CharacterIcon");
        var icon = Add<CharacterIcon>(iconObject);
        Add<Image>(iconObject);
        Set(icon, "_iconButton", Button(iconObject, icon.OnClickCharacterIcon));
        var price = Make("Price", iconObject.transform);
        Add<Image>(price);
        Set(icon, "_priceImage", price);
        Set(icon, "_priceText", Label("PriceText", price.transform, string.Empty));
        // The icon is marked as a prefab only after its price children exist, so it is marked with
        // all its children in place.
        Engine.MarkPrefab(iconObject);
        Set(list, "_characterIconPrefab", iconObject);

        Add<GameStartFadeIn>(Make("GameStartFadeIn", canvas));

        var popupManager = Add<PopupManager>(Make("PopupManager", canvas));
        Set(popupManager, "_panel", (RectTransform)Make("PopupPanel", popupManager.transform).transform);
        var popupObject = Make("Popup");
        var popup = Add<Popup>(popupObject);
        Set(popup, "textTitle", Add<Image>(Make("PopupTitle", popupObject.transform)));
        Set(popup, "_animator", Add<Animator>(popupObject));
        Button("YesButton", popupObject.transform, popup.OnClickYesButton);
        Button("NoButton", popupObject.transform, popup.OnClickNoButton);
        Engine.MarkPrefab(popupObject);
        Set(popupManager, "_popup", popupObject);

        var tutorialObject = Make("Tutorial");
        var tutorial = Add<Tutorial>(tutorialObject);
        // Three tutorial figures are made, and only the first (i == 0) starts active.
        tutorial.tutorialFig = new GameObject[3];
        for (int i = 0; i < tutorial.tutorialFig.Length; i++)
        {
            tutorial.tutorialFig[i] = Make("TutorialFig" + (i + 1), tutorialObject.transform, i == 0);
            Add<Image>(tutorial.tutorialFig[i]);
        }
        Button("TutorialNextButton", tutorialObject.transform, tutorial.ChangeFig);
        Engine.MarkPrefab(tutorialObject);
        // The tutorial template is also registered as the resource Tutorial/Tutorial, so it can be
        // loaded by that path.
        Engine.RegisterResource("Tutorial/Tutorial", tutorialObject);

        var development = Add<DevelopmentOnlyObject>(Make("DevelopmentOnly", canvas)).transform;
        var debugOpenButton = Button("DebugButton", development, null);
        // Each DebugField call makes one input field and its reset button inside the debug panel.
        var debug = Add<DebugManager>(Make("DebugPanel", development, false));
        debug.message = Label("DebugMessage", debug.transform, string.Empty);
        debug.gravityScaleText = DebugField("GravityField", debug, debug.OnChangeGravityValue, debug.SetGravityDefault);
        debug.jumpNormalText = DebugField("NormalJumpField", debug, debug.OnChangeNormalJumpPower, debug.SetNormalJumpDefault);
        debug.jumpHighText = DebugField("HighJumpField", debug, debug.OnChangeHighJumpPower, debug.SetHighJumpDefault);
        debug.jumpLowText = DebugField("LowJumpField", debug, debug.OnChangeLowJumpPower, debug.SetLowJumpDefault);
        debug.jumpTramplingText = DebugField("TramplingJumpField", debug, debug.OnChangeTramplingJumpPower, debug.SetTramplingJumpDefault);
        debug.spawnTextl = DebugField("SpawnField", debug, debug.OnChangeSpawnValue, debug.SetEnemySpawnDefault);
        debug.enemySpeedText = DebugField("EnemySpeedField", debug, debug.OnChangeEnemySpeedValue, debug.SetEnemySpeedDefault);
        debug.divingPowerText = DebugField("DivingSpeedField", debug, debug.OnChangeDivingSpeedValue, debug.SetDivingSpeedDefault);
        debug.retryToggle = Add<Toggle>(Make("RetryToggle", debug.transform));
        // The toggle's new value is ignored. The handler is just told that the value changed.
        debug.retryToggle.onValueChanged.AddListener(on => debug.OnChangeInfinityRetryValue());
        Button("DebugCloseButton", debug.transform, debug.Close);

        // The game controller, after the player, the controls and the background.
        var game = Add<PB_GameController>(Make("GameController"));
        game._scoreBoard = scoreBoard;
        game._highScoreBoard = highScoreBoard;
        game._comboCountContainer = combo;
        game._comboCountText = comboText.gameObject;
        game._player = player;
        game._debugManager = debug;
        Set(game, "_slideBonus", slideBonus);
        Set(game, "_continueView", continueView);
        Set(game, "_resultView", resultView);
        Set(game, "_pauseView", pauseView);
        Set(game, "_pauseButton", pauseButton.gameObject);
        Set(game, "_feverGauge", fever);
        Set(game, "_background", background);
        Set(game, "_resultEnemy", resultEnemy);
        Set(game, "_cutin", cutIn);
        Set(game, "_titleView", title);
        Set(game, "_characterList", list);
        Set(game, "_targetingObject", targeting);
        // The pause and debug buttons were created with no handler because the game controller did
        // not exist yet, and are wired here.
        pauseButton.onClick.AddListener(game.OnClickPauseButton);
        debugOpenButton.onClick.AddListener(game.OpenDebug);

        // The services.
        Set(Add<NetworkManager>(Make("NetworkManager")), "_adSettingsUrl", AdSettingsUrl);
        // Each ad network component sits on its own child of AdController and is stored in the
        // matching AdController field.
        var adController = Add<AdController>(Make("AdController"));
        var ads = adController.transform;
        Set(adController, "maioUser", Add<MaioUser>(Make("MaioUser", ads)));
        Set(adController, "admobInste", Add<AdMobInterstatial>(Make("AdmobInterstitial", ads)));
        Set(adController, "adxInste", Add<AdMobInterstatial>(Make("AdxInterstitial", ads)));
        Set(adController, "admobBanner", Add<AdmobBanner>(Make("AdmobBanner", ads)));
        Set(adController, "admobRectangleBanner", Add<AdmobBanner>(Make("AdmobRectangle", ads)));
        Set(adController, "adxBanner", Add<AdmobBanner>(Make("AdxBanner", ads)));
        Set(adController, "adxRectangleBanner", Add<AdmobBanner>(Make("AdxRectangle", ads)));
        Set(adController, "fanBanner", Add<FacebookAdView>(Make("FanBanner", ads)));
        Set(adController, "fanRectangle", Add<FacebookAdView>(Make("FanRectangle", ads)));
        Set(adController, "adgBannerAndInterstitial", Add<ADGBannerAndInterstitial>(Make("ADGBannerAndInterstitial", ads)));
        Set(adController, "adgRectangle", Add<ADGRectangle>(Make("ADGRectangle", ads)));
        Set(adController, "imobileInterstitial", Add<ImobileFullScreenAd>(Make("ImobileInterstitial", ads)));
        Add<RankingController>(Make("RankingController"));
        Add<SNSController>(Make("SNSController"));
        Add<AdbirxManager>(Make("AdbirxManager"));

        // The selector is a child of a RemoteAd object made inline.
        var selector = Add<RemoteAdPercentageSelector>(Make("RemoteAdPercentageSelector", Make("RemoteAd").transform));
        // One RemoteAdVisibleChecker is created for each platform name. Its type field is set to
        // that name, and its version to the application's version.
        foreach (var platform in new[] { "iOS", "android" })
        {
            var checker = Add<RemoteAdVisibleChecker>(Make(platform, selector.transform));
            Set(checker, "appName", "runner");
            Set(checker, "version", Application.version);
            Set(checker, "type", platform);
            Set(checker, "fallBackURL", "http://miveno.example/works.html");
        }
        // The fallback button opens the selector's fallback address.
        Button("FallBackButton", canvas, selector.OpenFallBackURL);
    }

    // ---------------------------------------------------------------- helpers

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        // Make parents with worldPositionStays false, so the new object keeps default local
        // position, rotation and scale under its parent.
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        // Objects are deactivated only after parenting, and only when asked.
        if (!active) go.SetActive(false);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    /// <summary>Sets a serialized field, private ones too, as the scene file would.</summary>
    static void Set(Component target, string field, object value)
    {
        // Set walks from the runtime type up through its base types with DeclaredOnly, so private
        // fields declared on a base class are found too.
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (f == null) continue;
            // The value is set without conversion. FieldInfo.SetValue throws ArgumentException
            // when its type does not fit the field.
            f.SetValue(target, value);
            return;
        }
        // Reached only when no class in the chain declares the field.
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>
    /// This overload makes a new object and gives it an Image before the Button.
    /// </summary>
    static Button Button(string name, Transform parent, UnityAction onClick)
    {
        var go = Make(name, parent);
        Add<Image>(go);
        return Button(go, onClick);
    }

    /// <summary>
    /// This overload adds only the Button, to an object that already has its graphic. A null
    /// onClick adds no listener.
    /// </summary>
    static Button Button(GameObject go, UnityAction onClick)
    {
        var button = Add<Button>(go);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static Text Label(string name, Transform parent, string text)
    {
        var label = Add<Text>(Make(name, parent));
        label.text = text;
        return label;
    }

    /// <summary>A score or coin board with its text.</summary>
    static T Board<T>(string name, Transform parent) where T : Component
    {
        var board = Add<T>(Make(name, parent));
        // The label field is _scoreText for ScoreBoard and coinText for any other type. The label
        // is named after the board, so ResultScore gets ResultScoreText.
        Set(board, typeof(T) == typeof(ScoreBoard) ? "_scoreText" : "coinText", Label(name + "Text", board.transform, string.Empty));
        return board;
    }

    static GameObject Effect(string name)
    {
        // Effects are created at the root and marked as prefabs.
        var effect = Make(name);
        Add<EffectAnimation>(effect);
        Add<SpriteRenderer>(effect);
        Engine.MarkPrefab(effect);
        return effect;
    }

    static WaveContainer Waves(string name, int nextLevelCount, bool random, params PB_SpawnerWave[] waves)
    {
        var container = Add<WaveContainer>(Make(name));
        container.nextLevelCount = nextLevelCount;
        container.random = random;
        container.waves = waves;
        return container;
    }

    static PB_SpawnerWave Wave(int repeats, params DetailEnemyType[] enemies)
    {
        // repeats and enemies are stored as given, with no check.
        return new PB_SpawnerWave { repeats = repeats, enemies = enemies };
    }

    /// <summary>An input field that hands itself to its handler on end of edit, and its reset button.</summary>
    static InputField DebugField(string name, DebugManager debug, Action<InputField> onEndEdit, UnityAction reset)
    {
        // The end-of-edit listener ignores the text and passes the field itself. The reset
        // button's name replaces Field, so GravityField gets GravityDefaultButton.
        var field = Add<InputField>(Make(name, debug.transform));
        field.onEndEdit.AddListener(text => onEndEdit(field));
        Button(name.Replace("Field", "DefaultButton"), debug.transform, reset);
        return field;
    }
}
