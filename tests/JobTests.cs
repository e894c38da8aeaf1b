/*
 * Each fact starts a fresh game run through GameRun.Play with typed actions, then checks the
 * printed transcript. Most checks go through Section, which cuts what followed one action up to
 * another, and Last, which takes the latest value printed under a label. A save folder from Save
 * or Onboarded can be passed to several runs in turn, so one run's saved state becomes the next
 * run's start; Saved reads the resulting gde_saved.json. Hook lines such as "hook
 * Hooks.QuickAbilities" run test code inside the game before the next action.
 */
using System;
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
        // When from was never printed, IndexOf gives -1 and Substring throws, failing the test.
        string rest = output.Substring(output.IndexOf("> " + from));
        // The search starts at 2 to skip the opening "> " of from itself, so Section(output, "tap
        // Achievements", "tap Achievements") ends at the second tap, not at the first.
        int end = to == null ? -1 : rest.IndexOf("> " + to, 2);
        return end < 0 ? rest : rest.Substring(0, end);
    }

    /// <summary>
    /// The last value printed on a line starting with the label.
    /// </summary>
    public static string Last(string output, string label)
    {
        // The trailing space keeps label "coins" from matching a line such as "coinsX"; a label
        // may hold spaces, as "duck at" gives "540 1580"-style rest, and Trim drops a trailing
        // "\r".
        string line = output.Split('\n').LastOrDefault(l => l.StartsWith(label + " "));
        return line == null ? null : line.Substring(label.Length + 1).Trim();
    }

    [Fact]
    public void J1_StartOpensTheMenuWithANewPlayersData()
    {
        // A run with no save argument gets an empty save folder, so this is a brand-new player.
        string fresh = Play("show");
        Assert.Equal("0", Last(fresh, "coins"));
        Assert.Contains("text Coins: 0", fresh);
        Assert.Contains("Connected", fresh);
        Assert.Contains("music MenuMusic", fresh);
        Assert.Contains("Bubble1", Last(fresh, "buttons"));
        Assert.DoesNotContain("Daily", Last(fresh, "buttons"));

        // The first start of a day raises the daily card once onboarding is done.
        string save = Onboarded();
        // With onboarding finished, the first start of a day adds Daily to the menu buttons and
        // saves isNewDay true.
        Assert.Contains("Daily", Last(Play("show", save), "buttons"));
        Assert.Contains("\"isNewDay\": true", Saved(save));
        // Neither the fresh run nor the second run on the onboarded save may print an exception.
        Assert.DoesNotContain("Exception", fresh + Play("show", save));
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
tap Replay
tap Home
wait 1
show lLottery
tap Bubble12
wait 3
show", save);
        // The practice round's crate appears after Bubble6, before any swipe.
        Assert.Contains("crate at", Section(output, "tap Bubble6", "swipe"));
        Assert.Contains("Bubble8", Last(Section(output, "swipe left", "tap Bubble8"), "buttons"));
        Assert.Contains("duck at", Section(output, "tap Bubble9", "wait"));
        Assert.Contains("crate at", Section(output, "tap Bubble9", "wait"));
        // During onboarding Replay is not on screen after the practice round, and the lottery
        // button on the menu is shown but disabled.
        Assert.Contains("Replay is not shown", Section(output, "tap Replay", "tap Home"));
        Assert.Contains("lLottery shown disabled", Section(output, "tap Home"));
        Assert.Contains("text CardRarity: RARE", output);
        Assert.Contains("Bubble13", Last(output, "buttons"));

        // Range(13, 9) yields Bubble13 to Bubble21; this second run on the same save resumes where
        // the first stopped and ends in a real round, with Pause shown and ducks present.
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
show
wait 2
show", Onboarded());
        // Two swipes left put the player in lane 1 before the touch; the swipe right afterwards
        // leaves lane 2 as the last value.
        Assert.Equal("1", Last(output.Substring(0, output.IndexOf("> touch")), "lane"));
        Assert.Equal("2", Last(output, "lane"));
        // After the one touch the run ends with ammo 49, score 1 and one coin, the coin shown
        // between the waits.
        Assert.Equal("49", Last(output, "ammo"));
        Assert.Equal("1", Last(output, "score"));
        Assert.Contains("coin at", Section(output, "wait 1", "wait 2"));
        Assert.Equal("1", Last(output, "coins"));
        Assert.Contains("text GameCoins: 1", Section(output, "wait 2"));
    }

    [Fact]
    public void J4_ADuckOnTheFloorEndsTheRoundAndKeepsTheBest()
    {
        string save = Onboarded();
        // Touch once, then wait 10 seconds so a duck reaches the floor and the round ends.
        string output = Play("tap Play\ntouch 540 1580\nwait 10\nshow", save);
        // A Texture2D is printed in Object.ToString's "name (Type)" form, the end screen's image.
        Assert.Contains("(Texture2D)", output);
        Assert.Contains("text EndScore: 1", output);
        Assert.Contains("text NewHighscore", output);
        // The score 1 is sent to the meadows leaderboard and kept as highscore in the save.
        Assert.Contains("SubmitScore meadows 1", output);
        Assert.Contains("\"highscore\": 1", Saved(save));
    }

    [Fact]
    public void J5_EndScreenRewardShareReplayAndHome()
    {
        string save = Onboarded();
        string output = Play(@"tap Play
touch 540 1580
wait 10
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
        // After two RewardPromo taps the end screen shows 3 coins and the promo is hidden; the run
        // ends with 3 coins and the lottery button on the menu.
        Assert.Contains("EndCoins shown: 3", output);
        Assert.Contains("RewardPromo hidden", output);
        Assert.Contains("ShareMedia", output);
        Assert.Contains("duck at", Section(output, "tap Replay"));
        Assert.Equal("3", Last(output, "coins"));
        Assert.Contains("lLottery", Last(output, "buttons"));
    }

    [Fact]
    public void J6_PauseResumeFocusAndHome()
    {
        string output = Play(@"tap Play
tap Pause
show
wait 2
show
key escape
wait 1
show
focus off
show
tap Resume
tap Pause
tap PauseHome
show", Onboarded());
        string paused = Section(output, "tap Pause", "key");
        Assert.Contains("Resume", paused);
        // The duck's last position before and after the 2-second wait while paused is the same, so
        // the paused round does not move.
        Assert.Equal(Last(Section(output, "tap Pause", "wait"), "duck at"), Last(paused, "duck at"));
        // Escape resumes, so Resume leaves the buttons; losing focus pauses again and brings
        // Resume back.
        Assert.DoesNotContain("Resume", Last(Section(output, "key escape", "focus"), "buttons"));
        Assert.Contains("Resume", Last(Section(output, "focus off", "tap Resume"), "buttons"));
        string home = Section(output, "tap PauseHome");
        Assert.Contains("music MenuMusic", home);
        // Leaving through PauseHome plays menu music and leaves no duck on screen.
        Assert.DoesNotContain("duck at", home);
    }

    [Fact]
    public void J7_AbilitiesActWhenUnlockedAndCharged()
    {
        // Without a pet level the Catch ability stays disabled even when charged, and the pet
        // stays at 470 250.
        string locked = Play("hook Hooks.QuickAbilities\ntap Play\nwait 1.5\ntap Catch\nwait 1\nshow", Onboarded());
        Assert.Contains("Catch is disabled", locked);
        Assert.Equal("470 250", Last(locked, "pet at"));

        // Pet level 30 unlocks the abilities; QuickAbilities sets each reload to 1 second.
        string save = Onboarded("\"PetData\": {\"level\": 30}");
        string output = Play(@"hook Hooks.QuickAbilities
tap Play
tap Shoot
wait 0.9
show
wait 0.1
tap Shoot
wait 1.5
show
tap Collect
wait 3
show", save);
        // Shoot is disabled right after the round starts; at 0.9 seconds the score is still 0, and
        // after the next 0.1 seconds Shoot works and raises it.
        Assert.Contains("Shoot is disabled", Section(output, "tap Play", "wait 0.9"));
        Assert.Equal("0", Last(Section(output, "wait 0.9", "wait 0.1"), "score"));
        Assert.NotEqual("0", Last(Section(output, "wait 1.5", "tap Collect"), "score"));
        // Collect clears the crates and brings ammo above 50.
        Assert.DoesNotContain("crate at", Section(output, "tap Collect"));
        Assert.True(int.Parse(Last(output, "ammo")) > 50);
    }

    [Fact]
    public void J8_PetScreenBrowsesSkinsAndSellsTheLockedOnes()
    {
        // Nine skins: only the first and last are unlocked, and only the last is marked new.
        string save = Onboarded("\"PetData\": {\"newSkins\": [false, false, false, false, false, false, false, false, true], \"unlockedSkins\": [true, false, false, false, false, false, false, false, true]}");
        string output = Play(@"tap lPet
tap PetNext
show husky_GameMesh
show dog_GameMesh
show PetDescription
show PetBuy
tap PetBuy
tap PetPrevious
tap PetPrevious
show PetDescription
show NewPet
tap PetNext
tap PetPrevious
wait 0.1
show NewPet
tap PetNext
tap PetNext
tap PetNext
tap PetBuy
show PetBuy
tap lChar
tap lPet
show PetDescription", save);
        Assert.Contains("husky_GameMesh shown", output);
        Assert.Contains("dog_GameMesh hidden", output);
        Assert.Contains("PetDescription shown: Name: <b>Blue</b>", output);
        Assert.Contains("PetBuy shown enabled: 0.99", output);
        Assert.Contains("purchase pet2 not paid", output);
        Assert.Contains("Name: <b>Jeremy</b> | Breed: <b>Turtle</b>", output);
        // NewPet shows before the browse and is hidden 0.1 seconds after going next and back.
        Assert.Contains("NewPet shown", Section(output, "show NewPet", "tap PetNext"));
        Assert.Contains("NewPet hidden", Section(output, "wait 0.1", "tap PetNext"));
        Assert.Contains("purchase pet3 not paid", output);
        // Leaving through lChar and coming back shows Marley again.
        Assert.Contains("Name: <b>Marley</b>", Section(output, "tap lChar"));
    }

    [Fact]
    public void J9_PetUpgradePaysTheShownPrice()
    {
        // Gold 44 pays the shown price of 5, leaving 39, which is less than the next price of 40,
        // so Upgrade turns disabled.
        string save = Onboarded("\"GameData\": {\"gold\": 44}");
        string output = Play(@"tap lPet
show UpgradePrice
tap Upgrade
show UpgradePrice
show PetLevel
show AbilityIcon1
show Upgrade
show Coins", save);
        Assert.Contains("UpgradePrice shown: 5", output);
        Assert.Contains("UpgradePrice shown: 40", output);
        Assert.Contains("PetLevel shown: LEVEL 01", output);
        Assert.Contains("AbilityIcon1 shown enabled: COOLDOWN | <size=20>17 SEC", output);
        Assert.Contains("Upgrade shown disabled", output);
        Assert.Contains("Coins shown: 39", output);
        // The upgrade also saves pet level 1.
        Assert.Contains("\"level\": 1", Saved(save));
    }

    [Fact]
    public void J10_CharacterOutfitsBrowseSetsAndClose()
    {
        string save = Onboarded();
        string output = Play(@"tap Hats
show ClothAmount
tap NextItem
show ClothAmount
show ClothLock
tap PreviousItem
tap PreviousItem
show ClothAmount
tap Set3
show CharacterSet
tap BuyOutfit
tap Set1
show CharacterSet
tap Set3
tap CloseCustomization
tap ShareOutfit", save);
        // Nine hats: next from 1/9 gives 2/9, and two steps back from 2/9 wrap to 9/9.
        Assert.Contains("ClothAmount shown: 1/9", output);
        Assert.Contains("ClothAmount shown: 2/9", output);
        Assert.Contains("ClothLock shown", output);
        Assert.Contains("ClothAmount shown: 9/9", output);
        // Set3 is shown with 0 of its 4 pieces owned; buying it is not paid, and Set1 shows 4/4.
        Assert.Contains("Amy Lee</b><size=50%> | <#769BA3FF>Character-Set 0/4", output);
        Assert.Contains("purchase hatchar3 not paid", output);
        Assert.Contains("Basic Billy</b><size=50%> | <#769BA3FF>Character-Set 4/4", output);
        // Closing the customization saves hat 1, and sharing unlocks the shareoutfit achievement.
        Assert.Contains("\"hat\": 1", Saved(save));
        Assert.Contains("UnlockAchievement shareoutfit", output);
    }

    [Fact]
    public void J11_CardPacksDailyThenPaid()
    {
        string save = Onboarded("\"GameData\": {\"gold\": 200}");
        string output = Play(@"tap lLottery
show BuyPack
tap Daily
wait 2
show
tap BuyPack
wait 2
show
show BuyPack", save);
        Assert.Contains("BuyPack hidden", output);
        // The daily pack's coins are what the coin count rose by over the starting 200.
        int daily = int.Parse(Last(Section(output, "tap Daily", "tap BuyPack"), "coins")) - 200;
        Assert.InRange(daily, 50, 140);
        Assert.DoesNotContain("Daily", Last(Section(output, "tap Daily", "tap BuyPack"), "buttons"));
        // The paid pack spends 200, so coins end at the daily amount: with a daily of 90, 290
        // becomes 90.
        Assert.Equal((daily).ToString(), Last(output, "coins"));
        // BuyPack is hidden at first, disabled after the purchase, and isNewDay is saved false.
        Assert.Contains("BuyPack shown disabled", output);
        Assert.Contains("\"isNewDay\": false", Saved(save));
    }

    [Fact]
    public void J12_LevelSelectWrapsAndLocks()
    {
        // Level 2 unlocked with a highscore of 900, and a new-level mark that lPlayNew shows until
        // the level is seen.
        string save = Onboarded("\"GameData\": {\"level2unlocked\": true, \"newLevelUnlocked\": 1, \"highscore2\": 900}");
        string output = Play(@"show lPlayNew
tap lPlay
tap LevelNext
show LevelName
show LevelHighscore
show lPlayNew
tap LevelNext
show LevelName
show LevelUnlock
show Play
tap LevelNext
show LevelName
tap LevelPrevious
tap LevelPrevious
tap Leaderboards", save);
        Assert.Contains("lPlayNew shown", output);
        // Next from the start gives BLIZZARD with HIGHSCORE 900 and clears lPlayNew; next gives
        // locked INFERNO with its Score 1000 goal and Play hidden; next wraps to MEADOWS.
        Assert.Contains("LevelName shown: BLIZZARD", output);
        Assert.Contains("LevelHighscore shown: HIGHSCORE 900", output);
        Assert.Contains("lPlayNew hidden", output);
        Assert.Contains("LevelName shown: INFERNO", output);
        Assert.Contains("LevelUnlock shown: Score 1000", output);
        Assert.Contains("Play hidden", output);
        Assert.Contains("LevelName shown: MEADOWS", output);
        // Two steps back from MEADOWS land on BLIZZARD, saved as currentLevel 1 and shown again by
        // a new run.
        Assert.Contains("\"currentLevel\": 1", Saved(save));
        Assert.Contains("LevelName shown: BLIZZARD", Play("show LevelName", save));
        Assert.Contains("show leaderboards", output);
    }

    [Fact]
    public void J13_OptionsToggleAndHoldAcrossARestart()
    {
        string save = Onboarded();
        // Runs on iOS; music and sound are switched off, so the card sound reports muted.
        string output = Play(@"tap Options
tap MusicOff
tap SoundOff
show MusicOn
show CardUnlockSound
tap OptionsClose
show OptionsOverlay", save, "ios");
        Assert.Contains("MusicOn shown enabled", output);
        Assert.EndsWith(" muted", Last(output, "CardUnlockSound"));
        Assert.DoesNotContain("not muted", Last(output, "CardUnlockSound"));
        Assert.Contains("OptionsOverlay hidden", output);

        // The restart on the same save starts with the menu music muted; tapping MusicOn brings it
        // back unmuted, and Restore prints restore purchases.
        string restart = Play("tap Options\nshow\nshow MusicOn\ntap Restore\ntap MusicOn\nshow", save, "ios");
        Assert.Contains("music MenuMusic muted", Section(restart, "show", "tap Restore"));
        Assert.Contains("MusicOn shown", restart);
        Assert.Contains("restore purchases", restart);
        Assert.Equal("MenuMusic", Last(restart, "music"));
    }

    [Fact]
    public void J14_MenuScreensTurnAndReward()
    {
        // The menu screen's own button shows disabled: lChar on the character screen, lPet after
        // tapping lPet.
        string output = Play(@"show lChar
tap lPet
show lPet
show lChar
drag 100
show
wait 2
show
tap RewardVideo
show Coins", Onboarded());
        Assert.Contains("lChar shown disabled", output);
        Assert.Contains("lPet shown disabled", output);
        Assert.Contains("lChar shown enabled", output);
        // A drag of 100 turns the pet model to between 300 and 320 degrees; 2 seconds later it has
        // settled at 25.
        Assert.InRange(int.Parse(Last(Section(output, "drag", "wait"), "model PetRot turned")), 300, 320);
        Assert.Equal("PetRot turned 25", Last(output, "model"));
        Assert.Contains("Coins shown: 50", output);
    }

    [Fact]
    public void J15_MenuStageSwapsMusicSignsInAndQuits()
    {
        string output = Play("tap Play\nshow\ntap Pause\ntap PauseHome\nkey escape\nshow", Onboarded());
        Assert.Contains("GameServices: signed in", output);
        Assert.Contains("music Level1Music", Section(output, "tap Play", "key"));
        Assert.DoesNotContain("MenuMusic", Section(output, "tap Play", "key"));
        // Escape on the menu quits, so "quit" is the transcript's last line; "\r" is removed so
        // the check holds on either line ending.
        Assert.EndsWith("> key escape\nquit\n", output.Replace("\r", ""));

        // A new player on Android is not signed in at start and signs in on the first Achievements
        // tap; on iOS sign-in happens at start.
        string fresh = Play("show\ntap Achievements\ntap Achievements");
        Assert.DoesNotContain("signed in", Section(fresh, "show", "tap"));
        Assert.Contains("signed in", Section(fresh, "tap Achievements", "tap Achievements"));
        Assert.Contains("show achievements", fresh);
        Assert.Contains("signed in", Play("show", null, "ios"));
    }

    [Fact]
    public void J16_GameDataLoadsSavesResetsAndClones()
    {
        string save = Save();
        // Both starts share one save folder, so the second sees what the first saved.
        Fresh("Hooks.DataFirstStart", save);
        Assert.Contains("\"gold\": 250", Saved(save));
        Assert.DoesNotContain("highscore", Saved(save));
        Fresh("Hooks.DataSecondStart", save);
    }

    [Fact]
    public void J17_SmallEffectsComeAndGo()
    {
        string menu = Play(string.Join("\n", Enumerable.Repeat("show MenuDuck3\nwait 1", 8)));
        var heights = Regex.Matches(menu, @"MenuDuck3 shown at -?\d+ (-?\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToList();
        // Over 8 samples one second apart, at least one pair of consecutive MenuDuck3 heights
        // rises.
        Assert.Contains(heights.Zip(heights.Skip(1)), pair => pair.Second > pair.First);

        // A touch at 1080 700 makes a snow effect that is gone 0.8 seconds later; a hit from 540
        // 1580 makes a score label that is gone within 1.5 seconds.
        string output = Play(@"tap Play
touch 1080 700
wait 0.3
show SnowPfx(Clone)
wait 0.5
show SnowPfx(Clone)
touch 540 1580
show ScoreLabel(Clone)
wait 0.5
show ScoreLabel(Clone)
wait 1
show ScoreLabel(Clone)", Onboarded());
        Assert.Contains("SnowPfx(Clone) shown", output);
        Assert.Contains("no object SnowPfx(Clone)", output);
        Assert.Contains("ScoreLabel(Clone) shown", output);
        Assert.Contains("no object ScoreLabel(Clone)", Section(output, "wait 1"));
    }
}
