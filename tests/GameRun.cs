using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Text.RegularExpressions;

/// <summary>
/// The game keeps state in statics that only a new start clears, so each run starts afresh: the
/// example, the game, the stand-ins and the tests load into a context of their own. A line
/// "hook Class.Method" in the actions runs that static test method inside the run, so that a test's
/// own call can reach the running game (such as marking a product paid in the billing stand-in).
/// </summary>
public static class GameRun
{
    class Context : AssemblyLoadContext
    {
        public Context() : base(true) { }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return name.Name == "Example" || name.Name == "Game" || name.Name == "Stubs" || name.Name == "Tests" ? LoadFromAssemblyPath(path) : null;
        }
    }

    /// <summary>
    /// Runs a static test method ("Class.Method") in a start of its own.
    /// </summary>
    public static object Fresh(string method, params object[] args)
    {
        Context context = new Context();
        try
        {
            return Call(context.LoadFromAssemblyName(new AssemblyName("Tests")), method, args);
        }
        finally
        {
            context.Unload();
        }
    }

    static object Call(Assembly tests, string method, object[] args)
    {
        string[] name = method.Split('.');
        try
        {
            return tests.GetType(name[0]).GetMethod(name[1]).Invoke(null, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            return null;
        }
    }

    /// <summary>
    /// A save folder; json, if given, is its saved values (item, field, value).
    /// </summary>
    public static string Save(string json = null)
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        if (json != null) File.WriteAllText(Path.Combine(dir, "gde_saved.json"), json);
        return dir;
    }

    /// <summary>
    /// A save of a player who has finished the onboarding, with the given saved values beside.
    /// </summary>
    public static string Onboarded(string more = "")
    {
        return Save("{\"Tutorials\": {\"boadingCompleted\": true, \"activeTutorial\": 21}" + (more == "" ? "" : ", " + more) + "}");
    }

    public static string Saved(string save)
    {
        return File.ReadAllText(Path.Combine(save, "gde_saved.json"));
    }

    /// <summary>
    /// Runs the example on the actions, one a line.
    /// </summary>
    public static string Play(string actions, string save = null, string platform = "android", int seed = 1)
    {
        Queue<string> lines = new Queue<string>(actions.Split('\n'));
        return Play(output => Aim(lines.Count == 0 ? null : lines.Dequeue(), output), save, platform, seed);
    }

    /// <summary>
    /// "{duck}" in an action stands for the screen point of the lowest duck the last "show"
    /// printed, "{duck:-80}" for that point 80 pixels lower.
    /// </summary>
    static string Aim(string action, string output)
    {
        Match aim = action == null ? Match.Empty : Regex.Match(action, @"\{duck(?::(-?\d+))?\}");
        if (!aim.Success) return action;
        Match duck = Regex.Matches(output.Substring(output.LastIndexOf("> show")), @"duck at (-?\d+) (-?\d+)")
            .OrderBy(m => int.Parse(m.Groups[2].Value)).FirstOrDefault();
        if (duck == null) return "wait 0.1";
        int y = int.Parse(duck.Groups[2].Value) + (aim.Groups[1].Success ? int.Parse(aim.Groups[1].Value) : 0);
        return action.Replace(aim.Value, duck.Groups[1].Value + " " + y);
    }

    /// <summary>
    /// Runs the example with the next action chosen from what it printed so far.
    /// </summary>
    public static string Play(Func<string, string> next, string save = null, string platform = "android", int seed = 1)
    {
        Context context = new Context();
        try
        {
            Assembly tests = context.LoadFromAssemblyName(new AssemblyName("Tests"));
            StringWriter output = new StringWriter();
            Actions actions = new Actions(() => next(output.ToString()), hook => Call(tests, hook, null));
            string[] args = { "--save", save ?? Save(), "--platform", platform, "--seed", seed.ToString() };
            Call(tests, "GameRun.Start", new object[] { args, actions, output });
            return output.ToString();
        }
        finally
        {
            context.Unload();
        }
    }

    public static void Start(string[] args, TextReader actions, TextWriter output)
    {
        Program.Run(args, actions, output);
    }

    class Actions : TextReader
    {
        readonly Func<string> next;
        readonly Action<string> hook;

        public Actions(Func<string> next, Action<string> hook)
        {
            this.next = next;
            this.hook = hook;
        }

        public override string ReadLine()
        {
            string line = next();
            while (line != null && line.StartsWith("hook "))
            {
                hook(line.Substring(5));
                line = next();
            }
            return line;
        }
    }
}
