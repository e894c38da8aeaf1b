/*
 * Drives the main menu. The four bottom nav buttons slide a row of screens and a row of 3D models
 * sideways. A drag with the mouse or the first touch spins whichever model root is current, and
 * the model eases back to a rest rotation when released. Each press handler sets the screen
 * position, model position, rotate root and rest offset together, then re-enables every nav button
 * and disables only the pressed one. Coin text follows GameDataScript.Coins through the reward and
 * upgrade events subscribed in OnEnable. indicatorUpdates reads the sibling lottery, ability and
 * character scripts cached in Start and switches a badge child on each nav button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GameDataEditor;
using TMPro;

public class MenuUiScript : MonoBehaviour
{
    public GameObject modelsRoot;
    public GameObject ScreensRoot;

    public TextMeshProUGUI coinsText;

    public Button lLottery;         // lower button Lottery
    public Button lPet;         // lower button Pet
    public Button lChar;         // lower button Character
    public Button lPlay;         // lower button Play

    private int MenuState = 0;      // Menu States: 0=Hide, 1=Lottery, 2=Pet, 3=Character, 4=Play

    /// <summary>
    /// Degrees of yaw per pixel of horizontal drag; with the sign flip in Update, a 50 px drag to
    /// the right turns the model by -40 degrees about Y.
    /// </summary>
    private float xfriction = 0.8f;
    public GameObject playerRotRoot;
    public GameObject petRotRoot;
    public GameObject cardPackRotRoot;
    /// <summary>
    /// The root that Update spins; the press handlers point it at the player, pet or card pack
    /// root.
    /// </summary>
    public GameObject rotateObject;
    private LotteryUiScript lotteryScript;
    private AbilityUiScript abilityScript;
    private CharacterUiScript characterScript;
    private LevelSelectUiScript levelselectScript;

    /// <summary>
    /// Pointer x from the previous frame; each drag frame rotates by the difference from it and
    /// then stores the new x.
    /// </summary>
    private float lastx;
    /// <summary>
    /// While false, Update eases rotateObject back toward RotOffset every frame.
    /// </summary>
    private bool inputActive;
    /// <summary>
    /// Euler angles the current model settles to when released; the pet screen uses a tilted value,
    /// the others zero.
    /// </summary>
    private Vector3 RotOffset;
    /// <summary>
    /// True from DisableNavButtons until the slide back in from EnableNavButtons completes; it
    /// stops a second DisableNavButtons call from moving the buttons down again.
    /// </summary>
    public bool customizeMode;
    public bool menuAnimFinished;

    public void OnEnable()
    {
        // Loads the data store before any GameDataScript value is read below.
        GDEDataManager.Init("gde_data", false);
        // Both subscriptions are removed in OnDisable, so a disabled menu stops reacting to
        // upgrade and reward events.
        AbilityUiScript.onUpgradePet += purchaseUpgrade;
        AdStageScript.onRewardVideoCompleted += RewardVideo;

        // On an early enable gameData may not be set yet; Start refreshes the text and badges in
        // that case.
        if (GameDataScript.gameData != null)
        {
            indicatorUpdates();
            coinsText.text = GameDataScript.Coins.ToString();
        }

        if (GameDataScript.forceMenu != 0)
        {
            // The 0.2 s delay lets Start cache lotteryScript and abilityScript first, which the
            // press handlers use; Invoke finds the method by its name string, so renaming
            // ForceMenu breaks this call.
            Invoke("ForceMenu", 0.2f);
        }
    }

    public void OnDisable()
    {
        AbilityUiScript.onUpgradePet -= purchaseUpgrade;
        AdStageScript.onRewardVideoCompleted -= RewardVideo;
    }

    public void RewardVideo()
    {
        // Each completed rewarded video adds a flat 50 coins and refreshes the label.
        GameDataScript.Coins += 50;
        coinsText.text = GameDataScript.Coins.ToString();
    }

    public void DisableNavButtons()
    {
        float animTime = 0.3f;

        if (!customizeMode)
        {
            customizeMode = true;
            // Each button moves 10 units down from where it is, with delays of 0, 0.05, 0.1 and
            // 0.15 s, so they leave one after another in this order.
            lLottery.gameObject.GetComponent<RectTransform>().DOMoveY(-10, animTime).SetRelative(true).SetEase(Ease.InBack).SetDelay(0f);
            lPet.gameObject.GetComponent<RectTransform>().DOMoveY(-10, animTime).SetRelative(true).SetEase(Ease.InBack).SetDelay(0.05f);
            lChar.gameObject.GetComponent<RectTransform>().DOMoveY(-10, animTime).SetRelative(true).SetEase(Ease.InBack).SetDelay(0.1f);
            lPlay.gameObject.GetComponent<RectTransform>().DOMoveY(-10, animTime).SetRelative(true).SetEase(Ease.InBack).SetDelay(0.15f);
        }

    }

    void Start()
    {
        lotteryScript = GetComponent<LotteryUiScript>();
        abilityScript = GetComponent<AbilityUiScript>();
        characterScript = GetComponent<CharacterUiScript>();
        levelselectScript = GetComponent<LevelSelectUiScript>();

        // Same rotate root and disabled button as lCharPressed sets up.
        rotateObject = playerRotRoot;
        lastx = Input.mousePosition.x;

        lChar.interactable = false;

        RotOffset = new Vector3(0, 0, 0);

        coinsText.text = GameDataScript.Coins.ToString();
        indicatorUpdates();

        // The stored value is today's date as a culture-formatted string; any difference counts as
        // a new day and sets isNewDay, which CheckForNewLotteryScreenStuff treats like an
        // affordable pack.
        if (GameDataScript.gameData.dateLastSeen != DateTime.Today.ToString())
        {
            GameDataScript.gameData.isNewDay = true;
            GameDataScript.gameData.dateLastSeen = DateTime.Today.ToString();
        }
    }

    public void EnableNavButtons()
    {
        float animTime = 0.3f;

        // Mirrors DisableNavButtons with an upward 10-unit move but checks no flag, so each call
        // lifts the buttons again; MenuIsIn is chained to the Play tween, which has the longest
        // delay and so ends last.
        lLottery.gameObject.GetComponent<RectTransform>().DOMoveY(10, animTime).SetRelative(true).SetEase(Ease.OutBack).SetDelay(0f);
        lPet.gameObject.GetComponent<RectTransform>().DOMoveY(10, animTime).SetRelative(true).SetEase(Ease.OutBack).SetDelay(0.05f);
        lChar.gameObject.GetComponent<RectTransform>().DOMoveY(10, animTime).SetRelative(true).SetEase(Ease.OutBack).SetDelay(0.1f);
        lPlay.gameObject.GetComponent<RectTransform>().DOMoveY(10, animTime).SetRelative(true).SetEase(Ease.OutBack).SetDelay(0.15f).OnComplete(MenuIsIn);
    }

    public void MenuIsIn()
    {
        customizeMode = false;
    }

    public void StartAnimsDone()
    {
        menuAnimFinished = true;
    }

    void Update()
    {
        // Mouse UI controls for Upgrade Menu
        if (Input.GetMouseButtonDown(0))
        {
            // A fresh press resets lastx so the first drag frame doesn't rotate by the distance
            // moved since the previous drag.
            lastx = Input.mousePosition.x;
            inputActive = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            inputActive = false;
        }
        if (Input.GetMouseButton(0))
        {
            float deltax = Input.mousePosition.x - lastx;
            // Rotation is relative per frame: deltax pixels times 0.8 degrees, negated.
            rotateObject.transform.Rotate(new Vector3(0, deltax * xfriction * -1, 0));
            lastx = Input.mousePosition.x;
        }

        // Touch controls for toolbox
        if (Input.touchCount > 0)
        {
            //when touch was the first touched
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                lastx = Input.GetTouch(0).position.x;
                inputActive = true;
            }
        }
        if (Input.touchCount > 0)
        {
            //when touch was the first touched
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                inputActive = false;
            }
        }
        if (Input.touchCount > 0)
        {
            //when touch was the first touched
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // Only the first touch is tracked; its x is handled the same way as the mouse path
                // above.
                float deltax = (Input.GetTouch(0).position.x) - lastx;
                rotateObject.transform.Rotate(new Vector3(0, deltax * xfriction * -1, 0));
                lastx = Input.GetTouch(0).position.x;
            }
        }

        if (!inputActive)
        {
            // A lerp factor of deltaTime*5 closes a fixed fraction of the gap each frame, so the
            // model slows near RotOffset; at 60 fps about 8% of the remaining angle closes per
            // frame.
            rotateObject.transform.rotation = Quaternion.Lerp(rotateObject.transform.rotation, Quaternion.Euler(RotOffset), Time.deltaTime * 5f);
        }
    }


    public void lPlayPressed()
    {
        // Screen anchor x and model x are paired per screen: Play -855/-22, Character 0/1.32, Pet
        // 855/23.32, Lottery 1710/45.32, so each step is 855 UI units and 22 world units.
        ScreensRoot.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-855f, 0), 0.35f).SetEase(Ease.OutSine).OnComplete(ActivateMenu4);
        modelsRoot.transform.DOMoveX(-22f, 0.35f).SetEase(Ease.OutSine);

        // Re-enables all four nav buttons first so the button disabled next is the only
        // non-interactable one.
        DisableLowerButtons();

        lPlay.interactable = false;
        MenuState = 4;
        // Leaving for any other screen resets the card pack and restores the last valid pet skin;
        // lLotteryPressed calls only SetLastValidPetSkin.
        lotteryScript.ResetPack();
        abilityScript.SetLastValidPetSkin();
    }

    public void lCharPressed()
    {
        ScreensRoot.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 0), 0.35f).SetEase(Ease.OutSine).OnComplete(ActivateMenu3);
        modelsRoot.transform.DOMoveX(1.32f, 0.35f).SetEase(Ease.OutSine);

        DisableLowerButtons();

        lChar.interactable = false;
        rotateObject = playerRotRoot;
        RotOffset = new Vector3(0, 0, 0);
        MenuState = 3;

        if (MenuState == 3)
        {
            // modelsRoot is switched back on here; among the press handlers only this one does so.
            modelsRoot.gameObject.SetActive(true);
        }
        lotteryScript.ResetPack();
        abilityScript.SetLastValidPetSkin();
    }

    public void lPetPressed()
    {
        ScreensRoot.GetComponent<RectTransform>().DOAnchorPos(new Vector2(855, 0f), 0.35f).SetEase(Ease.OutSine).OnComplete(ActivateMenu2);
        modelsRoot.transform.DOMoveX(23.32f, 0.35f).SetEase(Ease.OutSine);

        DisableLowerButtons();

        // Pet is the one screen with a non-zero rest rotation, so the pet settles turned 25
        // degrees about Y.
        RotOffset = new Vector3(-2, 25, -0.9f);

        rotateObject = petRotRoot;
        lPet.interactable = false;
        MenuState = 2;
        lotteryScript.ResetPack();
        abilityScript.SetLastValidPetSkin();
    }

    public void lLotteryPressed()
    {
        ScreensRoot.GetComponent<RectTransform>().DOAnchorPos(new Vector2(1710, 0f), 0.35f).SetEase(Ease.OutSine).OnComplete(ActivateMenu1);
        modelsRoot.transform.DOMoveX(45.32f, 0.35f).SetEase(Ease.OutSine);

        DisableLowerButtons();

        rotateObject = cardPackRotRoot;
        RotOffset = new Vector3(0, 0, 0);

        lLottery.interactable = false;
        MenuState = 1;
        abilityScript.SetLastValidPetSkin();
    }

    void ForceMenu()
    {
        // Each handled value is cleared after its press handler runs, so the forced screen opens
        // once; other values leave forceMenu unchanged.
        switch (GameDataScript.forceMenu)
        {
            case 1:
                lLotteryPressed();
                GameDataScript.forceMenu = 0;
                break;
            case 2:
                lPetPressed();
                GameDataScript.forceMenu = 0;
                break;
            case 3:
                lPetPressed();
                GameDataScript.forceMenu = 0;
                break;
            case 4:
                lCharPressed();
                GameDataScript.forceMenu = 0;
                break;
            default:
                break;
        }
    }

    private void ActivateMenu4()
    {
    }

    private void ActivateMenu3()
    {
    }

    private void ActivateMenu2()
    {
    }

    private void ActivateMenu1()
    {
    }

    private void DisableLowerButtons()
    {
        // All four become interactable here; each press handler then turns off its own button.
        lPlay.interactable = true;
        lLottery.interactable = true;
        lPet.interactable = true;
        lChar.interactable = true;
    }

    public void purchaseUpgrade(int cost)
    {
        // Called through AbilityUiScript.onUpgradePet with the price; the balance and the label
        // change together.
        GameDataScript.Coins -= cost;
        coinsText.text = GameDataScript.Coins.ToString();
    }

    public void indicatorUpdates()
    {
        // Before Start has cached the sibling screen scripts there is nothing to check; Start runs
        // these checks itself.
        if (lotteryScript == null) return;
        CheckForNewLotteryScreenStuff();
        CheckForNewPetScreenStuff();
        CheckForNewCharacterScreenStuff();
        CheckForNewPlayScreenStuff();
    }

    private void CheckForNewLotteryScreenStuff()
    {
        // The lottery badge and the buy button's second child show when a pack is affordable or on
        // a new day; both are hidden otherwise.
        if (GameDataScript.Coins >= lotteryScript.cardPackCost || GameDataScript.gameData.isNewDay)
        {
            lLottery.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            lotteryScript.buyPackButton.gameObject.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            lLottery.gameObject.transform.GetChild(0).gameObject.SetActive(false);
            lotteryScript.buyPackButton.gameObject.transform.GetChild(1).gameObject.SetActive(false);
        }
    }
    private void CheckForNewPetScreenStuff()
    {
        bool foundNew = false;
        // Any true flag in newSkins marks the pet screen as having something new.
        for (int i = 0; i < abilityScript.petscript.petData.newSkins.Count; i++)
        {
            if (abilityScript.petscript.petData.newSkins[i])
            {
                foundNew = true;
            }
        }

        // An affordable upgrade also counts as new and drives the pet screen's upgrade indicator
        // directly; equality counts, so a cost of 100 with 100 coins shows it.
        if (abilityScript.upgradeCost <= GameDataScript.Coins)
        {
            foundNew = true;
            abilityScript.newUpgradeIndicator.SetActive(true);
        }
        else
        {
            abilityScript.newUpgradeIndicator.SetActive(false);
        }

        if (foundNew)
        {
            lPet.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            lPet.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
    private void CheckForNewCharacterScreenStuff()
    {
        // hats
        bool foundNew = false;

        bool foundNewHats = false;
        bool foundNewHeads = false;
        bool foundNewBodies = false;
        bool foundNewPants = false;

        // Per category the flag makes the badge sticky: for isNew values false, true, false the
        // badge goes off, on, then stays on; an empty list leaves the badge as it was.
        for (int i = 0; i < GameDataScript.hatsdata.ClothList.Count; i++)
        {

            if (GameDataScript.hatsdata.ClothList[i].isNew)
            {
                foundNew = true;
                foundNewHats = true;
                characterScript.hatsButton.transform.GetChild(0).gameObject.SetActive(true);
            }
            else if (!foundNewHats)
            {
                characterScript.hatsButton.transform.GetChild(0).gameObject.SetActive(false);
            }

        }

        for (int i = 0; i < GameDataScript.headsdata.ClothList.Count; i++)
        {

            if (GameDataScript.headsdata.ClothList[i].isNew)
            {
                foundNew = true;
                foundNewHeads = true;
                characterScript.headsButton.transform.GetChild(0).gameObject.SetActive(true);
            }
            else if (!foundNewHeads)
            {
                characterScript.headsButton.transform.GetChild(0).gameObject.SetActive(false);
            }

        }

        for (int i = 0; i < GameDataScript.bodysdata.ClothList.Count; i++)
        {

            if (GameDataScript.bodysdata.ClothList[i].isNew)
            {
                foundNew = true;
                foundNewBodies = true;
                characterScript.bodiesButton.transform.GetChild(0).gameObject.SetActive(true);
            }
            else if (!foundNewBodies)
            {
                characterScript.bodiesButton.transform.GetChild(0).gameObject.SetActive(false);
            }

        }

        for (int i = 0; i < GameDataScript.pantsdata.ClothList.Count; i++)
        {

            if (GameDataScript.pantsdata.ClothList[i].isNew)
            {
                foundNew = true;
                foundNewPants = true;
                characterScript.trousersButton.transform.GetChild(0).gameObject.SetActive(true);
            }
            else if (!foundNewPants)
            {
                characterScript.trousersButton.transform.GetChild(0).gameObject.SetActive(false);
            }

        }



        // The Character nav badge shows if any of the four categories had a new item.
        if (foundNew)
        {
            lChar.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            lChar.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
    }



    private void CheckForNewPlayScreenStuff()
    {
        // Any non-zero newLevelUnlocked shows the Play badge.
        if (GameDataScript.gameData.newLevelUnlocked != 0)
        {
            lPlay.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            lPlay.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
