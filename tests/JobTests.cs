/*
 * Drives the game end to end through the GameTest helpers, with one fact per feature. Each test
 * loads the splash or plays from the title, sends player commands with Do, and advances frames
 * with Engine.Step, RunSeconds or RunUntil. It then checks what shows by finding objects by name,
 * what happened by searching the engine log for sounds, analytics hits and ad calls, and what was
 * kept through PlayerData. The tests share static state that the base class resets before each
 * test and restores after it (the engine, plugin statics, Constants), and parallel runs are
 * switched off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test for each job of the game, run as the player runs it.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void Splash_FadesInAndATapSkipsTheHoldBeforeTheGameLoads()
    {
        // Loads the splash alone, so the test decides when the tap comes instead of waiting for
        // GameScene.
        SceneManager.LoadScene("SplashScene");
        Engine.Step();
        // By 1.3 s the first logo is fully faded in, and the splash has sent its screen hit and
        // played its voice.
        Engine.RunSeconds(1.3f);
        Assert.Equal(1f, GameObject.Find("Logo1").GetComponent<Image>().color.a);
        Assert.True(Logged("GA hit: screen Splash"));
        Assert.True(Logged("play Sound/VOICE/PPAP_01"));

        // The tap ends the hold, so GameScene must be the active scene within 0.95 s of it.
        Do("click SplashBackground");
        Engine.RunSeconds(0.95f);
        Assert.Equal("GameScene", SceneManager.ActiveSceneName);
    }

    [Fact]
    public void Title_ShowsAfterTheFadeAndOffersTheRewardFromTheFifthShowing()
    {
        // This is the first showing of the title: the fade object is gone, the title controls are
        // up and the title music and voice have played, but there is no reward button.
        StartToTitle();
        Assert.Null(GameObject.Find("GameStartFadeIn"));
        Assert.NotNull(GameObject.Find("StartText"));
        Assert.NotNull(GameObject.Find("CharacterListButton"));
        Assert.True(Logged("play Sound/BGM/bgm_004"));
        Assert.True(Logged("play Sound/VOICE/IhaveaPen"));
        Assert.Null(GameObject.Find("TitleRewardButton"));

        // Three rounds bring the title to its fourth showing, still without the button; one more
        // round makes the fifth showing, which offers it.
        for (int i = 0; i < 3; i++) PlayRound();
        Assert.Null(GameObject.Find("TitleRewardButton"));
        PlayRound();
        Assert.NotNull(GameObject.Find("TitleRewardButton"));
    }

    [Fact]
    public void Tutorial_StepsThroughItsFiguresAndIsSavedFinished()
    {
        StartToTitle();
        // A fresh prefs folder has no finished tutorial, so the first title opens it at figure 1.
        Assert.NotNull(GameObject.Find("TutorialFig1"));
        // Each Next click moves to the following figure; the third click closes the tutorial and
        // saves it as finished.
        Do("click TutorialNextButton");
        Assert.Null(GameObject.Find("TutorialFig1"));
        Assert.NotNull(GameObject.Find("TutorialFig2"));
        Do("click TutorialNextButton");
        Do("click TutorialNextButton");
        Assert.Null(GameObject.Find("Tutorial(Clone)"));
        Assert.True(PlayerData.LoadHasTutorialFinished());

        // The title's tutorial button reopens it at the first figure.
        Do("click TutorialButton");
        Assert.NotNull(GameObject.Find("TutorialFig1"));
    }

    [Fact]
    public void Play_LeftJumpsThenDives_AFailedDiveStuns_AndAnEnemyKillsTheStandingPlayer()
    {
        StartPlaying();
        var player = PB_Player.instance;
        // The first press jumps: 0.1 s later the player is above -2.4 and the button shows the
        // dive sprite.
        Do("click LeftButton");
        Engine.RunSeconds(0.1f);
        Assert.True(player.IsJumping());
        Assert.True(player.transform.position.y > -2.4f);
        Assert.Equal("Controller_Button_dive_01", Sprite("LeftButton"));

        // A second press in the air dives; landing from a dive with no enemy under the player
        // leaves it stunned, and the button goes back to the jump sprite.
        Do("click LeftButton");
        Assert.True(player.IsDiving());
        RunUntil(() => !player.IsJumping(), 1f);
        Assert.Equal("Stunned", player._anim.stateName);
        Assert.Equal("Controller_Button_Jump_02", Sprite("LeftButton"));

        // Left standing, the player is killed within 5 s, and the log and the result fruit show
        // that the enemy was an apple.
        RunUntil(() => Game.state == GameState.Dead, 5f);
        Assert.True(Logged("Spawn AppleNormal"));
        Assert.Equal(FruitType.Apple, Game._resultFruitType);
    }

    [Fact]
    public void Score_CountsKillsAndCombo_SlidesTheBonusIn_AndSavesTheHighScore()
    {
        StartPlaying();
        // KillEnemy is called directly, so no contact is needed. Ten kills are expected to give
        // 20: the ten kills plus the +10 bonus shown, with a combo of 10.
        for (int i = 0; i < 10; i++) Game.KillEnemy(FruitType.Apple);
        Assert.Equal(20, Game._score);
        Assert.Equal("10", Text("ComboText"));
        Assert.Equal("+10", Text("BonusText"));
        // The high score updates during play: the board pads it to five digits and saved slot 0
        // holds it.
        Assert.Equal("00020", Text("HighScoreBoardText"));
        Assert.Equal(20, PlayerData.LoadHighScore(0));
        // The voice plays once across the ten kills, not once per kill.
        Assert.Equal(1, LogCount("play Sound/VOICE/Ididit_02"));
    }

    [Fact]
    public void Fever_CutsInThenEveryContactKills_HurriesUpAndEnds()
    {
        StartPlaying();
        // Thirty kills start fever, but the state becomes FeverCutIn only after one more frame.
        for (int i = 0; i < 30; i++) Game.KillEnemy(FruitType.Apple);
        Engine.Step();
        Assert.Equal(GameState.FeverCutIn, Game.state);
        Assert.NotNull(GameObject.Find("FeverCutIn"));
        // The cut-in gives way to Fever within 1.5 s, bringing the particles and the fever
        // background.
        RunUntil(() => Game.state == GameState.Fever, 1.5f);
        Assert.NotNull(GameObject.Find("Particle"));
        Assert.Equal("Background/BackGround_Fever_01", Sprite("Bg0"));

        var score = Game._score;
        // An enemy placed on the player touches it on the next frame; in fever that contact scores
        // one point instead of ending play.
        SpawnEnemy(EnemyType.Spike, FruitType.Pineapple, PB_Player.instance.transform.position);
        Engine.Step();
        Assert.Equal(score + 1, Game._score);
        Assert.Equal(GameState.Fever, Game.state);
        var colors = new HashSet<string>();
        // The colour is read before each of ten steps, and more than one distinct value means the
        // player flashes.
        for (int i = 0; i < 10; i++, Engine.Step()) colors.Add(PB_Player.instance.sprite.color.ToString());
        Assert.True(colors.Count > 1);

        // After 13 s more, the hurry-up sound has played and the background switches between
        // exactly two sprites over 30 frames; fever then ends within 2 s.
        Engine.RunSeconds(13f);
        Assert.True(Logged("Sound/SE/se_011"));
        var backgrounds = new HashSet<string>();
        for (int i = 0; i < 30; i++, Engine.Step()) backgrounds.Add(Sprite("Bg0"));
        Assert.Equal(2, backgrounds.Count);
        RunUntil(() => Game.state != GameState.Fever, 2f);
    }

    [Fact]
    public void Background_ScrollsDuringPlayAndChangesAfterAHundredKills()
    {
        StartPlaying();
        // The first background tile moves left during half a second of play.
        var tile = GameObject.Find("Bg0").transform;
        var x = tile.position.x;
        Engine.RunSeconds(0.5f);
        Assert.True(tile.position.x < x);

        // A hundred kills, alternating apple and pineapple, switch the tile to the next
        // background.
        for (int i = 0; i < 100; i++) Game.KillEnemy(i % 2 == 0 ? FruitType.Apple : FruitType.Pineapple);
        Assert.Equal("Background/BackGround_Next", Sprite("Bg0"));
    }

    [Fact]
    public void Follower_ReplaysThePlayersHeightFiveFramesLate()
    {
        PlayerData.SaveCoin(3000);
        StartToTitle();
        // The follower object exists only after character 2 is unlocked.
        Assert.Null(GameObject.Find("TargetingObject"));
        Game.UnlockCharacter(2);
        var follower = GameObject.Find("TargetingObject").transform;
        TapToPlay();

        Do("click LeftButton");
        var heights = new List<float>();
        for (int i = 0; i < 20; i++)
        {
            Engine.Step();
            heights.Add(PB_Player.instance.transform.localPosition.y);
            // From the sixth frame after the jump, the follower's local height must equal the
            // player's height five frames earlier minus 1.5, to three decimals. For example, at i
            // = 7 it matches heights[2] - 1.5.
            if (i >= 5) Assert.Equal(heights[i - 5] - 1.5f, follower.localPosition.y, 3);
        }
    }

    [Fact]
    public void Continue_RetriesForCoinsOnceARound()
    {
        // With 600 coins and no input, the player dies and the continue view appears within 10 s
        // with no enemy left.
        PlayerData.SaveCoin(600);
        StartPlaying();
        RunUntil(() => Game.state == GameState.Continue, 10f);
        Assert.False(PB_Spawner.instance.IsEnemyRemaining());
        Assert.Equal("600", Text("ContinueCoinText"));

        // Retrying resumes play, costs 500 coins (600 down to 100) and closes the continue view.
        Do("click ContinueRetryButton");
        Engine.Step();
        Assert.Equal(GameState.Game, Game.state);
        Assert.Equal(100, Game.coin);
        Assert.Null(GameObject.Find("ContinueView"));

        // The next death must reach Result directly, since a second Continue would keep RunUntil
        // from ever seeing Result.
        RunUntil(() => Game.state == GameState.Result, 15f);
        Assert.True(Logged("GA hit: screen Result"));
    }

    [Fact]
    public void Result_PaysTheScoreInCoinsAndATapGoesBackToTheTitle()
    {
        StartPlaying();
        // Four kills give 4. The first result shows the best score and sends a score event for
        // character 0 with 4 as label and value, but no rating prompt.
        for (int i = 0; i < 4; i++) Game.KillEnemy(FruitType.Apple);
        DieToResult();
        Assert.Null(MobileNativeRateUs.Current);
        Assert.NotNull(GameObject.Find("BestScore"));
        Assert.Equal("00004", Text("ResultScoreText"));
        Assert.True(Logged("GA hit: event category=Score action=Character_0 label=4 value=4"));
        // Coins are paid about 1.1 s into the result: 4 coins for a score of 4.
        Engine.RunSeconds(1.1f);
        Assert.Equal(4, Game.coin);
        Assert.Equal("4", Text("ResultCoinText"));

        Do("click ScreenTapButton");
        Assert.Equal(GameState.Home, Game.state);
        Assert.Null(GameObject.Find("ResultView"));

        // Counting the first round, round 2 shows no interstitial and round 3 shows one; round 4
        // still has no rating prompt, and round 5 opens it.
        PlayRound();
        Assert.Equal(0, LogCount("interstitial shown"));
        PlayRound();
        Assert.Equal(1, LogCount("interstitial shown"));
        PlayRound();
        Assert.Null(MobileNativeRateUs.Current);
        PlayRound();
        Assert.NotNull(MobileNativeRateUs.Current);
        // Answer 1 opens the store page and saves that the review was done.
        Do("answer 1");
        Assert.True(Logged("OpenURL https://play.google.com/store/apps/details?id=com.miveno.ppap"));
        Assert.True(PlayerData.LoadHasDoneReview());
    }

    [Fact]
    public void Share_WritesAScreenshotAndPostsIt_AndReviewOpensTheStore()
    {
        StartPlaying();
        DieToResult();
        Do("click TwitterButton");
        Engine.Run(2);
        // image.png in the data folder must start with the four PNG signature bytes.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(Path.Combine(DataPath, "image.png")).Take(4));
        Assert.True(Logged("Twitter post: PPAPで遊ぼう！"));
        // Facebook posts the same file by its full path.
        Do("click FacebookButton");
        Engine.Run(2);
        Assert.True(Logged("Facebook post: " + Path.Combine(DataPath, "image.png")));
        Do("click ReviewButton");
        Assert.True(Logged("OpenURL https://play.google.com/store/apps/details?id=com.miveno.ppap"));
    }

    [Fact]
    public void Ranking_SubmitsAHigherScoreOnceAndShowsTheBoards()
    {
        StartPlaying();
        // The ranking button submits the score of 3 to the first leaderboard and saves it as the
        // last submitted high score.
        for (int i = 0; i < 3; i++) Game.KillEnemy(FruitType.Pineapple);
        DieToResult();
        Do("click ResultRankingButton");
        Assert.True(Logged("Leaderboard YOUR_RANKING_ID_1 score submitted: 3"));
        Assert.Equal(3, PlayerData.LoadLastRankingHighScore(0));

        // From the title, the ranking button shows the boards again but submits nothing new,
        // because 3 is not above the saved 3.
        Engine.RunSeconds(1.1f);
        Do("click ScreenTapButton");
        Do("click RankingButton");
        Assert.Equal(1, LogCount("score submitted"));
        Assert.Equal(2, LogCount("Leaderboards shown"));
    }

    [Fact]
    public void Pause_StopsTimeWithTheRectangle_ResumesRetriesOrGoesToTheTitle()
    {
        // AdSettings rewrites these rectangle weights in the shipped file and serves it as a file
        // URL. Zero weights for two networks leave AdMob as the only choice.
        Scenes.AdSettingsUrl = AdSettings("rect_adgen", "0", "rect_fan", "0", "rect_admob", "1");
        StartPlaying();
        Do("click PauseButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Logged("AdMob MediumRectangle shown at Top: YOUR_ADMOB_RECTANGLE_UNIT_ID"));
        // Resume sets the time scale back to 1 and hides the rectangle.
        Do("click PauseResumeButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Logged("AdMob MediumRectangle hidden"));

        Game.KillEnemy(FruitType.Apple);
        // The pause command opens the pause view from outside. Retry from that view restarts play
        // with the score back to 0 from 1.
        Do("pause");
        Assert.NotNull(GameObject.Find("PauseView"));
        Do("resume");
        Do("click PauseRetryButton");
        Assert.Equal(GameState.Game, Game.state);
        Assert.Equal(0, Game._score);

        Do("click PauseButton");
        // Leaving for the title from pause must also put the time scale back to 1.
        Do("click PauseTitleButton");
        Assert.Equal(GameState.Home, Game.state);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Characters_UnlocksForItsPriceSelectsAndOffersTheRewardForATooDearOne()
    {
        PlayerData.SaveCoin(1500);
        StartToTitle();
        Do("click CharacterListButton");
        Engine.Step();
        // Icon 2 unlocks and selects character 1 for 1000 coins (1500 down to 500), logs the
        // purchase and swaps the player's animator.
        Do("click CharacterIcon(Clone) 2");
        Assert.Equal(1, Game.SelectPlayerIndex);
        Assert.Equal(500, Game.coin);
        Assert.True(Logged("GA hit: event category=Buy action=Character_1"));
        Assert.Equal("Animations/Player New Year", PB_Player.instance._anim.runtimeAnimatorController.name);

        Do("click CharacterIcon(Clone) 1");
        Assert.Equal(0, Game.SelectPlayerIndex);
        // Icon 3 costs more than the 500 coins left, so the selection stays at 0 and the reward
        // popup opens.
        Do("click CharacterIcon(Clone) 3");
        Assert.Equal(0, Game.SelectPlayerIndex);
        Assert.Equal("UI_AdTitle01_en", Sprite("PopupTitle"));
        Assert.False(Engine.Objects.Where(g => g.name == "CharacterIcon(Clone)").ElementAt(4).GetComponent<Button>().interactable);
    }

    [Fact]
    public void RewardVideo_PaysCoinsAndStartsTheCooldown()
    {
        StartToTitle();
        Do("click CharacterListButton");
        Engine.Step();
        Do("click CoinButton");
        var adController = GameObject.Find("AdController");
        // Sends the plugin's loaded event to the ad controller by SendMessage, so the popup can
        // offer the video.
        adController.SendMessage("onAppLovinEventReceived", "LOADEDREWARDED");
        Engine.Step();
        Assert.Equal("UI_AdTitle01_en", Sprite("PopupTitle"));
        Do("click NoButton");
        Engine.RunSeconds(1.2f);
        Assert.Null(GameObject.Find("Popup(Clone)"));
        Do("click CoinButton");
        // Watching pays 500 coins, saves the watch time as now and disables the coin button for
        // the cooldown.
        Do("click YesButton");
        Engine.Step();
        Assert.True(Logged("AppLovin rewarded video watched"));
        Assert.Equal(500, Game.coin);
        Assert.True((DateTime.Now - PlayerData.LoadLastViewMovieTime()).TotalMinutes < 1);
        Assert.False(GameObject.Find("CoinButton").GetComponent<Button>().interactable);
        Engine.RunSeconds(1.2f);
        Assert.Null(GameObject.Find("Popup(Clone)"));

        // A video closed before it stopped pays nothing, but the next one is loaded.
        typeof(AppLovin).GetField("ready", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        adController.SendMessage("onAppLovinEventReceived", "HIDDENREWARDED");
        Engine.Step();
        Assert.True(AppLovin.IsIncentInterstitialReady());
        Assert.Equal(500, Game.coin);

        // Rewards that an ad thread reports while frames run are each paid once.
        var adThread = new Thread(() => { for (int i = 0; i < 200; i++) { Game.MovieAdSuccess(); Thread.Sleep(0); } });
        adThread.Start();
        while (adThread.IsAlive) Engine.Step();
        Engine.Step();
        Assert.Equal(500 + 200 * 500, Game.coin);
    }

    [Fact]
    public void Ads_ShowTheWeightedBannerAndFallBackWhenItFails()
    {
        // With banner weights 0, 1 and 100 and the random seed fixed at 1 by the base class, the
        // FAN banner is expected.
        Scenes.AdSettingsUrl = AdSettings("banr_adgen", "0", "banr_admob", "1", "banr_fan", "100");
        StartToTitle();
        Assert.True(Logged("FAN BANNER_HEIGHT_50 shown"));
        var fan = GameObject.Find("FanBanner").GetComponent<FacebookAdView>();
        // Makes the FAN banner's private ad view report a failure; AdMob's banner then takes over.
        Field<AudienceNetwork.AdView>(fan, "adView").AdViewDidFailWithError("no fill");
        Assert.True(Logged("AdMob Banner shown at Top: YOUR_ADMOB_BANNER_UNIT_ID"));

        AdController.instance.ShowInterstatial();
        Assert.Equal(1, LogCount("interstitial shown"));
        Do("pause");
        Do("resume");
        // Pause and resume bring a second ad initialization.
        Assert.Equal(2, LogCount("NetworkManager - InitializedAd"));
    }

    [Fact]
    public void RemoteAdCheck_AsksTheServerAndOpensTheFallback()
    {
        // The ad server listens on a port the system picks, and the proxy is pointed at it instead
        // of the base class's closed port.
        var server = RemoteAdServer.Start(0, Repo("stubs/RemoteAdServer/percentages.tsv"));
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((System.Net.IPEndPoint)server.LocalEndpoint).Port);
        StartToTitle();
        var selector = GameObject.Find("RemoteAdPercentageSelector").GetComponent<RemoteAdPercentageSelector>();
        // The answer arrives in real time, so frames are stepped with short sleeps until the
        // selector is initialized.
        RunUntilAnswered(() => selector.Initialized);
        Engine.Step();
        Assert.Equal(70, selector.Percentage);
        Assert.True(Logged("RemoteAd/RemoteAdPercentageSelector 70 runner 1.0 android"));
        Do("click FallBackButton");
        Assert.True(Logged("OpenURL http://miveno.example/works.html"));
        server.Stop();
    }

    [Fact]
    public void AnalyticsAndSessions_LogScreensAndFollowTheAppInAndOut()
    {
        // Screens can be logged before any scene is loaded.
        GAManager.Instance.LogScreen("Title");
        Assert.True(Logged("GA hit: screen Title"));
        StartToTitle();
        Assert.True(Logged("GA hit: screen Splash"));
        // Starting the game begins one session; the pause command ends it and resume begins a
        // second.
        Assert.Equal(1, LogCount("Adbrix session started"));
        Do("pause");
        Assert.True(Logged("Adbrix session ended"));
        Do("resume");
        Assert.Equal(2, LogCount("Adbrix session started"));
    }

    [Fact]
    public void DebugPanel_ChangesLiveValuesAndResetsThem()
    {
        StartToTitle();
        // The debug panel stops time while it is open.
        Do("click DebugButton");
        Assert.Equal(0f, Time.timeScale);
        var body = PB_Player.instance._rb;
        // A number sets the player body's gravity scale, and the message shows the old and new
        // values. Text that does not parse leaves a failure message instead.
        Do("type GravityField 9");
        Assert.Equal(9f, body.gravityScale);
        Assert.Equal("重力変更 : 4.7 ⇨ 9", Text("DebugMessage"));
        Do("type GravityField abc");
        Assert.StartsWith("パースに失敗しました", Text("DebugMessage"));
        Do("click GravityDefaultButton");
        Assert.Equal(4.7f, body.gravityScale);
        Do("type SpawnField 2");
        Assert.Equal(2f, PB_Spawner.instance._enemyDelay);
        // Constants.NORMAL_JUMP is changed live, and the base class restores it after the test.
        Do("type NormalJumpField 20");
        Assert.Equal(20f, Constants.NORMAL_JUMP);
        Do("click NormalJumpDefaultButton");
        Assert.Equal(17f, Constants.NORMAL_JUMP);
        Do("toggle RetryToggle");
        Assert.True(Constants.INFINITY_RETRY);
        Do("click DebugCloseButton");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Layout_FollowsTheScreensAspect()
    {
        // A 1:2 screen, taller than the base class's 640 × 1136, is set before the scenes load;
        // the camera size, field height and cut-in scale follow from it.
        Screen.SetResolution(1080, 2160, true);
        StartPlaying();
        Assert.Equal(7.12f, GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize, 3);
        Assert.Equal(-0.7875f, GameObject.Find("Field").transform.position.y, 3);
        for (int i = 0; i < 30; i++) Game.KillEnemy(FruitType.Apple);
        Engine.Step();
        Assert.Equal(0.8875f, GameObject.Find("FeverCutIn").transform.localScale.x, 3);
    }

    [Fact]
    public void SavedData_SurvivesARestart()
    {
        PlayerData.SaveCoin(1200);
        StartToTitle();
        for (int i = 0; i < 3; i++) Do("click TutorialNextButton");
        // Unlocking character 1 for 1000 leaves 200 of the 1200 coins, and seven kills set the
        // high score to 7.
        Game.UnlockCharacter(1);
        TapToPlay();
        for (int i = 0; i < 7; i++) Game.KillEnemy(FruitType.Apple);
        // Quit writes the prefs file, where the coin entry is checked in its stored form.
        Engine.Quit();
        Assert.Contains("\"Coin\":\"MjAw\"", File.ReadAllText(Path.Combine(DataPath, "PlayerPrefs.json")));

        // A reset on the same data folder keeps the file. After a new start, the coins, selected
        // character and high score come back and the tutorial stays finished.
        Engine.Reset(DataPath);
        Scenes.Register();
        StartToTitle();
        Assert.Equal(200, Game.coin);
        Assert.Equal(1, Game.SelectPlayerIndex);
        Assert.Equal(7, Game._highScore);
        Assert.Null(GameObject.Find("Tutorial(Clone)"));
    }
}
