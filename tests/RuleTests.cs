/*
 * Checks game rules by driving the running game through the GameTest helpers. Those helpers
 * include Do for clicks and answers, Engine stepping, and log, sprite and text probes. Remote ad
 * settings and LANG must be set before StartToTitle, so the game reads them at start. The ad tests
 * fail a network by calling its failure callback on a private field. Other tests call PlayerData,
 * Subject and MultiKeyDictionary directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void WeightedPick_SkipsZeroWeightsAndGivesMinusOneWhenNothingIsLeft()
    {
        // An empty list and an all-zero list both have no index to pick, so both give -1.
        Assert.Equal(-1, new List<int>().GetWeightRandomIndex());
        Assert.Equal(-1, new List<int> { 0, 0 }.GetWeightRandomIndex());
        // The pick is random, so it is repeated twenty times; with weights 0, 3, 0 the only
        // nonzero index is 1, so every draw must return 1.
        for (int i = 0; i < 20; i++) Assert.Equal(1, new List<int> { 0, 3, 0 }.GetWeightRandomIndex());
    }

    [Fact]
    public void Ads_DropANetworkThatFailsOrIsNotReady_AndShowNoBannerWhenNoneIsLeft()
    {
        // Values are read as key/value pairs. The banner has one nonzero weight. The interstitial
        // has a 100 weight and a fallback weighted 1.
        Scenes.AdSettingsUrl = AdSettings("banr_adgen", "0", "banr_admob", "0", "banr_fan", "100",
            "inst_adgen", "0", "inst_fan", "100", "inst_admob", "1");
        StartToTitle();
        var fan = GameObject.Find("FanBanner").GetComponent<FacebookAdView>();
        // Invoking the failure callback simulates a no-fill. A single InitBanner log afterwards
        // means no other banner was started, because the other banner weights are zero.
        Field<AudienceNetwork.AdView>(fan, "adView").AdViewDidFailWithError("no fill");
        Assert.Equal(1, LogCount("InitBanner "));

        // Failing the heavier interstitial first means ShowInterstatial must remove that network
        // and show the weight-1 one.
        Field<AudienceNetwork.InterstitialAd>(AdController.instance, "interstitialAd").InterstitialAdDidFailWithError("no fill");
        AdController.instance.ShowInterstatial();
        Assert.True(Logged("Remove Facebook"));
        Assert.True(Logged("AdMob interstitial shown"));
    }

    [Fact]
    public void RewardVideo_FollowsTheRemotePriority_MaioOnlyInJapanese_AndAFailureShowsTheError()
    {
        // Priorities 1, 2, 3 put maio first. LANG is set before start so the Japanese path, and
        // the _jp error sprite, are chosen.
        Scenes.AdSettingsUrl = AdSettings("movie_and_maio_prio", "1", "movie_and_aplv_prio", "2", "movie_and_unad_prio", "3");
        Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
        StartToTitle();
        Do("click CharacterListButton");
        Engine.Step();
        Do("click CoinButton");
        // A failure from maio must raise the error popup. Pressing Yes then shows a video whose
        // reward brings the coins to 500.
        Maio.OnFailed("zone", "network");
        Engine.Step();
        Assert.Equal("UI_AdError_jp", Sprite("PopupTitle"));
        Do("click YesButton");
        Engine.Step();
        Assert.True(Logged("maio video watched"));
        Assert.Equal(500, Game.coin);

        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        // Before the second offer, the last view is moved six minutes into the past.
        PlayerData.SaveLastViewMovieTime(DateTime.Now.AddMinutes(-6));
        Engine.RunSeconds(1.2f);
        Do("click ReturnButton");
        Do("click CharacterListButton");
        Engine.RunSeconds(0.2f);
        Do("click CoinButton");
        Do("click YesButton");
        Assert.True(Logged("AppLovin rewarded video watched"));
        // With English set, maio is passed over for the next priority. The maio count stays at the
        // single view from before.
        Assert.Equal(1, LogCount("maio video watched"));
    }

    [Fact]
    public void Score_BonusStepsAt50And100_AndAnApplePineapplePairFillsTheFeverGaugeByTwo()
    {
        StartPlaying();
        var gauge = GameObject.Find("Gauge").GetComponent<UnityEngine.UI.Image>();
        Game.KillEnemy(FruitType.Apple);
        Game.KillEnemy(FruitType.Pineapple);
        Game.KillEnemy(FruitType.Apple);
        // After Apple, Pineapple, Apple, the expected 4/30 counts the two neighbouring mixed
        // pairs, two steps each, on a 30-step gauge.
        Assert.Equal(4f / 30f, gauge.fillAmount, 4);

        for (int i = 3; i < 50; i++) Game.KillEnemy(FruitType.Apple);
        Assert.Equal("+50", Text("BonusText"));
        // At the fiftieth kill the expected 140 is written as 50 for the kills, plus 4 * 10, plus
        // the +50 bonus shown in BonusText.
        Assert.Equal(50 + 4 * 10 + 50, Game._score);
        for (int i = 50; i < 100; i++) Game.KillEnemy(FruitType.Apple);
        Assert.Equal("+100", Text("BonusText"));
    }

    [Fact]
    public void Coins_AreSavedAsBase64_AndTextThatIsNotANumberLoadsAsZero()
    {
        PlayerData.SaveCoin(120);
        // The stored string is compared with a fixed Base64 value, and reading it back must give
        // 120.
        Assert.Equal("MTIw", PlayerPrefs.GetString("Coin"));
        Assert.Equal(120, PlayerData.LoadCoin());
        // The text is valid Base64 but not a number, so LoadCoin must fall back to 0 rather than
        // throw.
        PlayerPrefs.SetString("Coin", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("abc")));
        Assert.Equal(0, PlayerData.LoadCoin());
    }

    [Fact]
    public void HighScore_OfCharacterZeroFallsBackToTheOldKeyUntilItsOwnIsSaved()
    {
        PlayerPrefs.SetInt("HighScore", 77);
        // Character 0 reads the unindexed HighScore key while it has no key of its own. Other
        // characters get 0.
        Assert.Equal(77, PlayerData.LoadHighScore(0));
        Assert.Equal(0, PlayerData.LoadHighScore(1));
        PlayerData.SaveHighScore(0, 5);
        Assert.Equal(5, PlayerData.LoadHighScore(0));
    }

    [Fact]
    public void Unlock_SavedSetIsCharacterZeroWhenNothingIsSaved()
    {
        Assert.Equal(new[] { 0 }, PlayerData.LoadUnlockIndexes().ToArray());
        PlayerData.SaveUnlockIndexes(new HashSet<int> { 0, 2 });
        // The saved set is sorted before comparing, because HashSet order is not fixed.
        Assert.Equal(new[] { 0, 2 }, PlayerData.LoadUnlockIndexes().OrderBy(i => i).ToArray());
    }

    [Fact]
    public void Characters_LockedOnesCannotBeSelected_TooDearOrPastThePriceTableCannotBeUnlocked()
    {
        PlayerData.SaveCoin(500);
        StartToTitle();
        // With 500 coins character 1 is locked and not affordable. Selecting it leaves index 0,
        // and unlocking changes nothing.
        Game.SelectCharacter(1);
        Assert.Equal(0, Game.SelectPlayerIndex);
        Assert.False(Game.IsUnlockableIndex(1));
        Game.UnlockCharacter(1);
        Assert.DoesNotContain(1, Game.unlockIndexes);

        Game.AddCoin(100000);
        // An index equal to the price table length is out of range, so it is never unlockable,
        // whatever the coins.
        Assert.False(Game.IsUnlockableIndex(Constants.CHARACTER_PRICES.Length));
        Game.UnlockCharacter(1);
        Assert.Equal(1, Game.SelectPlayerIndex);
        // 500 + 100000 = 100500, less a price of 1000, gives 99500. Unlocking also selects the
        // character.
        Assert.Equal(99500, Game.coin);
    }

    [Fact]
    public void Continue_WithoutCoinsOffersTheVideoForAFreeContinue_AndInfiniteRetryKeepsContinuing()
    {
        StartPlaying();
        RunUntil(() => Game.state == GameState.Continue, 10f);
        Do("click ContinueRetryButton");
        // With no coins the continue button opens the video offer. Watching it resumes play at no
        // cost.
        Assert.Equal("UI_AdTitle02_en", Sprite("PopupTitle"));
        Do("click YesButton");
        Engine.Step();
        Assert.Equal(GameState.Game, Game.state);

        Constants.INFINITY_RETRY = true;
        // With INFINITY_RETRY set, the continue button resumes play at once, and the coins stay at
        // 0.
        RunUntil(() => Game.state == GameState.Continue, 10f);
        Do("click ContinueRetryButton");
        Engine.Step();
        Assert.Equal(GameState.Game, Game.state);
        Assert.Equal(0, Game.coin);
    }

    [Fact]
    public void RatingDialog_ComplainOpensTheMailAndAsksAgain_LaterNeverAsksAgain()
    {
        StartToTitle();
        // Five rounds bring up the rating dialog.
        for (int i = 0; i < 5; i++) PlayRound();
        // Answer 2 opens a mail link and leaves the review flag unset, so five more rounds ask
        // again.
        Do("answer 2");
        Assert.True(Logged("OpenURL mailto:info@miveno.com?subject="));
        Assert.False(PlayerData.LoadHasDoneReview());
        for (int i = 0; i < 5; i++) PlayRound();
        Do("answer 3");
        Assert.True(PlayerData.LoadHasDoneReview());
        for (int i = 0; i < 5; i++) PlayRound();
        // After answer 3 the flag is set, so the last five rounds add no third dialog.
        Assert.Equal(2, LogCount("Rating dialog: "));
    }

    [Fact]
    public void EnemyContact_FollowsThePlayersRulesForEachEnemyType()
    {
        StartPlaying();
        // A 1000-second spawn delay stops the spawner from adding enemies, so only the enemies
        // spawned here touch the player.
        PB_Spawner.instance._enemyDelay = 1000f;
        PB_Spawner.instance.ChangeRepeating();
        var player = PB_Player.instance;
        Func<EnemyType, PB_Enemy> touch = type =>
        {
            // The enemy is placed on the player, and one step lets the contact resolve.
            var enemy = SpawnEnemy(type, FruitType.Apple, player.transform.position);
            Engine.Step();
            return enemy;
        };
        Action land = () =>
        {
            // Waits for the player to be grounded and still, then adds 1.1 s, so each case starts
            // from rest.
            RunUntil(() => !player.IsJumping() && player._rb.velocity.y == 0f, 3f);
            Engine.RunSeconds(1.1f);
        };

        Do("click LeftButton");
        // Three frames get the player airborne before contact. One press is a jump; a second press
        // in the air is a dive.
        Engine.Run(3);
        touch(EnemyType.Normal);
        Assert.True(Logged("Kill Apple Normal by Jump"));
        Assert.Equal(Constants.TRAMPLING_JUMP, player._rb.velocity.y, 1);
        land();

        Do("click LeftButton");
        Engine.Run(3);
        Do("click LeftButton");
        touch(EnemyType.Normal);
        Assert.True(Logged("Kill Apple Normal by Dive"));
        Assert.NotNull(GameObject.Find("UnderAttackEffect(Clone)"));
        land();

        Do("click LeftButton");
        Engine.Run(3);
        Do("click RightButton");
        Assert.Equal("Slash", player._anim.stateName);
        touch(EnemyType.Wing);
        Assert.True(Logged("Kill Apple Wing by Slash"));
        land();

        Do("click LeftButton");
        Engine.Run(3);
        // A jump onto a helmet does not kill it; only the se_008 sound is logged.
        var helmet = touch(EnemyType.Helmet);
        Assert.Equal(EnemyType.Helmet, helmet._enemyType);
        Assert.True(Logged("Sound/SE/se_008"));
        land();

        Do("click LeftButton");
        Engine.Run(3);
        Do("click LeftButton");
        helmet = touch(EnemyType.Helmet);
        // A dive strips the helmet, leaving a stunned Normal enemy. The score stays 3, from the
        // three earlier kills.
        Assert.Equal(EnemyType.Normal, helmet._enemyType);
        Assert.True(helmet._stunned);
        Assert.Equal(3, Game._score);
        land();

        // A spike reached on the ground ends play in Continue and records the spike as the cause.
        touch(EnemyType.Spike);
        Assert.Equal(GameState.Continue, Game.state);
        Assert.Equal(EnemyType.Spike, Game._resultEnemyType);
    }

    /// <summary>
    /// Records each callback name in order, so the test can check which notifications arrived.
    /// </summary>
    class Listener : IObserver, IControlObserver
    {
        public readonly List<string> calls = new List<string>();
        public void Receive() { calls.Add("Receive"); }
        public void LeftButton() { calls.Add("LeftButton"); }
        public void RightButton() { calls.Add("RightButton"); }
        public void ScreenTap() { calls.Add("ScreenTap"); }
    }

    [Fact]
    public void Subject_NotifiesByMethodNameAndSkipsAMissingOne()
    {
        var listener = new Listener();
        // Instance is shared, so the listener is removed in finally and does not receive
        // notifications in other tests.
        var subject = Subject<ControlSubject>.Instance;
        subject.AddObserver(listener);
        try
        {
            subject.RightButton();
            // An unknown method name is skipped without throwing, so only RightButton and Receive
            // are recorded.
            subject.CustomNotify<IControlObserver>("NoSuchMethod");
            subject.Notify();
            Assert.Equal(new[] { "RightButton", "Receive" }, listener.calls);
        }
        finally
        {
            subject.RemoveObserver(listener);
        }
    }

    [Fact]
    public void MultiKeyDictionary_ReadAddsTheFirstKey_CheckDoesNot()
    {
        var dictionary = new MultiKeyDictionary<int, string, int>();
        // ContainsKey adds nothing, so the dictionary stays empty.
        Assert.False(dictionary.ContainsKey(1, "a"));
        Assert.Empty(dictionary);
        dictionary[1]["a"] = 5;
        Assert.True(dictionary.ContainsKey(1, "a"));
        // Reading dictionary[2] creates an empty inner entry. Keys 1 and 2 make the count 2.
        Assert.Empty(dictionary[2]);
        Assert.Equal(2, dictionary.Count);
    }
}
