using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static GameRun;

/// <summary>
/// One test a job (../shared/JOBS.md), each through the scene the example builds, driven by the
/// actions a user types, from a start of its own.
/// </summary>
public class JobTests
{
    /// <summary>
    /// What the run printed from the first action that starts with from on, up to the next action
    /// that starts with to.
    /// </summary>
    public static string Section(string output, string from, string to = null)
    {
        string rest = output.Substring(output.IndexOf("> " + from));
        int end = to == null ? -1 : rest.IndexOf("> " + to, 2);
        return end < 0 ? rest : rest.Substring(0, end);
    }

    /// <summary>
    /// The last value printed on a line starting with the label.
    /// </summary>
    public static string Last(string output, string label)
    {
        string line = output.Split('\n').LastOrDefault(l => l.StartsWith(label + " "));
        return line == null ? null : line.Substring(label.Length + 1).Trim();
    }

    /// <summary>
    /// Plays the actions before, then keeps the ducks up for the given seconds by throwing at the
    /// lowest duck after each "show", then plays the actions after.
    /// </summary>
    public static Func<string, string> KeepUp(string before, float seconds, string after)
    {
        var script = new System.Collections.Generic.Queue<string>(before.Split('\n'));
        var rest = new System.Collections.Generic.Queue<string>(after.Split('\n'));
        int throws = (int)(seconds / 0.55f);
        bool aim = false;
        return output =>
        {
            if (script.Count > 0) return script.Dequeue();
            if (aim)
            {
                aim = false;
                throws--;
                var ducks = Regex.Matches(output.Substring(output.LastIndexOf("> show")), @"duck at (-?\d+) (-?\d+)")
                    .Select(m => (x: int.Parse(m.Groups[1].Value), y: int.Parse(m.Groups[2].Value))).OrderBy(d => d.y).ToList();
                if (ducks.Count > 0) return "touch " + ducks[0].x + " " + (ducks[0].y - 80);
            }
            if (throws > 0) { aim = true; return "show"; }
            return rest.Count > 0 ? rest.Dequeue() : null;
        };
    }

    [Fact]
    public void J1_StartOpensTheMenuWithANewPlayersData()
    {
        string fresh = Play("show");
        Assert.Equal("0", Last(fresh, "coins"));
        Assert.Contains("text Coins: 0", fresh);
        Assert.Contains("Connected", fresh);
        Assert.Contains("music MenuMusic", fresh);
        Assert.Contains("Bubble1", Last(fresh, "buttons"));
        Assert.DoesNotContain("Daily", Last(fresh, "buttons"));

        // The first start of a day raises the daily card once onboarding is done.
        string save = Onboarded();
        Assert.Contains("Daily", Last(Play("show", save), "buttons"));
        Assert.Contains("\"isNewDay\": true", Saved(save));
    }

    [Fact]
    public void J2_OnboardingLeadsFromTheBubblesThroughThePracticeRoundAndThePetCard()
    {
        string save = Save();
        string output = Play(@"tap Bubble1
tap lPlay
tap Play
tap Bubble2
tap Bubble3
tap Bubble4
tap Bubble5
tap Bubble6
show
swipe left
swipe right
swipe right
show
tap Bubble8
tap Bubble9
show
wait 10
show lLottery
tap Home
wait 1
show lLottery
tap Bubble12
wait 3
show", save);
        Assert.Contains("crate at", Section(output, "tap Bubble6", "swipe"));
        Assert.Contains("Bubble8", Last(Section(output, "swipe left", "tap Bubble8"), "buttons"));
        Assert.Contains("duck at", Section(output, "tap Bubble9", "wait"));
        Assert.Contains("lLottery shown disabled", Section(output, "tap Home"));
        Assert.Contains("text CardRarity: RARE", output);
        Assert.Contains("Bubble13", Last(output, "buttons"));

        string rest = string.Join("\n", Enumerable.Range(13, 9).Select(i => "tap Bubble" + i)) + "\ntap lPlay\ntap Play\nshow";
        string done = Play(rest, save);
        Assert.Contains("\"boadingCompleted\": true", Saved(save));
        Assert.Contains("Pause", Last(done, "buttons"));
        Assert.Contains("duck at", done);
    }

    [Fact]
    public void J3_ARoundMovesThrowsAndScores()
    {
        string output = Play(@"tap Play
swipe left
swipe left
show
swipe right
touch 540 1580
show
wait 1
show", Onboarded());
        Assert.Equal("1", Last(output.Substring(0, output.IndexOf("> touch")), "lane"));
        Assert.Equal("2", Last(output, "lane"));
        Assert.Equal("49", Last(output, "ammo"));
        Assert.Equal("1", Last(output, "score"));
        Assert.Contains("coin at", Section(output, "wait 1"));
    }

    [Fact]
    public void J4_ADuckOnTheFloorEndsTheRoundAndKeepsTheBest()
    {
        string save = Onboarded();
        string output = Play("tap Play\ntouch 540 1580\nwait 10\nshow", save);
        Assert.Contains("(Texture2D)", output);
        Assert.Contains("text EndScore: 1", output);
        Assert.Contains("text NewHighscore", output);
        Assert.Contains("SubmitScore meadows 1", output);
        Assert.Contains("\"highscore\": 1", Saved(save));
    }

    [Fact]
    public void J5_EndScreenRewardShareReplayAndHome()
    {
        string save = Onboarded();
        string output = Play(@"tap Play
wait 10
hook JobTests.FourCoins
tap RewardPromo
tap RewardPromo
show RewardPromo
show EndCoins
tap ShareAndroid
tap Replay
show
wait 10
key escape
show", save);
        Assert.Contains("EndCoins shown: 12", output);
        Assert.Contains("RewardPromo hidden", output);
        Assert.Contains("ShareMedia", output);
        Assert.Contains("duck at", Section(output, "tap Replay"));
        Assert.Equal("8", Last(output, "coins"));
        Assert.Contains("lLottery", Last(output, "buttons"));
    }

    public static T Find<T>() where T : UnityEngine.Component
    {
        return UnityEngine.Host.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    }

    public static void FourCoins()
    {
        Find<GameplayMasterScript>().coinsCollected = 4;
    }
}
