/*
 * Drives the game from standard input with no screen or touch. Main sets the resolution and resets
 * Engine with the persistent data path. It then registers the scene builders from Scenes and loads
 * SplashScene. After that, each input line becomes one call to Command followed by one
 * Engine.Step. Command looks up UI components by object name through Find and calls their handlers
 * as a tap or the device would. Show prints what every active object displays.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: loads SplashScene, then reads one command a line and runs one frame after each.
/// The optional argument is the address of the ad settings (file:// or http://); the player options
/// -screen-width W and -screen-height H set the screen (640x1136 without them).
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed once at start and again for any unknown command word.
    /// </summary>
    const string Usage = "commands: wait SECONDS | click NAME [N] | type NAME TEXT | toggle NAME | pause | resume | answer N | show | quit";

    public static int Main(string[] args)
    {
        // Unless both options are given, the screen keeps the current Screen size for the missing
        // side.
        int width = Screen.width, height = Screen.height;
        for (var i = 0; i < args.Length; i++)
        {
            // Each option consumes the next argument through ++i. Any other argument becomes the
            // ad settings address, so with several such arguments the last one wins.
            if (args[i] == "-screen-width" && i + 1 < args.Length) width = int.Parse(args[++i]);
            else if (args[i] == "-screen-height" && i + 1 < args.Length) height = int.Parse(args[++i]);
            else Scenes.AdSettingsUrl = args[i];
        }
        Screen.SetResolution(width, height, true);
        // Engine is reset before the scenes are registered and loaded, so the builders register
        // into a fresh engine.
        Engine.Reset(Application.persistentDataPath);
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("SplashScene");
        // One step right after loading lets the splash objects start before the first command is
        // read.
        Engine.Step();
        Console.WriteLine(Usage);

        string line;
        // The loop ends at end of input as well as on quit, so a piped script needs no quit line.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without echo or step, which lets
            // command scripts carry comments.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // Quit is checked before Command, so it never reaches the usage message and gets no
            // extra step.
            if (line == "quit") break;
            Command(line);
            // Every other command, even an unknown one, is followed by exactly one frame.
            Engine.Step();
        }
        Engine.Quit();
        Console.WriteLine("errors: " + Engine.ErrorCount);
        // The exit code tells a script whether Engine recorded any error during the run.
        return Engine.ErrorCount == 0 ? 0 : 1;
    }

    /// <summary>One typed command, as the user's touch or the device would give it.</summary>
    public static void Command(string line)
    {
        // The split is limited to three parts, so in "type Name hello world" the text keeps its
        // space as "hello world".
        var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        var arg = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "wait":
                // The invariant culture makes "wait 0.5" mean half a second whatever the machine's
                // locale.
                Engine.RunSeconds(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "click":
                // The optional third word picks among same-named buttons, so "click Item 2" takes
                // the second match and a missing index means the first.
                var button = Find<Button>(arg, words.Length > 2 ? int.Parse(words[2]) : 1);
                if (button == null) break;
                if (!button.interactable) Console.WriteLine(arg + " is not interactable");
                else Engine.Catch(button.onClick.Invoke);
                break;
            case "type":
                var field = Find<InputField>(arg, 1);
                if (field == null) break;
                // Setting the text and then raising onEndEdit with it is what a finished edit on
                // the device would produce.
                field.text = words.Length > 2 ? words[2] : string.Empty;
                Engine.Catch(() => field.onEndEdit.Invoke(field.text));
                break;
            case "toggle":
                var toggle = Find<Toggle>(arg, 1);
                // Flipping isOn runs the toggle's value-changed listeners, so it is wrapped in
                // Engine.Catch like the button handlers.
                if (toggle != null) Engine.Catch(() => toggle.isOn = !toggle.isOn);
                break;
            case "pause":
            case "resume":
                // Every object is sent OnApplicationPause, with true for pause and false for
                // resume.
                Engine.SendToAll("OnApplicationPause", words[0] == "pause");
                break;
            case "answer":
                // Answer only works while a rate dialog is open. The number is passed unchanged to
                // its Answer method.
                if (MobileNativeRateUs.Current == null) Console.WriteLine("no dialog is open");
                else Engine.Catch(() => MobileNativeRateUs.Current.Answer(int.Parse(arg)));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
    }

    static T Find<T>(string name, int nth) where T : Component
    {
        // Matches are taken in Engine.Objects order, limited to active objects whose name equals
        // NAME exactly and that carry T. Skip(nth - 1) selects the nth match. An nth of 0 or below
        // skips nothing and gives the first match.
        var found = Engine.Objects.Where(g => g.activeInHierarchy && g.name == name)
            .Select(g => g.GetComponent<T>()).Where(c => c != null).Skip(nth - 1).FirstOrDefault();
        if (found == null) Console.WriteLine("no active " + typeof(T).Name + " named " + name);
        return found;
    }

    /// <summary>One line for each active object: its path and what it shows.</summary>
    public static void Show()
    {
        foreach (var go in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            var path = go.name;
            // The path is built by prefixing each parent's name in turn, giving for example
            // "Canvas/TitleView/StartText".
            for (var t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            var text = go.GetComponent<Text>();
            var image = go.GetComponent<Image>();
            var sprite = go.GetComponent<SpriteRenderer>();
            var button = go.GetComponent<Button>();
            var input = go.GetComponent<InputField>();
            var toggle = go.GetComponent<Toggle>();
            var animator = go.GetComponent<Animator>();
            // Each part appears only when its component exists. Alpha is printed with two decimals
            // only when it is below 1. A sprite shows only while its renderer is enabled.
            Console.WriteLine(path
                + (text != null ? " text \"" + text.text + "\"" : string.Empty)
                + (image != null && image.sprite != null ? " image " + image.sprite.name : string.Empty)
                + (image != null && image.color.a < 1f ? " alpha " + image.color.a.ToString("F2", CultureInfo.InvariantCulture) : string.Empty)
                + (sprite != null && sprite.sprite != null && sprite.enabled ? " sprite " + sprite.sprite.name : string.Empty)
                + (button != null ? (button.interactable ? " [button]" : " [button, not interactable]") : string.Empty)
                + (input != null ? " field \"" + input.text + "\"" : string.Empty)
                + (toggle != null ? " toggle " + (toggle.isOn ? "on" : "off") : string.Empty)
                + (animator != null && animator.stateName.Length > 0 ? " playing " + animator.stateName : string.Empty)
                + " at " + go.transform.position);
        }
    }
}
