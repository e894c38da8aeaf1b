/*
 * Builds the whole scene through Host: a game data object, a camera, a menu stage and a game
 * stage. It also makes ads, store, audio and tutorial objects, plus prefabs kept under an inactive
 * root. The step order matters: Host.BeginScene opens the scene, and GameData and the camera are
 * made next. Prefabs and each screen's referenced objects exist before the scripts that use them
 * are wired, and the tutorial is wired last because the gameplay, lottery and ability scripts
 * point at it. Find lets Program reach any of these objects by name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using GameDataEditor;

/// <summary>
/// Builds in code the scene a Unity player would load: the menu stage, the game stage, the data,
/// store, ad, audio and tutorial objects and the prefabs, wired as each screen implies. Buttons are
/// named after what they do, so that the example's "tap NAME" reaches them.
/// </summary>
public class SceneBuilder
{
    /// <summary>
    /// Nine skin names; BuildPet gives every pet one PetMesh-tagged holder per name.
    /// </summary>
    static readonly string[] PetSkins = { "dog", "husky", "pig", "lilly", "church", "ollie", "willow", "elli", "turtle" };

    /// <summary>
    /// Set once in Build before any Prefab call; Prefab parents everything under it.
    /// </summary>
    GameObject prefabs;

    public GameObject Find(string name)
    {
        // Several objects share a name, such as the two "Pet" roots. Ordering by activeInHierarchy
        // makes a shown one win, and OrderBy is stable, so among equals the first in Host.Objects
        // comes first.
        return Host.Objects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
    }

    public void Build()
    {
        // Opens the scene before any object is made, so every Obj below belongs to it.
        Host.BeginScene();
        // The game data wakes first, so the screens find it from their first OnEnable.
        Obj("GameData").AddComponent<GameDataScript>();

        GameObject cam = Obj("Main Camera", null, "MainCamera");
        // The MainCamera tag is what makes this Camera.main, which Program uses to turn world
        // positions into screen pixels.
        cam.AddComponent<Camera>().orthographicSize = 10;

        // Prefabs sit under an inactive root, as assets outside the scene.
        prefabs = Obj("Prefabs");
        prefabs.SetActive(false);

        GameObject menuStage = Obj("MenuStage");
        MenuStageScript menuStageScript = menuStage.AddComponent<MenuStageScript>();
        GameObject gameStage = Obj("GameStage");
        GameplayMasterScript gameplay = gameStage.AddComponent<GameplayMasterScript>();
        gameStage.AddComponent<swipeDetection>();
        // The game stage starts hidden, so its scripts, HUD and player wait until a round is
        // started.
        gameStage.SetActive(false);

        // The menu's screens share one object, as they GetComponent one another.
        GameObject menuUi = Ui("MenuUI", menuStage);
        MenuUiScript menu = menuUi.AddComponent<MenuUiScript>();
        LotteryUiScript lottery = menuUi.AddComponent<LotteryUiScript>();
        AbilityUiScript abilityUi = menuUi.AddComponent<AbilityUiScript>();
        CharacterUiScript character = menuUi.AddComponent<CharacterUiScript>();
        LevelSelectUiScript levels = menuUi.AddComponent<LevelSelectUiScript>();
        // An unnamed clip whose event at 0.5 seconds names StartAnimsDone is the menu's start
        // animation.
        menuUi.AddComponent<Animator>().AddClip(null, Event(0.5f, "StartAnimsDone"));

        GameObject options = Obj("OptionsUI", menuStage);
        OptionsUiScript optionsUi = options.AddComponent<OptionsUiScript>();

        GameObject models = Obj("Models", menuStage);
        GameObject playerRot = Obj("PlayerRot", models);
        GameObject petRot = Obj("PetRot", models);
        GameObject cardRot = Obj("CardPackRot", models);
        Player menuPlayer = BuildPlayer("MenuPlayer", playerRot);
        // The menu copy of the player is for display only and has shooting turned off.
        menuPlayer.canShoot = false;
        PetScript menuPet = BuildPet(petRot, null, menuPlayer.gameObject);
        // Marks the menu pet apart from the game pet, which is built from the same BuildPet.
        menuPet.isMenuDog = true;
        for (int i = 1; i <= 3; i++)
        {
            GameObject duck = Obj("MenuDuck" + i, menuStage);
            duck.AddComponent<SpriteRenderer>();
            // Each duck falls at its own rate: 0.05, 0.1 and 0.15 for ducks 1 to 3.
            duck.AddComponent<Rigidbody2D>().gravityScale = 0.05f * i;
            duck.AddComponent<MenuDuckScript>();
        }

        // Game stage: player, pet, abilities, canvas, pause and end screen, level assets, borders.
        Player player = BuildPlayer("Player", gameStage);
        player.gameObject.tag = "Player";
        // The player starts at lane index 2, at this fixed world position.
        player.transform.position = new Vector3(-1.23f, -6.92f, 0);
        player.tilePosition = 2;
        // Zero gravity keeps the player from falling while its 2 × 2.5 collider still takes hits.
        player.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        player.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2.5f);

        GameObject snowball = Prefab("Snowball", "Snowball");
        snowball.AddComponent<SpriteRenderer>();
        snowball.AddComponent<Rigidbody2D>().gravityScale = 0.3f;
        snowball.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
        GameObject snowPfx = Prefab("SnowPfx", "Untagged");
        // The snow burst lasts 0.6 seconds, and the snowball spawns it through snowPfxPrefab.
        snowPfx.AddComponent<ParticleSystem>().duration = 0.6f;
        snowPfx.AddComponent<SnowPfxScript>();
        snowball.AddComponent<SnowballScript>().snowPfxPrefab = snowPfx;
        player.Snowball = snowball;
        player.tileOffset = 2.3f;
        player.movespeed = 0.15f;
        player.shootspeed = 16f;
        player.shootPosY = 1.2f;

        PetScript pet = BuildPet(gameStage, snowball, player.gameObject);
        pet.gameObject.tag = "Pet";
        pet.transform.position = new Vector3(-0.73f, -7.4f, 0);
        pet.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        GameObject fart = Prefab("Fart", "Fart");
        // The fart cloud lasts 5 seconds and covers a 12 × 4 area with its collider.
        fart.AddComponent<ParticleSystem>().duration = 5f;
        fart.AddComponent<BoxCollider2D>().size = new Vector2(12f, 4f);
        fart.AddComponent<FartParticleScript>();
        pet.fartPfx = fart;

        GameObject canvas = Ui("InGameCanvas", gameStage);
        GameObject abilities = Obj("Abilities", canvas);
        AbilityManagerScript abilityManager = abilities.AddComponent<AbilityManagerScript>();
        string[] abilityNames = { "Catch", "Collect", "Fart", "Shoot" };
        // These three arrays line up by index with abilityNames, so slot 2 is Fart, its behaviour
        // and its key.
        PetScript.PetBehaviors[] behaviors = { PetScript.PetBehaviors.Catch, PetScript.PetBehaviors.Collect, PetScript.PetBehaviors.Fart, PetScript.PetBehaviors.Shoot };
        string[] abilityKeys = { GDEItemKeys.Ability_AbilityCatch, GDEItemKeys.Ability_AbilityCollect1, GDEItemKeys.Ability_AbilityFart, GDEItemKeys.Ability_AbilityShoot };
        abilityManager.AbilityScripts = new AbilityScript[4];
        for (int i = 0; i < 4; i++)
        {
            string type = abilityNames[i];
            // Declaring type inside the loop gives each listener its own copy. Capturing i instead
            // would leave all four reading index 4 when tapped.
            GameObject button = Btn(type, abilities, () => abilityManager.setAbility(type));
            AbilityScript ability = button.AddComponent<AbilityScript>();
            ability.pet = pet;
            ability.behavior = behaviors[i];
            ability.abilityKey = abilityKeys[i];
            abilityManager.AbilityScripts[i] = ability;
        }

        // The HUD texts are world-space TextMeshPro, unlike the menu's UI texts.
        gameplay.scoreTextMesh = Text3D("Score", canvas);
        gameplay.coinsText = Text3D("GameCoins", canvas);
        gameplay.lowAmmoText = Text3D("LowAmmo", canvas);
        // The low-ammo warning starts hidden.
        gameplay.lowAmmoText.gameObject.SetActive(false);
        gameplay.ammoTubeLeftSprite = Obj("AmmoTube", canvas);
        gameplay.ammoTubeLeftSprite.AddComponent<SpriteRenderer>();
        // The pause button is kept by gameplay so it can show or hide it.
        gameplay.pauseButtonGo = Btn("Pause", canvas, gameplay.PausePressed);

        gameplay.pauseOverlay = Ui("PauseOverlay", gameStage);
        // Resume and home live inside the overlay, so "tap" reports them as not shown until it
        // opens.
        Btn("Resume", gameplay.pauseOverlay, gameplay.ClosePause);
        Btn("PauseHome", gameplay.pauseOverlay, gameplay.homePressed);
        // The pause overlay starts hidden.
        gameplay.pauseOverlay.SetActive(false);

        GameObject endScreen = Ui("EndScreen", gameStage);
        EndScreenScript end = endScreen.AddComponent<EndScreenScript>();
        end.gameplayScript = gameplay;
        end.gamestage = gameStage;
        end.menustage = menuStage;
        end.scoreText = Text("EndScore", endScreen);
        end.coinsText = Text("EndCoins", endScreen);
        end.newhighscoreText = Text("NewHighscore", endScreen, "NEW HIGHSCORE!");
        end.ScreenshotGo = Ui("Screenshot", endScreen);
        end.ScreenshotGo.AddComponent<Image>();
        // Both share buttons call the same method and differ only in name and in the field that
        // holds them.
        end.ioSShareButton = Btn("ShareIos", endScreen, end.ShareScreenShot);
        end.androidShareButton = Btn("ShareAndroid", endScreen, end.ShareScreenShot);
        end.homeBtnGo = Btn("Home", endScreen, end.ReturnToMainScreen);
        // Replay is held in a local so the tutorial can take it as its replayButton.
        GameObject replay = Btn("Replay", endScreen, end.Replay);
        // An empty child named HomeNew sits under the home button.
        Marker("HomeNew", end.homeBtnGo);
        end.rewardPromo = Ui("RewardPromo", endScreen);
        // The end screen starts hidden.
        endScreen.SetActive(false);

        gameplay.player = player.gameObject;
        gameplay.pet = pet.gameObject;
        gameplay.endscreenoverlay = endScreen;
        gameplay.ingameCanvas = canvas;
        gameplay.newHighScoreText = end.newhighscoreText;
        gameplay.menuStage = menuStage;
        gameplay.gameStage = gameStage;
        gameplay.level0Assets = Obj("Level0Assets", gameStage);
        gameplay.level1Assets = Obj("Level1Assets", gameStage);
        gameplay.level2Assets = Obj("Level2Assets", gameStage);
        // The floor sits at y = -9.6. Walls stand at x = ±7 with height 40, and top and bottom
        // bars sit at y = ±11.5, each 20 wide.
        Border("Floor", "Floor", gameStage, new Vector3(0, -9.6f, 0), new Vector2(20, 1));
        Border("BorderLeft", "BorderCollision", gameStage, new Vector3(-7f, 0, 0), new Vector2(1, 40));
        Border("BorderRight", "BorderCollision", gameStage, new Vector3(7f, 0, 0), new Vector2(1, 40));
        Border("BorderTop", "BorderCollision", gameStage, new Vector3(0, 11.5f, 0), new Vector2(20, 1));
        Border("BorderBottom", "BorderCollision", gameStage, new Vector3(0, -11.5f, 0), new Vector2(20, 1));

        GameObject coin = Prefab("Coin", "Coin");
        coin.AddComponent<SpriteRenderer>();
        coin.AddComponent<Rigidbody2D>().gravityScale = 0.5f;
        coin.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
        coin.AddComponent<CoinScript>();
        GameObject label = Prefab("ScoreLabel", "Untagged");
        // The score label draws from a child named Label that carries both the text and its
        // script.
        Obj("Label", label).AddComponent<TextMeshPro>().gameObject.AddComponent<LocalScoreTextScript>();
        GameObject duckPrefab = Prefab("Duck", "Duck");
        duckPrefab.AddComponent<SpriteRenderer>();
        Rigidbody2D duckBody = duckPrefab.AddComponent<Rigidbody2D>();
        duckBody.gravityScale = 0.15f;
        duckBody.mass = 2f;
        duckPrefab.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
        DuckScript duckScript = duckPrefab.AddComponent<DuckScript>();
        // The duck is heavier (mass 2) and falls slowly (gravity 0.15). It spawns coins and score
        // labels from the two prefabs above, and gameplay starts rounds from it.
        duckScript.applyInitForce = true;
        duckScript.coinPrefab = coin;
        duckScript.scoreTextPrefab = label;
        gameplay.startDuck = duckPrefab;
        GameObject crate = Prefab("AmmoCrate", "Ammo");
        crate.AddComponent<SpriteRenderer>();
        crate.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
        // Each crate gives 20 ammo.
        crate.AddComponent<AmmoCrateScript>().ammoAmount = 20;
        gameplay.ammoCratePrefab = crate;

        // Menu screens.
        menu.coinsText = Text("Coins", menuUi);
        menu.ScreensRoot = Ui("Screens", menuUi);
        menu.modelsRoot = models;
        menu.playerRotRoot = playerRot;
        menu.petRotRoot = petRot;
        menu.cardPackRotRoot = cardRot;
        // Each NavButton also gets an empty "<name>New" child, e.g. lPlayNew.
        menu.lLottery = NavButton("lLottery", menuUi, menu.lLotteryPressed);
        menu.lPet = NavButton("lPet", menuUi, menu.lPetPressed);
        menu.lChar = NavButton("lChar", menuUi, menu.lCharPressed);
        menu.lPlay = NavButton("lPlay", menuUi, menu.lPlayPressed);
        // The ads object sits at the scene root, outside both stages.
        GameObject ads = Obj("Ads");
        AdStageScript adStage = ads.AddComponent<AdStageScript>();
        Btn("RewardVideo", menuUi, adStage.ShowRewardedVideo);
        // The end screen's reward promo and the menu's RewardVideo button start the same rewarded
        // video.
        end.rewardPromo.AddComponent<Button>().onClick.AddListener(adStage.ShowRewardedVideo);

        // Card packs.
        GameObject lotteryScreen = Ui("LotteryScreen", menu.ScreensRoot);
        // Buying a pack and the daily pack both open through lottery.Unpack.
        lottery.buyPackButton = Btn("BuyPack", lotteryScreen, lottery.Unpack).GetComponent<Button>();
        Text("BuyPackPrice", lottery.buyPackButton.gameObject);
        Marker("BuyPackNew", lottery.buyPackButton.gameObject);
        lottery.dailyBtnGo = Btn("Daily", lotteryScreen, lottery.Unpack);
        lottery.cardPack = Obj("CardPack", cardRot);
        CardPackScript cardPack = lottery.cardPack.AddComponent<CardPackScript>();
        cardPack.lotteryScript = lottery;
        // The pack's "unpack" clip reveals the card at 1.0 s and hides the pack 0.1 s later.
        lottery.cardPack.AddComponent<Animator>().AddClip("unpack", Event(1f, "RevealCard"), Event(1.1f, "HidePack"));
        lottery.card = Obj("Card", cardRot);
        lottery.card.AddComponent<Animator>();
        lottery.cardMesh = Obj("CardMesh", lottery.card);
        lottery.cardMesh.AddComponent<MeshRenderer>();
        lottery.clothAndPetImage = Obj("CardImage", lottery.card);
        lottery.clothAndPetImage.AddComponent<SpriteRenderer>();
        lottery.coinsText = Text3D("CardCoins", lottery.card);
        lottery.rarityText = Text3D("CardRarity", lottery.card);
        lottery.flashParticle = Obj("Flash", cardRot);
        // The flash starts hidden.
        lottery.flashParticle.SetActive(false);
        lottery.petScript = menuPet;

        // Pet screen.
        GameObject petScreen = Ui("PetScreen", menu.ScreensRoot);
        abilityUi.petscript = menuPet;
        // The pet screen drives the menu pet; its upgrade button calls UpgradeAbility.
        abilityUi.upgadeButton = Btn("Upgrade", petScreen, abilityUi.UpgradeAbility).GetComponent<Button>();
        abilityUi.upgradePriceText = Text("UpgradePrice", petScreen);
        abilityUi.petLevelText = Text("PetLevel", petScreen);
        abilityUi.petDescritionText = Text("PetDescription", petScreen);
        abilityUi.abilityConnectorBar = Ui("AbilityBar", petScreen).AddComponent<Image>();
        // Ability icons get a label child and a Button, but no listener.
        abilityUi.buttonAbility01 = AbilityIcon("AbilityIcon1", petScreen);
        abilityUi.buttonAbility02 = AbilityIcon("AbilityIcon2", petScreen);
        abilityUi.buttonAbility03 = AbilityIcon("AbilityIcon3", petScreen);
        abilityUi.buttonAbility04 = AbilityIcon("AbilityIcon4", petScreen);
        abilityUi.petBuyButton = Btn("PetBuy", petScreen, abilityUi.TryBuyPet);
        abilityUi.buyButtonText = Text("PetPrice", abilityUi.petBuyButton);
        // Next and previous change the menu pet's skin directly.
        Btn("PetNext", petScreen, menuPet.NextSkin);
        Btn("PetPrevious", petScreen, menuPet.PreviousSkin);
        abilityUi.newPetIndicator = Marker("NewPet", petScreen);
        abilityUi.newUpgradeIndicator = Marker("NewUpgrade", petScreen);

        // Character screen.
        GameObject charScreen = Ui("CharacterScreen", menu.ScreensRoot);
        character.menuUIScript = menu;
        character.playerScript = menuPlayer;
        // The four category tabs are NavButtons, each with its own "New" marker.
        character.hatsButton = NavButton("Hats", charScreen, character.hatsPressed);
        character.headsButton = NavButton("Heads", charScreen, character.headsPressed);
        character.bodiesButton = NavButton("Bodies", charScreen, character.bodiesPressed);
        character.trousersButton = NavButton("Trousers", charScreen, character.trousersPressed);
        character.sharePictureButton = Btn("ShareOutfit", charScreen, character.ShareImagePressed).GetComponent<Button>();
        character.closeCustomizationButton = Btn("CloseCustomization", charScreen, character.closeCustomizationPressed).GetComponent<Button>();
        character.selectionParent = Ui("Selection", charScreen);
        Btn("NextItem", character.selectionParent, character.NextItem);
        Btn("PreviousItem", character.selectionParent, character.PreviousItem);
        character.clothAmountDisplayText = Text("ClothAmount", character.selectionParent);
        character.cothPreview = Ui("ClothPreview", character.selectionParent).AddComponent<Image>();
        Marker("ClothNew", character.cothPreview.gameObject);
        Marker("ClothLock", character.cothPreview.gameObject);
        GameObject buyChar = Btn("BuyOutfit", character.selectionParent, character.TryBuyChar);
        character.buyButtonText = Text("OutfitPrice", buyChar);
        character.skinSetParent = Ui("SkinSets", charScreen);
        // The seven skin-set buttons are named Set1 to Set7 in the order of the handlers they
        // call.
        character.GenericButton = Btn("Set1", character.skinSetParent, character.GenericPressed).GetComponent<Button>();
        character.iBallisticButton = Btn("Set2", character.skinSetParent, character.IBallisticPressed).GetComponent<Button>();
        character.AmyLeeButton = Btn("Set3", character.skinSetParent, character.AmyLeePressed).GetComponent<Button>();
        character.AshbButton = Btn("Set4", character.skinSetParent, character.AshbPressed).GetComponent<Button>();
        character.RobotButton = Btn("Set5", character.skinSetParent, character.RobotPressed).GetComponent<Button>();
        character.MonkeyButton = Btn("Set6", character.skinSetParent, character.MonkeyPressed).GetComponent<Button>();
        character.AliButton = Btn("Set7", character.skinSetParent, character.AliPressed).GetComponent<Button>();
        character.characterSetTextGamemesh = Text("CharacterSet", charScreen).gameObject;
        // Each category has a lock marker under the character screen.
        character.hatsLock = Marker("HatsLock", charScreen);
        character.headsLock = Marker("HeadsLock", charScreen);
        character.bodyLock = Marker("BodyLock", charScreen);
        character.pantsLock = Marker("PantsLock", charScreen);

        // Level select.
        GameObject levelScreen = Ui("LevelScreen", menu.ScreensRoot);
        levels.menuScript = menu;
        levels.levelImage = Ui("LevelImage", levelScreen);
        levels.levelImage.AddComponent<Image>();
        levels.difficultyImage = Ui("Difficulty", levelScreen).AddComponent<Image>();
        // Play starts the game through the menu stage script, not through the level screen's own
        // script.
        levels.playButtonGo = Btn("Play", levelScreen, menuStageScript.startGame);
        levels.LevelText = Text("LevelName", levelScreen);
        levels.LevelUnlockText = Text("LevelUnlock", levelScreen);
        levels.HighScoreText = Text("LevelHighscore", levelScreen);
        Btn("LevelNext", levelScreen, levels.NextLevel);
        Btn("LevelPrevious", levelScreen, levels.PreviousLevel);
        Btn("Leaderboards", levelScreen, levels.LeaderboardsPressed);
        Btn("Achievements", levelScreen, levels.AchievementsPressed);

        // Options overlay.
        Btn("Options", menuUi, optionsUi.OpenOverlay);
        optionsUi.Overlay = Ui("OptionsOverlay", options);
        // Music and sound each have separate on and off buttons inside the hidden options overlay.
        optionsUi.MusicOnBtnGo = Btn("MusicOn", optionsUi.Overlay, optionsUi.MusicOnPressed);
        optionsUi.MusicOffBtnGo = Btn("MusicOff", optionsUi.Overlay, optionsUi.MusicOffPressed);
        optionsUi.SoundOnBtnGo = Btn("SoundOn", optionsUi.Overlay, optionsUi.SoundOnPressed);
        optionsUi.SoundOffBtnGo = Btn("SoundOff", optionsUi.Overlay, optionsUi.SoundOffPressed);
        Btn("OptionsClose", optionsUi.Overlay, optionsUi.CloseOverlay);
        // The options overlay starts hidden; OpenOverlay shows it.
        optionsUi.Overlay.SetActive(false);

        // Store, audio and tutorial come after the menu.
        IapStageScript iap = Obj("Iap").AddComponent<IapStageScript>();
        // Restore is added to the options overlay only once the store object exists.
        optionsUi.RestoreBtnGo = Btn("Restore", optionsUi.Overlay, iap.RestorePurchases);

        GameObject audio = Obj("Audio");
        AudioSfxScript audioScript = audio.AddComponent<AudioSfxScript>();
        audioScript.menuMusic = Obj("MenuMusic", audio).AddComponent<AudioSource>();
        audioScript.level1Music = Obj("Level1Music", audio).AddComponent<AudioSource>();
        // Both music sources are set to loop, which is what lets Show list them as music; the card
        // sounds are not.
        audioScript.menuMusic.loop = audioScript.level1Music.loop = true;
        audioScript.cardUnlock = Obj("CardUnlockSound", audio).AddComponent<AudioSource>();
        audioScript.cardUnlockCommon = Obj("CardUnlockCommonSound", audio).AddComponent<AudioSource>();
        audioScript.cardUnlockRare = Obj("CardUnlockRareSound", audio).AddComponent<AudioSource>();
        // The menu stage gets the audio, the game stage and the menu player only here, after the
        // audio is built.
        menuStageScript.audioScript = audioScript;
        menuStageScript.gamestage = gameStage;
        menuStageScript.playerTrans = menuPlayer.gameObject;
        optionsUi.audioScript = audioScript;
        lottery.audioScript = audioScript;

        // The tutorial is a UI root outside both stages, so it stays active whichever stage is
        // shown.
        GameObject tutorial = Ui("Tutorial", null);
        TutorialStageScript tut = tutorial.AddComponent<TutorialStageScript>();
        tut.gameplay = gameplay;
        tut.gameStage = gameStage;
        tut.replayButton = replay;
        // Bubbles 0 to 22 are made; AbilityScript raises index 22 as the charged-ability tip.
        tut.bubbles = new GameObject[23];
        // A tap on a sequence bubble moves the tutorial on; the pack step's bubble opens the pack;
        // the crate step, the practice round, its end screen and the tips move on by themselves.
        for (int i = 0; i < tut.bubbles.Length; i++)
        {
            tut.bubbles[i] = Ui("Bubble" + (i + 1), tutorial);
            tut.bubbles[i].AddComponent<TutorialBubbleScript>();
            tut.bubbles[i].SetActive(false);
            // Bubble 11 opens the pack. Bubble crateTutorial and bubbles 9, 10, 21 and 22 get no
            // Button, so a tap cannot reach them.
            if (i == 11) tut.bubbles[i].AddComponent<Button>().onClick.AddListener(lottery.Unpack);
            else if (i != tut.crateTutorial && i != 9 && i != 10 && i <= 20) tut.bubbles[i].AddComponent<Button>().onClick.AddListener(tut.nextTutorial);
        }
        // These links are set last because the tutorial object is made after gameplay, lottery and
        // abilities.
        gameplay.tutScript = tut;
        lottery.tutScript = tut;
        foreach (AbilityScript ability in abilityManager.AbilityScripts) ability.tutScript = tut;
    }

    Player BuildPlayer(string name, GameObject parent)
    {
        GameObject root = Obj(name, parent);
        Player player = root.AddComponent<Player>();
        // Path creates only the missing segments, so later calls sharing "Hip/BoneBody/..." reuse
        // the objects already made.
        GameObject model = Path(root, "Player3dModel/CharUnity");
        model.AddComponent<Animator>();
        // Seven head meshes are tagged HeadMesh and nine hat meshes HatMesh; the body parts below
        // stay Untagged.
        for (int i = 1; i <= 7; i++) Mesh(Path(model, "Hip/BoneBody/BoneHead/C_Head_" + i), "HeadMesh");
        for (int i = 1; i <= 9; i++) Mesh(Path(model, "Hip/BoneBody/BoneHead/BoneHeadAttach/C_Hat_" + i), "HatMesh");
        foreach (string part in new[] { "Hip/BoneBody/C_Belly",
            "Hip/BoneBody/BoneClavicleRight/BoneArmRight/C_Arm_R", "Hip/BoneBody/BoneClavicleLeft/BoneArmLeft/C_Arm_L",
            "Hip/BoneBody/BoneClavicleRight/BoneArmRight/BoneHandRight/C_Hand_R", "Hip/BoneBody/BoneClavicleLeft/BoneArmLeft/BoneHandLeft/C_Hand_L",
            "Hip/BoneLegRight/C_Leg_R", "Hip/BoneLegLeft/C_Leg_L",
            "Hip/BoneLegRight/BoneFootRight/C_Foot_R", "Hip/BoneLegLeft/BoneFootLeft/C_Foot_L" })
            Mesh(Path(model, part), "Untagged");
        return player;
    }

    // The skin holders are the "PetMesh"-tagged objects: SetPetSkin hides them all and shows the
    // chosen one.
    PetScript BuildPet(GameObject parent, GameObject snowball, GameObject player)
    {
        GameObject root = Obj("Pet", parent);
        PetScript pet = root.AddComponent<PetScript>();
        // The pet root gets a collider of default size.
        root.AddComponent<BoxCollider2D>();
        pet.Snowball = snowball;
        pet.player = player;
        // Each skin holder sits under one shared PetAnimTransforms child.
        foreach (string skin in PetSkins) Path(root, "PetAnimTransforms/" + skin + "_GameMesh").tag = "PetMesh";
        return pet;
    }

    static GameObject Path(GameObject root, string path)
    {
        // For example, walking "A/B" under root finds or makes A, then finds or makes B under A,
        // and returns B.
        GameObject at = root;
        foreach (string part in path.Split('/'))
        {
            Transform child = at.transform.Find(part);
            at = child != null ? child.gameObject : Obj(part, at);
        }
        return at;
    }

    static void Mesh(GameObject go, string tag)
    {
        go.tag = tag;
        go.AddComponent<MeshRenderer>();
    }

    static GameObject Obj(string name, GameObject parent = null, string tag = null)
    {
        GameObject go = new GameObject(name);
        // With no parent the object stays at the scene root; with no tag it keeps its default tag.
        if (parent != null) go.transform.SetParent(parent.transform);
        if (tag != null) go.tag = tag;
        return go;
    }

    static GameObject Ui(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        // UI objects differ from plain ones only by this RectTransform.
        go.AddComponent<RectTransform>();
        return go;
    }

    GameObject Prefab(string name, string tag)
    {
        // Calling this before Build sets prefabs would leave the object at the scene root and
        // active.
        return Obj(name, prefabs, tag);
    }

    static void Border(string name, string tag, GameObject parent, Vector3 at, Vector2 size)
    {
        GameObject go = Obj(name, parent, tag);
        go.transform.position = at;
        go.AddComponent<BoxCollider2D>().size = size;
    }

    static GameObject Btn(string name, GameObject parent, UnityAction onClick)
    {
        GameObject go = Obj(name, parent);
        // The listener is added on creation, so "tap NAME" invokes it through onClick.
        go.AddComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    static Button NavButton(string name, GameObject parent, UnityAction onClick)
    {
        GameObject go = Btn(name, parent, onClick);
        // The marker is named after its button plus "New".
        Marker(name + "New", go);
        return go.GetComponent<Button>();
    }

    static Button AbilityIcon(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        Text(name + "Text", go);
        // The label child is made before the Button is added and returned.
        return go.AddComponent<Button>();
    }

    static GameObject Marker(string name, GameObject parent)
    {
        // Markers are plain UI objects that exist only to be found and shown by name.
        return Ui(name, parent);
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
    {
        TextMeshProUGUI t = Obj(name, parent).AddComponent<TextMeshProUGUI>();
        // Texts default to empty, which Show skips.
        t.text = text;
        return t;
    }

    static TextMeshPro Text3D(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<TextMeshPro>();
    }

    static AnimationEvent Event(float time, string method)
    {
        // The event calls the method of that name at the given second of its clip.
        return new AnimationEvent { time = time, functionName = method };
    }
}
