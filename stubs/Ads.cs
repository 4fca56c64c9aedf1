// Stand-ins for the ad services (adMobManager, ChartBoostOnE, UnityAdsManager): each writes to the
// log that an ad would show, and nothing more.
using UnityEngine;

public class adMobManager : MonoBehaviour
{
    public void showAds()
    {
        Debug.Log("adMob: an ad would show");
    }
}

public class ChartBoostOnE : MonoBehaviour
{
    public static ChartBoostOnE Instance;

    void Awake()
    {
        Instance = this;
    }

    public void CheckChartBoost()
    {
        Debug.Log("ChartBoost: an ad would show");
    }
}

public class UnityAdsManager : MonoBehaviour
{
    public void SkipableVideo()
    {
        Debug.Log("UnityAds: a skippable video would show");
    }
}
