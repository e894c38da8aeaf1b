/*
 * Runs the game headless: it parses options, points saved data at a folder, seeds the random
 * generator, builds the scene through SceneBuilder and hands it to Host. It then reads one action
 * per line and turns each into simulated input or a frame wait. Between actions it advances Host
 * frame by frame. Each action is echoed, and "show" prints the visible texts, buttons, music,
 * coins, round state and tagged objects. The run ends on a quit action, a quit the game requests,
 * or the end of input.
 */
using System;
using System.IO;
using System.Linq;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Random = UnityEngine.Random;

/// <summary>
/// The start: does the host's part, as a Unity player would. Builds the scene, then reads one user
/// action a line and steps frames between them, printing what the game logs and shows.
/// </summary>
public static class Program
{
    /// <summary>
    /// One frame at 60 frames per second; Wait counts time in these steps, so Wait(1f) runs about
    /// 60 frames.
    /// </summary>
    const float FrameTime = 1f / 60f;
    /// <summary>
    /// Half a second, about 30 frames, is run after most actions so that handlers and animations
    /// they start have played out before the next line is read.
    /// </summary>
    const float Settle = 0.5f;

    public static int Main(string[] args)
    {
        return Run(args, Console.In, Console.Out);
    }

    public static int Run(string[] args, TextReader input, TextWriter output)
    {
        // Defaults are a "save" folder under the working directory, seed 1 and the Android
        // platform.
        string save = "save";
        int seed = 1;
        Application.platform = RuntimePlatform.Android;
        // Options are read in name/value pairs, so a trailing name with no value is ignored. An
        // unknown name ends the run with exit code 2 before any folder or scene is made.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--save": save = args[i + 1]; break;
                case "--seed": seed = int.Parse(args[i + 1]); break;
                case "--platform":
                    // Any value other than "ios" selects Android.
                    Application.platform = args[i + 1] == "ios" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android;
                    break;
                default: output.WriteLine("unknown option " + args[i]); return 2;
            }
        }
        Directory.CreateDirectory(save);
        // The folder is created before its absolute path becomes persistentDataPath, so game data
        // has somewhere to be written; a relative --save resolves against the working directory.
        Application.persistentDataPath = Path.GetFullPath(save);
        // A fixed seed makes the same input and options produce the same output.
        Random.InitState(seed);
        Host.Log = output;

        SceneBuilder scene = new SceneBuilder();
        scene.Build();
        Host.LoadScene();
        // One second of frames lets the scene's start-up run before the first action is read.
        Wait(1f);

        string line;
        // Stops on end of input or once Host.QuitRequested is set, either by the "quit" action or
        // by the game itself.
        while (!Host.QuitRequested && (line = input.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // The action is echoed trimmed, ahead of anything it prints.
            output.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "tap": Tap(scene, string.Join(" ", words.Skip(1)), output); Wait(Settle); break;
                case "touch": Touch(new Vector3(Number(words[1]), Number(words[2]), 0)); Wait(Settle); break;
                // Any word other than "left" swipes right; the 300 is in screen pixels from the
                // centre.
                case "swipe": Swipe(words[1] == "left" ? -300f : 300f); Wait(Settle); break;
                // Unlike "swipe", "drag" takes its own distance and runs no settle frames
                // afterwards.
                case "drag": Swipe(Number(words[1])); break;
                // Only Escape can be sent; any words after "key" are ignored.
                case "key": Input.HostKeyDown(KeyCode.Escape); Wait(Settle); break;
                // "on" gives focus and any other word takes it away; one frame lets the game
                // react.
                case "focus": Host.Focus(words[1] == "on"); Step(); break;
                case "wait": Wait(Number(words[1])); break;
                case "show":
                    if (words.Length > 1) ShowOne(scene, string.Join(" ", words.Skip(1)), output); else Show(output);
                    break;
                case "quit": Host.QuitRequested = true; break;
                default: output.WriteLine("unknown action " + words[0]); break;
            }
        }
        output.WriteLine("quit");
        return 0;
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void Step()
    {
        Host.Step(FrameTime);
    }

    static void Wait(float seconds)
    {
        // For example, Wait(0.5f) adds 1/60 per step and runs about 30 frames; zero or negative
        // seconds run none.
        for (float t = 0; t < seconds; t += FrameTime) Step();
    }

    static void Tap(SceneBuilder scene, string name, TextWriter output)
    {
        GameObject go = scene.Find(name);
        Button button = go == null ? null : go.GetComponent<Button>();
        // The checks run in order: missing, hidden, then disabled. Only a shown, interactable
        // button has its onClick invoked.
        if (button == null) output.WriteLine("no button " + name);
        else if (!go.activeInHierarchy) output.WriteLine(name + " is not shown");
        else if (!button.interactable) output.WriteLine(name + " is disabled");
        else button.onClick.Invoke();
    }

    static void Touch(Vector3 at)
    {
        // Press and release on consecutive frames, so the game sees one frame held down and one
        // released.
        Input.HostMouse(true, at);
        Step();
        Input.HostMouse(false, at);
        Step();
    }

    // Presses at the screen's centre, moves sideways over ten frames and lets go.
    static void Swipe(float dx)
    {
        Vector3 from = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Input.HostMouse(true, from);
        Step();
        // With dx = -300 the pointer visits -30, -60 … -300 pixels from the centre, one point per
        // frame, then releases at the last.
        for (int i = 1; i <= 10; i++)
        {
            Input.HostMouse(true, from + new Vector3(dx * i / 10f, 0, 0));
            Step();
        }
        Input.HostMouse(false, from + new Vector3(dx, 0, 0));
        Step();
    }

    static void Show(TextWriter output)
    {
        // Only active objects with non-empty text are listed; newlines become " | " so each entry
        // stays on one line.
        foreach (GameObject go in Host.Objects.Where(o => o.activeInHierarchy))
        {
            TMP_Text text = go.GetComponent<TMP_Text>();
            if (text != null && !string.IsNullOrEmpty(text.text))
                output.WriteLine("text " + go.name + ": " + text.text.Replace("\n", " | "));
        }
        // Lists, on one line, the names of every shown button that currently takes taps.
        output.WriteLine("buttons " + string.Join(" ", Host.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Button>() != null && o.GetComponent<Button>().interactable).Select(o => o.name)));
        // Only playing, looping sources count as music; a muted one is still listed, with " muted"
        // appended.
        foreach (AudioSource audio in Host.Objects.Select(o => o.GetComponent<AudioSource>()).Where(a => a != null && a.isPlaying && a.loop))
            output.WriteLine("music " + audio.gameObject.name + (audio.mute ? " muted" : ""));
        MenuUiScript menu = Host.Objects.Select(o => o.GetComponent<MenuUiScript>()).FirstOrDefault(s => s != null);
        if (menu.gameObject.activeInHierarchy)
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "model {0} turned {1:0}", menu.rotateObject.name, menu.rotateObject.transform.rotation.eulerAngles.y));
        output.WriteLine("coins " + GameDataScript.Coins);
        GameplayMasterScript round = Host.Objects.Select(o => o.GetComponent<GameplayMasterScript>()).FirstOrDefault(s => s != null);
        // Score, ammo and lane are printed only while the round's stage is active.
        if (round != null && round.gameObject.activeInHierarchy)
        {
            output.WriteLine("score " + round.score);
            output.WriteLine("ammo " + GameplayMasterScript.Ammo);
            output.WriteLine("lane " + round.player.GetComponent<Player>().tilePosition);
        }
        // Each pair maps a tag to the label printed, and positions are converted to screen pixels
        // through the main camera.
        foreach (string[] tag in new[] { new[] { "Pet", "pet" }, new[] { "Duck", "duck" }, new[] { "Coin", "coin" }, new[] { "Ammo", "crate" }, new[] { "Snowball", "snowball" } })
        {
            foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag[0]))
            {
                Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
                output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at {1:0} {2:0}", tag[1], p.x, p.y));
            }
        }
    }

    static void ShowOne(SceneBuilder scene, string name, TextWriter output)
    {
        GameObject go = scene.Find(name);
        if (go == null) { output.WriteLine("no object " + name); return; }
        // A shown, enabled button with a text child prints like "Pause shown enabled: II".
        string line = name + (go.activeInHierarchy ? " shown" : " hidden");
        Button button = go.GetComponent<Button>();
        if (button != null) line += button.interactable ? " enabled" : " disabled";
        // The text is searched in descendants too, so a button reports its label child.
        TMP_Text text = go.GetComponentInChildren<TMP_Text>();
        // A screen position is added only for objects that draw something, through a renderer or a
        // particle system.
        if (go.GetComponent<Renderer>() != null || go.GetComponent<ParticleSystem>() != null)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
            line += string.Format(CultureInfo.InvariantCulture, " at {0:0} {1:0}", p.x, p.y);
        }
        AudioSource audio = go.GetComponent<AudioSource>();
        if (audio != null) line += audio.mute ? " muted" : " not muted";
        if (text != null) line += ": " + text.text.Replace("\n", " | ");
        output.WriteLine(line);
    }
}
