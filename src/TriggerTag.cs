/*
 * Opens and closes a door tween when an object tagged "mainTruck" enters or leaves this trigger.
 * DoorOn records whether the truck is inside, and PlayAnime plays the tween forward for open and
 * backward for close. DoorActive gates both events and is forced on in free mode.
 */
using UnityEngine;
using DG.Tweening;

public class TriggerTag : MonoBehaviour {
    public DOTweenAnimation Target;
    public bool DoorOn;
    public bool DoorActive = true;
	// Use this for initialization
	void Start ()
    {
        DoorOn = false;
	}
	
	/// <summary>
	/// Only turns DoorActive on; it never turns it off when free mode is off.
	/// </summary>
	void OnEnable ()
    {
        if (PlayerPrefs.GetInt("FreeModeOn") == 1)
        { DoorActive = true; }
	}
    private void OnTriggerEnter(Collider other)
    {
        if (DoorActive)
        {
            // Exact tag match; any other collider is ignored.
            if (other.gameObject.tag == "mainTruck")
            {
                DoorOn = true;
                PlayAnime();
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (DoorActive)
        {
            if (other.gameObject.tag == "mainTruck")
            {
                DoorOn = false;
                PlayAnime();
            }
        }
    }
    /// <summary>
    /// Uses the flag set just before the call, so enter always plays forward and exit always plays
    /// backward.
    /// </summary>
    private void PlayAnime()
    {
        if (DoorOn)
        {
            Target.DOPlayForward();
        }
        else
        {
            Target.DOPlayBackwards();
        }
    }
}
