/*
 * Runs the main menu as one persistent MonoBehaviour. On start it loads the saved options. It then
 * moves the player through the menu panels by switching GameObjects on and off: player count,
 * level set, game options, performance settings, credits, shop and the custom-set editor. At the
 * end it hands control to GameController to start play. Shared state lives in two places:
 * GameData.savedData, which the menu reads, changes and saves, and GameController.control, which
 * must receive the player count and set choice before StartGame runs. Custom sets are edited as a
 * working list of hole codes, shown in 18 fixed rows, and saved into savedData.customLevelList,
 * where each saved set gets one generated button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class MainMenuControl : MonoBehaviour
{

    /// <summary>
    /// Each panel reference below is a screen of the menu; navigation methods show one and hide the
    /// one they leave, so exactly one of them is normally active at a time.
    /// </summary>
    public GameObject MainMenuPanel;
    public GameObject LevelSetPanel;
    public GameObject PlayerSetupPanel;
    public GameObject GameOptionsPanel;
    public GameObject CreditsPanel;
    public GameObject AdjustPefrormancePanel;
    public GameObject CreateOwnSetPanel;
    public GameObject MainMenuCanvas;
    public GameObject Hud;
    public GameObject PlayersInteractionsOption;
    public Text TutorialForAll;
    public Text PlayerInteractionButton;
    public Text ChooseBallsColorButton;
    /// <summary>
    /// Label on the options screen showing savedData.NumberOfTurnsAllowedAbovePar; it is refreshed
    /// when the options open and on every change.
    /// </summary>
    public Text NumberOfAllowedAbovePar;
    public int ChoosenNumberOfAllowedAbovePar;
    public Text AnimatedClothText;
    public Text ComplexBallMeshText;
    public Text PhysicsRefreshNumber;
    public Text PlayersOrder;
    /// <summary>
    /// Label that Update fills with a frames-per-second count while the performance panel is open.
    /// </summary>
    public Text FPS;
    public Text SwitchToDarkMarker;
    public Text LightMarker;
    /// <summary>
    /// The five-slot array is replaced in Start by every object tagged "MenuRuchomeElementy", so
    /// its initial size has no effect; these objects are hidden while a level preview is on screen.
    /// </summary>
    private GameObject[] MainMenuMovingObjects = new GameObject[5];
    /// <summary>
    /// Holds the six test balls spawned on the performance screen, so their meshes can be swapped
    /// and they can be destroyed when the screen closes.
    /// </summary>
    private GameObject[] MainMenuBallPerformance = new GameObject[6];
    /// <summary>
    /// Seconds accumulated since the FPS label was last written; together with frameNum it forms a
    /// one-second measuring window.
    /// </summary>
    private float TimeForFPS;
    private int frameNum;
    public Selectable buttonPF;
    public GameObject buttonsSetPanel;
    /// <summary>
    /// When set, Start skips the menu and starts hole wybranyPoziom of the first built-in set with
    /// graczy players.
    /// </summary>
    public bool autostart;
    public int wybranyPoziom;
    public int graczy;
    public bool innyPunktStartuPilki;
    public Vector3 punktStartuPilki;
    public GameObject StandardBackgrund;
    /// <summary>
    /// The level preview currently in the scene; code that creates a new preview destroys this one
    /// first, so only one stays alive at a time.
    /// </summary>
    public GameObject ActualBackground;
    public GameObject PanelForCustomLevel;
    public GameObject Level1Show;
    public GameObject Level2Show;
    public GameObject Level3Show;
    public GameObject Level4Show;
    public GameObject Level5Show;
    public GameObject Level6Show;
    public GameObject Level7Show;
    public GameObject Level8Show;
    public GameObject Level9Show;
    public GameObject Level10Show;
    public GameObject Level11Show;
    public GameObject Level12Show;
    public GameObject Level13Show;
    public GameObject Level14Show;
    public GameObject Level15Show;
    public GameObject Level16Show;
    public GameObject Level17Show;
    public GameObject Level18Show;
    public GameObject SecLevel1Show;
    public GameObject SecLevel2Show;
    public GameObject SecLevel3Show;
    public GameObject SecLevel4Show;
    public GameObject SecLevel5Show;
    public GameObject SecLevel6Show;
    public GameObject SecLevel7Show;
    public GameObject SecLevel8Show;
    public GameObject SecLevel9Show;
    public GameObject SecLevel10Show;
    public GameObject SecLevel11Show;
    public GameObject SecLevel12Show;
    public GameObject SecLevel13Show;
    public GameObject SecLevel14Show;
    public GameObject SecLevel15Show;
    public GameObject SecLevel16Show;
    public GameObject SecLevel17Show;
    public GameObject SecLevel18Show;
    public GameObject Easy1Show;
    public GameObject Easy2Show;
    public GameObject Easy3Show;
    public GameObject Easy4Show;
    public GameObject Easy5Show;
    public GameObject Easy6Show;
    public GameObject Easy7Show;
    public GameObject Easy8Show;
    public GameObject Easy9Show;
    public GameObject Easy10Show;
    public GameObject Easy11Show;
    public GameObject Easy12Show;
    public GameObject Easy13Show;
    public GameObject Easy14Show;
    public GameObject Easy15Show;
    public GameObject Easy16Show;
    public GameObject Easy17Show;
    public GameObject Easy18Show;
    public GameObject Bonus1Show;
    public GameObject ButtonCustomLevel1;
    public GameObject ButtonCustomLevel2;
    public GameObject ButtonCustomLevel3;
    public GameObject ButtonCustomLevel4;
    public GameObject ButtonCustomLevel5;
    public GameObject ButtonCustomLevel6;
    public GameObject ButtonCustomLevel7;
    public GameObject ButtonCustomLevel8;
    public GameObject ButtonCustomLevel9;
    public GameObject ButtonCustomLevel10;
    public GameObject ButtonCustomLevel11;
    public GameObject ButtonCustomLevel12;
    public GameObject ButtonCustomLevel13;
    public GameObject ButtonCustomLevel14;
    public GameObject ButtonCustomLevel15;
    public GameObject ButtonCustomLevel16;
    public GameObject ButtonCustomLevel17;
    public GameObject ButtonCustomLevel18;
    public Text TextCustomLevel1;
    public Text TextCustomLevel2;
    public Text TextCustomLevel3;
    public Text TextCustomLevel4;
    public Text TextCustomLevel5;
    public Text TextCustomLevel6;
    public Text TextCustomLevel7;
    public Text TextCustomLevel8;
    public Text TextCustomLevel9;
    public Text TextCustomLevel10;
    public Text TextCustomLevel11;
    public Text TextCustomLevel12;
    public Text TextCustomLevel13;
    public Text TextCustomLevel14;
    public Text TextCustomLevel15;
    public Text TextCustomLevel16;
    public Text TextCustomLevel17;
    public Text TextCustomLevel18;
    /// <summary>
    /// Fixed row buttons and their labels for the custom-set editor, filled from the
    /// ButtonCustomLevel and TextCustomLevel fields in Awake; slot i stands for the i-th hole of
    /// the set being edited.
    /// </summary>
    private GameObject[] CustomGameObjects = new GameObject[18];
    private Text[] CustomTexts = new Text[18];
    /// <summary>
    /// Working list of hole codes for the set being edited. A positive code is a level id, 0 to -3
    /// are random picks (see SetCustomButtonNames), and it holds at most 18 entries.
    /// </summary>
    private List<int> currentEditedCustomLevel = new List<int>();
    /// <summary>
    /// Buttons generated for the saved custom sets, kept so GenerateCustomButtons can destroy them
    /// before building the list again.
    /// </summary>
    private List<GameObject> listOfCreatedButtons = new List<GameObject>();
    bool editCustomLevel, instantiatedButtons;
    /// <summary>
    /// One-based index into savedData.customLevelList of the set opened by EditCustomSet;
    /// SaveCustomSet and DeleteCustomSet use it minus one.
    /// </summary>
    int idOfCurrentEditedCustomLevel;
    public Selectable ButtonDeleteCustomSet;
    public Selectable ButtonSaveCustomSet;
    public GameObject BuySetOneButtonLock;
    public GameObject BuySetTwoButtonLock;
    public GameObject GetNoAdsPanel;
    public GameObject GetSecondSetPanel;
    public GameObject GetThirdSetPanel;
    public GameObject GetFullGamePanel;
    public GameObject ThankYouPanel;
    public Text NoAdsPrice;
    public Text SecondSetPrice;
    public Text ThirdSetPrice;
    public Text FullGamePrice;
    public Text ScrollToSeeMoreText;
    /// <summary>
    /// One-based hole index within the chosen built-in set; StartGame combines it with
    /// levelSetSelected to find the scene.
    /// </summary>
    private int levelSelected;
    public int levelSetSelected;
    private float pointX;
    /// <summary>
    /// True while the performance screen shows the Easy8Show preview rather than the SecLevel17Show
    /// one.
    /// </summary>
    private bool darkMapOn;
    public GameObject shopPanel;
    public GameObject shopEnterButton;
    public Text Set2Price;
    public Text Set3Price;
    /// <summary>
    /// When true, SetBuyButtons hides the purchase locks whatever the saved purchase flags say.
    /// </summary>
    public bool myVersion;
    public static MainMenuControl control; //Do zapisywania przy zmianie poziomu

    void Awake()
    {
        //Destrukcja zbędnego obiektu, zachowywanie tego na YES, wdrażanie wzorca singletona
        if (control == null)
        {
            // The first instance survives scene loads, so the menu and its state are still there
            // when play returns to the menu scene.
            DontDestroyOnLoad(gameObject);
            control = this;
        }
        else if (control != this)
        {
            // Destroy only takes effect at the end of the frame, so the rest of Awake still runs
            // on the duplicate before it goes away.
            Destroy(gameObject);
        }

        // The numbered inspector fields are copied into arrays so the editor can reach a row by
        // index.
        CustomGameObjects[0] = ButtonCustomLevel1;
        CustomGameObjects[1] = ButtonCustomLevel2;
        CustomGameObjects[2] = ButtonCustomLevel3;
        CustomGameObjects[3] = ButtonCustomLevel4;
        CustomGameObjects[4] = ButtonCustomLevel5;
        CustomGameObjects[5] = ButtonCustomLevel6;
        CustomGameObjects[6] = ButtonCustomLevel7;
        CustomGameObjects[7] = ButtonCustomLevel8;
        CustomGameObjects[8] = ButtonCustomLevel9;
        CustomGameObjects[9] = ButtonCustomLevel10;
        CustomGameObjects[10] = ButtonCustomLevel11;
        CustomGameObjects[11] = ButtonCustomLevel12;
        CustomGameObjects[12] = ButtonCustomLevel13;
        CustomGameObjects[13] = ButtonCustomLevel14;
        CustomGameObjects[14] = ButtonCustomLevel15;
        CustomGameObjects[15] = ButtonCustomLevel16;
        CustomGameObjects[16] = ButtonCustomLevel17;
        CustomGameObjects[17] = ButtonCustomLevel18;
        CustomTexts[0] = TextCustomLevel1;
        CustomTexts[1] = TextCustomLevel2;
        CustomTexts[2] = TextCustomLevel3;
        CustomTexts[3] = TextCustomLevel4;
        CustomTexts[4] = TextCustomLevel5;
        CustomTexts[5] = TextCustomLevel6;
        CustomTexts[6] = TextCustomLevel7;
        CustomTexts[7] = TextCustomLevel8;
        CustomTexts[8] = TextCustomLevel9;
        CustomTexts[9] = TextCustomLevel10;
        CustomTexts[10] = TextCustomLevel11;
        CustomTexts[11] = TextCustomLevel12;
        CustomTexts[12] = TextCustomLevel13;
        CustomTexts[13] = TextCustomLevel14;
        CustomTexts[14] = TextCustomLevel15;
        CustomTexts[15] = TextCustomLevel16;
        CustomTexts[16] = TextCustomLevel17;
        CustomTexts[17] = TextCustomLevel18;
        // GenerateCustomButtons is called from LevelSetSelect only while this is false.
        instantiatedButtons = false;
    }

    void Start()
    {
        // A file that cannot be read counts as corrupt data: a zero turn allowance makes the check
        // below reset every option.
        try
        {
            GameData.savedData.Load();
            GameData.savedData.LoadPerformanceSettings();
        }
        catch (System.Runtime.Serialization.SerializationException)
        {
            // A SerializationException from either load lands here; any other exception is not
            // caught.
            GameData.savedData.NumberOfTurnsAllowedAbovePar = 0;
        }
        // The valid physics interval range 0.0025 to 0.075 seconds is 400 Hz down to about 13.3
        // Hz; a value outside it, or a zero allowance, triggers the full reset below.
        if ((GameData.savedData.NumberOfTurnsAllowedAbovePar == 0) || (GameData.savedData.PhysicsRefreshRate > 0.075f) || (GameData.savedData.PhysicsRefreshRate < 0.0025f))
        {
            GameData.savedData.NumberOfTurnsAllowedAbovePar = 10;
            GameData.savedData.tutorial = true;
            GameData.savedData.interactivePlayers = true;
            GameData.savedData.chooseBallsColor = false;
            GameData.savedData.ratedMe = false;
            // General options are saved before the performance fields are set, and the performance
            // fields are saved by their own call, so the two groups are stored separately.
            GameData.savedData.Save();
            GameData.savedData.animatedCloth = true;
            GameData.savedData.PhysicsRefreshRate = 0.01f;
            GameData.savedData.complexBallMesh = true;
            GameData.savedData.lightOnOff = true;
            GameData.savedData.SavePerformanceSettings();
        }

        // Reloading picks up the defaults just written, or the stored values when no reset
        // happened. The saved physics step is put in force.
        GameData.savedData.LoadPerformanceSettings();
        // Time.fixedDeltaTime is the physics step, so 0.01 gives 100 physics updates per second.
        Time.fixedDeltaTime = GameData.savedData.PhysicsRefreshRate;
        if (autostart == true)
        {
            levelSetSelected = 0;
            levelSelected = wybranyPoziom;
            // The player count must be set before StartGame, which sizes the score arrays from it.
            GameController.control.numberOfPlayers = graczy;
            // StartGame deactivates this GameObject, but the rest of Start still runs, so the
            // panels below are set even in autostart mode.
            StartGame();
        }
        MainMenuMovingObjects = GameObject.FindGameObjectsWithTag("MenuRuchomeElementy");
        TimeForFPS = 0;
        frameNum = 0;
        MainMenuPanel.SetActive(true);
        LevelSetPanel.SetActive(false);
        PlayerSetupPanel.SetActive(false);
        GameOptionsPanel.SetActive(false);
        CreditsPanel.SetActive(false);
        AdjustPefrormancePanel.SetActive(false);
        CreateOwnSetPanel.SetActive(false);
    }

    /// <summary>
    /// Counts frames only while the performance panel is visible, so the FPS label reflects that
    /// screen alone.
    /// </summary>
    void Update()
    {

        if (AdjustPefrormancePanel.activeSelf == true)
        {
            TimeForFPS += Time.deltaTime;
            frameNum++;
            // Once a full second has passed, the frame count is the FPS; for example, 58 frames in
            // 1.01 s shows "FPS: 58". Both counters then restart.
            if (TimeForFPS >= 1)
            {
                FPS.text = "FPS: " + frameNum.ToString();
                TimeForFPS = 0;
                frameNum = 0;
            }
        }
    }

    /// <summary>
    /// Raises the allowance of turns above par by one, up to 15, and saves at once; at 15 the call
    /// does nothing.
    /// </summary>
    public void AddNumberOfAllowedTurns()
    {
        if (GameData.savedData.NumberOfTurnsAllowedAbovePar < 15)
        {
            GameData.savedData.NumberOfTurnsAllowedAbovePar += 1;
            NumberOfAllowedAbovePar.text = GameData.savedData.NumberOfTurnsAllowedAbovePar.ToString();
            GameData.savedData.Save();
        }
    }

    /// <summary>
    /// Lowers the allowance by one, down to 3, and saves at once; together with
    /// AddNumberOfAllowedTurns it keeps the value in the range 3 to 15.
    /// </summary>
    public void DecreaseNumberOfAllowedTurns()
    {
        if (GameData.savedData.NumberOfTurnsAllowedAbovePar > 3)
        {
            GameData.savedData.NumberOfTurnsAllowedAbovePar -= 1;
            NumberOfAllowedAbovePar.text = GameData.savedData.NumberOfTurnsAllowedAbovePar.ToString();
            GameData.savedData.Save();
        }
    }

    /// <summary>
    /// Prepares GameController for a new game and leaves the menu. It needs
    /// GameController.control.numberOfPlayers, and for built-in sets levelSetSelected and
    /// levelSelected, to be set before it is called.
    /// </summary>
    public void StartGame()
    {

        GameController.control.enabled = true;
        GameController.control.Score = new int[GameController.control.numberOfPlayers];
        // Hiding the menu object removes the whole menu from view during play; the panels set
        // below decide what shows when it becomes active again.
        this.gameObject.SetActive(false);
        // One fresh PlayerScore per player, so a new game never carries scores over from the last
        // one.
        GameController.control.playersScore = new PlayerScore[GameController.control.numberOfPlayers];
        for (int i = 0; i < GameController.control.playersScore.Length; i++)
        {
            GameController.control.playersScore[i] = new PlayerScore();
        }
        GameOptionsPanel.SetActive(false);
        MainMenuPanel.SetActive(true);
        Hud.SetActive(true);
        // The HUD's running totals are sized to the same player count as the score arrays.
        HudManagment.control.sumScore = new int[GameController.control.numberOfPlayers];
        GameController.control.levelPlayed = 0;
        if (GameController.control.isUserSet == true)
        {
            // User sets are loaded hole by hole by GameController, which uses choosenUserSet from
            // LevelOptionsSelect.
            GameController.control.LoadNextLevel();
        }
        else
        {
            // Built-in sets take 18 consecutive scene indices, starting at 1 for set 0: set 1,
            // hole 1 is scene 18 * 1 + 1 = 19.
            Application.LoadLevel(18 * levelSetSelected + levelSelected);
        }
    }

    /// <summary>
    /// Waits half a second of scaled time, then starts the game.
    /// </summary>
    public IEnumerator StartGameDelay()
    {
        yield return new WaitForSeconds(0.5f);
        StartGame();
    }

    /// <summary>
    /// Gives UI events a plain void method that starts the delayed start coroutine.
    /// </summary>
    public void StartCoroutineStartGameDelay()
    {
        StartCoroutine(StartGameDelay());
    }

    /// <summary>
    /// Entered from the player-count screen. It stores the player count, reloads the custom sets,
    /// and sizes the scrolling button area to fit them before showing the set list.
    /// </summary>
    public void LevelSetSelect(int numberOfPlayers)
    {
        // The purchase locks are refreshed each time the set list opens, so a purchase made in the
        // meantime shows up.
        SetBuyButtons();
        GameController.control.numberOfPlayers = numberOfPlayers;
        GameData.savedData.LoadCustomLevels();
        if (instantiatedButtons == false)
        {
            GenerateCustomButtons();
        }
        // Height grows by 170 for each pair of custom sets; Count / 2 is integer division, so 5
        // sets give 2 and a height of 418 + 2 * 170 = 758.
        buttonsSetPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(878, 418 + (Mathf.Round(GameData.savedData.customLevelList.Count / 2) * 170));
        PlayerSetupPanel.SetActive(false);
        LevelSetPanel.SetActive(true);
       
    }

	//Przyjmuje numer levelu z listy ukladow
    public void LevelOptionsSelect(int selectedLevelSet)
    {
        if (selectedLevelSet == 1)
        {
            // Sets 1 and 2 need their purchase flag; only the saved flags are checked here, not
            // myVersion.
            if (GameData.savedData.setOnePurchased == false)
            {
                OpenShopWindow();
                return;
            }
        }
        else if (selectedLevelSet == 2)
        {
            if (GameData.savedData.setTwoPurchased == false)
            {
                OpenShopWindow();
                return;
            }
       }
        // Reloading here means the options screen shows what is stored.
        GameData.savedData.Load(); //Wczytuje zapisane rzeczy (tutorial, kolory kulek, levele)
        if (selectedLevelSet > 3)
        {
            GameController.control.isUserSet = true;
        }
        else
        {
            GameController.control.isUserSet = false;
        }
               if (GameController.control.isUserSet == false)
               {
            //Set 0 = level 1, Set1 = Easy, Set2 = mid, set3 = custom
            levelSetSelected = selectedLevelSet;
            levelSelected = 1; 
               }
               else
               {
                   // Generated buttons pass their set number plus 3, so custom set 1 arrives as 4
                   // and choosenUserSet becomes 1, the one-based index into customLevelList.
                   GameController.control.choosenUserSet = selectedLevelSet - 3;
                   levelSelected = 1;
               }

        LevelSetPanel.SetActive(false);
        StandardBackgrund.SetActive(false);
        GameOptionsPanel.SetActive(true);

        // Moving menu decoration is hidden so the level preview is seen on its own;
        // BackFromGameSettings shows it again.
        foreach (GameObject mo in MainMenuMovingObjects)
        {
            mo.SetActive(false);
        }

        // Interaction and ball-colour options only matter with several players, so they are hidden
        // for one player; "v" marks an option on and "x" off.
        if (GameController.control.numberOfPlayers > 1)
        {
            PlayersInteractionsOption.SetActive(true);
            if (GameData.savedData.interactivePlayers)
            {
                PlayerInteractionButton.text = "v";
            }
            else
            {
                PlayerInteractionButton.text = "x";
            }

            if (GameData.savedData.chooseBallsColor)
            {
                ChooseBallsColorButton.text = "v";
            }
            else
            {
                ChooseBallsColorButton.text = "x";
            }

        }
        else
        {
            PlayersInteractionsOption.SetActive(false);
        }
        NumberOfAllowedAbovePar.text = GameData.savedData.NumberOfTurnsAllowedAbovePar.ToString();

        if (GameController.control.isUserSet == true)
        {
            // A user set previews its first saved hole; the editor saves no set without holes.
            ShowLevel(GameData.savedData.customLevelList[GameController.control.choosenUserSet-1].customLevelList[0]);
        }
        else if (selectedLevelSet == 0)
        {
            // This branch creates a preview without destroying ActualBackground first;
            // BackFromGameSettings destroys it when the player leaves the options screen.
            ActualBackground = Instantiate(Level1Show, new Vector3(-2.4f, 10, -1.3f), Quaternion.identity) as GameObject;
        }
        
        else if (selectedLevelSet == 1)
        {
            ActualBackground = Instantiate(Easy1Show, new Vector3(11f, 11.2f, -4.7f), Quaternion.identity) as GameObject;//tu wybieranie levelu
        }
        else if (selectedLevelSet == 2)
        {
            ActualBackground = Instantiate(SecLevel1Show, new Vector3(-17.1f, 14.2f, 26f), Quaternion.identity) as GameObject; //tu wybieranie levelu
                                                                                                                                                 
        }
    }

    /// <summary>
    /// Opens the player-count screen from the main menu.
    /// </summary>
    public void PlayerSetupSelect()
    {
        MainMenuPanel.SetActive(false);
        PlayerSetupPanel.SetActive(true);
    }

    /// <summary>
    /// Toggles the tutorial flag on GameController only; nothing is saved, so the value lasts until
    /// GameController changes it.
    /// </summary>
    public void TutorialForEveryoneOnOff()
    {
        if (GameController.control.TutorialForEveryone == true)
        {
            TutorialForAll.text = "x";
            GameController.control.TutorialForEveryone = false;
        }
        else
        {
            TutorialForAll.text = "v";
            GameController.control.TutorialForEveryone = true;
        }
    }

    /// <summary>
    /// Flips the saved player-interaction option, updates its marker and saves straight away.
    /// </summary>
    public void PlayersInteractionOnOff()
    {
        if (GameData.savedData.interactivePlayers == true)
        {
            PlayerInteractionButton.text = "x";
            GameData.savedData.interactivePlayers = false;
            GameData.savedData.Save();
        }
        else
        {
            PlayerInteractionButton.text = "v";
            GameData.savedData.interactivePlayers = true;
            GameData.savedData.Save();
        }
    }

    /// <summary>
    /// Flips the saved ball-colour choice option, updates its marker and saves straight away.
    /// </summary>
    public void ChooseBallsColorOnOff()
    {
        if (GameData.savedData.chooseBallsColor == true)
        {
            ChooseBallsColorButton.text = "x";
            GameData.savedData.chooseBallsColor = false;
            GameData.savedData.Save();
        }
        else
        {
            ChooseBallsColorButton.text = "v";
            GameData.savedData.chooseBallsColor = true;
            GameData.savedData.Save();
        }
    }
    //Graphic performance
    public void AjustGraphicSettings()
    {
        GameOptionsPanel.SetActive(false);
        Destroy(ActualBackground);
        ActualBackground = Instantiate(SecLevel17Show, new Vector3(0, 17.6f, 71f), Quaternion.identity) as GameObject;
        AdjustPefrormancePanel.SetActive(true);

        if (GameData.savedData.animatedCloth == true)
        {
            AnimatedClothText.text = "v";
        }
        else
        {
            AnimatedClothText.text = "x";
        }

        if (GameData.savedData.lightOnOff == true)
        {
            LightMarker.text = "v";
        }
        else
        {
            LightMarker.text = "x";
        }


        if (GameData.savedData.complexBallMesh == true)
        {
            ComplexBallMeshText.text = "v";
            for (int i = 0; i < 6; i++)
            {
                // Balls are placed one unit apart along z, from -28 to -23, at height 7. Their
                // BallData component is turned off and their drag set to 0.
                GameObject tempBall = Instantiate(GameController.control.theBallPF, new Vector3(0, 7, -28 + i), Quaternion.identity) as GameObject;
                tempBall.GetComponent<BallData>().enabled = false;
                tempBall.rigidbody.drag = 0;
                MainMenuBallPerformance[i] = tempBall;
            }
        }
        else
        {
            ComplexBallMeshText.text = "x";
            for (int i = 0; i < 6; i++)
            {
                GameObject tempBall = Instantiate(GameController.control.theBallPF, new Vector3(0, 7, -28 + i), Quaternion.identity) as GameObject;
                tempBall.GetComponent<BallData>().enabled = false;
                tempBall.rigidbody.drag = 0;
                // With simple meshes chosen, each test ball gets GameController's simpleBall mesh
                // instead of the one from the prefab.
                tempBall.GetComponent<MeshFilter>().mesh = GameController.control.simpleBall;
                MainMenuBallPerformance[i] = tempBall;
            }
        }
        // Flags in the preview are switched to their simple form when cloth animation is off;
        // objects tagged "Flaga" without FlagChangeComplexity are skipped.
        if (GameData.savedData.animatedCloth == false)
        {
            GameObject[] flagas = GameObject.FindGameObjectsWithTag("Flaga");
            foreach (GameObject flaga in flagas)
            {
                if(flaga.GetComponent<FlagChangeComplexity>())
                {
                    flaga.GetComponent<FlagChangeComplexity>().SimpleFlag();
                }
            }
        }

        // Shows the physics rate as updates per second: an interval of 0.01 gives "100 Hz". This
        // label is not rounded, unlike the ones written by the rate buttons.
        PhysicsRefreshNumber.text = (1f / GameData.savedData.PhysicsRefreshRate).ToString() + " Hz";
        // "-" stays until Update has measured a full second.
        FPS.text = "-";
    }

    /// <summary>
    /// Switches the performance preview between the SecLevel17Show map and the darker Easy8Show
    /// map, destroying the current one and updating the marker.
    /// </summary>
    public void ChangePerformanceMap()
    {
        Destroy(ActualBackground);
        if (darkMapOn == true)
        {
            ActualBackground = Instantiate(SecLevel17Show, new Vector3(0, 17.6f, 71f), Quaternion.identity) as GameObject;
            darkMapOn = false;
            SwitchToDarkMarker.text = "x";
        }
        else
        {
            ActualBackground = Instantiate(Easy8Show, new Vector3(0.4f, 6f-4.42f, 8.43f), Quaternion.identity) as GameObject;
            darkMapOn = true;
            SwitchToDarkMarker.text = "v";
        }
    }

    /// <summary>
    /// Flips the saved light flag in memory only; it is written when AdjustGraphicsSave runs. When
    /// the dark map is showing, it is rebuilt after the flag changes; the other map is left as it
    /// is.
    /// </summary>
    public void TurnOnOffLight()
    {
        if (GameData.savedData.lightOnOff == true)
        {
            GameData.savedData.lightOnOff = false;
            LightMarker.text = "x";
        }
        else
        {
            GameData.savedData.lightOnOff = true;
            LightMarker.text = "v";
        }

        if (darkMapOn == true)
        {
            Destroy(ActualBackground);
            ActualBackground = Instantiate(Easy8Show, new Vector3(0.4f, 6f - 4.42f, 8.43f), Quaternion.identity) as GameObject;
        }

    }

    /// <summary>
    /// Discards changes made on the performance screen by reloading the stored settings. Fields
    /// already changed in memory, such as the physics rate, go back to their saved values, and the
    /// physics step is reset to match.
    /// </summary>
    public void AdjustGraphicsCancel()
    {
        GameData.savedData.LoadPerformanceSettings();
        Time.fixedDeltaTime = GameData.savedData.PhysicsRefreshRate;
        BackFromAjustGraphicSettings();

    }

    /// <summary>
    /// Writes the performance fields as they now stand in memory, then leaves the screen.
    /// </summary>
    public void AdjustGraphicsSave()
    {
        GameData.savedData.SavePerformanceSettings();
        BackFromAjustGraphicSettings();
    }

    /// <summary>
    /// Shared exit of the performance screen: it returns to the options screen, puts back the
    /// first-hole preview of the chosen built-in set and destroys the six test balls.
    /// </summary>
    private void BackFromAjustGraphicSettings()
    {
        AdjustPefrormancePanel.SetActive(false);
        GameOptionsPanel.SetActive(true);
        Destroy(ActualBackground);
        // Each built-in set brings back the preview of its first hole.
        if (levelSetSelected == 0)
        {
            ActualBackground = Instantiate(Level1Show, new Vector3(-2.4f, 10f, -1.3f), Quaternion.identity) as GameObject;
        }
        else if (levelSetSelected == 1)
        {
            ActualBackground = Instantiate(Easy1Show, new Vector3(11f, 11.2f, -4.7f), Quaternion.identity) as GameObject;
        }
        else if (levelSetSelected == 2)
        {
            ActualBackground = Instantiate(SecLevel1Show, new Vector3(-14.2f, 14.2f + 1.91f, 36.5f), Quaternion.identity) as GameObject; //tu wybieranie levelu
        }
        foreach (GameObject ball in MainMenuBallPerformance)
        {
            Destroy(ball);
        }
    }

    /// <summary>
    /// Shortens the physics interval, which raises the rate. Above 0.005 it steps by 0.005, for
    /// example 0.015 to 0.01, or 67 Hz to 100 Hz. Between 0.0025 and 0.005 it steps by 0.0025, down
    /// to 0.0025, or 400 Hz. Each change takes effect at once.
    /// </summary>
    public void AddPhysicsRefresRate()
    {
        if (GameData.savedData.PhysicsRefreshRate > 0.005f )
        {
            GameData.savedData.PhysicsRefreshRate -= 0.005f;
            Time.fixedDeltaTime = GameData.savedData.PhysicsRefreshRate;
            PhysicsRefreshNumber.text = Mathf.Round(1f / GameData.savedData.PhysicsRefreshRate).ToString() + " Hz";
        }
        else if (GameData.savedData.PhysicsRefreshRate > 0.0025f)
        {
            GameData.savedData.PhysicsRefreshRate -= 0.0025f;
            Time.fixedDeltaTime = GameData.savedData.PhysicsRefreshRate;
            PhysicsRefreshNumber.text = Mathf.Round(1f / GameData.savedData.PhysicsRefreshRate).ToString() + " Hz";
        }
    }

    /// <summary>
    /// Lengthens the interval by 0.005 while it is at least 0.005 and below about 0.075, for
    /// example 0.01 to 0.015, which shows as Mathf.Round(66.67) = 67 Hz. An interval of exactly
    /// 0.0025 steps up by 0.0025 instead, the reverse of the finest step of AddPhysicsRefresRate.
    /// </summary>
    public void DecreasePhysicsRefresRate()
    {
        if (GameData.savedData.PhysicsRefreshRate < 0.0749f && GameData.savedData.PhysicsRefreshRate >= 0.005f)
        {
            GameData.savedData.PhysicsRefreshRate += 0.005f;
            Time.fixedDeltaTime = GameData.savedData.PhysicsRefreshRate;
            PhysicsRefreshNumber.text = Mathf.Round(1f / GameData.savedData.PhysicsRefreshRate).ToString() + " Hz";
        }
        else if (GameData.savedData.PhysicsRefreshRate == 0.0025f)
        {
            GameData.savedData.PhysicsRefreshRate += 0.0025f;
            Time.fixedDeltaTime = GameData.savedData.PhysicsRefreshRate;
            PhysicsRefreshNumber.text = Mathf.Round(1f / GameData.savedData.PhysicsRefreshRate).ToString() + " Hz";
        }
    }

    /// <summary>
    /// Flips the saved mesh option and swaps the mesh of all six test balls between
    /// GameController's simpleBall and complexBall; it assumes the performance screen has spawned
    /// them.
    /// </summary>
    public void ComplexBallMeshesOnOff()
    {

        if (GameData.savedData.complexBallMesh == true)
        {
            ComplexBallMeshText.text = "x";
            GameData.savedData.complexBallMesh = false;
            foreach (GameObject ball in MainMenuBallPerformance)
            {
                ball.GetComponent<MeshFilter>().mesh = GameController.control.simpleBall;
            }
        }
        else
        {
            ComplexBallMeshText.text = "v";
            GameData.savedData.complexBallMesh = true;
            foreach (GameObject ball in MainMenuBallPerformance)
            {
                ball.GetComponent<MeshFilter>().mesh = GameController.control.complexBall;
            }
        }
    }

    /// <summary>
    /// Flips the saved cloth option and switches every flag found in the scene to its simple or
    /// complex form, skipping tagged objects without FlagChangeComplexity.
    /// </summary>
    public void AnimatedFlagOnOff()
    {

        if (GameData.savedData.animatedCloth == true)
        {
            AnimatedClothText.text = "x";
            GameData.savedData.animatedCloth = false;
            GameObject[] flagas = GameObject.FindGameObjectsWithTag("Flaga");
            foreach(GameObject flaga in flagas)
            {
                FlagChangeComplexity complexity = flaga.GetComponent<FlagChangeComplexity>();
                if(complexity)
                {
                    complexity.SimpleFlag();
                }
            }
        }
        else
        {
            AnimatedClothText.text = "v";
            GameData.savedData.animatedCloth = true;
            GameObject[] flagas = GameObject.FindGameObjectsWithTag("Flaga");
            foreach (GameObject flaga in flagas)
            {
                FlagChangeComplexity complexity = flaga.GetComponent<FlagChangeComplexity>();
                if (complexity)
                {
                    complexity.ComplexFlag();
                }
            }
        }
    }



    /// <summary>
    /// Returns from the player-count screen to the main menu.
    /// </summary>
    public void BackFromPlayerSetup()
    {
        MainMenuPanel.SetActive(true);
        PlayerSetupPanel.SetActive(false);
    }

    /// <summary>
    /// Returns from the set list to the player-count screen.
    /// </summary>
    public void BackFromLevelSet()
    {
        PlayerSetupPanel.SetActive(true);
        LevelSetPanel.SetActive(false);
    }

    /// <summary>
    /// Leaves the options screen for the set list: it refreshes the locks, destroys the preview and
    /// shows the standard background and moving decoration again.
    /// </summary>
    public void BackFromGameSettings()
    {
        SetBuyButtons();
        Destroy(ActualBackground);
        LevelSetPanel.SetActive(true);
        StandardBackgrund.SetActive(true);
        GameOptionsPanel.SetActive(false);

        foreach (GameObject mo in MainMenuMovingObjects)
        {
            mo.SetActive(true);
        }
    }

    public void OpenCreditsPanel()
    {
        MainMenuPanel.SetActive(false);
        CreditsPanel.SetActive(true);
    }

    public void ReturnFromCredits()
    {
        MainMenuPanel.SetActive(true);
        CreditsPanel.SetActive(false);
    }

    /// <summary>
    /// Opens the given address with the platform's default handler.
    /// </summary>
    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }


    /// <summary>
    /// Starts a new custom set: all 18 rows are hidden first, because the working list starts
    /// empty.
    /// </summary>
    public void ButtonAddCustomSet()
    {
        foreach (GameObject button in CustomGameObjects)
        {
            button.SetActive(false);
        }

        EnterCreateOwnSetPanel();
    }

    /// <summary>
    /// Shared entry to the editor from both new-set and edit paths. It reloads the stored custom
    /// sets and hides the standard background and moving decoration.
    /// </summary>
    public void EnterCreateOwnSetPanel()
    {
        LevelSetPanel.SetActive(false);
        CreateOwnSetPanel.SetActive(true);
        GameData.savedData.LoadCustomLevels();
        StandardBackgrund.SetActive(false);
        foreach (GameObject mo in MainMenuMovingObjects)
        {
            mo.SetActive(false);
        }
        editCustomLevel = false;

    }

    /// <summary>
    /// Leaves the editor. It hides all rows, empties the working list and hides the save and delete
    /// buttons, which only EditCustomSet shows.
    /// </summary>
    public void ExitCreateOwnSetPanel()
    {
        foreach (GameObject button in CustomGameObjects)
        {
            button.SetActive(false);
        }
        currentEditedCustomLevel.Clear();
        ButtonSaveCustomSet.gameObject.SetActive(false);
        ButtonDeleteCustomSet.gameObject.SetActive(false);
        LevelSetPanel.SetActive(true);
        CreateOwnSetPanel.SetActive(false);
    }

	//Przyjmuje numer wybranego poziomu na ktorej planszy znajduje sie
    public void AddLevelToCustomSet(int levelId)
    {
        if (levelId > 18 && levelId < 37)
        {
            if (GameData.savedData.setOnePurchased == false)
            {
                OpenShopWindow();
                return;
            }
        }
        else if (levelId > 36 && levelId < 55)
        {
            if (GameData.savedData.setTwoPurchased == false)
            {
                OpenShopWindow();
                return;
            }
        }
        else if (levelId == -2)
        {
            if (GameData.savedData.setOnePurchased == false)
            {
                OpenShopWindow();
                return;
            }
        }
        else if (levelId == -3)
        {
            if (GameData.savedData.setTwoPurchased == false)
            {
                OpenShopWindow();
                return;
            }
        }
        else if (levelId == 0)
        {
            if (GameData.savedData.setTwoPurchased == false || GameData.savedData.setOnePurchased == false)
            {
                OpenShopWindow();
                return;
            }
        }

        // A set holds at most 18 holes, one per row; further adds are ignored.
        if (currentEditedCustomLevel.Count < 18)
        {
            currentEditedCustomLevel.Add(levelId);
            SetCustomButtonNames();
            // The row matching the new last position is shown; adding a third hole makes Count 3
            // and shows slot index 2.
            CustomGameObjects[currentEditedCustomLevel.Count - 1].SetActive(true);
        }
    }

    /// <summary>
    /// Removes the hole at a one-based row position. The rows below move up through the
    /// relabelling, and the row that was last is hidden. For example, removing row 2 of 5 leaves 4
    /// holes and hides slot index 4.
    /// </summary>
    public void RemoveLevelFromCustomSet(int levelId)
    {
        currentEditedCustomLevel.RemoveAt(levelId - 1);
        SetCustomButtonNames();
        CustomGameObjects[currentEditedCustomLevel.Count].SetActive(false);
    }

    /// <summary>
    /// Swaps the hole at a one-based row with the one above it; row 1 has nothing above and is left
    /// alone.
    /// </summary>
    public void MoveUpCustomLevel(int levelId)
    {
        if (levelId > 1)
        {
            int tempMove = currentEditedCustomLevel[levelId - 2];
            currentEditedCustomLevel[levelId - 2] = currentEditedCustomLevel[levelId - 1];
            currentEditedCustomLevel[levelId - 1] = tempMove;
            SetCustomButtonNames();
        }
    }

    /// <summary>
    /// Swaps the hole at a one-based row with the one below it; the last row has nothing below and
    /// is left alone.
    /// </summary>
    public void MoveDownCustomLevel(int levelId)
    {
        if (levelId < currentEditedCustomLevel.Count)
        {
            int tempMove = currentEditedCustomLevel[levelId];
            currentEditedCustomLevel[levelId] = currentEditedCustomLevel[levelId - 1];
            currentEditedCustomLevel[levelId - 1] = tempMove;
            SetCustomButtonNames();
        }
    }

    /// <summary>
    /// Replaces the preview with the prefab for a level id. Ids 1-18 use LevelNShow, 19-36
    /// EasyNShow, 37-54 SecLevelNShow and 55 Bonus1Show, each at its own camera-facing position.
    /// Any other id, such as a random code, destroys the old preview and shows none.
    /// </summary>
    public void ShowLevel(int levelId)
    {
        Destroy(ActualBackground); 
        if (levelId == 1)
        {
            ActualBackground = Instantiate(Level1Show, new Vector3(-2.4f, 10, -1.3f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 2)
        {
            ActualBackground = Instantiate(Level2Show, new Vector3(-2.4f, 10, -1.3f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 3)
        {
            ActualBackground = Instantiate(Level3Show, new Vector3(2.4f, 13.5f, -9.7f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 4)
        {
            ActualBackground = Instantiate(Level4Show, new Vector3(0f, 10, -7.2f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 5)
        {
            ActualBackground = Instantiate(Level5Show, new Vector3(-4.5f, 10, -45f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 6)
        {
            ActualBackground = Instantiate(Level6Show, new Vector3(-28.4f, 10, 2.2f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 7)
        {
            ActualBackground = Instantiate(Level7Show, new Vector3(-34, 10, -9f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 8)
        {
            ActualBackground = Instantiate(Level8Show, new Vector3(-13.1f, 10, 2.6f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 9)
        {
            ActualBackground = Instantiate(Level9Show, new Vector3(-14.5f, 10, 8.6f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 10)
        {
            ActualBackground = Instantiate(Level10Show, new Vector3(13.7f, 10, -1.3f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 11)
        {
            ActualBackground = Instantiate(Level11Show, new Vector3(-6.7f, 10, 6.5f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 12)
        {
            ActualBackground = Instantiate(Level12Show, new Vector3(-1.7f, 10, 21.4f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 13)
        {
            ActualBackground = Instantiate(Level13Show, new Vector3(0, 10, 21.2f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 14)
        {
            ActualBackground = Instantiate(Level14Show, new Vector3(-0.4f, 17.4f, 3.6f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 15)
        {
            ActualBackground = Instantiate(Level15Show, new Vector3(-1.9f, 10, -6.9f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 16)
        {
            ActualBackground = Instantiate(Level16Show, new Vector3(0f, 10, 15.5f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 17)
        {
            ActualBackground = Instantiate(Level17Show, new Vector3(-7f, 11.4f, 28f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 18)
        {
            ActualBackground = Instantiate(Level18Show, new Vector3(-4.2f, 10, 14.1f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 19)
        {
            ActualBackground = Instantiate(Easy1Show, new Vector3(11f, 11.2f, -4.7f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 20)
        {
            ActualBackground = Instantiate(Easy2Show, new Vector3(0f, 10, 17.4f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 21)
        {
            ActualBackground = Instantiate(Easy3Show, new Vector3(-12f, 10, 5f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 22)
        {
            ActualBackground = Instantiate(Easy4Show, new Vector3(6.6f, 10, -34.2f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 23)
        {
            ActualBackground = Instantiate(Easy5Show, new Vector3(-1f, 6.5f, -17.6f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 24)
        {
            ActualBackground = Instantiate(Easy6Show, new Vector3(-4.3f, 11.4f, -40f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 25)
        {
            ActualBackground = Instantiate(Easy7Show, new Vector3(-7.6f, 10, 20.5f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 26)
        {
            ActualBackground = Instantiate(Easy8Show, new Vector3(0f, 10f, 8f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 27)
        {
            ActualBackground = Instantiate(Easy9Show, new Vector3(1.1f, 10, 29f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 28)
        {
            ActualBackground = Instantiate(Easy10Show, new Vector3(8.6f, 3.8f, 3.3f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 29)
        {
            ActualBackground = Instantiate(Easy11Show, new Vector3(-37.5f, 10f, -95.3f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 30)
        {
            ActualBackground = Instantiate(Easy12Show, new Vector3(0, 2.4f, -30.7f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 31)
        {
            ActualBackground = Instantiate(Easy13Show, new Vector3(0f, 7f, -47.7f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 32)
        {
            ActualBackground = Instantiate(Easy14Show, new Vector3(23f, 7.2f, -6.2f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 33)
        {
            ActualBackground = Instantiate(Easy15Show, new Vector3(1.7f, 10, -82.7f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 34)
        {
            ActualBackground = Instantiate(Easy16Show, new Vector3(-8.6f, 10, -57f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 35)
        {
            ActualBackground = Instantiate(Easy17Show, new Vector3(0f, 10f, 37.5f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 36)
        {
            ActualBackground = Instantiate(Easy18Show, new Vector3(2.5f, -19f, 0), Quaternion.identity) as GameObject;
        }
        else if (levelId == 37)
        {
            ActualBackground = Instantiate(SecLevel1Show, new Vector3(-17.1f, 14.2f, 26f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 38)
        {
            ActualBackground = Instantiate(SecLevel2Show, new Vector3(0f, 10f, 27.6f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 39)
        {
            ActualBackground = Instantiate(SecLevel3Show, new Vector3(-12f, 10, 5f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 40)
        {
            ActualBackground = Instantiate(SecLevel4Show, new Vector3(0f, 10f, 9.5f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 41)
        {
            ActualBackground = Instantiate(SecLevel5Show, new Vector3(1.2f, 1.8f, 5.6f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 42)
        {
            ActualBackground = Instantiate(SecLevel6Show, new Vector3(-13.5f, 10f, 8.4f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 43)
        {
            ActualBackground = Instantiate(SecLevel7Show, new Vector3(-7.6f, 10, 20.5f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 44)
        {
            ActualBackground = Instantiate(SecLevel8Show, new Vector3(0f, 10f, 8f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 45)
        {
            ActualBackground = Instantiate(SecLevel9Show, new Vector3(1.1f, 10, 22f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 46)
        {
            ActualBackground = Instantiate(SecLevel10Show, new Vector3(0f, 7.7f, 22f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 47)
        {
            ActualBackground = Instantiate(SecLevel11Show, new Vector3(12f, 10, -6.6f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 48)
        {
            ActualBackground = Instantiate(SecLevel12Show, new Vector3(-3.8f, 10, 12.6f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 49)
        {
            ActualBackground = Instantiate(SecLevel13Show, new Vector3(0f, 7, 20f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 50)
        {
            ActualBackground = Instantiate(SecLevel14Show, new Vector3(-16.3f, 4.5f - 4, -13.5f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 51)
        {
            ActualBackground = Instantiate(SecLevel15Show, new Vector3(-16.4f, 10, -1.3f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 52)
        {
            ActualBackground = Instantiate(SecLevel16Show, new Vector3(0, 10, 49f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 53)
        {
            ActualBackground = Instantiate(SecLevel17Show, new Vector3(0, 10f, 63f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 54)
        {
            ActualBackground = Instantiate(SecLevel18Show, new Vector3(-2.4f, 10, 31f), Quaternion.identity) as GameObject;
        }
        else if (levelId == 55)
        {
            ActualBackground = Instantiate(Bonus1Show, new Vector3(26.7f, 10, 15.4f), Quaternion.identity) as GameObject;
        }
    }

    /// <summary>
    /// Previews the hole in a one-based editor row.
    /// </summary>
    public void ShowCustomLevel(int levelId)
    {
        ShowLevel(currentEditedCustomLevel[levelId - 1]);
    }

    /// <summary>
    /// Writes the label of each filled row from its hole code. A positive code shows as "Level n";
    /// 0 and -1 to -3 name the random range they stand for. Rows past Count keep their old text but
    /// are hidden by the callers.
    /// </summary>
    private void SetCustomButtonNames()
    {
        for (int i = 0; i < currentEditedCustomLevel.Count; i++)
        {
            if (currentEditedCustomLevel[i] > 0)
            {
                CustomTexts[i].text = (i + 1).ToString() + ". Level " + currentEditedCustomLevel[i].ToString();
            }
            else if (currentEditedCustomLevel[i] == 0)
            {
                CustomTexts[i].text = (i + 1).ToString() + ". Rand 1-54";
            }
            else if (currentEditedCustomLevel[i] == -1)
            {
                CustomTexts[i].text = (i + 1).ToString() + ". Rand 1-18";
            }
            else if (currentEditedCustomLevel[i] == -2)
            {
                CustomTexts[i].text = (i + 1).ToString() + ". Rand 19-36";
            }
            else if (currentEditedCustomLevel[i] == -3)
            {
                CustomTexts[i].text = (i + 1).ToString() + ". Rand 37-54";
            }
        }
    }

    /// <summary>
    /// Hides the editor panel so the whole preview can be seen, and waits for a touch to bring it
    /// back.
    /// </summary>
    public void ViewLevel()
    {
        PanelForCustomLevel.SetActive(false);
        StartCoroutine(TurnOffViewLevelOnTouch());
    }

    IEnumerator TurnOffViewLevelOnTouch()
    {
        // Checks once per frame and continues only on the frame where exactly one finger has just
        // touched the screen.
        while ((Input.touchCount != 1) || (Input.GetTouch(0).phase != TouchPhase.Began))
        {
            yield return null;
        }

            AudioManagment.control.MenuClick();
            PanelForCustomLevel.SetActive(true);

    }

    /// <summary>
    /// Hides the hint text once it is no longer needed.
    /// </summary>
    public void HideScrollText()
    {
        ScrollToSeeMoreText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Saves the working list as a new custom set at the end of customLevelList, then rebuilds the
    /// buttons so the new set has one.
    /// </summary>
    public void AddCustomLevel()
    {
        // A set without holes is not saved: it would have no first hole to show or play.
        if (currentEditedCustomLevel.Count == 0)
        {
            return;
        }
        GameData.savedData.customLevelList.Add(new CustomLevel());
        // The list is copied, so clearing the working list in ExitCreateOwnSetPanel leaves the
        // saved set intact.
        GameData.savedData.customLevelList[GameData.savedData.customLevelList.Count - 1].customLevelList = new List<int>(currentEditedCustomLevel);
        GameData.savedData.SaveCustomLevels();
        GenerateCustomButtons();
        ExitCreateOwnSetPanel();
    }

    /// <summary>
    /// Leaves the editor without saving; the working list is cleared so the next session starts
    /// empty.
    /// </summary>
    public void CancelAddingCustomLevel()
    {
        currentEditedCustomLevel.Clear();
        ExitCreateOwnSetPanel();
    }

    /// <summary>
    /// Destroys the buttons built earlier and creates one per saved custom set, so the list always
    /// matches customLevelList.
    /// </summary>
    private void GenerateCustomButtons()
    {

        foreach (GameObject buttonRemove in listOfCreatedButtons)
        {
            Destroy(buttonRemove);
        }
        listOfCreatedButtons.Clear();

        for (int i = 1; i <= GameData.savedData.customLevelList.Count; i++)
        {
            Selectable buttonTemp = Instantiate(buttonPF) as Selectable;
            buttonTemp.gameObject.transform.SetParent(buttonsSetPanel.transform);
            // Buttons fill a two-column grid. Odd i sits at x = 167 and even i at x = -263, with y
            // = -240 - (i / 2) * 170 using integer division. So set 1 sits alone at the right on
            // the top row, and sets 2 and 3 share the next row at y = -410.
            buttonTemp.GetComponent<RectTransform>().anchoredPosition = new Vector2(-263 + ((i % 2) * 430), -240 + Mathf.Round(i / 2) * -170);
            buttonTemp.transform.localScale = Vector3.one;
            ButtonCustomSetButtonsScript script = buttonTemp.GetComponent<ButtonCustomSetButtonsScript>();
            // The visible number is i + 3, the same number the button passes to
            // LevelOptionsSelect.
            script.NumberText.text = (i + 3).ToString();
            // A copy per pass, so each lambda captures its own set number and not the shared loop
            // variable.
            int tempNumber = i;
            // The settings button opens this set in the editor; listeners go through the static
            // control instance.
            script.buttonSettings.GetComponent<Button>().onClick.AddListener(() => control.EditCustomSet(tempNumber));
            script.buttonSettings.GetComponent<Button>().onClick.AddListener(() => AudioManagment.control.PlayMenuButton());
            buttonTemp.GetComponent<Button>().onClick.AddListener(() => control.LevelOptionsSelect(tempNumber + 3));
            listOfCreatedButtons.Add(buttonTemp.gameObject);
        }
    }

    /// <summary>
    /// Opens an existing custom set, given as a one-based index, for editing. It shows one row per
    /// hole, copies the holes into the working list, remembers the index, and shows the save and
    /// delete buttons. Entering the panel then reloads the stored sets.
    /// </summary>
    public void EditCustomSet(int setId)
    {
        foreach (GameObject button in CustomGameObjects)
        {
            button.SetActive(false);
        }
        for (int i = 0; i < GameData.savedData.customLevelList[setId - 1].customLevelList.Count; i++)
        {
            CustomGameObjects[i].SetActive(true);
        }

        // A copy, so edits stay out of savedData until SaveCustomSet runs.
        currentEditedCustomLevel = new List<int>(GameData.savedData.customLevelList[setId - 1].customLevelList);
        SetCustomButtonNames();
        idOfCurrentEditedCustomLevel = setId;
        ButtonDeleteCustomSet.gameObject.SetActive(true);
        ButtonSaveCustomSet.gameObject.SetActive(true);
        EnterCreateOwnSetPanel();
    }

    /// <summary>
    /// Replaces the holes of the set being edited with a copy of the working list, rebuilds the
    /// buttons and saves.
    /// </summary>
    public void SaveCustomSet()
    {
        // A set without holes is not saved: it would have no first hole to show or play.
        if (currentEditedCustomLevel.Count == 0)
        {
            return;
        }
        GameData.savedData.customLevelList[idOfCurrentEditedCustomLevel - 1].customLevelList = new List<int>(currentEditedCustomLevel);
        GenerateCustomButtons();
        GameData.savedData.SaveCustomLevels();
        ExitCreateOwnSetPanel();
    }

    /// <summary>
    /// Removes the set being edited; later sets shift down by one. For example, deleting set 2 of 3
    /// makes the old set 3 the new set 2, shown as 5 after the rebuild.
    /// </summary>
    public void DeleteCustomSet()
    {
        GameData.savedData.customLevelList.RemoveAt(idOfCurrentEditedCustomLevel-1);
        GenerateCustomButtons();
        GameData.savedData.SaveCustomLevels();
        ExitCreateOwnSetPanel();
    }

    /// <summary>
    /// Shows the shop panel; locked content sends the player here.
    /// </summary>
    public void OpenShopWindow()
    {
        shopPanel.SetActive(true);
    }

    public void CloseShopWindow()
    {
        shopPanel.SetActive(false);
    }

    /// <summary>
    /// Hides each set's lock overlay when that set is bought or myVersion is set, and shows it
    /// otherwise.
    /// </summary>
    public void SetBuyButtons()
    {
        if (GameData.savedData.setOnePurchased || myVersion)
        {
            BuySetOneButtonLock.SetActive(false);
        }
        else
        {
            BuySetOneButtonLock.SetActive(true);
        }

        if (GameData.savedData.setTwoPurchased || myVersion)
        {
            BuySetTwoButtonLock.SetActive(false);
        }
        else
        {
            BuySetTwoButtonLock.SetActive(true);
        }
    }

    /// <summary>
    /// Shows one offer panel per item not yet bought. Three separate purchases, or the full game,
    /// replace all offers with the thank-you panel. For example, set one plus no-ads gives 2, so
    /// the third-set and full-game offers stay.
    /// </summary>
    public void SetGetItemsPanels()
    {
        GetSecondSetPanel.SetActive(true);
        GetThirdSetPanel.SetActive(true);
        GetNoAdsPanel.SetActive(true);
        GetFullGamePanel.SetActive(true);
        ThankYouPanel.SetActive(false);

        int checkNumber = 0;
        if (GameData.savedData.setOnePurchased)
        {
            GetSecondSetPanel.SetActive(false);
            checkNumber += 1;
        }
        if (GameData.savedData.setTwoPurchased)
        {
            GetThirdSetPanel.SetActive(false);
            checkNumber += 1;
        }
        if (GameData.savedData.noAdvertisePurchased)
        {
            GetNoAdsPanel.SetActive(false);
            checkNumber += 1;
        }
        if (GameData.savedData.fullGamePurchased)
        {
            // Owning the full game counts as having all three items.
            checkNumber = 3;
        }

        if (checkNumber >= 3)
        {
            GetSecondSetPanel.SetActive(false);
            GetThirdSetPanel.SetActive(false);
            GetNoAdsPanel.SetActive(false);
            GetFullGamePanel.SetActive(false);
            ThankYouPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Asks the application to close; Application.Quit has no effect in the editor.
    /// </summary>
    public void ExitGame()
    {
        Application.Quit();
    }
}
