/*
 * Finds an adMobManager once in Awake when AdmoveRemove is set. AdMobCall then calls its showAds
 * and ignores num.
 */
using UnityEngine;

public class AbMobObject : MonoBehaviour {
    private adMobManager AdmobInstance;
    public bool AdmoveRemove=true;
	void Awake () {
        if (AdmoveRemove)
        {
            AdmobInstance = FindObjectOfType<adMobManager>();
        }
    }
    public void AdMobCall(int num)
    {
        if (AdmobInstance)
        {
            AdmobInstance.showAds();
        }
    }
}
