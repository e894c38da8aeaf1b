/*
 * Static calls that an action line "hook Hooks.Name" runs inside a live game, reaching it through
 * the objects in Host.Objects or through the game's statics, plus two game-data checks that J16
 * runs each in a start of its own. The score, ammo, event and payment hooks only set state, so the
 * actions after the hook line see it. CrateLanes drives the round's private crate spawner directly
 * and asserts on where crates land. DataFirstStart must run before DataSecondStart on the same
 * save folder, because the second checks what the first saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;
using UnityEngine;
using GameDataEditor;

/// <summary>
/// The tests' own calls into a running game, made from an action line "hook Hooks.Name", and
/// the game data checks that run in a start of their own.
/// </summary>
public static class Hooks
{
    /// <summary>
    /// Takes the first object in Host.Objects that carries a T; First throws
    /// InvalidOperationException when none does, failing the run.
    /// </summary>
    public static T Find<T>() where T : UnityEngine.Component
    {
        return UnityEngine.Host.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    }

    public static void Score799() { Find<GameplayMasterScript>().score = 799; }
    public static void Score800() { Find<GameplayMasterScript>().score = 800; }
    public static void Score1000() { Find<GameplayMasterScript>().score = 1000; }
    public static void Ammo1() { GameplayMasterScript.Ammo = 1; }
    public static void Ammo95() { GameplayMasterScript.Ammo = 95; }
    /// <summary>
    /// Adds a handler each time the hook line runs, so two hook lines would print "out of ammo
    /// event" twice per event.
    /// </summary>
    public static void LogOutOfAmmo() { GameplayMasterScript.onOutOfAmmo += () => Debug.Log("out of ammo event"); }
    public static void PayPet2() { UM_InAppPurchaseManager.MarkPaidForTest("pet2"); }
    public static void PaySet3() { UM_InAppPurchaseManager.MarkPaidForTest("hatchar3"); }

    /// <summary>
    /// Charges every ability within a second, as a test's own call on the abilities' items.
    /// </summary>
    public static void QuickAbilities()
    {
        foreach (string key in new[] { GDEItemKeys.Ability_AbilityCatch, GDEItemKeys.Ability_AbilityCollect1, GDEItemKeys.Ability_AbilityFart, GDEItemKeys.Ability_AbilityShoot })
            new GDEAbilityData(key).reloadTime = 1f;
    }

    /// <summary>
    /// Spawns crates with the player in each lane, as the round's spawner does.
    /// </summary>
    public static void CrateLanes()
    {
        GameplayMasterScript game = Find<GameplayMasterScript>();
        Player player = game.player.GetComponent<Player>();
        MethodInfo spawn = typeof(GameplayMasterScript).GetMethod("SpawnCrate", BindingFlags.NonPublic | BindingFlags.Instance);
        // Crates already in the scene are put in seen first, so the Single below only picks up
        // crates made by this spawn: seen.Add is true only for an object not yet in the set.
        HashSet<GameObject> seen = new HashSet<GameObject>(GameObject.FindGameObjectsWithTag("Ammo"));
        HashSet<int> lanes = new HashSet<int>();
        // Lane x positions in order: a crate at x 1.23 gives index 2 and so lane 3; an x matching
        // none gives index -1 and lane 0, which can never make the final set equal 1 to 4.
        float[] xs = { -3.46f, -1.23f, 1.23f, 3.46f };
        for (int lane = 1; lane <= 4; lane++)
        {
            player.tilePosition = lane;
            for (int i = 0; i < 30; i++)
            {
                // Cleared before every call so each of the 120 spawns (4 lanes times 30) is asked
                // to make a crate; Single throws unless exactly one new Ammo-tagged object
                // appeared.
                GameplayMasterScript.AmmoCrateAcitve = false;
                spawn.Invoke(game, null);
                GameObject crate = GameObject.FindGameObjectsWithTag("Ammo").Single(c => seen.Add(c));
                int crateLane = Array.FindIndex(xs, x => Mathf.Approximately(x, crate.transform.position.x)) + 1;
                // A crate must never fall in the lane the player stands in.
                Assert.NotEqual(lane, crateLane);
                lanes.Add(crateLane);
            }
        }
        // Across all spawns every lane 1 to 4 must have had a crate.
        Assert.Equal(new[] { 1, 2, 3, 4 }, lanes.OrderBy(l => l));
    }

    public static void DataFirstStart(string save)
    {
        // Set before Init so the data manager reads and writes the given save folder.
        UnityEngine.Application.persistentDataPath = save;
        GDEDataManager.Init("gde_data");
        GDEGameDataData data = new GDEGameDataData(GDEItemKeys.GameData_GameData);
        Assert.True(data.musicOn);
        Assert.Equal(5, data.currentCardPackCost);
        Assert.Equal(9, new GDEClothCategoryData(GDEItemKeys.ClothCategory_Hats).ClothList.Count);
        data.gold = 250;

        // A shallow clone's scalar fields are separate: setting the clone's gold to 7 leaves the
        // original at 250.
        GDEGameDataData clone = data.ShallowClone();
        clone.gold = 7;
        Assert.Equal(250, data.gold);
        GDEOnBoardingData tutorials = new GDEOnBoardingData(GDEItemKeys.OnBoarding_Tutorials);
        // The deep clone's tutorial entries are separate items: marking the clone's first entry
        // done leaves the original's false, while a fresh handle on the clone's key reads true.
        GDEOnBoardingData deep = tutorials.DeepClone();
        deep.tuts[0].done = true;
        Assert.False(tutorials.tuts[0].done);
        Assert.True(new GDETutorialData(deep.tuts[0].key).done);

        GDEGameDataData copy = new GDEGameDataData("copy");
        // Round trip through ToJson and LoadFromJson into an item named "copy" keeps both the
        // changed gold and the default musicOn.
        copy.LoadFromJson("copy", data.ToJson());
        Assert.Equal(250, copy.gold);
        Assert.True(copy.musicOn);
        // Writes gde_saved.json; J16 then checks it holds gold 250 and no highscore key.
        GDEDataManager.Save();
    }

    public static void DataSecondStart(string save)
    {
        UnityEngine.Application.persistentDataPath = save;
        GDEDataManager.Init("gde_data");
        GDEGameDataData data = new GDEGameDataData(GDEItemKeys.GameData_GameData);
        // Gold 250 here comes from the first start's save.
        Assert.Equal(250, data.gold);
        data.Reset_gold();
        Assert.Equal(0, data.gold);
        data.highscore = 3;
        data.musicOn = false;
        // ResetAll returns every field to its default: highscore back to 0 and musicOn back to
        // true, and a new handle on the same key reads 0 too.
        data.ResetAll();
        Assert.Equal(0, data.highscore);
        Assert.True(data.musicOn);
        Assert.Equal(0, new GDEGameDataData(GDEItemKeys.GameData_GameData).highscore);
    }
}
