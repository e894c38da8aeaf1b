/*
 * Drives the level picker. It keeps an index from 0 to 2 that NextLevel and PreviousLevel step
 * through with wraparound, and SetLevel shows that level's field picture, name, high score and
 * difficulty bar. Picking an unlocked level writes it into the saved game data as the current
 * level and saves, clears a matching new-level flag, and asks the menu script to refresh its
 * indicators; a locked level hides the play button and shows its unlock text instead. Start and
 * OnEnable both resume from the saved current level. The leaderboard and achievement buttons open
 * the game service UI when connected, and otherwise start a connection.
 */
using UnityEngine;
using LocalizationEditor;
using GameDataEditor;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;


public class LevelSelectUiScript : MonoBehaviour {

    /// <summary>
    /// Index of the level on show: 0 MEADOWS, 1 BLIZZARD, 2 INFERNO. It can point at a locked
    /// level, while the saved currentLevel only ever changes to an unlocked one.
    /// </summary>
    int currentLevel = 0;
    public GameObject levelImage;
    public Image difficultyImage;
    public GameObject playButtonGo;
    public TextMeshProUGUI LevelText;
    public TextMeshProUGUI LevelUnlockText;
    public TextMeshProUGUI HighScoreText;

    public MenuUiScript menuScript;

	// Use this for initialization
    public void OnEnable()
    {
        // OnEnable can run before game data is loaded on first activation, so it only refreshes
        // when data exists, from the saved level; Start covers the first display.
        if (GameDataScript.gameData != null)
        {
            currentLevel = GameDataScript.gameData.currentLevel;
            SetLevel(currentLevel);
        }
    }
	void Start () {
        // Reads gameData with no null check, so the data must be loaded by the time Start runs.
        currentLevel = GameDataScript.gameData.currentLevel;
        SetLevel(currentLevel);
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void NextLevel()
    {
        currentLevel++;
        // Wraps forward past the last level, so 2 steps to 0.
        if(currentLevel > 2)
        {
            currentLevel = 0;
        }
        SetLevel(currentLevel);

    }
    public void PreviousLevel()
    {
        currentLevel--;
        // Wraps backward, so 0 steps to 2.
        if (currentLevel < 0)
        {
            currentLevel = 2;
        }
        SetLevel(currentLevel);
    }

    public void SetLevel(int Level)
    {
        Sprite characterSprite;
        // Level indices start at 0 but file names start at 1: level 1 loads
        // Textures/Levels/lvl02_Field.
        characterSprite = Resources.Load<Sprite>("Textures/Levels/lvl0" + (Level + 1) + "_Field");
        levelImage.GetComponent<Image>().sprite = characterSprite;

        switch (Level)
        {
            // Level 0 is always playable, so it has no unlock check and is stored and saved
            // straight away.
            case 0:
                // level 1
                GameDataScript.gameData.currentLevel = 0;
                LevelText.text = "MEADOWS";
                HighScoreText.text = LEManager.Get(LEKeys.highscore) + " " + GameDataScript.gameData.highscore.ToString();
                playButtonGo.SetActive(true);
                // Fill amounts set the difficulty bar: about a quarter here, half for level 1 and
                // full for level 2.
                difficultyImage.fillAmount = 0.247f;
                LevelUnlockText.gameObject.SetActive(false);
                GDEDataManager.Save();
                break;
            case 1:
                // level 2
                LevelText.text = "BLIZZARD";
                HighScoreText.text = LEManager.Get(LEKeys.highscore) + " " + GameDataScript.gameData.highscore2.ToString();
                difficultyImage.fillAmount = 0.5f;
                if (GameDataScript.gameData.level2unlocked)
                {
                    playButtonGo.SetActive(true);
                    LevelUnlockText.gameObject.SetActive(false);
                    GameDataScript.gameData.currentLevel = 1;
                    GDEDataManager.Save();
                    // A flag of 1 marks level 2 as newly unlocked; viewing the level clears it,
                    // and a flag of 2 meant for level 3 is left alone.
                    if (GameDataScript.gameData.newLevelUnlocked == 1)
                    {
                        GameDataScript.gameData.newLevelUnlocked = 0;
                    }
                    // The menu recomputes its indicators after the flag may have changed.
                    menuScript.indicatorUpdates();
                }
                else
                {
                    playButtonGo.SetActive(false);
                    LevelUnlockText.gameObject.SetActive(true);
                    LevelUnlockText.text = LEManager.Get(LEKeys.level2Unlock);
                }
                break;
            case 2:
                // level 3
                LevelText.text = "INFERNO";
                HighScoreText.text = (LEManager.Get(LEKeys.highscore) + " " + GameDataScript.gameData.highscore3.ToString());
                difficultyImage.fillAmount = 1.0f;
                if (GameDataScript.gameData.level3unlocked)
                {
                    playButtonGo.SetActive(true);
                    LevelUnlockText.gameObject.SetActive(false);
                    GameDataScript.gameData.currentLevel = 2;
                    GDEDataManager.Save();
                    if (GameDataScript.gameData.newLevelUnlocked == 2)
                    {
                        GameDataScript.gameData.newLevelUnlocked = 0;
                    }
                    menuScript.indicatorUpdates();
                }
                else
                {
                    playButtonGo.SetActive(false);
                    LevelUnlockText.gameObject.SetActive(true);
                    LevelUnlockText.text = LEManager.Get(LEKeys.level3Unlock);
                }
                break;

            default:
                break;
        }

        // These checks use the field rather than the Level argument; every call here passes
        // currentLevel, so an unlocked level 1 or 2 is saved again after the switch, which also
        // stores a new-level flag cleared above.
        if (currentLevel == 1 && GameDataScript.gameData.level2unlocked == true)
        {
            GameDataScript.gameData.currentLevel = 1;
            GDEDataManager.Save();
        }

        if (currentLevel == 2 && GameDataScript.gameData.level3unlocked == true)
        {
            GameDataScript.gameData.currentLevel = 2;
            GDEDataManager.Save();
        }
    }


    public void LeaderboardsPressed()
    {
        // When not connected, this press only starts a connection and does not open the
        // leaderboard UI.
        if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected)
        {
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardsUI();
        }
        else
        {
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
        }

    }
    public void AchievementsPressed()
    {
        if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected)
        {
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
        }
        else
        {
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
        }

    }

}
