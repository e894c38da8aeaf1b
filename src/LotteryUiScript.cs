/*
 * Runs the card-pack screen. A pack is opened either as the free daily card, when the saved day
 * flag is set and onboarding is done, or by paying cardPackCost coins; Unpack takes the coins and
 * fires the pack animation, and ShowCard reveals the card and rolls its contents in PickCard. The
 * daily card grants 50 to 140 coins and clears the day flag, tutorial step 11 grants a pet skin,
 * and otherwise a roll picks a hat, head, body, pants item or pet skin. Each Build method sets the
 * card's texture, preview and rarity label, marks new unlocks, saves and refreshes the menu
 * indicators. Update keeps the buy button interactable only while the coins cover the cost.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;
using LocalizationEditor;
using TMPro;
using UnityEngine.UI;

public class LotteryUiScript : MonoBehaviour {

    public Button buyPackButton;
    public GameObject cardPack;
    public GameObject card;
    MenuUiScript menuScript;
    Animator anim;
    Animator animCard;
    /// <summary>
    /// The trigger hash is computed once, so SetTrigger avoids looking up the string on every call.
    /// </summary>
    int unpackHash = Animator.StringToHash("unpack");
    /// <summary>
    /// Pack price in coins. Start writes it into the buy button's label, and a value set in the
    /// inspector replaces 200.
    /// </summary>
    public int cardPackCost = 200;
    public GameObject flashParticle;
    public GameObject cardMesh;
    public GameObject clothAndPetImage;
    public TextMeshPro coinsText;
    public TextMeshPro rarityText;
    /// <summary>
    /// True while the next card is the free daily one. Start and OnEnable set it from the day flag,
    /// and BuildCoinCard clears it once the coins are paid out.
    /// </summary>
    public bool isDailyCard = true;
    TextMeshProUGUI packPriceTextfield;
    AbilityUiScript abilityUiScript;
    public TutorialStageScript tutScript;
    public AudioSfxScript audioScript;
    public GameObject dailyBtnGo;
    public PetScript petScript;
    static Dictionary<string, int> er;
	// Use this for initialization
    public void OnEnable()
    {
        // Checks that gameData is loaded, since it may not be on the first enable; this path only
        // turns daily mode on and leaves the paid-mode setup to Start.
        if (GameDataScript.gameData != null && GameDataScript.gameData.isNewDay == true && GameDataScript.tutorialData.boadingCompleted == true)
        {
            dailyBtnGo.SetActive(true);
            buyPackButton.gameObject.SetActive(false);
            isDailyCard = true;
        }
    }
	void Start () {

        menuScript = GetComponent<MenuUiScript>();
        abilityUiScript = GetComponent<AbilityUiScript>();
        anim = cardPack.GetComponent<Animator>();
        animCard = card.GetComponent<Animator>();

        card.SetActive(false);
        // Passing true also searches inactive children, so the price label is found even while it
        // is hidden.
        packPriceTextfield = buyPackButton.gameObject.GetComponentInChildren<TextMeshProUGUI>(true);
        packPriceTextfield.text = cardPackCost.ToString();

        if (GameDataScript.Coins < cardPackCost)
        {
            buyPackButton.interactable = false;
        }
        else
        {
            buyPackButton.interactable = true;
        }

        if(GameDataScript.gameData.isNewDay == true && GameDataScript.tutorialData.boadingCompleted == true)
        {
            dailyBtnGo.SetActive(true);
            buyPackButton.gameObject.SetActive(false);
            isDailyCard = true;
        }
        else
        {
            dailyBtnGo.SetActive(false);
            buyPackButton.gameObject.SetActive(true);
            isDailyCard = false;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (GameDataScript.Coins < cardPackCost)
        {
            buyPackButton.interactable = false;
        }
        else
        {
            buyPackButton.interactable = true;
        }
	}

    void updateLotteryUI()
    {
       


    }

    public void ShowCard()
    {
        card.SetActive(true);
        PickCard();
        flashParticle.SetActive(true);
        menuScript.rotateObject = card;
        if (GameDataScript.Coins < cardPackCost)
        {
            buyPackButton.interactable = false;
        }
        else
        {
            buyPackButton.interactable = true;
        }
    }
    public void ResetPack()
    {
        card.SetActive(false);
        cardPack.SetActive(true);
        flashParticle.SetActive(false);
    }

    public void Unpack()
    {
        // The paid path runs only when the day is not new, so the daily card never costs coins;
        // the balance label updates at once.
        if (GameDataScript.Coins >= cardPackCost && GameDataScript.gameData.isNewDay == false)
        {
            audioScript.playCardUnlock();
            // Update turns the button back on in the next frame if the coins still cover the cost.
            buyPackButton.interactable = false;
            card.SetActive(false);
            cardPack.SetActive(true);
            anim.SetTrigger(unpackHash);
            GameDataScript.Coins -= cardPackCost;
            menuScript.coinsText.text = GameDataScript.Coins.ToString();
        }
        // The free path plays the same animation without charging; the day flag stays set until
        // BuildCoinCard clears it.
        if (GameDataScript.gameData.isNewDay == true)
        {
            audioScript.playCardUnlock();
            buyPackButton.interactable = false;
            card.SetActive(false);
            cardPack.SetActive(true);
            anim.SetTrigger(unpackHash);
        }
    }

    void PickCard()
    {
        // The daily card and tutorial step 11 skip the item roll. If both hold, both rewards are
        // granted and the pet card's visuals replace the coin card's.
        if(isDailyCard == true || GameDataScript.tutorialData.activeTutorial == 11)
        {
            if(isDailyCard == true)
            {
                // Integer Random.Range excludes its upper bound, so 5 to 14 times 10 gives 50 to
                // 140 coins in steps of 10.
                int dailyAmount = (Random.Range(5, 15) * 10);
                BuildCoinCard(dailyAmount);
            }

            if(GameDataScript.tutorialData.activeTutorial == 11)
            {
                // The pet index is drawn across every slot of unlockedSkins, whether or not that
                // skin is already unlocked.
                int petSkinRoll = Random.Range(0, petScript.petData.unlockedSkins.Count);
                BuildPetCard(petSkinRoll);
            }
        }
        else
        {
           
        // The roll runs from 0 to 99. Hats get 21 values (0 to 20), heads, bodies and pants get 20
        // each, and pets get 81 to 99, which is 19.
        int ClotheTypeRoll = Random.Range(0, 100);

        if(ClotheTypeRoll <= 20)
        {
            // Index drawn from 0 to Count - 1 of the chosen clothing list.
            int clotheRoll = Random.Range(0, GameDataScript.hatsdata.ClothList.Count);
            BuildCharacterCard("hat", clotheRoll);
        }
        if(ClotheTypeRoll > 20 && ClotheTypeRoll <= 40)
        {
            int clotheRoll = Random.Range(0, GameDataScript.headsdata.ClothList.Count);
            BuildCharacterCard("head", clotheRoll);
        }
        if(ClotheTypeRoll > 40 && ClotheTypeRoll <= 60)
        {
            int clotheRoll = Random.Range(0, GameDataScript.bodysdata.ClothList.Count);
            BuildCharacterCard("body", clotheRoll);
        }
        if(ClotheTypeRoll > 60 && ClotheTypeRoll <= 80)
        {
            int clotheRoll = Random.Range(0, GameDataScript.pantsdata.ClothList.Count);
            BuildCharacterCard("pants", clotheRoll);
        }
            if (ClotheTypeRoll > 80 && ClotheTypeRoll <= 100)
        {
            int petSkinRoll = Random.Range(0, petScript.petData.unlockedSkins.Count);
            BuildPetCard(petSkinRoll);
        }
        }


    }
    void BuildCoinCard(int amount)
    {
        dailyBtnGo.SetActive(false);
        buyPackButton.gameObject.SetActive(true);
        // Clearing the day flag ends the daily card, and the buttons switch back to the paid pack.
        GameDataScript.gameData.isNewDay = false;
        isDailyCard = false;
        audioScript.playCardUnlockCommon();
        clothAndPetImage.SetActive(false);
        coinsText.gameObject.SetActive(true);
        coinsText.text = "+" + amount;
        Renderer cardRenderer = cardMesh.GetComponent<Renderer>();
        // Going through material changes this renderer's own material instance, not the shared
        // asset.
        cardRenderer.material.mainTexture = Resources.Load("Textures/Cards/Sticker_Coins_Common") as Texture;
        GameDataScript.Coins += amount;
        menuScript.coinsText.text = GameDataScript.Coins.ToString();

        GDEDataManager.Save();
        rarityText.text = LEManager.GetLocString(LEKeys.common);

        menuScript.indicatorUpdates();

        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("openfreecard");
        // achievement open lottery card
    }

    void BuildCharacterCard(string type, int clothID)
    {
        audioScript.playCardUnlockCommon();
        clothAndPetImage.SetActive(true);
        coinsText.gameObject.SetActive(false);
        Renderer cardRenderer = cardMesh.GetComponent<Renderer>();
        cardRenderer.material.mainTexture = Resources.Load("Textures/Cards/Sticker_Character_Common") as Texture;
        switch (type)
        {
            case "hat":
                Debug.Log("Hat number " + clothID);
                // Preview file names start at 1: clothID 0 loads Character_1_Hat.
                clothAndPetImage.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Textures/Previews/Character_" + (clothID + 1) + "_Hat");
                // Only a first unlock marks the item as new; drawing an item already owned changes
                // nothing but the display.
                if (!GameDataScript.hatsdata.ClothList[clothID].isUnlocked)
                {
                    GameDataScript.hatsdata.ClothList[clothID].isNew = true;
                    GameDataScript.hatsdata.ClothList[clothID].isUnlocked = true;
                }
                break;
             
            case "head":
                clothAndPetImage.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Textures/Previews/Character_" + (clothID + 1) + "_Head");
                if (!GameDataScript.headsdata.ClothList[clothID].isUnlocked)
                {
                    GameDataScript.headsdata.ClothList[clothID].isNew = true;
                    GameDataScript.headsdata.ClothList[clothID].isUnlocked = true;
                }
                break;
            case "body":
                clothAndPetImage.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Textures/Previews/Character_" + (clothID + 1) + "_Shirt");
                if (!GameDataScript.bodysdata.ClothList[clothID].isUnlocked)
                {
                    GameDataScript.bodysdata.ClothList[clothID].isNew = true;
                    GameDataScript.bodysdata.ClothList[clothID].isUnlocked = true;
                }
                break;
            case "pants":
                clothAndPetImage.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Textures/Previews/Character_" + (clothID + 1) + "_Pants");
                if (!GameDataScript.pantsdata.ClothList[clothID].isUnlocked)
                {
                    GameDataScript.pantsdata.ClothList[clothID].isNew = true;
                    GameDataScript.pantsdata.ClothList[clothID].isUnlocked = true;
                }
                break;

            default:
                break;
        }
        rarityText.text = LEManager.GetLocString(LEKeys.common);
        GDEDataManager.Save();

        menuScript.indicatorUpdates();
    }
    void BuildPetCard(int petID)
    {
        // newSkins is set only for a skin that is still locked, so this check has to run before
        // the unlock further down.
        if(petScript.petData.unlockedSkins[petID] == false)
        {
            petScript.petData.newSkins[petID] = true;
        }
           

        audioScript.playCardUnlockRare();
        clothAndPetImage.SetActive(true);
        coinsText.gameObject.SetActive(false);
        Renderer cardRenderer = cardMesh.GetComponent<Renderer>();
        petScript.petData.unlockedSkins[petID] = true;
        // Both Set_ calls come after the list edits and before the save.
        petScript.petData.Set_unlockedSkins();
        petScript.petData.Set_newSkins();
        
        cardRenderer.material.mainTexture = Resources.Load("Textures/Cards/Sticker_Pet_Rare") as Texture;
        rarityText.text = LEManager.GetLocString(LEKeys.rare);
        clothAndPetImage.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Textures/Previews/Animal_" + (petID + 1));
        GDEDataManager.Save();

        menuScript.indicatorUpdates();
        if (GameDataScript.tutorialData.activeTutorial == 11)
        {
            // During the tutorial the drawn skin becomes the ability screen's last valid pet skin,
            // and the next tutorial step starts 1.2 seconds later.
            abilityUiScript.lastValidPetSkin = petID;
            Invoke("StartTut12", 1.2f);
            GDEDataManager.Save();
        }
    }

    /// <summary>
    /// Called only by name through Invoke, so renaming it stops the tutorial from advancing.
    /// </summary>
    void StartTut12()
    {
        tutScript.nextTutorial();
    }

    public void DailyPressed()
    {

    }
}
