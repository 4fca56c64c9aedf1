using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the level's mission: starts the chosen vehicle, switches the driving camera for the
/// passenger view, and scores the level when it completes.
/// </summary>
public class MissionManager : MonoBehaviour
{
    public static MissionManager instance;
    public VehicleManager VManager;
    public GameObject PlayerIns;
    public bool MissionActive;
    public bool TimeMode;
    public bool Music;
    public bool Sound;
    public AudioSource BGSound;
    public GameObject[] FreeModeHideObject;
    public adMobManager AdmobAds;
    public UnityAdsManager UnityAds;
    public Missions Mission;
    private float StartTime;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        VManager.GameStart();
        PlayerIns = VManager.vehicles[VManager.m_currentVehicleIdx];
        MissionActive = true;
        StartTime = Time.time;
    }

    public void resetInput()
    {
        ControlFreak2.CF2Input.ResetInputAxes();
    }

    /// <summary>
    /// The driving camera is off while the player's passenger view is shown.
    /// </summary>
    public void PassangerCamera()
    {
        VManager.ManageCamera.gameObject.SetActive(!PlayerIns.GetComponent<ManagerOnTruck>().PassangerView.activeInHierarchy);
    }

    /// <summary>
    /// Ends the mission, fills the complete panel and credits the cash with the time and health
    /// bonuses.
    /// </summary>
    public void LevelCompleteData()
    {
        MissionActive = false;
        float taken = Time.time - StartTime;
        Mission.TimeText = ((int)taken / 60).ToString("00") + ":" + ((int)taken % 60).ToString("00");
        float timeBonus = Mathf.Max(0, (int)(Mission.Timers - taken));
        float healthBonus = PlayerIns.GetComponent<ManagerOnTruck>().healthPoint;
        UIManager.Instance.GetLevelData(Mission.Distance, Mission.TimeText, Mission.ExpPoints, Mission.CashPoints, timeBonus, healthBonus, Mission.Passenger);
        UpdateCurrency(Mission.CashPoints + timeBonus + healthBonus);
        UIManager.Instance.SetPanel("Complete");
    }

    public void MoreGames(string url)
    {
        Application.OpenURL(url);
    }

    public void UpdateCurrency(float coin)
    {
        float total = PlayerPrefs.GetFloat("Currency") + coin;
        PlayerPrefs.SetFloat("Currency", total);
        foreach (Text text in UIManager.Instance.CurrencyText)
        {
            text.text = total.ToString();
        }
    }
}
