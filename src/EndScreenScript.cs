/*
 * Shows the end-of-run screen. On enable it copies the run's score and coins from the gameplay
 * script into the labels, turns the run's captured map texture into the screenshot sprite, picks a
 * share button by platform and sets the home button's marker. While enabled it listens for a
 * completed reward video, which multiplies the run's coins, credits only the extra to the saved
 * total and saves. The buttons either go back to the menu or restart through the gameplay script,
 * and sharing sends the map texture along with an analytics event and an achievement unlock.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class EndScreenScript : MonoBehaviour {

    public GameplayMasterScript gameplayScript;
    public GameObject gamestage;
    public GameObject menustage;

    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI coinsText;
    public TextMeshProUGUI newhighscoreText;
    public GameObject ScreenshotGo;

    public GameObject ioSShareButton;
    public GameObject androidShareButton;
    public GameObject homeBtnGo;
    public GameObject rewardPromo;

    /// <summary>
    /// Factor applied to the run's coins after a reward video: a run of 10 coins ends at 30.
    /// </summary>
    int coinsMultiplier = 3;
    void Start () {

	}

    public void OnEnable()
    {
        rewardPromo.SetActive(true);
        // Added here and removed in OnDisable, so the handler runs only while this screen is shown
        // and each enable adds one subscription.
        AdStageScript.onRewardVideoCompleted += RewardVideo;
        scoreText.text = gameplayScript.score.ToString();
        coinsText.text = gameplayScript.coinsCollected.ToString();
        SetEndTexture();

        if (Application.platform == RuntimePlatform.Android)
        {
            androidShareButton.SetActive(true);
            ioSShareButton.SetActive(false);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            androidShareButton.SetActive(false);
            ioSShareButton.SetActive(true);
        }
        else
        {
            // Any platform other than Android, including the editor, shows the iOS share button.
            androidShareButton.SetActive(false);
            ioSShareButton.SetActive(true);
        }

        CheckForHomeIndicator();
    }
    public void OnDisable()
    {
        AdStageScript.onRewardVideoCompleted -= RewardVideo;
    }


    void CheckForHomeIndicator()
    {
        // The home button's first child is a marker that lights when any of these hold: at least
        // 200 coins, a new day, enough coins for the current card pack, or a new-level flag of 1
        // or 2.
        if(GameDataScript.Coins >= 200 || GameDataScript.gameData.isNewDay == true || GameDataScript.Coins >= GameDataScript.gameData.currentCardPackCost
            || GameDataScript.gameData.newLevelUnlocked == 1 || GameDataScript.gameData.newLevelUnlocked == 2)
        {
            homeBtnGo.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            homeBtnGo.transform.GetChild(0).gameObject.SetActive(false);

        }
    }

    public void RewardVideo()
    {
        // The run's coins are already in the total, so only (multiplier - 1) times them is added:
        // 10 collected adds 20 to the total and the label shows 30.
        GameDataScript.Coins += (gameplayScript.coinsCollected * coinsMultiplier) - gameplayScript.coinsCollected;
        gameplayScript.coinsCollected = gameplayScript.coinsCollected * coinsMultiplier;
        coinsText.text = gameplayScript.coinsCollected.ToString();
        CheckForHomeIndicator();
        // The promo stays hidden after the reward is applied and comes back on the next OnEnable.
        rewardPromo.SetActive(false);
        GameDataEditor.GDEDataManager.Save();
    }

	// Update is called once per frame
	void Update () {
	
	}

    public void ReturnToMainScreen()
    {
        menustage.SetActive(true);
        gamestage.SetActive(false);
        gameObject.SetActive(false);
    }


    public void Replay()
    {
        gameplayScript.InitGame();
        gameObject.SetActive(false);
    }

    void SetEndTexture()
    {
        Texture2D tex = gameplayScript.mapScreen;
        // The sprite covers the whole texture, with a centred pivot and 100 pixels per unit, so
        // mapScreen must be set before this screen is enabled.
        Rect rec = new Rect(0, 0, tex.width, tex.height);
        ScreenshotGo.GetComponent<Image>().sprite = Sprite.Create(tex, rec, new Vector2(0.5f, 0.5f), 100);
    }

    public void ShareScreenShot()
    {
        UM_ShareUtility.ShareMedia("KeepyDucky", "@KeepyDuckyGame Hey, I am playing Keepy Ducky! Can you beat my score?", gameplayScript.mapScreen);
        SA.Analytics.Google.Manager.Client.SendEventHit("share", "sharescore", string.Empty, -1, false);

        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("sharescore");

    }
}
