/*
 * Drives the character customization panel: the player steps through numbered hats, heads, bodies
 * and pants, or picks a whole character set at once, and sees a preview with lock and "new"
 * markers. Every change writes the chosen index straight into GameDataScript.playeroutfit and then
 * calls UpdateItem, which refreshes the preview, the lock icons and the player model. UpdateItem
 * also records the last index seen as unlocked for each slot, and closing the panel restores those
 * values, so a locked item can be previewed but never kept. Locked items are bought through the
 * in-app purchase client; the purchase callback unlocks matching cloth entries and saves. A
 * separate coroutine captures the screen and shares it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GameDataEditor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterUiScript : MonoBehaviour
{
    /// <summary>
    /// Selects which outfit slot the next/previous arrows, the preview and the buy button act on.
    /// </summary>
    public enum customizationMode
    {
        hats,
        heads,
        body,
        pants
    }

    public Button hatsButton;
    public Button headsButton;
    public Button bodiesButton;
    public Button trousersButton;
    public Button sharePictureButton;
    public Button closeCustomizationButton;

    public Button iBallisticButton;
    public Button AmyLeeButton;
    public Button GenericButton;
    public Button AshbButton;
    public Button RobotButton;
    public Button MonkeyButton;
    public Button AliButton;
    public MenuUiScript menuUIScript;
    public Player playerScript;
    public Image cothPreview;
    public GameObject selectionParent;
    public GameObject skinSetParent;

    public TextMeshProUGUI clothAmountDisplayText;

    public GameObject characterSetTextGamemesh;

    /// <summary>
    /// Upper bounds for each slot's 1-based index; stepping past a bound wraps to 1, and stepping
    /// below 1 wraps to the bound.
    /// </summary>
    private int availableHats = 9;
    private int availableHeads = 7;
    private int availableBodies = 7;
    private int availablePants = 7;

    /// <summary>
    /// Snapshot of the outfit, updated whenever UpdateItem finds the current index unlocked;
    /// closeCustomizationPressed writes these back so a locked item being previewed is dropped.
    /// </summary>
    private int lastSelectedUnlockedHat;
    private int lastSelectedUnlockedHead;
    private int lastSelectedUnlockedBody;
    private int lastSelectedUnlockedPant;
    /// <summary>
    /// Holds the most recent screenshot; takeShoot destroys the old texture before making a new
    /// one.
    /// </summary>
    public Texture2D mapScreen;

    /// <summary>
    /// Lock icons, one per slot, shown whenever the slot's current item is still locked.
    /// </summary>
    public GameObject hatsLock;
    public GameObject headsLock;
    public GameObject bodyLock;
    public GameObject pantsLock;
    
    
    /// <summary>
    /// How many of the four current slot items are unlocked (0 to 4); the set buttons read it after
    /// UpdateItem for their "n/4" label.
    /// </summary>
    private int unlockedSetItemsCount;
    
    public TextMeshProUGUI buyButtonText;
    /// <summary>
    /// Set by startCustomization and read by NextItem, PreviousItem, UpdateItem and TryBuyChar.
    /// </summary>
    private customizationMode currentMode;

    /// <summary>
    /// Subscribes to purchase results while the panel is active and starts with both selection
    /// panels hidden.
    /// </summary>
    public void OnEnable()
    {
        UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;

        selectionParent.SetActive(false);
        skinSetParent.SetActive(false);
        
    }
    /// <summary>
    /// Removes the handler added in OnEnable, so a disabled panel gets no purchase callbacks and
    /// re-enabling does not add it twice.
    /// </summary>
    public void OnDisable()
    {
        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// The four slot buttons share one pattern: re-enable every button, then let startCustomization
    /// disable the one for the chosen slot.
    /// </summary>
    public void hatsPressed()
    {
        enableAllButtons();
        startCustomization(customizationMode.hats);
    }

    public void headsPressed()
    {
        enableAllButtons();
        startCustomization(customizationMode.heads);
    }

    public void bodiesPressed()
    {
        enableAllButtons();
        startCustomization(customizationMode.body);
    }

    public void trousersPressed()
    {
        enableAllButtons();
        startCustomization(customizationMode.pants);
    }

    /// <summary>
    /// Restores the last unlocked items, so an outfit containing a locked item is never kept after
    /// the panel closes.
    /// </summary>
    public void closeCustomizationPressed()
    {
        // set to last set values
        GameDataScript.playeroutfit.hat = lastSelectedUnlockedHat;
        GameDataScript.playeroutfit.head = lastSelectedUnlockedHead;
        GameDataScript.playeroutfit.body = lastSelectedUnlockedBody;
        GameDataScript.playeroutfit.pants = lastSelectedUnlockedPant;

        // The model is refreshed to the restored outfit before the data is saved.
        playerScript.setPlayerOutfit();
        GDEDataManager.Save();


        // Each relative move here is the opposite of the one in startCustomization (+6 and -5
        // against -6 and +5), so both buttons return to where they began.
        sharePictureButton.gameObject.GetComponent<RectTransform>().DOMoveY(6f, 0.4f).SetEase(Ease.OutBack).SetRelative().SetDelay(0.2f);
        closeCustomizationButton.gameObject.GetComponent<RectTransform>().DOMoveY(-5f, 0.4f).SetEase(Ease.InBack).SetRelative().SetDelay(0f);
        menuUIScript.EnableNavButtons();
        enableAllButtons();
        selectionParent.SetActive(false);
        skinSetParent.SetActive(false);
    }

    /// <summary>
    /// Entry point for each slot. It marks the slot button as active and, on the first entry,
    /// snapshots the outfit and animates the panel in. It then refreshes the preview and the buy
    /// button's price.
    /// </summary>
    public void startCustomization(customizationMode mode)
    {
        currentMode = mode;

        // The chosen slot's button is greyed out only once the menu animation has finished;
        // currentMode is set either way.
        if (menuUIScript.menuAnimFinished)
            switch (mode)
            {
                case customizationMode.hats:
                    hatsButton.interactable = false;

                    break;
                case customizationMode.heads:
                    headsButton.interactable = false;
                    break;
                case customizationMode.body:
                    bodiesButton.interactable = false;
                    break;
                case customizationMode.pants:
                    trousersButton.interactable = false;
                    break;
            }

        // Runs only when the menu is not already in customize mode and its animation is done, so
        // switching slots inside the open panel does not retake the snapshot or replay the tweens.
        if (!menuUIScript.customizeMode)
            if (menuUIScript.menuAnimFinished)
            {
                // This is the outfit that closeCustomizationPressed will restore unless UpdateItem
                // later records newer unlocked indices.
                lastSelectedUnlockedHat = GameDataScript.playeroutfit.hat;
                lastSelectedUnlockedHead = GameDataScript.playeroutfit.head;
                lastSelectedUnlockedBody = GameDataScript.playeroutfit.body;
                lastSelectedUnlockedPant = GameDataScript.playeroutfit.pants;

                // The share button moves down 6 units at once, and the close button moves up 5
                // units after 0.35 s. Both moves are relative to their current positions.
                sharePictureButton.gameObject.GetComponent<RectTransform>().DOMoveY(-6f, 0.4f).SetEase(Ease.InBack).SetRelative().SetDelay(0f);
                closeCustomizationButton.gameObject.GetComponent<RectTransform>().DOMoveY(5f, 0.4f).SetEase(Ease.InBack).SetRelative().SetDelay(0.35f);
                menuUIScript.DisableNavButtons();
                selectionParent.SetActive(true);
                skinSetParent.SetActive(true);

                // With From(), the panel scales up from zero to its current scale, producing a
                // pop-in after a 0.3 s delay.
                selectionParent.GetComponent<RectTransform>().DOScale(new Vector3(0f, 0f, 0f), 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.3f);
            }
        
        // UpdateItem needs currentMode, which was set above.
        UpdateItem();
        string localPrice = string.Empty;
        // The label shows the localized price of the "hatchar3" product whatever slot is chosen.
        // If several products match, the last one wins; if none match, the label is left empty.
        foreach (UM_InAppProduct product in UM_InAppPurchaseManager.InAppProducts)
        {
            if (product.id == "hatchar3")
            {
                localPrice = product.LocalizedPrice;

            }
        }

        buyButtonText.text = localPrice;
    }

    /// <summary>
    /// Resets the slot and set buttons to clickable so a caller can then disable just the one that
    /// is selected.
    /// </summary>
    private void enableAllButtons()
    {
        hatsButton.interactable = true;
        headsButton.interactable = true;
        bodiesButton.interactable = true;
        trousersButton.interactable = true;

        iBallisticButton.interactable = true;
        AmyLeeButton.interactable = true;
        AshbButton.interactable = true;
        GenericButton.interactable = true;
        RobotButton.interactable = true;
        MonkeyButton.interactable = true;
        AliButton.interactable = true;

        // Any slot or set button hides the set name label; only the set handlers show it again.
        characterSetTextGamemesh.SetActive(false);
    }

    /// <summary>
    /// Advances the current slot's index with wraparound, for example hats 9 -&gt; 1 or heads 4
    /// -&gt; 5, then refreshes the view.
    /// </summary>
    public void NextItem()
    {
        enableAllButtons();
        switch (currentMode)
        {
            case customizationMode.hats:
                hatsButton.interactable = false;
                // The index stays in the range 1 to availableHats because UpdateItem indexes
                // ClothList with hat - 1.
                if (GameDataScript.playeroutfit.hat < availableHats)
                    GameDataScript.playeroutfit.hat++;
                else
                    GameDataScript.playeroutfit.hat = 1;
                break;
            case customizationMode.heads:
                headsButton.interactable = false;
                if (GameDataScript.playeroutfit.head < availableHeads)
                    GameDataScript.playeroutfit.head++;
                else
                    GameDataScript.playeroutfit.head = 1;
                break;
            case customizationMode.body:
                bodiesButton.interactable = false;
                if (GameDataScript.playeroutfit.body < availableBodies)
                    GameDataScript.playeroutfit.body++;
                else
                    GameDataScript.playeroutfit.body = 1;
                break;
            case customizationMode.pants:
                trousersButton.interactable = false;
                if (GameDataScript.playeroutfit.pants < availablePants)
                    GameDataScript.playeroutfit.pants++;
                else
                    GameDataScript.playeroutfit.pants = 1;
                break;
        }

        UpdateItem();
    }

    /// <summary>
    /// Mirror of NextItem. Index 1 wraps to the slot's maximum, for example hats 1 -&gt; 9 and
    /// pants 1 -&gt; 7.
    /// </summary>
    public void PreviousItem()
    {
        enableAllButtons();
        switch (currentMode)
        {
            case customizationMode.hats:
                hatsButton.interactable = false;
                // Above 1 the index just decrements; at 1 it jumps to the top.
                if (GameDataScript.playeroutfit.hat > 1)
                    GameDataScript.playeroutfit.hat--;
                else
                    GameDataScript.playeroutfit.hat = availableHats;
                break;
            case customizationMode.heads:
                headsButton.interactable = false;
                if (GameDataScript.playeroutfit.head > 1)
                    GameDataScript.playeroutfit.head--;
                else
                    GameDataScript.playeroutfit.head = availableHeads;
                break;
            case customizationMode.body:
                bodiesButton.interactable = false;
                if (GameDataScript.playeroutfit.body > 1)
                    GameDataScript.playeroutfit.body--;
                else
                    GameDataScript.playeroutfit.body = availableBodies;
                break;
            case customizationMode.pants:
                trousersButton.interactable = false;
                if (GameDataScript.playeroutfit.pants > 1)
                    GameDataScript.playeroutfit.pants--;
                else
                    GameDataScript.playeroutfit.pants = availablePants;
                break;
        }

        UpdateItem();
    }

    /// <summary>
    /// Refreshes the preview for the current slot, then rechecks all four slots. It updates the
    /// lock icons and unlockedSetItemsCount, records unlocked indices as the values to restore, and
    /// applies the outfit to the player model.
    /// </summary>
    public void UpdateItem()
    {
        switch (currentMode)
        {
            case customizationMode.hats:
                // Counter text, for example hat 3 of 9 shows "3/9".
                clothAmountDisplayText.text = GameDataScript.playeroutfit.hat + "/" + availableHats;

                // The sprite path is built from index and slot name, for example hat 3 loads
                // "Textures/Previews/Character_3_Hat".
                cothPreview.sprite = Resources.Load<Sprite>("Textures/Previews/Character_" + GameDataScript.playeroutfit.hat + "_Hat");

                // Outfit indices are 1-based while ClothList is 0-based, hence the -1.
                if (GameDataScript.hatsdata.ClothList[GameDataScript.playeroutfit.hat - 1].isUnlocked)
                {
                    lastSelectedUnlockedHat = GameDataScript.playeroutfit.hat;
                    // The preview's child 1 is its lock overlay and child 0 its "new" badge; each
                    // case below uses the same two children.
                    cothPreview.transform.GetChild(1).gameObject.SetActive(false);
                    hatsLock.SetActive(false);

                }
                else
                {
                    cothPreview.transform.GetChild(1).gameObject.SetActive(true);
                    hatsLock.SetActive(true);
                }

                // The badge shows the first time a new item is displayed; clearing isNew here
                // means the next visit shows no badge.
                if (GameDataScript.hatsdata.ClothList[GameDataScript.playeroutfit.hat - 1].isNew)
                {
                    cothPreview.transform.GetChild(0).gameObject.SetActive(true);
                    GameDataScript.hatsdata.ClothList[GameDataScript.playeroutfit.hat - 1].isNew = false;
                }
                else
                {
                    cothPreview.transform.GetChild(0).gameObject.SetActive(false);
                }

                break;
            case customizationMode.heads:
                clothAmountDisplayText.text = GameDataScript.playeroutfit.head + "/" + availableHeads;

                cothPreview.sprite = Resources.Load<Sprite>("Textures/Previews/Character_" + GameDataScript.playeroutfit.head + "_Head");

                if (GameDataScript.headsdata.ClothList[GameDataScript.playeroutfit.head - 1].isUnlocked)
                {
                    lastSelectedUnlockedHead = GameDataScript.playeroutfit.head;
                    cothPreview.transform.GetChild(1).gameObject.SetActive(false);
                    headsLock.SetActive(false);
                }
                else
                {
                    cothPreview.transform.GetChild(1).gameObject.SetActive(true);
                    headsLock.SetActive(true);
                }

                if (GameDataScript.headsdata.ClothList[GameDataScript.playeroutfit.head - 1].isNew)
                {
                    cothPreview.transform.GetChild(0).gameObject.SetActive(true);
                    GameDataScript.headsdata.ClothList[GameDataScript.playeroutfit.head - 1].isNew = false;
                }
                else
                {
                    cothPreview.transform.GetChild(0).gameObject.SetActive(false);
                }

                break;
            case customizationMode.body:
                clothAmountDisplayText.text = GameDataScript.playeroutfit.body + "/" + availableBodies;

                cothPreview.sprite = Resources.Load<Sprite>("Textures/Previews/Character_" + GameDataScript.playeroutfit.body + "_Shirt");

                if (GameDataScript.bodysdata.ClothList[GameDataScript.playeroutfit.body - 1].isUnlocked)
                {
                    lastSelectedUnlockedBody = GameDataScript.playeroutfit.body;
                    cothPreview.transform.GetChild(1).gameObject.SetActive(false);
                    bodyLock.SetActive(false);
                }
                else
                {
                    cothPreview.transform.GetChild(1).gameObject.SetActive(true);
                    bodyLock.SetActive(true);
                }

                if (GameDataScript.bodysdata.ClothList[GameDataScript.playeroutfit.body - 1].isNew)
                {
                    cothPreview.transform.GetChild(0).gameObject.SetActive(true);
                    GameDataScript.bodysdata.ClothList[GameDataScript.playeroutfit.body - 1].isNew = false;
                }
                else
                {
                    cothPreview.transform.GetChild(0).gameObject.SetActive(false);
                }

                break;
            case customizationMode.pants:
                clothAmountDisplayText.text = GameDataScript.playeroutfit.pants + "/" + availablePants;

                cothPreview.sprite = Resources.Load<Sprite>("Textures/Previews/Character_" + GameDataScript.playeroutfit.pants + "_Pants");

                if (GameDataScript.pantsdata.ClothList[GameDataScript.playeroutfit.pants - 1].isUnlocked)
                {
                    lastSelectedUnlockedPant = GameDataScript.playeroutfit.pants;
                    cothPreview.transform.GetChild(1).gameObject.SetActive(false);
                    pantsLock.SetActive(false);
                }
                else
                {
                    cothPreview.transform.GetChild(1).gameObject.SetActive(true);
                    pantsLock.SetActive(true);
                }

                if (GameDataScript.pantsdata.ClothList[GameDataScript.playeroutfit.pants - 1].isNew)
                {
                    cothPreview.transform.GetChild(0).gameObject.SetActive(true);
                    GameDataScript.pantsdata.ClothList[GameDataScript.playeroutfit.pants - 1].isNew = false;
                }
                else
                {
                    cothPreview.transform.GetChild(0).gameObject.SetActive(false);
                }

                break;
        }

        // The per-slot section above covers only the current mode. This pass checks every slot so
        // that all lock icons, the snapshot and the count agree with the whole outfit. For
        // example, hat and head unlocked with body and pants locked gives a count of 2.
        unlockedSetItemsCount = 0;
        
        // Each unlocked slot also updates its last-selected value, so a set whose items are all
        // unlocked becomes what closing keeps.
        if (GameDataScript.hatsdata.ClothList[GameDataScript.playeroutfit.hat - 1].isUnlocked)
        {
            hatsLock.SetActive(false);
            unlockedSetItemsCount++;
            
            lastSelectedUnlockedHat = GameDataScript.playeroutfit.hat;
        }else hatsLock.SetActive(true);
        if (GameDataScript.headsdata.ClothList[GameDataScript.playeroutfit.head - 1].isUnlocked)
        {
            headsLock.SetActive(false);
            unlockedSetItemsCount++;
            lastSelectedUnlockedHead = GameDataScript.playeroutfit.head;
        }else headsLock.SetActive(true);
        if (GameDataScript.bodysdata.ClothList[GameDataScript.playeroutfit.body - 1].isUnlocked)
        {
            bodyLock.SetActive(false);
            unlockedSetItemsCount++;
            lastSelectedUnlockedBody = GameDataScript.playeroutfit.body;
        }else bodyLock.SetActive(true);
        if (GameDataScript.pantsdata.ClothList[GameDataScript.playeroutfit.pants - 1].isUnlocked)
        {
            pantsLock.SetActive(false);
            unlockedSetItemsCount++;
            lastSelectedUnlockedPant = GameDataScript.playeroutfit.pants;
        }else pantsLock.SetActive(true);

		// The model and the menu indicators follow the outfit as it is now, including any locked
		// items being previewed.
		playerScript.setPlayerOutfit();	
		menuUIScript.indicatorUpdates();
    }

    /// <summary>
    /// Each set handler puts the same index into all four slots (1 here, 2 to 7 for the others) and
    /// then calls UpdateItem, which recounts unlocked pieces before the label is built.
    /// </summary>
    public void GenericPressed()
    {
        enableAllButtons();
        GenericButton.interactable = false;
        GameDataScript.playeroutfit.hat = 1;
        GameDataScript.playeroutfit.head = 1;
        GameDataScript.playeroutfit.body = 1;
        GameDataScript.playeroutfit.pants = 1;

        playerScript.setPlayerOutfit();
        UpdateItem();
        characterSetTextGamemesh.SetActive(true);
        // The label reads "Character-Set n/4", where n is unlockedSetItemsCount from the
        // UpdateItem call just made.
        characterSetTextGamemesh.GetComponent<TextMeshProUGUI>().text =
            "<b><#FFBD2BFF>Basic Billy</b><size=50%>\n" + "<#769BA3FF>Character-Set " + unlockedSetItemsCount + "/4</size=50%>";
    }

    /// <summary>
    /// Here the model is applied after the label is set rather than before UpdateItem. UpdateItem
    /// already applies the outfit, so the result is the same.
    /// </summary>
    public void IBallisticPressed()
    {
        enableAllButtons();
        iBallisticButton.interactable = false;
        GameDataScript.playeroutfit.hat = 2;
        GameDataScript.playeroutfit.head = 2;
        GameDataScript.playeroutfit.body = 2;
        GameDataScript.playeroutfit.pants = 2;
        UpdateItem();
        characterSetTextGamemesh.SetActive(true);
        characterSetTextGamemesh.GetComponent<TextMeshProUGUI>().text =
            "<b><#FFBD2BFF>iBallisticSquid</b><size=50%>\n" + "<#769BA3FF>Character-Set " + unlockedSetItemsCount + "/4</size=50%>";

        playerScript.setPlayerOutfit();
    }

    public void AmyLeePressed()
    {
        enableAllButtons();
        AmyLeeButton.interactable = false;
        GameDataScript.playeroutfit.hat = 3;
        GameDataScript.playeroutfit.head = 3;
        GameDataScript.playeroutfit.body = 3;
        GameDataScript.playeroutfit.pants = 3;

        playerScript.setPlayerOutfit();
        UpdateItem();
        characterSetTextGamemesh.SetActive(true);
        characterSetTextGamemesh.GetComponent<TextMeshProUGUI>().text = "<b><#FFBD2BFF>Amy Lee</b><size=50%>\n" + "<#769BA3FF>Character-Set " + unlockedSetItemsCount + "/4</size=50%>";
    }

    public void AshbPressed()
    {
        enableAllButtons();
        AshbButton.interactable = false;
        GameDataScript.playeroutfit.hat = 4;
        GameDataScript.playeroutfit.head = 4;
        GameDataScript.playeroutfit.body = 4;
        GameDataScript.playeroutfit.pants = 4;

        playerScript.setPlayerOutfit();
        UpdateItem();
        characterSetTextGamemesh.SetActive(true);
        characterSetTextGamemesh.GetComponent<TextMeshProUGUI>().text = "<b><#FFBD2BFF>Ashdubh</b><size=50%>\n" + "<#769BA3FF>Character-Set " + unlockedSetItemsCount + "/4</size=50%>";
    }

    public void RobotPressed()
    {
        enableAllButtons();
        RobotButton.interactable = false;
        GameDataScript.playeroutfit.hat = 5;
        GameDataScript.playeroutfit.head = 5;
        GameDataScript.playeroutfit.body = 5;
        GameDataScript.playeroutfit.pants = 5;

        playerScript.setPlayerOutfit();
        UpdateItem();
        characterSetTextGamemesh.SetActive(true);
        characterSetTextGamemesh.GetComponent<TextMeshProUGUI>().text = "<b><#FFBD2BFF>Clanky</b><size=50%>\n" + "<#769BA3FF>Character-Set " + unlockedSetItemsCount + "/4</size=50%>";
    }

    public void MonkeyPressed()
    {
        enableAllButtons();
        MonkeyButton.interactable = false;
        GameDataScript.playeroutfit.hat = 6;
        GameDataScript.playeroutfit.head = 6;
        GameDataScript.playeroutfit.body = 6;
        GameDataScript.playeroutfit.pants = 6;

        playerScript.setPlayerOutfit();
        UpdateItem();
        characterSetTextGamemesh.SetActive(true);
        characterSetTextGamemesh.GetComponent<TextMeshProUGUI>().text = "<b><#FFBD2BFF>Ralph</b><size=50%>\n" + "<#769BA3FF>Character-Set " + unlockedSetItemsCount + "/4</size=50%>";
    }

    public void AliPressed()
    {
        enableAllButtons();
        AliButton.interactable = false;
        GameDataScript.playeroutfit.hat = 7;
        GameDataScript.playeroutfit.head = 7;
        GameDataScript.playeroutfit.body = 7;
        GameDataScript.playeroutfit.pants = 7;

        playerScript.setPlayerOutfit();
        UpdateItem();
        characterSetTextGamemesh.SetActive(true);
        characterSetTextGamemesh.GetComponent<TextMeshProUGUI>().text = "<b><#FFBD2BFF>Ali A</b><size=50%>\n" + "<#769BA3FF>Character-Set " + unlockedSetItemsCount + "/4</size=50%>";
    }
/// <summary>
/// On a successful purchase, every cloth entry in any of the four lists whose productID matches is
/// unlocked. A single product can therefore unlock items in several slots; failed results change
/// nothing.
/// </summary>
void OnPurchaseFlowFinishedAction (UM_PurchaseResult result) {
		
    if(result.isSuccess) {
        
        
        // No break after a match, so duplicate productIDs in one list are all unlocked.
        for (var i = 0; i < GameDataScript.hatsdata.ClothList.Count; i++)
        {
            if (GameDataScript.hatsdata.ClothList[i].productID == result.product.id)
            {
                GameDataScript.hatsdata.ClothList[i].isUnlocked = true;
            }
        }

        for (var i = 0; i < GameDataScript.headsdata.ClothList.Count; i++)
        {
            if (GameDataScript.headsdata.ClothList[i].productID == result.product.id)
            {
                GameDataScript.headsdata.ClothList[i].isUnlocked = true;
            }
        }

        for (var i = 0; i < GameDataScript.bodysdata.ClothList.Count; i++)
        {
            if (GameDataScript.bodysdata.ClothList[i].productID == result.product.id)
            {
                GameDataScript.bodysdata.ClothList[i].isUnlocked = true;
            }
        }

        for (var i = 0; i < GameDataScript.pantsdata.ClothList.Count; i++)
        {
            if (GameDataScript.pantsdata.ClothList[i].productID == result.product.id)
            {
                GameDataScript.pantsdata.ClothList[i].isUnlocked = true;
            }
        }

        // The refresh hides the now-unneeded lock icons and records the bought items as last
        // selected, so closing the panel keeps them. Saving follows so the unlock persists.
        UpdateItem();
        GameDataEditor.GDEDataManager.Save();
    }
}

    /// <summary>
    /// The coroutine is started by its name string, so renaming takeShoot requires changing this
    /// string too.
    /// </summary>
    public void ShareImagePressed()
    {
        StartCoroutine("takeShoot");
    }

    /// <summary>
    /// Buys the item currently shown in the active slot, using its productID from ClothList with
    /// the same 1-based index.
    /// </summary>
    public void TryBuyChar()
    {
        // Purchases are only sent once IapStageScript reports the client ready.
        if (IapStageScript.isInited)
            switch (currentMode)
            {
                case customizationMode.hats:
                    UM_InAppPurchaseManager.Client.Purchase(
                        GameDataScript.hatsdata.ClothList[GameDataScript.playeroutfit.hat - 1].productID);

                    break;
                case customizationMode.heads:
                    UM_InAppPurchaseManager.Client.Purchase(
                        GameDataScript.headsdata.ClothList[GameDataScript.playeroutfit.head - 1].productID);
                    break;
                case customizationMode.body:
                    UM_InAppPurchaseManager.Client.Purchase(
                        GameDataScript.bodysdata.ClothList[GameDataScript.playeroutfit.body - 1].productID);
                    break;
                case customizationMode.pants:
                    UM_InAppPurchaseManager.Client.Purchase(
                        GameDataScript.pantsdata.ClothList[GameDataScript.playeroutfit.pants - 1].productID);

                    break;
            }
        else
        {
            // When the client is not ready, this only starts a connection; the purchase is not
            // queued, so the player has to press buy again.
            UM_InAppPurchaseManager.Client.Connect();
        }
    }

    /// <summary>
    /// Captures the full screen into mapScreen, shares it with a preset message, unlocks the
    /// "shareoutfit" achievement and sends a share analytics event.
    /// </summary>
    public IEnumerator takeShoot()
    {
        // ReadPixels must run after rendering finishes, or it would capture an incomplete frame.
        yield return new WaitForEndOfFrame();
        // The previous capture is destroyed first, so repeated shares do not leave old textures
        // alive.
        if (mapScreen != null) Destroy(mapScreen);
        // Uses screen-sized RGB24 with no mipmaps, since only the colour pixels are needed for
        // sharing.
        mapScreen = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        mapScreen.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0); //(0, 0) is left bottom corner of the screen
        // Apply pushes the pixels read into the texture so the share call gets the captured image.
        mapScreen.Apply();

        Debug.Log(mapScreen);
        // The achievement and analytics calls below run right after sharing is requested, without
        // waiting for any share result.
        UM_ShareUtility.ShareMedia("KeepyDucky", "@KeepyDuckyGame Hey, have a look at my fabulous KeepyDucky Character!", mapScreen);
        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("shareoutfit");
        SA.Analytics.Google.Manager.Client.SendEventHit("share", "shareoutfit", string.Empty, -1, false);
    }
}
