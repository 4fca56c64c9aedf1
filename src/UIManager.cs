/*
 * Central UI controller for menus and gameplay screens, exposed as a static singleton. Screens are
 * GameObjects in PanelList addressed by index. SetPanel(int) swaps the single main panel,
 * VisitPanel toggles an overlay, and DoAnimation plays the DOTween group for an index after
 * restarting every group. SetPanel(string) maps gameplay events to those indexes and triggers ad
 * calls on MissionManager depending on which panel is visible. The class also keeps control
 * layout, sound toggles, level buttons and one-time earn-free rewards in sync with PlayerPrefs and
 * MissionManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is usable from other scripts' Start, such as RealTimeCounts writing
    /// SpacialOfferText.
    /// </summary>
    public static UIManager Instance;
    /// <summary>
    /// GameUpdate chooses the value from the current panel, and SetPanel checks it before making ad
    /// calls.
    /// </summary>
    public enum TriggerType { Walcome,Garage,Play};
    [Header("Menu")]
    public TriggerType ActiveScene;
    public int StartPanel;
    public int GamePanel;
    /// <summary>
    /// Index of the main panel last shown by SetPanel(int); it starts at 0, so the first call hides
    /// PanelList[0].
    /// </summary>
    private int CurrentPanelId;
    /// <summary>
    /// Overlay last toggled by VisitPanel; SetPanel hides it unless it is index 0.
    /// </summary>
    private int VisitPanelId;
    public int EscPanel = 14;
    private bool EscBool;


    [Header("UI Component")]
    public Image ProfilePic;
    public string PlayerName;
    public Text[] PlayerText;
    public Text[] CurrencyText;
    [Space(10)]
    public Text SpeedText;
    [Space(10)]
    public Text Distance;
    public Text TimeTaken;
    public Text XPoint;
    public Text Cash;
    public Text TimeCountDown;
    public Text TimeBonusText;
    public Text healthBonusText;
    public Text PassangersText;
    public Text TotalCash;
    public Text LevelText;
    [Header("Spacial Offer")]
    public Text SpacialOfferText;

    [Header("Garage Component")]
    public GameObject GarageNext;
    public GameObject GarageBuy;
    public Text VehiclePriceText;
    public Text VehiclePriceText1;
    public Text VehicleShopText;
    public int[] IAPActiveNum;
    public GameObject[] IAPButton;

    [Header("Level List")]
    public GameObject[] LevelNumber;
    public GameObject[] LevelLock;
    public Button[] LevelButton;
    [SerializeField]
    private bool DebugLevel;

    [Header("Panel List")]

    public GameObject[] PanelList;
    public GameObject[] IAPButtonsObject;
    [Space(10)]
    public Transform PowerBar;
    public Transform SuspensionBar;
    public Transform GripBar;
    public Transform TorqueBar;
    /// <summary>
    /// SetControls(int) reads entries 0 to 4, so this needs at least five options.
    /// </summary>
    public ToggleOption[] ControlSelect;
    public ToggleOption Sound;
    public ToggleOption Sound1;
    public ToggleOption Music;
    public GameObject[] PassangerBoard;
    public Slider ComfortBar;
    [Space(10)]
    public GameObject LevelBack;
    [Header("Prompt Massage")]
    public GameObject SpacialOffer;
    public GameObject EarnPrompt;
    public GameObject IAPSuccess;
    public GameObject EarnFree;
    public Button EarnFree1;
    public Button EarnFree2;
    public Button EarnFree3;

    /// <summary>
    /// Reward for each earn-free link; EarnFreeSubs() sets it to 0 once that link has been claimed.
    /// </summary>
    public float Coin1;
    public float Coin2;
    public float Coin3;

    public string url1;
    public string url2;
    public string url3;

    [Header("DoTween")]
    public DOTweenAnimation[] HomePage;
    public DOTweenAnimation[] GaragePage;
    public DOTweenAnimation[] GameInfo;
    public DOTweenAnimation[] GameOption;
    public DOTweenAnimation[] ModePage;
    public DOTweenAnimation[] LevelPage;
    public DOTweenAnimation[] Loading;
    public DOTweenAnimation[] PlayPage;
    public DOTweenAnimation[] PauseOption;
    public DOTweenAnimation[] CompletePage;
    public DOTweenAnimation[] CrashPage;
    public DOTweenAnimation[] TimeOutPage;
    public DOTweenAnimation[] ExitPage;
    public DOTweenAnimation[] PassangerPage1;
    public DOTweenAnimation[] PassangerPage2;
    public DOTweenAnimation[] PassangerPage3;
    public DOTweenAnimation[] PassangerPage4;
    public DOTweenAnimation[] PassangerPage5;
    public DOTweenAnimation[] StorePage;

    [Header("PrivateList")]
    public bool steer;
    [SerializeField]
    private bool DebugOn;
    public Text m_Text;
    void Awake()
    {
        Instance = this;

    }
    // Use this for initialization
    void Start ()
    {
        GameStart();
	}
    /// <summary>
    /// SetControls(int) with a missing "Controls" key gets 0 from PlayerPrefs.GetInt, so a fresh
    /// install starts with the steering layout.
    /// </summary>
    public void GameStart()
    {
        SetControls(PlayerPrefs.GetInt("Controls"));
        EarnFreeSubs();
        SetPanel(StartPanel);
    }
    /// <summary>
    /// With free mode on, the first hide object's Button is made non-interactable and the second
    /// object is hidden; otherwise both are restored.
    /// </summary>
    public void FreeModeChange()
    {
        if (PlayerPrefs.GetInt("FreeModeOn") == 1)
        {
            MissionManager.instance.FreeModeHideObject[0].GetComponent<Button>().interactable = false;
            MissionManager.instance.FreeModeHideObject[1].SetActive(false);
        }
        else
        {
            MissionManager.instance.FreeModeHideObject[0].GetComponent<Button>().interactable = true;
            MissionManager.instance.FreeModeHideObject[1].SetActive(true);
        }
    }
    /// <summary>
    /// Only panels 0 and 5 change the scene type; any other panel leaves the previous value.
    /// </summary>
    public void GameUpdate()
    {
        if (CurrentPanelId == 0)
        {
            ActiveScene = TriggerType.Walcome;
        }
        else if (CurrentPanelId == 5)
        {
            ActiveScene = TriggerType.Play;
        }
    }
    /// <summary>
    /// The old panel is hidden first, so passing the current index simply shows it again.
    /// </summary>
    public void SetPanel(int Num)
    {
        PanelList[CurrentPanelId].SetActive(false);
        if (DebugOn)
        {
            Debug.Log("Level from Complete = c = " + CurrentPanelId + " Num =" + Num);
        }
        // Ads depend on where the player is leaving from: going to panel 3 plays a skippable video
        // when leaving panel 5, and shows other ads when leaving panel 7.
        if (ActiveScene == TriggerType.Play)
        {
            if (Num == 3 && CurrentPanelId == 5)
            {
                MissionManager.instance.UnityAds.SkipableVideo();
            }
        }
        if (ActiveScene == TriggerType.Play)
        {
             if (Num == 3 && CurrentPanelId == 7)
            {
                MissionManager.instance.AdmobAds.showAds();
            }
        }
        PanelList[Num].SetActive(true);
        // Set before the overlay check, so later code sees the new panel index.
        CurrentPanelId = Num;
        // Any open overlay other than index 0 is closed when the main panel changes.
        if (PanelList[VisitPanelId].activeInHierarchy == true)
        {
            if (VisitPanelId != 0)
            {
                PanelList[VisitPanelId].SetActive(false);
            }
        }
        DoAnimation(Num);
        
        if (ActiveScene == TriggerType.Play)
        {
            if (Num == 3 )
            {
                if (CurrentPanelId == 2)
                {MissionManager.instance.UnityAds.SkipableVideo(); }
               else if (CurrentPanelId == 2)
                {  MissionManager.instance.AdmobAds.showAds(); }
            }
            }
        DoAnimation(Num);
    }

    /// <summary>
    /// Acts as a toggle: a visible panel is hidden without animation, and a hidden one is shown and
    /// animated. VisitPanelId is updated in both cases.
    /// </summary>
    public void VisitPanel(int Num)
    {
        if (PanelList[Num].activeInHierarchy == true)
        {
            PanelList[Num].SetActive(false);
        }
        else
        {
            PanelList[Num].SetActive(true);
            DoAnimation(Num);
        }
        VisitPanelId = Num;

    }

    private void PanelOff()
    {
        foreach (GameObject g in PanelList)
        {
            g.SetActive(false);
        }
    }
    /// <summary>
    /// DoReset runs first, so MissionManager input is reset and every tween group is restarted
    /// before the named panel is chosen.
    /// </summary>
    public void SetPanel(string PanelName)
    {
        DoReset();
        if (DebugOn)
        {
            Debug.Log("Panel Name = " + PanelName);
        }
        switch (PanelName)
        {
            case "GamePanel":
                // GamePanel and StartPanel are inspector-set indexes; the other names map to fixed
                // PanelList indexes.
                SetPanel(GamePanel);
                break;
            case "Pause":
                VisitPanel(6);
                break;
            case "Complete":
                SetPanel(7);
                ChartBoostOnE.Instance.CheckChartBoost();
                break;
            case "Loading":
                // These checks read the panel that is still showing, so they must run before
                // SetPanel(4) replaces it.
                if (PanelList[6].activeInHierarchy == true)
                {
                    ChartBoostOnE.Instance.CheckChartBoost();
                }
                if (PanelList[7].activeInHierarchy == true)
                {
                    MissionManager.instance.AdmobAds.showAds();
                }
                if (ActiveScene == TriggerType.Play)
                {
                    // Indexes 12, 13, 16, 21 and 22 are the crash, time-out, comfort,
                    // passenger-kill and labour-kill panels reached through this switch or
                    // DoAnimation.
                    if (PanelList[12].activeInHierarchy == true
                        || PanelList[13].activeInHierarchy == true
                        || PanelList[16].activeInHierarchy == true
                        || PanelList[21].activeInHierarchy == true
                        || PanelList[22].activeInHierarchy == true)

                    {
                        ChartBoostOnE.Instance.CheckChartBoost();
                    }
                }
                SetPanel(4);
                break;
            case "Crashed":
                SetPanel(12);
                break;
            case "Labourkill":
                SetPanel(22);
                break;
            case "Passkill":
                SetPanel(21);
                break;
            case "Comfort":
                SetPanel(16);
                break;
            case "Escape":
                // Freezes game time while the exit prompt is up; "Escape1" is the matching close.
                Time.timeScale = 0;
                DoPlayAnime(ExitPage);
                MissionManager.instance.AdmobAds.showAds();
                break;
            case "Escape1":
                    // Time resumes only if no pause, complete, comfort, crash, time-out or kill
                    // panel is open, so the game stays frozen behind those screens after the exit
                    // prompt closes.
                    if (PauseOption[0].gameObject.activeInHierarchy != true && CompletePage[0].gameObject.activeInHierarchy != true
                        && PanelList[16].gameObject.activeInHierarchy!= true
                        && PanelList[12].gameObject.activeInHierarchy != true
                        && PanelList[13].gameObject.activeInHierarchy != true
                        && PanelList[21].gameObject.activeInHierarchy != true
                        && PanelList[22].gameObject.activeInHierarchy != true)
                    {
                        Time.timeScale = 1;
                    }
                    DoBackAnime(ExitPage);
                break;
            case "Info":
                VisitPanel(8);
                break;
            case "GameOption":
                VisitPanel(9);
                break;
            case "Spacial":
                VisitPanel(10);
                break;
            case "Pick":
                // Every passenger board is hidden before the next passenger-step panel is shown.
                foreach (GameObject g in PassangerBoard)
                {
                    g.SetActive(false);
                }
                SetPanel(15);
                break;
            case "DoorOpen":
                foreach (GameObject g in PassangerBoard)
                {
                    g.SetActive(false);
                }
                SetPanel(17);
                break;
            case "Drop":
                foreach (GameObject g in PassangerBoard)
                {
                    g.SetActive(false);
                }
                SetPanel(18);
                break;
            case "DoorClose":
                foreach (GameObject g in PassangerBoard)
                {
                    g.SetActive(false);
                }
                SetPanel(19);
                break;
            case "DropBoard":
                foreach (GameObject g in PassangerBoard)
                {
                    g.SetActive(false);
                }
                SetPanel(20);
                break;
            case "Boarded":
                SetPanel(GamePanel);
                break;

        }

    }

    /// <summary>
    /// Re-applies whichever layout steer currently holds, which also saves it again.
    /// </summary>
    public void SetControls()
    {
        if (steer)
        {
            SetControls(0);
        }
        else
        {
            SetControls(1);
        }

    }

    /// <summary>
    /// Index 0 selects the steering layout and 1 selects the slider layout. Any other value changes
    /// no UI and leaves steer as it was, but is still written to "Controls".
    /// </summary>
    public void SetControls(int num)
    {
        //steer
        if (num == 0)
        {
             ControlSelect[0].First.SetActive(true);
             ControlSelect[0].Second.SetActive(false);
            // Option 1 is switched only when the current vehicle's ManagerOnTruck has TempTest
            // false; otherwise it is left as it is.
            if (MissionManager.instance.VManager.vehicles[MissionManager.instance.VManager.m_currentVehicleIdx].gameObject.GetComponent<ManagerOnTruck>().TempTest == false)
            {
                ControlSelect[1].First.SetActive(true);
                ControlSelect[1].Second.SetActive(false);
            }
            ControlSelect[2].First.SetActive(false);
            ControlSelect[2].Second.SetActive(true);
            ControlSelect[3].First.SetActive(true);
            ControlSelect[3].Second.SetActive(false);
            ControlSelect[4].First.SetActive(false);
            ControlSelect[4].Second.SetActive(true);
            steer = true;
        }
        //slideR
        if (num == 1)
        {
             ControlSelect[0].First.SetActive(false);
             ControlSelect[0].Second.SetActive(true);
            if (MissionManager.instance.VManager.vehicles[MissionManager.instance.VManager.m_currentVehicleIdx].gameObject.GetComponent<ManagerOnTruck>().TempTest == false)
            {
                ControlSelect[1].First.SetActive(false);
                ControlSelect[1].Second.SetActive(true);
            }
            ControlSelect[2].First.SetActive(true);
            ControlSelect[2].Second.SetActive(false);
            ControlSelect[3].First.SetActive(false);
            ControlSelect[3].Second.SetActive(true);
            ControlSelect[4].First.SetActive(true);
            ControlSelect[4].Second.SetActive(false);    
            steer = false;
        }
        // Pushes the chosen layout to the current vehicle's controller; this relies on
        // m_currentVehicleIdx being a valid index into VehicleRef.
        MissionManager.instance.VManager.VehicleRef[MissionManager.instance.VManager.m_currentVehicleIdx].steeringWheelControl = steer;
        PlayerPrefs.SetInt("Controls", num);
    }

    /// <summary>
    /// Fills the result panel texts; the float values use their default ToString format.
    /// </summary>
    public void GetLevelData(string dis, string time, float xp, float cash, float timeBonus, float healthBonus, string passanger)
    {
        Distance.text = dis;
        TimeTaken.text = time;
        XPoint.text = xp.ToString();
        Cash.text = cash.ToString();
        healthBonusText.text = healthBonus.ToString();
        TimeBonusText.text = timeBonus.ToString();
        PassangersText.text = passanger;
    }

    /// <summary>
    /// Reads MissionManager.Music, shows the matching toggle side, saves MusicPref as 1 or 0, and
    /// mutes BGSound only when one is assigned.
    /// </summary>
    public void SetMusic()
    {
        if (MissionManager.instance.Music == true)
        {
            SetToggle(Music, 0);
            PlayerPrefs.SetInt("MusicPref", 1);
            if (MissionManager.instance.BGSound)
            {
                MissionManager.instance.BGSound.mute = false;
            }
        }
        else
        {
            SetToggle(Music, 1);
            PlayerPrefs.SetInt("MusicPref", 0);
            if (MissionManager.instance.BGSound)
            {
                MissionManager.instance.BGSound.mute = true;
            }
        }
    }
    /// <summary>
    /// Mirrors the sound flag onto both sound toggles; unlike SetMusic it saves nothing.
    /// </summary>
    public void SetSound()
    {
        if (MissionManager.instance.Sound == true)
        {
            SetToggle(Sound, 0);
            SetToggle(Sound1, 0);
        }
        else
        {
            SetToggle(Sound, 1);
            SetToggle(Sound1, 1);
        }
    }
   /// <summary>
   /// 0 shows First and 1 shows Second; any other number leaves the toggle unchanged.
   /// </summary>
   private void SetToggle(ToggleOption Option, int num)
    {

        if (num == 0)
        {
            SetToggleUI(Option, true);


        }
        else if(num == 1)
        {
            SetToggleUI(Option, false);
        }
    }
    private void SetToggleUI(ToggleOption Option,bool BoolOn)
    {
        if (BoolOn == true)
        {
            Option.First.SetActive(true);
            Option.Second.SetActive(false);
        }
        else
        {
            Option.First.SetActive(false);
            Option.Second.SetActive(true);
        }
    }
    /// <summary>
    /// Restarts all nineteen tween groups; DoAnimation calls this before playing a single group.
    /// </summary>
    public void DoReset()
    {
        MissionManager.instance.resetInput();
        DoReset(HomePage);
        DoReset(ExitPage);
        DoReset(GaragePage);
        DoReset(GameInfo);
        DoReset(GameOption);
        DoReset(ModePage);
        DoReset(LevelPage);
        DoReset(Loading);
        DoReset(PlayPage);
        DoReset(PauseOption);
        DoReset(CompletePage);
        DoReset(CrashPage);
        DoReset(TimeOutPage);
        DoReset(PassangerPage1);
        DoReset(PassangerPage2);
        DoReset(PassangerPage3);
        DoReset(PassangerPage4);
        DoReset(PassangerPage5);
        DoReset(StorePage);
    }

    private void DoReset(DOTweenAnimation[] anime)
    {
        foreach (DOTweenAnimation d in anime)
        {
            d.DORestart(false);
        }
    }
    /// <summary>
    /// Each object is deactivated before its tween is played backwards.
    /// </summary>
    private void DoBackAnime(DOTweenAnimation[] anime)
    {
        foreach (DOTweenAnimation d in anime)
        {
            if (d.gameObject.activeInHierarchy == true)
            {
                d.gameObject.SetActive(false);
            }
            d.DOPlayBackwards();
        }
    }
    /// <summary>
    /// Each object is activated first so that its forward tween is visible.
    /// </summary>
    private void DoPlayAnime(DOTweenAnimation[] anime)
    {
        foreach (DOTweenAnimation d in anime)
        {
            if (d.gameObject.activeInHierarchy == false)
            {
                d.gameObject.SetActive(true);
            }
            d.DOPlayForward();
        }
    }
    /// <summary>
    /// Panels 10 and 16 play no tween group; 0 and any number above 21 fall to the default and play
    /// HomePage.
    /// </summary>
    public void DoAnimation(int num)
    {
        DoReset();
        switch (num)
        {
            case 1:
                DoPlayAnime(HomePage);
                DoPlayAnime(GameInfo);
                break;
            case 2:
                DoPlayAnime(ModePage);
                break;
            case 3:
                DoPlayAnime(LevelPage);
                break;
            case 4:
                DoPlayAnime(Loading);
                break;
            case 5:
                DoPlayAnime(PlayPage);
                break;
            case 6:
                DoPlayAnime(PlayPage);
                DoPlayAnime(PauseOption);
                break;
            case 7:
                DoPlayAnime(CompletePage);
                break;
            case 8:
                DoPlayAnime(GameInfo);
                break;
            case 9:
                DoPlayAnime(GameOption);
                break;
            case 10:
                break;
            case 11:
                DoPlayAnime(GaragePage);
                break;
            case 12:
                DoPlayAnime(CrashPage);
                break;
            case 13:
                DoPlayAnime(TimeOutPage);
                break;
            case 14:
                DoPlayAnime(ExitPage);
                break;
            case 15:
                DoPlayAnime(PassangerPage1);
                break;
            case 16:
                break;
            case 17:
                DoPlayAnime(PassangerPage2);
                break;
            case 18:
                DoPlayAnime(PassangerPage3);
                break;
            case 19:
                DoPlayAnime(PassangerPage4);
                break;
            case 20:
                DoPlayAnime(PassangerPage5);
                break;
            case 21:
                DoPlayAnime(StorePage);
                break;
            
            default:
                DoPlayAnime(HomePage);
                break;

        }
    }

        /// <summary>
        /// When DebugLevel is on, calls are ignored and buttons keep their inspector state.
        /// </summary>
        public void LevelunLock(int num,bool Active)
    {
        //Level Unlocked
        if (DebugLevel == false)
        {
           
            LevelButton[num].interactable = Active;

        }

        
    }
    /// <summary>
    /// Hides every level number and shows every lock icon.
    /// </summary>
    private void ResetLevel()
    {
        foreach(GameObject g in LevelNumber)
        { g.SetActive(false); }
        foreach (GameObject g in LevelLock)
        { g.SetActive(true); }
    }

    public void SpacialOfferState(bool Active)
    {
        GameState(SpacialOffer, Active);
    }
    public void IAPSuccessState(bool Active)
    {
        GameState(IAPSuccess, Active);
    }
    public void EarnPromptState(bool Active)
    {
        GameState(EarnPrompt, Active);
    } 
     public void EarnFreeState(bool Active)
    {
        GameState(EarnFree, Active);
    }

    /// <summary>
    /// Shared by the prompt helpers above; GameObj must be assigned.
    /// </summary>
    public void GameState(GameObject GameObj, bool Active)
    {
        GameObj.SetActive(Active);
    }
    /// <summary>
    /// On first run, creates EarnFree1 to EarnFree3 with 0. A key already set to 1 means that
    /// reward was claimed, so its coin amount is set to 0 for this session.
    /// </summary>
    public void EarnFreeSubs()
    {
        if (!PlayerPrefs.HasKey("EarnFree1"))
        {
            PlayerPrefs.SetInt("EarnFree1", 0);
        }
        else if(PlayerPrefs.GetInt("EarnFree1") == 1)
        {
            Coin1 = 0;
        }
        if (!PlayerPrefs.HasKey("EarnFree2"))
        {
            PlayerPrefs.SetInt("EarnFree2", 0);
        }
        else if (PlayerPrefs.GetInt("EarnFree2") == 1)
        {
            Coin2 = 0;
        }
        if (!PlayerPrefs.HasKey("EarnFree3"))
        {
            PlayerPrefs.SetInt("EarnFree3", 0);
        }
        else if (PlayerPrefs.GetInt("EarnFree3") == 1)
        {
            Coin3 = 0;
        }
    }
    /// <summary>
    /// Example: with Coin1 at 100, the first call with 1 marks EarnFree1 as 1 and adds 100; later
    /// calls add 0 but still open url1. Numbers other than 1 to 3 do nothing.
    /// </summary>
    public void EarnFreeSubs(int num)
    {
        if (num==1)
        {
            if (PlayerPrefs.GetInt("EarnFree1") == 1)
            { EarnFreeSubs(EarnFree1, 0, url1); }
            else
            {
                PlayerPrefs.SetInt("EarnFree1", 1);
                EarnFreeSubs(EarnFree1, Coin1, url1); }
        }
        else if (num == 2)
        {
            if (PlayerPrefs.GetInt("EarnFree2") == 1)
            { EarnFreeSubs(EarnFree2, 0, url2); }
            else
            {
                PlayerPrefs.SetInt("EarnFree2", 1);
                EarnFreeSubs(EarnFree2, Coin2, url2); }
        }
        else if (num == 3)
        {
            if (PlayerPrefs.GetInt("EarnFree3") == 1)
            { EarnFreeSubs(EarnFree3, 0, url3); }
            else
            {
                PlayerPrefs.SetInt("EarnFree3", 1);
                EarnFreeSubs(EarnFree3, Coin3, url3);
            }
        }
    }
    /// <summary>
    /// Opens the link through MissionManager.MoreGames, then adds coin through UpdateCurrency.
    /// </summary>
    private void EarnFreeSubs(Button button,float coin,string url)
    {
        MissionManager.instance.MoreGames(url);
        MissionManager.instance.UpdateCurrency(coin);
    }

}
