using UnityEngine;
using GameDataEditor;

/// <summary>
/// Loads the game data when the scene wakes and keeps the items the other scripts read in statics.
/// They are null until then, so this object comes after the menu's objects in the scene.
/// </summary>
public class GameDataScript : MonoBehaviour
{
    public static GDEGameDataData gameData;
    public static GDEOnBoardingData tutorialData;
    public static GDEPlayerOutfitData playeroutfit;
    public static GDEClothCategoryData hatsdata, headsdata, bodysdata, pantsdata;

    /// <summary>
    /// True while play runs; a pause or a tutorial bubble sets it false until play goes on.
    /// </summary>
    public static bool GameplayActive = true;

    /// <summary>
    /// The menu screen opened on the way back to the menu (MenuUiScript.ForceMenu); 0 for none.
    /// </summary>
    public static int forceMenu = 0;

    /// <summary>
    /// The player's coins, kept as gameData's saved gold.
    /// </summary>
    public static int Coins
    {
        get { return gameData.gold; }
        set { gameData.gold = value; }
    }

    public void Awake()
    {
        GDEDataManager.Init("gde_data");
        gameData = new GDEGameDataData(GDEItemKeys.GameData_GameData);
        tutorialData = new GDEOnBoardingData(GDEItemKeys.OnBoarding_Tutorials);
        playeroutfit = new GDEPlayerOutfitData(GDEItemKeys.PlayerOutfit_OutfitData);
        hatsdata = new GDEClothCategoryData(GDEItemKeys.ClothCategory_Hats);
        headsdata = new GDEClothCategoryData(GDEItemKeys.ClothCategory_Heads);
        bodysdata = new GDEClothCategoryData(GDEItemKeys.ClothCategory_Body);
        pantsdata = new GDEClothCategoryData(GDEItemKeys.ClothCategory_Pants);
    }
}
