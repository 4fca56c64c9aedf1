/*
 * Spawns a copy of a prefab on Start and flags it as static. The root and its direct children are
 * flagged, while deeper descendants are not visited.
 */
using UnityEngine;

public class StaticObject : MonoBehaviour {
    public GameObject StaticPref;
    private GameObject PrefRef;
	// Use this for initialization
	void Start ()
    {
        MakeStatic();
	}
	
    public void MakeStatic()
    {
        PrefRef = Instantiate(StaticPref);
       
        // The branch only decides whether isStatic must be set before logging; both paths log the
        // final state.
        if (PrefRef.gameObject.isStatic)
        {
            Debug.Log("Static = " + PrefRef.gameObject.isStatic);
        }
        else
        {
            PrefRef.gameObject.isStatic = true;
            Debug.Log("Static = " + PrefRef.gameObject.isStatic);
        }
        // Walks only immediate children, so grandchildren keep their own static flag.
        for (int a = 0; a < PrefRef.transform.childCount; a++)
        {
            PrefRef.transform.GetChild(a).gameObject.isStatic = true;
        }
    }
}
