/*
 * Runs one round of play. On enable it subscribes to duck and coin events, resets the score and
 * the static ammo state, and schedules duck and ammo-crate spawns with timed Invoke calls chosen
 * by the level or tutorial step. Update shows low-ammo and out-of-ammo warnings every frame. When
 * a duck hits the floor, EndGame captures the screen and raises onEndGame. One second later
 * ShowEndScreen records high scores, unlocks levels, submits scores and clears the spawned
 * objects. Ammo and the crate flag are static, so other scripts reach them through the class
 * without a reference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class GameplayMasterScript : MonoBehaviour
{
    /// <summary>
    /// Raised at most once per round, because EndGame checks endtriggered first.
    /// </summary>
    public delegate void endGame();
    public static event endGame onEndGame;
    /// <summary>
    /// Raised from Update when ammo reaches zero.
    /// </summary>
    public delegate void outOfAmmo();
    public static event outOfAmmo onOutOfAmmo;

    public int score = 0;

    public TextMeshPro coinsText,scoreTextMesh;

    public GameObject startDuck;

    /// <summary>
    /// Four lane positions on one floor row. SpawnCrate maps lanes 1 to 4 onto indices 0 to 3. Only
    /// the first two InitGame branches fill this array.
    /// </summary>
    private Vector2[] ammoSpawnPoints;
    public GameObject ammoCratePrefab;
    private int duckcount = 0;

    public int coinsCollected = 0;

    public GameObject player, pet, endscreenoverlay, ingameCanvas;

    public delegate void spawnDuck();
    public static event spawnDuck onSpawnDuck;

    public TextMeshPro lowAmmoText;
    public GameObject ammoTubeLeftSprite;

    public Texture2D mapScreen;

    /// <summary>
    /// These are static, so they outlive this component. InitGame resets them at the start of a
    /// normal round.
    /// </summary>
    private static int _ammo = 50;
    private static int _maxAmmo = 100;

    /// <summary>
    /// SpawnCrate places a crate only while this is false, and sets it true after placing one.
    /// InitGame clears it, so at most one crate from SpawnCrate is out at a time.
    /// </summary>
    private static bool _ammoCrateActive = false;

    private static int tutorialAmmoCollected=0;

    public TutorialStageScript tutScript;

    public TextMeshProUGUI newHighScoreText;

    public GameObject  pauseOverlay,menuStage,gameStage,pauseButtonGo;

    /// <summary>
    /// Keeps repeated floor hits in one round from starting the end sequence twice. ShowEndScreen
    /// clears it again.
    /// </summary>
    private bool endtriggered = false;

    public GameObject level0Assets,level1Assets,level2Assets;

        // Use this for initialization
    public void OnEnable() {

        // The subscriptions here are matched by the removals in OnDisable. Because InitGame runs
        // on every enable, re-enabling this object starts a new round.
        SA.Analytics.Google.Manager.Client.SendScreenHit("MainGame");
        DG.Tweening.DOTween.Init();
        DuckScript.onDuckHit += AddToScore;
        CoinScript.onCollectCoin += CollectCoin;
        DuckScript.onHitFloor += EndGame;

        // Reset here so a round started by re-enabling can end again.
        endtriggered = false;           

        InitGame();

        // Pausing is offered only after onboarding is complete, which matches the checks in Update
        // and OnApplicationFocus.
        if(!GameDataScript.tutorialData.boadingCompleted) pauseButtonGo.SetActive(false);
        else  pauseButtonGo.SetActive(true);
        
    }


    public void OnDisable() {

        DuckScript.onDuckHit -= AddToScore;
        CoinScript.onCollectCoin -= CollectCoin;
        DuckScript.onHitFloor -= EndGame;

    }


    public void OnApplicationFocus(bool focus)
    {
        // Pauses on losing focus only during active onboarded play and not on the end screen.
        // GameplayActive is false while paused, so a paused game is not paused again.
        if (focus == false && GameDataScript.GameplayActive==true && !endscreenoverlay.activeSelf && GameDataScript.tutorialData.boadingCompleted)
        {
           PausePressed();
        }
    }


    void Start()
    {

    }

    public void InitGame()
    {
        // There are three paths. A normal round runs after onboarding. Tutorial step 9 runs a
        // scripted round. Any other tutorial state only sets the scene, with no spawns.
        if (GameDataScript.tutorialData.boadingCompleted)
        {

            coinsText.text = GameDataScript.Coins.ToString();

            UpdateScore();

            ammoSpawnPoints = new Vector2[]{ new Vector2(-3.46f, -6.92f), new Vector2(-1.23f,-6.92f),
                                         new Vector2(1.23f, -6.92f), new Vector2(3.46f, -6.92f)};

            coinsCollected = 0;
        // A round starts with half of the 100-round capacity.
        _ammo = 50; 
        _maxAmmo = 100;
        AmmoCrateAcitve = false;
		
		    score = 0;
		    UpdateScore();


            //SPWANING LOGIC HERE

            switch (GameDataScript.gameData.currentLevel)
            {

                // Ducks come at 0, 10 and then every 10 s from 30 to 80 s, 8 in all. The crate
                // check starts at 0.25 s and repeats every 5 s. Invoke runs on scaled time, so
                // pausing with timeScale 0 delays all of these.
                case 0:
                    //spawn the first duck at the start...
                    SpawnDuck();

                    //then the next ducks spawn periodicly...
                    Invoke("SpawnDuck", 10f);

                    Invoke("SpawnDuck", 30f);
                    Invoke("SpawnDuck", 40f);
                    Invoke("SpawnDuck", 50f);
                    Invoke("SpawnDuck", 60f);
                    Invoke("SpawnDuck", 70f);
                    Invoke("SpawnDuck", 80f);
                    
                    //spawn ammo crates
                    InvokeRepeating("SpawnCrate", 0.25f, 5f);

                    level0Assets.SetActive(true);
                    level1Assets.SetActive(false);
                    level2Assets.SetActive(false);

                    break;





                // 11 ducks, denser at the start (0, 2, 5, 10, 15, 20 s) and then every 10 s. Crate
                // checks come every 3 s instead of 5.
                case 1:

                    SpawnDuck();

                    Invoke("SpawnDuck", 2f);
                    Invoke("SpawnDuck", 5f);
                    Invoke("SpawnDuck", 10f);
                    Invoke("SpawnDuck", 15f);
                    Invoke("SpawnDuck", 20f);
                    Invoke("SpawnDuck", 30f);
                    Invoke("SpawnDuck", 40f);
                    Invoke("SpawnDuck", 50f);
                    Invoke("SpawnDuck", 60f);
                    Invoke("SpawnDuck", 70f);

                    //spawn ammo crates
                    InvokeRepeating("SpawnCrate", 0.25f, 3f);

                    level0Assets.SetActive(false);
                    level1Assets.SetActive(true);
                    level2Assets.SetActive(false);

                    break;





                // 15 ducks in bursts of three, one second apart, starting at 0, 13, 30, 40 and 50
                // s.
                case 2:

                    SpawnDuck();

                    Invoke("SpawnDuck", 1f);
                    Invoke("SpawnDuck", 2f);
                    Invoke("SpawnDuck", 13f);
                    Invoke("SpawnDuck", 14f);
                    Invoke("SpawnDuck", 15f);
                    Invoke("SpawnDuck", 30f);
                    Invoke("SpawnDuck", 31f);
                    Invoke("SpawnDuck", 32f);
                    Invoke("SpawnDuck", 40f);
                    Invoke("SpawnDuck", 41f);
                    Invoke("SpawnDuck", 42f);
                    Invoke("SpawnDuck", 50f);
                    Invoke("SpawnDuck", 51f);
                    Invoke("SpawnDuck", 52f);
                   

                    //spawn ammo crates
                    InvokeRepeating("SpawnCrate", 0.25f, 5f);

                    level0Assets.SetActive(false);
                    level1Assets.SetActive(false);
                    level2Assets.SetActive(true);

                    break;
            }

            ingameCanvas.SetActive(true);
            player.SetActive(true);
            pet.SetActive(true);
            endscreenoverlay.SetActive(false);
        }

        else  if(GameDataScript.tutorialData.activeTutorial==9){ 


             // Uses the same spawn schedule as level 0, but leaves the level scenery and
             // player/pet activation as they are. _ammo is not reset on this path.
             ammoSpawnPoints = new Vector2[]{ new Vector2(-3.46f, -6.92f), new Vector2(-1.23f,-6.92f),
                                         new Vector2(1.23f, -6.92f), new Vector2(3.46f, -6.92f)};

            coinsCollected = 0;
        _maxAmmo = 100;
        AmmoCrateAcitve = false;
        
        score = 0;
        UpdateScore();


         //SPWANING LOGIC HERE
                    //spawn the first duck at the start...
                    SpawnDuck();

                    //then the next ducks spawn periodicly...
                    Invoke("SpawnDuck", 10f);

                    Invoke("SpawnDuck", 30f);
                    Invoke("SpawnDuck", 40f);
                    Invoke("SpawnDuck", 50f);
                    Invoke("SpawnDuck", 60f);
                    Invoke("SpawnDuck", 70f);
                    Invoke("SpawnDuck", 80f);

                    //spawn ammo crates
                    InvokeRepeating("SpawnCrate", 0.25f, 5f);

            ingameCanvas.SetActive(true);
            endscreenoverlay.SetActive(false);


        }

        else{
            // Tutorial setup shows level-0 scenery and the player without the pet, and restarts
            // the tutorial ammo count.
            level0Assets.SetActive(true);
            level1Assets.SetActive(false);
            level2Assets.SetActive(false);

            coinsText.text = GameDataScript.Coins.ToString();
            player.SetActive(true);
            pet.SetActive(false);
            tutorialAmmoCollected = 0;

        }
    }



    void Update(){

         // Escape toggles pause by reading timeScale: above zero pauses, zero resumes. On the end
         // screen it returns home instead. Both need onboarding to be complete.
         if (Input.GetKeyDown(KeyCode.Escape)) {

           if(!endscreenoverlay.activeSelf && GameDataScript.tutorialData.boadingCompleted){
          if(Time.timeScale>0) PausePressed();else ClosePause();
            
            }

            if(endscreenoverlay.activeSelf && GameDataScript.tutorialData.boadingCompleted) { homePressed(); }
         }

            // Below 15 shows a warning; 15 or more hides it and restores the white tube.
            if (Ammo < 15)
            {
                if (Ammo == 0)
                {
                    // Checking the tube before it turns red means onOutOfAmmo is raised once per
                    // empty spell, not every frame.
                    if (ammoTubeLeftSprite.GetComponent<SpriteRenderer>().color != Color.red) { if (onOutOfAmmo != null) { onOutOfAmmo(); } }
                    lowAmmoText.gameObject.SetActive(true);
                    lowAmmoText.text = "<#DD1515FF>" + LocalizationEditor.LEManager.Get(LocalizationEditor.LEKeys.outOfAmmo) + "\n<size=80%><#AAA6D2FF>" + LocalizationEditor.LEManager.Get(LocalizationEditor.LEKeys.collectsnow);
                    ammoTubeLeftSprite.GetComponent<SpriteRenderer>().color = Color.red;


                    // Tutorial 21 is marked done as soon as it is created, so it appears once,
                    // even though this branch runs every frame at zero ammo.
                    if (!GameDataScript.tutorialData.tuts[21].done)
                    {

                        tutScript.createTutorial(21, false);

                        GameDataScript.tutorialData.tuts[21].done = true;

                    }


                }
                else
                {
                    lowAmmoText.gameObject.SetActive(true);
                    lowAmmoText.text = LocalizationEditor.LEManager.Get(LocalizationEditor.LEKeys.lowammo) + "\n<size=80%><#AAA6D2FF>" + LocalizationEditor.LEManager.Get(LocalizationEditor.LEKeys.collectsnow);
                }
            }
            else
            {
                lowAmmoText.gameObject.SetActive(false);
                ammoTubeLeftSprite.GetComponent<SpriteRenderer>().color = Color.white;
            }

    }


    void AddToScore(int hitzone)
    {
        // A hit zone above 1 earns 2 points and any other zone earns 1. For example, zone 2 gives
        // +2 and zone 0 or 1 gives +1.
        score += (hitzone > 1) ? 2 : 1;
        UpdateScore();
    }

    void SpawnDuck()
    {
        // Each duck starts at (0, 7, 0) with applyInitForce off. onSpawnDuck is raised afterwards,
        // so listeners run after the duck exists.
        GameObject GO = Instantiate(startDuck, new Vector3(0, 7, 0), Quaternion.identity) as GameObject;
        DuckScript duck = GO.GetComponent<DuckScript>();
        duck.applyInitForce = false;

        if (onSpawnDuck != null)
        {
            onSpawnDuck();
        }
    }

    /// <summary>
    /// Places two crates at lanes 1 and 3 without setting the crate flag, so SpawnCrate's limit
    /// does not count them.
    /// </summary>
    public void CreateTutorialAmmo()
    {

        Instantiate(ammoCratePrefab, new Vector2(-3.46f, -6.92f), Quaternion.identity);
        Instantiate(ammoCratePrefab, new Vector2(1.23f, -6.92f), Quaternion.identity);
    }



    void UpdateScore()
    {
        scoreTextMesh.text = score.ToString();
    }

    /// <summary>
    /// Adds one to this round's count and to the stored total. The label shows the stored total.
    /// </summary>
    void CollectCoin()
    {
        coinsCollected = coinsCollected + 1;
        GameDataScript.Coins = GameDataScript.Coins + 1;
        coinsText.text = GameDataScript.Coins.ToString();
    }


    /// <summary>
    /// A static counter that only the tutorial-setup branch of InitGame resets.
    /// </summary>
    public static int TutorialAmmo
    {
        get { return tutorialAmmoCollected; }
        set { tutorialAmmoCollected = value; }
    }

    public static int Ammo
    {
        get { return _ammo; }

        // Out-of-range values are clamped. For example, setting 120 stores 100 and setting -5
        // stores 0.
        set { _ammo = Mathf.Clamp(value, 0, MaxAmmo); }
    }

    /// <summary>
    /// Read-only here. Only InitGame changes the backing value.
    /// </summary>
    public static int MaxAmmo
    {
        get { return _maxAmmo; }
    }

    public static bool AmmoCrateAcitve
    {
        get { return _ammoCrateActive; }

        set { _ammoCrateActive = value; }
    }

    void SpawnCrate()
    {
        if (!AmmoCrateAcitve)
        {
            // The player's tilePosition is compared with the lane numbers 1 to 4. If it falls
            // outside that range, the first roll always stands.
            Player playerScript = player.GetComponent<Player>();
            int playerPosition = playerScript.tilePosition;

            // Range(1, 5) returns 1 to 4, one per spawn point. Rerolling while the lane equals
            // the player's tile keeps a crate from landing under the player.
            int spawnIndex = Random.Range(1, 5);

            while (spawnIndex == playerPosition)
            {
                spawnIndex = Random.Range(1, 5);
            }

            // The lane number minus one is the array index. For example, lane 4 uses the point at
            // x 3.46.
            Instantiate(ammoCratePrefab, ammoSpawnPoints[spawnIndex - 1], Quaternion.identity);
            AmmoCrateAcitve = true;
        }
    }

    void EndGame()
    {
        if (!endtriggered)
        {

            // The capture starts first so it reads the frame before any end-screen change.
            // ShowEndScreen follows one scaled second later, and onEndGame is raised immediately.
            this.StartCoroutine("MapShot");
            this.Invoke ( "ShowEndScreen", 1.0f);
            endtriggered = true;

            if (onEndGame != null) { onEndGame(); }
        }
    }

    void ShowEndScreen()
    {
        endtriggered = false;

        // Each level compares the score with its own stored high score. Levels 0 and 1 unlock the
        // next level at 800 and 1000 points. The leaderboard receives the stored high score, not
        // this round's score, while analytics receives this round's score.
        switch (GameDataScript.gameData.currentLevel)
        {
            case 0:
                if (score > GameDataScript.gameData.highscore)
                {
                    GameDataScript.gameData.highscore = score; 
                    newHighScoreText.gameObject.SetActive(true);
                 }
                else
                {
                    newHighScoreText.gameObject.SetActive(false);
                }


                // Unlocks only once. newLevelUnlocked records which level was just opened, and the
                // data is saved immediately.
                if(score>=800 && !GameDataScript.gameData.level2unlocked){
                GameDataScript.gameData.newLevelUnlocked=1;
                GameDataScript.gameData.level2unlocked=true;
                UM_GameServiceManager.Instance.UnlockAchievement("unlocklevel2");
                GameDataEditor.GDEDataManager.Save();


                }


                //post score
                            string submit0 = GameDataScript.gameData.highscore.ToString() ;
                            // Converts the stored int high score to the long that SubmitScore
                            // takes, by way of its text form.
                            long submitnum0 = (long)long.Parse(submit0);

                            UM_GameServiceManager.Instance.SubmitScore("meadows",  submitnum0);

                            SA.Analytics.Google.Manager.Client.SendEventHit("game", "end", "scoreLevel1", score);




                break;

            case 1:
                if (score > GameDataScript.gameData.highscore2)
                {
                    GameDataScript.gameData.highscore2 = score;
                    newHighScoreText.gameObject.SetActive(true);
                }
                else
                {
                    newHighScoreText.gameObject.SetActive(false);
                }
                
               

                if(score>=1000 && !GameDataScript.gameData.level3unlocked){
                GameDataScript.gameData.newLevelUnlocked=2;
                GameDataScript.gameData.level3unlocked=true;
                UM_GameServiceManager.Instance.UnlockAchievement("unlocklevel3");
                GameDataEditor.GDEDataManager.Save();



                }

                //post score
                            string submit = GameDataScript.gameData.highscore2.ToString() ;
                            long submitnum = (long)long.Parse(submit);

                            UM_GameServiceManager.Instance.SubmitScore("blizzard",  submitnum);

                            SA.Analytics.Google.Manager.Client.SendEventHit("game", "end", "scoreLevel2", score);


               
                break;

            case 2:
                if (score > GameDataScript.gameData.highscore3)
                {
                    GameDataScript.gameData.highscore3 = score;
                    newHighScoreText.gameObject.SetActive(true);
                }
                else
                {
                    newHighScoreText.gameObject.SetActive(false);
                }

                

                //post score
                            string submit2 = GameDataScript.gameData.highscore3.ToString() ;
                            long submitnum2 = (long)long.Parse(submit2);

                            UM_GameServiceManager.Instance.SubmitScore("inferno",  submitnum2);

                            SA.Analytics.Google.Manager.Client.SendEventHit("game", "end", "scoreLevel3", score);


                break;
        }


        // Saves again so a new high score is stored even when no level was unlocked.
        GameDataEditor.GDEDataManager.Save();

        player.SetActive(false);
        pet.SetActive(false);
        endscreenoverlay.SetActive(true);
        ingameCanvas.SetActive(false);

        // Stops the pending duck spawns and the repeating crate check.
        CancelInvoke();

        // Removes every duck and coin by tag, but only the first object found for the Ammo and
        // Fart tags.
        GameObject[] ducks = GameObject.FindGameObjectsWithTag("Duck");

        foreach (GameObject GO in ducks)
            Destroy(GO);

        //destroy coins
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");

        foreach (GameObject GO in coins)
            Destroy(GO);

        //destroy ammo
        GameObject ammo = GameObject.FindGameObjectWithTag("Ammo");
        Destroy(ammo);

        //destroy fart
        GameObject fart = GameObject.FindGameObjectWithTag("Fart");
        Destroy(fart);

        Debug.Log("active Tutorial is " + GameDataScript.tutorialData.activeTutorial);

        // Tutorial step 9 moves on once its scripted round has ended.
        if(GameDataScript.tutorialData.activeTutorial==9)
        tutScript.nextTutorial();

    }

  
    
    public IEnumerator MapShot()
    {

        // The back buffer is read only after WaitForEndOfFrame, when the frame is fully drawn.
        yield return new WaitForEndOfFrame();


        // Reads the whole back buffer, which is only complete after WaitForEndOfFrame; the last
        // round's shot is released first.
        if (mapScreen != null) Destroy(mapScreen);
        mapScreen = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        mapScreen.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        mapScreen.Apply();

        Debug.Log(mapScreen);


    }


    //UIMEthods
    public void PausePressed()
    {
        // A time scale of zero freezes the Invoke timers and scaled-time movement until ClosePause
        // sets it back to 1.
        Time.timeScale = 0f;
        pauseOverlay.SetActive(true);
        GameDataScript.GameplayActive=false;

    }
    public void ClosePause()
    {
        Time.timeScale = 1f;
        GameDataScript.GameplayActive=true;
        pauseOverlay.SetActive(false);

    }

    /// <summary>
    /// Tears down the round like ShowEndScreen but with no scoring, then switches to the menu
    /// stage. timeScale is restored because this can be reached while paused.
    /// </summary>
    public void homePressed()
    {

        GameDataScript.GameplayActive=true;

        GameDataEditor.GDEDataManager.Save();

        player.SetActive(false);
        pet.SetActive(false);
        ingameCanvas.SetActive(false);

        CancelInvoke();

        GameObject[] ducks = GameObject.FindGameObjectsWithTag("Duck");

        foreach (GameObject GO in ducks)
            Destroy(GO);

        //destroy coins
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");

        foreach (GameObject GO in coins)
            Destroy(GO);

        //destroy ammo
        GameObject ammo = GameObject.FindGameObjectWithTag("Ammo");
        Destroy(ammo);

        //destroy fart
        GameObject fart = GameObject.FindGameObjectWithTag("Fart");
        Destroy(fart);

        pauseOverlay.SetActive(false);
        menuStage.SetActive(true);
        gameStage.SetActive(false);

        Time.timeScale = 1f;

    }


}
