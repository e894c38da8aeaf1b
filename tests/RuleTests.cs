/*
 * Each test plays a script of taps, waits, swipes, touches, shows and hooks against a JSON save
 * through Play, then asserts on the returned text, on the save through Saved, or on pieces cut out
 * with Section and Last. Onboarded supplies a save with extra JSON merged in, while Save builds
 * one from raw JSON. Tests that need a specific outcome pin it with a hook or a fixed seed rather
 * than relying on chance.
 */
using System;
using System.Linq;
using Xunit;
using static GameRun;
using static JobTests;

/// <summary>
/// The rules, branches and error paths that the jobs rest on, grouped by part.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// A JSON fragment that stamps the save as already seen today; together with isNewDay false it
    /// keeps a run from treating the start as a new day.
    /// </summary>
    static string Today = "\"dateLastSeen\": \"" + DateTime.Today.ToString() + "\"";

    [Fact]
    public void ScoreByHitZone()
    {
        // A touch offset of -80 from the duck scores the base hit of 1, which differs from the
        // head hit's 2 checked below.
        string body = Play("tap Play\nshow\ntouch {duck:-80}\nwait 1\nshow", Onboarded());
        Assert.Equal("1", Last(body, "score"));
        // Thrown down at a duck near the floor, the ball strikes above its centre: the head.
        string head = Play("tap Play\nwait 3.6\nshow\ntouch {duck:30}\nshow", Onboarded());
        Assert.Equal("2", Last(head, "score"));
    }

    [Fact]
    public void LevelUnlocksAndHighscoresPerLevel()
    {
        string save = Onboarded();
        // Hooks.Score800 and Hooks.Score799 bracket the level 2 threshold: 800 unlocks the level
        // and submits to the meadows board, while 799 leaves no unlock key in the save at all.
        string unlocked = Play("tap Play\nhook Hooks.Score800\nwait 10\nshow", save);
        Assert.Contains("UnlockAchievement unlocklevel2", unlocked);
        Assert.Contains("SubmitScore meadows 800", unlocked);
        Assert.Contains("\"level2unlocked\": true", Saved(save));
        Assert.Contains("\"newLevelUnlocked\": 1", Saved(save));

        string below = Onboarded();
        Assert.DoesNotContain("unlocklevel2", Play("tap Play\nhook Hooks.Score799\nwait 10", below));
        Assert.DoesNotContain("level2unlocked", Saved(below));

        // currentLevel 1 with level2unlocked plays the blizzard level, whose score goes to
        // highscore2 and leaves the older highscore of 5 untouched.
        string level1 = Onboarded("\"GameData\": {\"currentLevel\": 1, \"level2unlocked\": true, \"highscore\": 5}");
        string blizzard = Play("tap Play\nhook Hooks.Score1000\nwait 10\nshow", level1);
        Assert.Contains("UnlockAchievement unlocklevel3", blizzard);
        Assert.Contains("SubmitScore blizzard 1000", blizzard);
        Assert.Contains("\"highscore2\": 1000", Saved(level1));
        Assert.Contains("\"highscore\": 5", Saved(level1));
        Assert.Contains("text NewHighscore", blizzard);
        // A later run of the same save without the score hook must not beat 1000, so no
        // NewHighscore text appears.
        Assert.DoesNotContain("text NewHighscore", Play("tap Play\nwait 10\nshow", level1));
    }

    [Fact]
    public void AmmoWarningsEmptyThrowsAndCrates()
    {
        // Hooks.Ammo1 leaves one throw before empty, so the first touch triggers the low warning
        // and the second hits the out-of-ammo path.
        string output = Play(@"hook Hooks.LogOutOfAmmo
tap Play
hook Hooks.Ammo1
wait 0.1
show LowAmmo
touch 540 1500
show LowAmmo
show Bubble22
touch 540 1500
wait 0.2
show
hook Hooks.Ammo95
swipe right
swipe right
show
wait 4
show Bubble22", Onboarded());
        Assert.Contains("LowAmmo shown: LOW ON SNOWBALLS", output);
        Assert.Contains("LowAmmo shown: <#DD1515FF>OUT OF SNOWBALLS", output);
        // Splitting on the phrase yields one more piece than there are occurrences, so after
        // skipping the first piece Single demands that the event fire exactly once across both
        // touches.
        Assert.Single(output.Split("out of ammo event").Skip(1));
        Assert.Contains("Bubble22 shown", output);
        // Between the 0.2 wait and the swipes, ammo reads 0 and no snowball is launched, so an
        // empty throw fires nothing.
        Assert.Equal("0", Last(Section(output, "wait 0.2", "swipe"), "ammo"));
        Assert.DoesNotContain("snowball at", Section(output, "wait 0.2", "swipe"));
        Assert.Contains("Bubble22 hidden", output);
        // The final ammo reading, after Hooks.Ammo95, two swipes and a 4-second wait, must be 100.
        Assert.Equal("100", Last(output, "ammo"));
    }

    [Fact]
    public void CratesCoverAllLanesButThePlayers()
    {
        // There is no assertion here, so the test fails only if Play or the hook throws.
        Play("tap Play\nhook Hooks.CrateLanes", Onboarded());
    }

    [Fact]
    public void LanesStayWithinOneToFour()
    {
        // Three right swipes end at lane 4 and four left swipes end at lane 1, so a swipe past
        // either end keeps the lane in place.
        string output = Play("tap Play\nswipe right\nswipe right\nswipe right\nshow\nswipe left\nswipe left\nswipe left\nswipe left\nshow", Onboarded());
        Assert.Equal("4", Last(Section(output, "swipe right", "swipe left"), "lane"));
        Assert.Equal("1", Last(output, "lane"));
    }

    [Fact]
    public void DailyCardIsFreeAndPaidPackCanGiveTheNinthHat()
    {
        // The daily card costs nothing, so after one use it hides and the second tap finds it
        // gone.
        string output = Play("tap lLottery\ntap Daily\nwait 2\nshow Daily\ntap Daily", Onboarded("\"GameData\": {\"gold\": 300}"));
        Assert.Contains("Daily hidden", output);
        Assert.Contains("Daily is not shown", output);

        string save = Onboarded("\"GameData\": {\"gold\": 200, \"isNewDay\": false, " + Today + "}");
        // Seed 26 fixes the pack draw so that it yields hat number 8; Play on the saved result
        // shows 0 coins, meaning the whole 200 was spent.
        string paid = Play("tap lLottery\nshow Daily\ntap BuyPack\nwait 2\nshow lCharNew\nshow HatsNew", save, seed: 26);
        Assert.Contains("Daily hidden", paid);
        Assert.Contains("Hat number 8", paid);
        Assert.Contains("lCharNew shown", paid);
        Assert.Contains("HatsNew shown", paid);
        Assert.Equal("0", Last(Play("show", save), "coins"));
    }

    [Fact]
    public void UpgradeUnlocksAbilitiesAndStopsAtMax()
    {
        string output = Play(@"tap lPet
tap Upgrade
show AbilityIcon1
show AbilityIcon2
show UpgradePrice
show Coins", Onboarded("\"GameData\": {\"gold\": 2000}, \"PetData\": {\"level\": 9}"));
        // From 2000 gold at pet level 9, a single upgrade leaves 1640, so it cost 360, and the
        // next price reads 400.
        Assert.Contains("AbilityIcon1 shown enabled: COOLDOWN | <size=20>12.5 SEC", output);
        Assert.Contains("AbilityIcon2 shown enabled: COOLDOWN | <size=20>55 SEC", output);
        Assert.Contains("UpgradePrice shown: 400", output);
        Assert.Equal("1640", Last(output, "Coins shown:"));

        string max = Play(@"tap lPet
show AbilityIcon4
tap Upgrade
show AbilityIcon4
show UpgradePrice
tap Upgrade
show Coins", Onboarded("\"GameData\": {\"gold\": 2000}, \"PetData\": {\"level\": 29}"));
        // At level 29 the fourth ability stays locked until level 30; after the upgrade reaches 30
        // the price shows MAX, and the second tap at MAX must still leave 840 coins, 1160 below
        // the start.
        Assert.Contains("AbilityIcon4 shown disabled: @LVL 30", max);
        Assert.Contains("AbilityIcon4 shown enabled: COOLDOWN | <size=20>65 SEC", max);
        Assert.Contains("UpgradePrice shown: MAX", max);
        Assert.Contains("Coins shown: 840", max);
    }

    [Fact]
    public void PurchasesMarkedPaidUnlock()
    {
        string save = Onboarded();
        // Revisiting the pet screen via lChar shows the bought pet's name, so the paid state
        // outlives a screen change.
        string pet = Play("hook Hooks.PayPet2\ntap lPet\ntap PetNext\ntap PetBuy\nshow PetBuy\ntap lChar\ntap lPet\nshow PetDescription", save);
        Assert.Contains("purchase pet2 paid", pet);
        Assert.Contains("PetBuy hidden", pet);
        Assert.Contains("Name: <b>Blue</b>", Section(pet, "tap lChar"));

        string outfit = Play("hook Hooks.PaySet3\ntap Hats\ntap Set3\ntap BuyOutfit\ntap Set1\ntap Set3\nshow CharacterSet", save);
        Assert.Contains("purchase hatchar3 paid", outfit);
        // Returning to Set3 after Set1 must show the fourth character set as owned.
        Assert.Contains("Amy Lee</b><size=50%> | <#769BA3FF>Character-Set 4/4", outfit);
    }

    [Fact]
    public void NavMarkersFollowWhatWaits()
    {
        // With no gold and a same-day save nothing is waiting, so every navigation marker stays
        // hidden.
        string none = Play("show lLotteryNew\nshow lPetNew\nshow lCharNew\nshow lPlayNew", Onboarded("\"GameData\": {\"isNewDay\": false, " + Today + "}"));
        Assert.Contains("lLotteryNew hidden", none);
        Assert.Contains("lPetNew hidden", none);
        Assert.Contains("lCharNew hidden", none);
        Assert.Contains("lPlayNew hidden", none);

        string waiting = Play("show lLotteryNew\nshow lPetNew\nshow lCharNew\nshow BodiesNew",
            Onboarded("\"GameData\": {\"gold\": 5}, \"Body2\": {\"isNew\": true, \"isUnlocked\": true}"));
        Assert.Contains("lLotteryNew shown", waiting);
        Assert.Contains("lPetNew shown", waiting);
        Assert.Contains("lCharNew shown", waiting);
        Assert.Contains("BodiesNew shown", waiting);
    }

    [Fact]
    public void OnboardingResumesItsStepAndEnds()
    {
        // activeTutorial 19 makes the first show list Bubble20, and the steps through Play end
        // onboarding with only game buttons left.
        string save = Save("{\"Tutorials\": {\"activeTutorial\": 19}}");
        string output = Play("show\ntap Bubble20\ntap Bubble21\nshow\ntap lPlay\ntap Play\nshow", save);
        Assert.Contains("Bubble20", Last(Section(output, "show", "tap"), "buttons"));
        Assert.DoesNotContain("Bubble", Last(output, "buttons"));
        Assert.Contains("Pause", Last(output, "buttons"));
        Assert.Contains("\"boadingCompleted\": true", Saved(save));
    }

    [Fact]
    public void AbilitiesNeedUnlockAndCharge()
    {
        string output = Play(@"hook Hooks.QuickAbilities
tap Play
wait 1.5
tap Catch
wait 0.3
show
wait 3
show
tap Fart
show Fart(Clone)
wait 5
show
wait 1
show Fart(Clone)", Onboarded("\"PetData\": {\"level\": 30}"));
        string chase = Section(output, "wait 0.3", "wait 3");
        string caught = Section(output, "wait 3", "tap Fart");
        // During the catch the pet must sit at x 530–550, then between 470 and 529 after 3 more
        // seconds, while the duck's y stays between 400 and 1900.
        Assert.InRange(int.Parse(Last(chase, "pet at").Split(' ')[0]), 530, 550);
        Assert.InRange(int.Parse(Last(caught, "pet at").Split(' ')[0]), 470, 529);
        Assert.InRange(int.Parse(Last(caught, "duck at").Split(' ')[1]), 400, 1900);
        Assert.Contains("Fart(Clone) shown", output);
        // The duck still appears after the first 5-second wait, and one more second later the
        // Fart(Clone) object no longer exists.
        Assert.Contains("duck at", Section(output, "wait 5", "wait 1"));
        Assert.Contains("no object Fart(Clone)", output);
    }

    [Fact]
    public void AbilityChargedTipShowsOnceASave()
    {
        string save = Onboarded("\"PetData\": {\"level\": 30}");
        string first = Play("hook Hooks.QuickAbilities\ntap Play\nwait 1\nshow Bubble23\nwait 10\ntap Replay\nwait 1.5\nshow Bubble23", save);
        Assert.Contains("Bubble23 shown", Section(first, "wait 1", "wait 10"));
        Assert.Contains("Bubble23 hidden", Section(first, "tap Replay"));
        // A fresh run of the same save keeps Bubble23 hidden, so the charged tip appears once for
        // each save, not once for each run.
        Assert.Contains("Bubble23 hidden", Play("hook Hooks.QuickAbilities\ntap Play\nwait 1.5\nshow Bubble23", save));
    }
}
