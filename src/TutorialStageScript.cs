using UnityEngine;
using GameDataEditor;

/// <summary>
/// Runs the onboarding: shows one tutorial bubble at a time and moves the sequence on.
///
/// The sequence is Tut1 to Tut21 (indices 0 to 20); tuts 21 (no ammo) and 22 are tips outside it.
/// Where each step happens (bubbles are UI over whichever stage shows):
///   0      menu: welcome, play. Paused; a tap moves on.
///   1-5    game stage (InitGame's tutorial branch: the player alone, nothing spawns): moving,
///          throwing, scoring, coins, ammo. Paused; a tap moves on.
///   6      game stage, the crate step (crateTutorial): the two tutorial crates appear once the
///          game stage shows, play runs, and the step moves on by itself when both are collected.
///          The bubble goes away by itself.
///   7-8    game stage: refilled ammo, ready for a round. Paused; a tap moves on.
///   9      game stage, the practice round (InitGame's activeTutorial 9 branch): ducks and crates,
///          play runs, the bubble goes away by itself; GameplayMasterScript.ShowEndScreen moves on.
///   10     practice round's end screen: sets forceMenu 1 so that the menu opens on the card packs;
///          not paused, the bubble goes away by itself; moves on once the menu shows again.
///   11     menu, card packs: the bubble's tap opens the pack (LotteryUiScript.Unpack, free while
///          isNewDay), which gives a pet card; LotteryUiScript.StartTut12 moves on. Paused.
///   12-20  menu. Paused; a tap moves on; the tap on 20 completes the onboarding.
/// A paused bubble stops play (GameDataScript.GameplayActive false) until the sequence moves on.
/// </summary>
public class TutorialStageScript : MonoBehaviour
{
    /// <summary>
    /// One bubble per tutorial, in tuts' order; each has a TutorialBubbleScript.
    /// </summary>
    public GameObject[] bubbles;

    public GameplayMasterScript gameplay;
    public GameObject gameStage;

    /// <summary>
    /// The end screen's Replay, hidden in the step that sends the player home.
    /// </summary>
    public GameObject replayButton;

    public int crateTutorial = 6;

    // Fixed by GameplayMasterScript.InitGame and ShowEndScreen (9) and the length of the sequence.
    private const int practiceTutorial = 9;
    private const int endScreenTutorial = 10;
    private const int lastTutorial = 20;

    /// <summary>
    /// Seconds a bubble shown without pause stays.
    /// </summary>
    public float tipTime = 4f;

    private bool cratesCreated = false;

    void Start()
    {
        HideBubbles();

        if (!GameDataScript.tutorialData.boadingCompleted)
        {
            ShowStep(GameDataScript.tutorialData.activeTutorial);
        }
    }

    void Update()
    {
        if (GameDataScript.tutorialData.boadingCompleted)
        {
            return;
        }

        int step = GameDataScript.tutorialData.activeTutorial;

        if (step == crateTutorial)
        {
            // The crates wait for the game stage, where the player can reach them.
            if (!cratesCreated && gameStage.activeInHierarchy)
            {
                GameplayMasterScript.TutorialAmmo = 0;
                gameplay.CreateTutorialAmmo();
                cratesCreated = true;
            }
            if (cratesCreated && GameplayMasterScript.TutorialAmmo >= 2)
            {
                nextTutorial();
            }
        }

        if (step == endScreenTutorial && !gameStage.activeInHierarchy)
        {
            nextTutorial();
        }
    }

    /// <summary>
    /// Shows the bubble of the given tutorial alone. With pause, play waits until the sequence
    /// moves on; without, the bubble goes away by itself after tipTime seconds.
    /// </summary>
    public void createTutorial(int index, bool pause)
    {
        CancelInvoke("HideBubbles");
        HideBubbles();

        if (index >= 0 && index < bubbles.Length && bubbles[index] != null)
        {
            bubbles[index].SetActive(true);
        }

        if (pause)
        {
            GameDataScript.GameplayActive = false;
        }
        else
        {
            Invoke("HideBubbles", tipTime);
        }
    }

    /// <summary>
    /// Marks the current tutorial done and moves to the next one; after the last it completes the
    /// onboarding. Called by a tap on a sequence bubble, by GameplayMasterScript after the practice
    /// round and by LotteryUiScript after the pet card.
    /// </summary>
    public void nextTutorial()
    {
        GDEOnBoardingData tutorialData = GameDataScript.tutorialData;

        tutorialData.tuts[tutorialData.activeTutorial].done = true;
        tutorialData.Set_tuts();
        tutorialData.activeTutorial = tutorialData.activeTutorial + 1;
        GameDataScript.GameplayActive = true;

        if (tutorialData.activeTutorial > lastTutorial)
        {
            tutorialData.boadingCompleted = true;
            CancelInvoke("HideBubbles");
            HideBubbles();
        }
        else
        {
            ShowStep(tutorialData.activeTutorial);
        }

        GDEDataManager.Save();
    }

    void ShowStep(int step)
    {
        replayButton.SetActive(step != endScreenTutorial);
        if (step == crateTutorial)
        {
            cratesCreated = false;
            createTutorial(step, false);
        }
        else if (step == practiceTutorial)
        {
            if (gameStage.activeInHierarchy)
            {
                gameplay.InitGame();
            }
            createTutorial(step, false);
        }
        else if (step == endScreenTutorial)
        {
            // Only from the end screen: at a start on the menu, Update moves on at once.
            if (gameStage.activeInHierarchy)
            {
                GameDataScript.forceMenu = 1;
            }
            createTutorial(step, false);
        }
        else
        {
            createTutorial(step, true);
        }
    }

    void HideBubbles()
    {
        foreach (GameObject bubble in bubbles)
        {
            if (bubble != null)
            {
                bubble.SetActive(false);
            }
        }
    }
}
