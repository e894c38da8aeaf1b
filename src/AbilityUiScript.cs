/*
 * Drives a pet upgrade screen. Coins raise the pet's level, which enables the four ability
 * buttons, fills a connector bar and shortens each ability's cooldown. The screen also shows the
 * pet's name, breed and store price, and a buy button when the current skin is locked. Event
 * handlers for finished purchases and skin changes are attached in OnEnable and detached in
 * OnDisable. Start caches the MenuUiScript that UpgradeAbility and UpdatePetDescription use later.
 * A successful purchase marks the skin unlocked, saves, and reruns the description refresh. Update
 * polls coins every frame to enable or disable the upgrade button.
 */
using DG.Tweening;
using GameDataEditor;
using LocalizationEditor;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AbilityUiScript : MonoBehaviour
{
    /// <summary>
    /// Listeners receive the coin price of the upgrade that was just bought.
    /// </summary>
    public delegate void upgadePet(int cost);
    public static event upgadePet onUpgradePet;

    public delegate void abilityUnlocked();
    public static event abilityUnlocked onAbilityUnlocked;

    /// <summary>
    /// Level thresholds for the four abilities. maxLevel equals the fourth threshold, so the last
    /// ability unlocks with the final upgrade.
    /// </summary>
    private int ability1RequiredLevel = 1;
    private int ability2RequiredLevel = 10;
    private int ability3RequiredLevel = 20;
    private int ability4RequiredLevel = 30;
    private int maxLevel = 30;

    /// <summary>
    /// Base cooldowns in seconds. SetCooldownTimes lowers each one by 0.5 per level, up to a
    /// per-ability cap.
    /// </summary>
    private float cooldownAbility1 = 17.5f;
    private float cooldownAbility2 = 60f;
    private float cooldownAbility3 = 70f;
    private float cooldownAbility4 = 80f;

    public Button buttonAbility01;
    public Button buttonAbility02;
    public Button buttonAbility03;
    public Button buttonAbility04;

    public Button upgadeButton;
    public TextMeshProUGUI petLevelText;
    public TextMeshProUGUI upgradePriceText;
    public TextMeshProUGUI petDescritionText;
    public Image abilityConnectorBar;

    /// <summary>
    /// Recomputed by UpdateTextfields from the level. It starts at 0, so the button stays
    /// interactable until Start has run.
    /// </summary>
    public int upgradeCost = 0;

    private GDEAbilityData abilityData;

    /// <summary>
    /// The most recent skin known to be unlocked; SetLastValidPetSkin restores it.
    /// </summary>
    public int lastValidPetSkin;

    public GameObject petBuyButton;

    public PetScript petscript;

    public GameObject newPetIndicator, newUpgradeIndicator;

    private MenuUiScript menuScript;
    public TextMeshProUGUI buyButtonText;

    /// <summary>
    /// Runs before Start, so the handlers are attached and the data manager is initialised before
    /// any refresh reads pet data.
    /// </summary>
    public void OnEnable()
    {
        //register for succesfull purchase event
        UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;

        // create new GDE_DataManager
        GameDataEditor.GDEDataManager.Init("gde_data", false);


        // register for pet event
        PetScript.onPetSkinUpdated += UpdatePetDescription;

        // Forces the localisation set on every enable, before any LEManager.Get call.
        LocalizationEditor.LEManager.CurrentLocSet = "en-US";
    }

    public void OnDisable()
    {
        //unregister for succesfull purchase event
        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;

        PetScript.onPetSkinUpdated -= UpdatePetDescription;
    }

    // Use this for initialization
    private void Start()
    {


        // MenuUiScript must sit on the same GameObject; otherwise menuScript is null and the later
        // indicatorUpdates calls throw.
        menuScript = GetComponent<MenuUiScript>();

        menuScript.coinsText.text = GameDataScript.Coins.ToString();

        Debug.Log(LocalizationEditor.LEManager.CurrentLocSet);

        // Builds the bar, buttons, cooldown labels and price text from the stored level, so the
        // screen opens matching the saved state.
        SetAbilityBar();
        UpdateAbilityIcons();
        SetCooldownTimes();

        UpdateTextfields();

    }
    private void Update()
    {
        // Polled each frame so the button follows coin changes made anywhere else.
        if (GameDataScript.Coins < upgradeCost)
        {
            upgadeButton.interactable = false;
        }
        else
        {
            upgadeButton.interactable = true;
        }
    }
    public void UpgradeAbility()
    {

        // At maxLevel the call does nothing: no event, no refresh, no save.
        if (petscript.petData.level < maxLevel)
        {
            petscript.petData.level = petscript.petData.level + 1;


            SetAbilityBar();
            UpdateAbilityIcons();
            // Raised before UpdateTextfields recomputes upgradeCost, so listeners get the price of
            // the level just bought. Example: at level 3 the cost is 120; upgrading to 4 passes
            // 120, and the cost then becomes 160.
            if (onUpgradePet != null)
            {
                onUpgradePet(upgradeCost);
            }

            UpdateTextfields();
            SetCooldownTimes();
            menuScript.indicatorUpdates();

            // Saves only after the level change, the refreshes and the onUpgradePet listeners have
            // run.
            GDEDataManager.Save();


            // Fires only when the new level exactly hits a threshold: 1, 10, 20 or 30.
            if (petscript.petData.level == ability1RequiredLevel || petscript.petData.level == ability2RequiredLevel || petscript.petData.level == ability3RequiredLevel || petscript.petData.level == ability4RequiredLevel)
            {
                if (onAbilityUnlocked != null)
                {
                    onAbilityUnlocked();
                }

            }
        }




    }
    /// <summary>
    /// Each button is interactable only when the level is at or above its threshold. At level 0 all
    /// four are off.
    /// </summary>
    void UpdateAbilityIcons()
    {


        if (petscript.petData.level >= ability1RequiredLevel)
        {
            buttonAbility01.interactable = true;

        }
        else
        {
            buttonAbility01.interactable = false;

        }
        if (petscript.petData.level >= ability2RequiredLevel)
        {
            buttonAbility02.interactable = true;

        }
        else
        {
            buttonAbility02.interactable = false;
        }
        if (petscript.petData.level >= ability3RequiredLevel)
        {
            buttonAbility03.interactable = true;

        }
        else
        {
            buttonAbility03.interactable = false;
        }
        if (petscript.petData.level >= ability4RequiredLevel)
        {
            buttonAbility04.interactable = true;

        }
        else
        {
            buttonAbility04.interactable = false;
        }


    }

    void SetAbilityBar()
    {
        // Fill is level divided by maxLevel: level 15 gives 0.5, level 30 gives 1.
        abilityConnectorBar.fillAmount = (1.0f / maxLevel) * petscript.petData.level;
    }


    void UpdateTextfields()
    {
        // Level 0 costs 5; every other level costs 40 times the level, so level 1 costs 40 and
        // level 29 costs 1160. The same value is copied into currentCardPackCost.
        if (petscript.petData.level == 0)
        {
            upgradeCost = 40 * petscript.petData.level + 5;
        }
        else
        {
            upgradeCost = 40 * petscript.petData.level;
        }
        GameDataScript.gameData.currentCardPackCost = upgradeCost;

        upgradePriceText.text = upgradeCost.ToString();
        // At max level the label reads MAX, while upgradeCost itself stays at 40 × 30 = 1200.
        if (petscript.petData.level == maxLevel)
        {
            upgradePriceText.text = ("MAX");
        }
        // Pads levels below 10 with a zero, so level 7 shows the label followed by 07.
        petLevelText.text = petscript.petData.level < 10 ? LEManager.Get(LEKeys.petLevel) + "0" + petscript.petData.level : LEManager.Get(LEKeys.petLevel) + petscript.petData.level;


        Debug.Log(GameDataScript.Coins + " Coins " + " " + upgradeCost + " UpgradeCost");
    }

    private void SetCooldownTimes()
    {
        // Each of the four blocks loads one ability's data and caps the level at a fixed value. It
        // then sets reloadTime to the base minus 0.5 × the capped level. Example at level 12: the
        // catch ability is capped at 10, giving 17.5 − 5 = 12.5 s.
        abilityData = new GDEAbilityData(GDEItemKeys.Ability_AbilityCatch);
        int tempLevel = ability2RequiredLevel;
        if (petscript.petData.level > ability2RequiredLevel)
        {
            tempLevel = ability2RequiredLevel;
        }
        else
        {
            tempLevel = petscript.petData.level;
        }
        abilityData.reloadTime = cooldownAbility1 - (tempLevel * .5f);

        if (petscript.petData.level >= ability1RequiredLevel)
        {
            // isUnlocked is only ever set to true here; a locked ability keeps whatever value it
            // had.
            abilityData.isUnlocked = true;
            buttonAbility01.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = LEManager.Get(LEKeys.cooldown) + "\n<size=20>" + abilityData.reloadTime + " SEC";
        }
        else
        {
            // A locked ability shows its required level instead of a cooldown.
            buttonAbility01.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "@LVL " + ability1RequiredLevel;
        }


        // Capped at ability3RequiredLevel: level 12 gives 60 − 6 = 54 s, and the floor is 60 − 10
        // = 50 s.
        abilityData = new GDEAbilityData(GDEItemKeys.Ability_AbilityCollect1);
        tempLevel = ability3RequiredLevel;
        if (petscript.petData.level > ability3RequiredLevel)
        {
            tempLevel = ability3RequiredLevel;
        }
        else
        {
            tempLevel = petscript.petData.level;
        }
        abilityData.reloadTime = cooldownAbility2 - (tempLevel * .5f);

        if (petscript.petData.level >= ability2RequiredLevel)
        {
            abilityData.isUnlocked = true;
            buttonAbility02.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = LEManager.Get(LEKeys.cooldown) + "\n<size=20>" + abilityData.reloadTime + " SEC";
        }
        else
        {
            buttonAbility02.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "@LVL " + ability2RequiredLevel;
        }





        // Uses the third base cooldown, capped at ability4RequiredLevel, so the floor is 70 − 15 =
        // 55 s.
        abilityData = new GDEAbilityData(GDEItemKeys.Ability_AbilityFart);
        tempLevel = ability4RequiredLevel;
        if (petscript.petData.level > ability4RequiredLevel)
        {
            tempLevel = ability4RequiredLevel;
        }
        else
        {
            tempLevel = petscript.petData.level;
        }
        abilityData.reloadTime = cooldownAbility3 - (tempLevel * .5f);

        if (petscript.petData.level >= ability3RequiredLevel)
        {
            abilityData.isUnlocked = true;
            buttonAbility03.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = LEManager.Get(LEKeys.cooldown) + "\n<size=20>" + abilityData.reloadTime + " SEC";
        }
        else
        {
            buttonAbility03.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "@LVL " + ability3RequiredLevel;
        }





        // Capped at maxLevel, so the lowest value is 80 − 15 = 65 s.
        abilityData = new GDEAbilityData(GDEItemKeys.Ability_AbilityShoot);
        tempLevel = maxLevel;
        if (petscript.petData.level > maxLevel)
        {
            tempLevel = maxLevel;
        }
        else
        {
            tempLevel = petscript.petData.level;
        }
        abilityData.reloadTime = cooldownAbility4 - (tempLevel * .5f);

        if (petscript.petData.level >= ability4RequiredLevel)
        {
            abilityData.isUnlocked = true;
            buttonAbility04.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = LEManager.Get(LEKeys.cooldown) + "\n<size=20>" + abilityData.reloadTime + " SEC";
        }
        else
        {
            buttonAbility04.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "@LVL " + ability4RequiredLevel;
        }
    }

    private void UpdatePetDescription()
    {
        string localizedPrice = string.Empty;
        // Product ids are one-based while skin indices are zero-based, so skin 0 matches pet1.
        // With no match the price stays empty; with several, the last one wins.
        foreach (UM_InAppProduct product in UM_InAppPurchaseManager.InAppProducts)
        {
            if (product.id == "pet" + (petscript.petData.petSkin + 1))
            {
                localizedPrice = product.LocalizedPrice;
            }
        }

        buyButtonText.text = localizedPrice;

        string n = petscript.petData.name;
        string b = string.Empty;
        // Maps the stored breed string to localised text; an unknown breed falls back to the Mixed
        // text.
        switch (petscript.petData.breed)
        {
            case "Mixed":
                b = LEManager.Get(LEKeys.petBreedMixed);
                break;
            case "Labrador":
                b = LEManager.Get(LEKeys.petBreedLabrador);
                break;
            case "Huskey":
                b = LEManager.Get(LEKeys.petBreedHuskey);
                break;
            case "Pig":
                b = LEManager.Get(LEKeys.petBreedPig);
                break;
            case "Beagle":
                b = LEManager.Get(LEKeys.petBreedBeagle);
                break;
            case "British":
                b = LEManager.Get(LEKeys.petBreedShortHair);
                break;
            case "Tabby":
                b = LEManager.Get(LEKeys.petBreedTabbyCat);
                break;
            case "Poodle":
                b = LEManager.Get(LEKeys.petBreedPoodle);
                break;
            case "Turtle":

                b = LEManager.Get(LEKeys.petBreedTurtle);
                break;
            default:
                b = LEManager.Get(LEKeys.petBreedMixed);
                break;
        }
        petDescritionText.text = LEManager.Get(LEKeys.petName) + " <b>" + n + "</b>\n" + LEManager.Get(LEKeys.petBreed) + " <b>" + b + "</b>\n";

        //if the skin is unlocked then hide the buy button else show it;
        if (petscript.petData.unlockedSkins[petscript.petData.petSkin] == true)
        {
            // Only unlocked skins are recorded, so SetLastValidPetSkin can return to one after the
            // player browses a locked skin.
            lastValidPetSkin = petscript.petData.petSkin;
            petBuyButton.SetActive(false);

        }
        else
        {
            petBuyButton.SetActive(true);
        }

        //indicator managing
        Debug.Log("Current Skin " + petscript.petData.petSkin);
        Debug.Log("Skin " + petscript.petData.unlockedSkins[petscript.petData.petSkin]);

        // The new-skin flag is shown once, then cleared and written back through Set_newSkins, so
        // the indicator appears only on the first view.
        if (petscript.petData.newSkins[petscript.petData.petSkin])
        {
            newPetIndicator.SetActive(true);
            petscript.petData.newSkins[petscript.petData.petSkin] = false;
            petscript.petData.Set_newSkins();
        }
        else
        {
            newPetIndicator.SetActive(false);
        }
        menuScript.indicatorUpdates();
    }
    /// <summary>
    /// Puts back the last unlocked skin, applies it to the pet and saves.
    /// </summary>
    public void SetLastValidPetSkin()
    {
        petscript.petData.petSkin = lastValidPetSkin;
        petscript.SetPetSkin();
        GDEDataManager.Save();
    }
    public void TryBuyPet()
    {

        // If the store is not initialised, only Connect is called and nothing is bought; the
        // player has to tap again.
        if (IapStageScript.isInited)
        {
            UM_InAppPurchaseManager.Client.Purchase("pet" + (petscript.petData.petSkin + 1));
        }
        else
        {
            UM_InAppPurchaseManager.Client.Connect();
        }



    }
    /// <summary>
    /// Handles every finished purchase, and ignores failures.
    /// </summary>
    void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {


        if (result.isSuccess)
        {


            // pet1 to pet9 unlock indices 0 to 8; any other id unlocks nothing, but the code below
            // still runs.
            switch (result.product.id)
            {
                case "pet1":
                    petscript.petData.unlockedSkins[0] = true;
                    break;
                case "pet2":
                    petscript.petData.unlockedSkins[1] = true;
                    break;
                case "pet3":
                    petscript.petData.unlockedSkins[2] = true;
                    break;
                case "pet4":
                    petscript.petData.unlockedSkins[3] = true;
                    break;
                case "pet5":
                    petscript.petData.unlockedSkins[4] = true;
                    break;
                case "pet6":
                    petscript.petData.unlockedSkins[5] = true;
                    break;
                case "pet7":
                    petscript.petData.unlockedSkins[6] = true;
                    break;
                case "pet8":
                    petscript.petData.unlockedSkins[7] = true;
                    break;
                case "pet9":
                    petscript.petData.unlockedSkins[8] = true;
                    break;

                default:
                    //do nothing
                    break;
            }
            petscript.petData.Set_unlockedSkins();
            // Takes the currently displayed skin, not the index derived from the product id.
            lastValidPetSkin = petscript.petData.petSkin;
            GDEDataManager.Save();
            // Rerunning the refresh hides the buy button once the displayed skin is unlocked.
            UpdatePetDescription();

        }
    }


}
