/*
 * Runs the menu stage. OnEnable swaps level 1 music for menu music and OnDisable swaps it back, so
 * startGame, which shows the game stage and hides this one, also starts the level music. Start
 * begins analytics tracking and connects the game service on iOS, or on Android once onboarding is
 * done, and Escape quits.
 */
using UnityEngine;

public class MenuStageScript : MonoBehaviour {

    public GameObject gamestage;
    public GameObject playerTrans;
    public AudioSfxScript audioScript;

    public void OnEnable()
    {
        audioScript.playMenuMusic();
        audioScript.stopLevel1Music();
    }

    public void OnDisable()
    {
        audioScript.stopMenuMusic();
        audioScript.playLevel1Music();
    }

    void Start () {
        SA.Analytics.Google.Manager.StartTracking();

        if(Application.platform == RuntimePlatform.Android && GameDataScript.tutorialData.boadingCompleted)
        {
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
        }
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape)) 
         Application.Quit();
    }

    public void startGame()
    {
        gamestage.SetActive(true);
        gameObject.SetActive(false);
    }

    public void hideButton()
    {
    }



}
