/*
 * Runs a timed special offer that lasts across sessions by storing its state in PlayerPrefs.
 * OFFER_AVAIL marks an active offer, OFFER_START holds its start time as a string, and OFFER_DUR
 * holds its length in hours. Start either restores a saved offer or creates a new one. Update then
 * counts down each frame, writes an hh:mm:ss string into the UIManager offer text, and clears the
 * offer once the whole hours elapsed reach the duration. The offer window starts hidden, and
 * SetOfferWindowOn and SpacialOfferPrompt both toggle it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class RealTimeCounts : MonoBehaviour {
	public string RealTime;

	/// <summary>
	/// True while an offer is running; Update shows the countdown only when this is set.
	/// </summary>
	private bool anyOffersCurrently;

	[Tooltip("The UI to be shown when there is an offer available")]
	public GameObject OfferButton;
	public GameObject specialOfferWindow;

	public string specialOfferBike ="BIG SAVINGS!! GET 40% OFF";
    public string offerTimeLeftText;

	private DateTime offerStartTime;
	public int offerDurationHours;

	[SerializeField]
	private bool debugOn;


	/// <summary>
	/// A saved offer is checked for expiry and may be cleared here, but a new offer is created only
	/// on a later Start that reads OFFER_AVAIL as 0.
	/// </summary>
	void Start ()
	{
		if (PlayerPrefs.GetInt ("OFFER_AVAIL") == 1)
		{
			anyOffersCurrently = true;
			CheckForLastOffer ();
		}
		else
		{
			CreateOffer ();
		}
		SetOfferWindowOn(false);
		if (debugOn)
		{
			Debug.Log ("OFFER ACTIVE = " + PlayerPrefs.GetInt ("OFFER_AVAIL"));
		}
	}


	void FixedUpdate ()
	{
		// Seconds since startup as text, refreshed every physics step.
		RealTime = Time.realtimeSinceStartup.ToString();
	}


	void Update ()
	{
		// destroying the last offer with a keypress, just for testing purposes
		if (Input.GetKeyDown (KeyCode.T))
		{
			if (anyOffersCurrently)
			{
				DestroyLastOffer ();
			}
			else
			{
				if (debugOn)
				{
					Debug.Log ("NO OFFERS TO DESTROY!");
				}
			}
		}

		//showing the time left in hh:mm:ss format
		if (anyOffersCurrently)
		{
			DateTime currentTime = DateTime.Now;
			TimeSpan timeDifference = currentTime.Subtract(offerStartTime);
            // Truncated to whole hours, so 2h59m counts as 2.
            int hours = (int)timeDifference.TotalHours;

            if (hours >= offerDurationHours)
			{
				DestroyLastOffer ();
			}
			else
            {
				// Worked example: for a 24-hour offer with 3h20m15s elapsed, hours is 3, hoursLeft
				// is 24-3-1=20, minutesLeft is 59-20=39 and secsLeft is 59-15=44, which gives
				// "20:39:44".
				int hoursLeft = (offerDurationHours - hours)-1;

				string hoursText = String.Empty;
				int minutesLeft = 59 - timeDifference.Minutes;
				string minutesText = String.Empty;
				int secsLeft = 59 - timeDifference.Seconds;
				string secsLeftText = String.Empty;

				// Values below ten get a leading zero so each field is always two digits.
				if (hoursLeft >= 10)
				{
					hoursText = hoursLeft.ToString ();
				}
				else
				{
					hoursText = "0" + hoursLeft.ToString ();
				}
				if (minutesLeft >= 10)
				{
                    minutesText = minutesLeft.ToString ();
				}
				else
				{
					minutesText = "0" + minutesLeft.ToString ();
				}
				if (secsLeft >= 10)
				{
					secsLeftText = secsLeft.ToString ();
				}
				else
				{
					secsLeftText = "0" + secsLeft.ToString ();
				}
				offerTimeLeftText = hoursText + ":" + minutesText + ":" + secsLeftText;
            }
            // Runs in the expiry frame too, so the text keeps its last value when the offer is
            // cleared.
            UIManager.Instance.SpacialOfferText.text = offerTimeLeftText;
        }
	}


	private void CreateOffer ()
	{
		// The guard stops a second call from restarting the start time of a running offer.
		if (!anyOffersCurrently)
		{
			anyOffersCurrently = true;
			//first save the start time
			offerStartTime = DateTime.Now;
			// Saved through DateTime.ToString, which CheckForLastOffer parses back with
			// Convert.ToDateTime.
			PlayerPrefs.SetString ("OFFER_START", offerStartTime.ToString ());
			if (debugOn)
			{
				Debug.Log ("Created a new offer at : " + offerStartTime);
			}

			//set the OFFER_AVAIL flag
			PlayerPrefs.SetInt ("OFFER_AVAIL", 1);
			//the random number of hth
			int rnd = UnityEngine.Random.Range (1, 7);
			if (debugOn)
			{
				Debug.Log ("The offer was created for duration of " + rnd * 12 + " hours");
			}
			//hth * 12 = OFFER_DUR
			offerDurationHours = 12 * rnd;
			PlayerPrefs.SetInt ("OFFER_DUR", 12 * rnd);
		}
	}


	/// <summary>
	/// Restores the duration and start time of a saved offer, then clears it if the elapsed whole
	/// hours already reach the duration.
	/// </summary>
	private void CheckForLastOffer ()
	{
		if (debugOn)
		{
			Debug.Log ("Found an old offer!");
		}
		//get where the last offer started
		offerDurationHours = PlayerPrefs.GetInt ("OFFER_DUR");

		string savedStartTime = PlayerPrefs.GetString ("OFFER_START");
		offerStartTime = Convert.ToDateTime (savedStartTime);
		TimeSpan difference = DateTime.Now.Subtract (offerStartTime);

		if ((int)difference.TotalHours >= offerDurationHours)
		{
			DestroyLastOffer ();
		}
	}

	/// <summary>
	/// Clears both the in-memory flag and the saved flag, so the next Start creates a fresh offer.
	/// </summary>
	public void DestroyLastOffer ()
	{
		anyOffersCurrently = false;
		PlayerPrefs.SetInt ("OFFER_AVAIL", 0);
	}
	public void SetOfferWindowOn(bool flag)
	{
		specialOfferWindow.SetActive(flag);
	}
    public void SpacialOfferPrompt(bool Active)
    {
        specialOfferWindow.SetActive(Active);
    }

}
