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

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world and a fresh prefs folder, builds the scenes through the
/// player's own builders and drives them with the player's commands. It ends with no caught error.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly FieldInfo[] ConstantFields = typeof(Constants).GetFields(BindingFlags.Public | BindingFlags.Static)
        .Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();

    readonly object[] constants = ConstantFields.Select(f => f.GetValue(null)).ToArray();
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "runner-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        // Nothing leaves the machine: requests go to a closed local port unless a test says otherwise.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
        var pluginStatics = typeof(AppLovin).Assembly.GetTypes()
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Append(typeof(ImobileFullScreenAd).GetField("_isRegister", BindingFlags.Static | BindingFlags.NonPublic));
        foreach (var f in pluginStatics.Where(f => !f.IsInitOnly && !f.IsLiteral)) f.SetValue(null, null);
        Screen.SetResolution(640, 1136, true);
        Engine.Reset(DataPath);
        UnityEngine.Random.InitState(1);
        Scenes.AdSettingsUrl = null;
        Scenes.Register();
    }

    public void Dispose()
    {
        for (int i = 0; i < ConstantFields.Length; i++) ConstantFields[i].SetValue(null, constants[i]);
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        Assert.Equal(0, Engine.ErrorCount);
    }

    protected static PB_GameController Game { get { return PB_GameController.instance; } }

    protected static bool Logged(string text) { return Engine.Logs.Any(l => l.Contains(text)); }

    protected static int LogCount(string text) { return Engine.Logs.Count(l => l.Contains(text)); }

    /// <summary>One player command, then one frame, as the player runs them.</summary>
    protected static void Do(string command)
    {
        Program.Command(command);
        Engine.Step();
    }

    protected static void RunUntil(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++) Engine.Step();
        Assert.True(condition(), "not reached in " + seconds + " s");
    }

    /// <summary>Runs frames while a request is answered in real time.</summary>
    protected static void RunUntilAnswered(Func<bool> condition)
    {
        for (int i = 0; i < 500 && !condition(); i++)
        {
            Engine.Step();
            Thread.Sleep(10);
        }
        Assert.True(condition(), "no answer");
    }

    protected static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    protected static string Sprite(string name)
    {
        var go = GameObject.Find(name);
        var image = go.GetComponent<Image>();
        return image != null ? image.sprite.name : go.GetComponent<SpriteRenderer>().sprite.name;
    }

    protected static string Repo(string path)
    {
        var dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Runner.slnx"))) dir = Path.GetDirectoryName(dir);
        return Path.Combine(dir, path);
    }

    /// <summary>Ad settings as the server would send them: the shipped file with some values changed.</summary>
    protected string AdSettings(params string[] changes)
    {
        var json = File.ReadAllText(Repo("stubs/ad-settings.json"));
        for (int i = 0; i < changes.Length; i += 2)
        {
            json = System.Text.RegularExpressions.Regex.Replace(json, "\"" + changes[i] + "\": \"\\d+\"", "\"" + changes[i] + "\": \"" + changes[i + 1] + "\"");
        }
        Directory.CreateDirectory(DataPath);
        var path = Path.Combine(DataPath, "ad-settings.json");
        File.WriteAllText(path, json);
        return "file://" + path;
    }

    /// <summary>The splash, then GameScene up to the title.</summary>
    protected static void StartToTitle()
    {
        SceneManager.LoadScene("SplashScene");
        Engine.Step();
        RunUntil(() => Game != null && Game.state == GameState.Home, 6f);
    }

    protected static void StartPlaying()
    {
        StartToTitle();
        TapToPlay();
    }

    /// <summary>On the title, once the controls take taps again (1 s after the title starts).</summary>
    protected static void TapToPlay()
    {
        Engine.RunSeconds(1.05f);
        Do("click ScreenTapButton");
        RunUntil(() => Game.state == GameState.Game, 1f);
    }

    /// <summary>From play: the player dies at the next enemy; the result button ends the round.</summary>
    protected static void DieToResult()
    {
        RunUntil(() => Game.state == GameState.Continue || Game.state == GameState.Result, 15f);
        if (Game.state == GameState.Continue) Do("click ContinueResultButton");
        Assert.Equal(GameState.Result, Game.state);
    }

    /// <summary>A whole round from the title back to the title.</summary>
    protected static void PlayRound()
    {
        TapToPlay();
        DieToResult();
        Engine.RunSeconds(1.1f);
        Do("click ScreenTapButton");
        Assert.Equal(GameState.Home, Game.state);
    }

    protected static PB_Enemy SpawnEnemy(EnemyType type, FruitType fruit, Vector3 position)
    {
        var prefab = (GameObject)typeof(PB_Spawner).GetField("_enemyPrefab", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PB_Spawner.instance);
        var enemy = UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<PB_Enemy>();
        enemy._enemyType = type;
        enemy._fruitType = fruit;
        return enemy;
    }

    protected static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }
}
