/*
 * Drives a bus. A touch steering wheel, drawn with immediate-mode GUI, turns finger drags into a
 * normalized steer value. A door slides between two marker objects each frame. Collisions and
 * triggers lower health and comfort or end the mission through the MissionManager and UIManager
 * singletons. Passengers go through SpawnPassanger, then BoardPassangerOn or DropPassangerOn, then
 * ResetCall, which destroys every SObjController object and restores full health. Start must fill
 * the collider arrays before the raycast helpers can hide the bus's own colliders.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManagerOnTruck : MonoBehaviour {
	
	#region Steering
	[Header("Steer Setup")]
	public bool SteerDraw;    
	public float steeringWheelMaximumsteerAngle = 180.0f, steeringWheelGuiScale = 256.0f, steeringWheelXOffset = 30.0f, steeringWheelYOffset = 30.0f, _steeringWheelGuiScale,
		   steeringWheelResetPosspeed = 200.0f;
	public Texture2D steeringWheelTexture;
	public Vector2 steeringWheelPivotPos = Vector2.zero;
	float steeringWheelsteerAngle, steeringWheelOldAngle;
	private bool steeringWheelIsTouching;
	private Rect steeringWheelTextureRect;
	private Vector2 steeringWheelWheelCenter;
	Vector2 touchPos;
	float deltaAngle;

	/// <summary>
	/// A value of -1 means no finger is tracked. A Began touch inside the wheel rectangle sets it
	/// to that touch's fingerId.
	/// </summary>
	int touchId = -1;
	/// <summary>
	/// Set every Update to -steeringWheelsteerAngle / steeringWheelMaximumsteerAngle. For example,
	/// a raw angle of 90 with a maximum of 180 gives -0.5.
	/// </summary>
	public float m_steerAngle;
	#endregion

	#region Bus_Minimap
	//BusSetup
	[Header("Bus Setup")]
	public Transform InView;
	public Transform TopView;
	public GameObject MirrorObject;
	public GameObject PassangerView;
	public GameObject Driver;

	[SerializeField] bool HealthOn = true;
	[SerializeField] bool ComfortOn = false;
	public float healthPoint = 100.0f, MaxHP = 100f;
	public float ComfortBar = 100, MaxComfort = 100;
	public float CurrentSpeed = 0f;
	public GameObject LastPosition;
	#endregion
	public float DoorSpeed = 1.0f;

	//passanger search only
	[Header("Passanger Setup")]
	public GameObject Follow;
	public GameObject FollowDrop;
	public GameObject Door;
	public GameObject DoorOpen;
	public GameObject DoorClose;
	public bool DoorOn = false;
	public bool AutoDoor = false;
	public bool MissionActive = false;

    #region Passanger_Spawn
    //Passanger spawn any
    [Header("Passanger Spawning")]
	public List<GameObject> PassangerNum;
	public int PassangerCount = 5;
	public GameObject[] PassangerObj;
	public GameObject[] SpawnPoint;
	private int PassCount;
	private GameObject temp;
	public bool SpawnActive = false;
    #endregion

    [Header("Bus Setup")]
	public AudioSource Horn;
	public AudioSource KillSound;
	[Header("Collide Setup")]
	[SerializeField] bool HealthCollideActive = true;
	public bool TempTest = false;
	// Use this for initialization
	void Start () {
		// SteerInit reads Screen size only here, so the wheel rectangle and its center are fixed
		// for the object's lifetime.
		SteerInit ();
		HealthCollideActive = true;
		m_colliders = GetComponentsInChildren<Collider>(true);
		// Sized to match m_colliders so that index i in both arrays refers to the same collider
		// during the layer swap.
		m_colLayers = new int[m_colliders.Length];
	}
	private void LateUpdate()
	{
		// MoveTowards moves the door at DoorSpeed units per second and stops exactly on the
		// target. Flipping DoorOn mid-move reverses the door from where it is.
		if (DoorOn)
		{
			Door.transform.position = Vector3.MoveTowards(Door.transform.position, DoorOpen.transform.position, DoorSpeed * Time.deltaTime);
		}
		else
		{
			Door.transform.position = Vector3.MoveTowards(Door.transform.position, DoorClose.transform.position, DoorSpeed * Time.deltaTime);
		}
	}
	public void DoorActiveCall()
	{
		DoorOn = !DoorOn;
	}
	public void PlayHorn()
	{
		if (Horn)
		{
			Horn.Play();
		}

	}

	public void PlayKill()
	{
		if (KillSound)
		{
			KillSound.Play();
		}

	}
	private void OnCollisionEnter(Collision Col)
	{
		if (Col.gameObject.tag != "Finish")
		{
			// Each hit costs 10 HP. The flag stays cleared until HealthCollide runs 1.5 s later,
			// so further hits in that window cost nothing. From 100 HP, ten spaced hits reach 0.
			if (MissionManager.instance.MissionActive && HealthOn && HealthCollideActive)
			{
				Invoke("HealthCollide", 1.5f);
				HealthCollideActive = false;
				healthPoint = healthPoint - 10.0f;
			}
			// Health is clamped to 0 before MissionFailed(0), which pauses the game and shows the
			// "Comfort" panel.
			if (healthPoint <= 0)
			{
				healthPoint = 0;
				MissionFailed(0);
			}
			if (ComfortOn)
			{
				if (MissionManager.instance.MissionActive)
				{
					ComfortBar = ComfortBar - 10.0f;
				}
				if (ComfortBar <= 0)
				{
					ComfortBar = 0;

				}
			}
			// The UI slider named ComfortBar shows healthPoint, not the ComfortBar field.
			// ResetCall sets its maximum to MaxHP to match.
			UIManager.Instance.ComfortBar.value = healthPoint;
			
		}
		// Touching or leaving a "Respawn" object copies the player's current pose onto
		// LastPosition.
		if (Col.gameObject.tag == "Respawn")
		{
			LastPosition.gameObject.transform.position = MissionManager.instance.PlayerIns.transform.position;
			LastPosition.gameObject.transform.rotation = MissionManager.instance.PlayerIns.transform.rotation;
		}

	}
	void HealthCollide()
	{
		HealthCollideActive = true;
	}
	private void OnTriggerEnter(Collider Col)
	{
		if (Col.gameObject.tag == "civilian")
		{
			PlayKill();
			// TimeMode is set to false just before it is tested, so the else branch runs and
			// timeScale becomes 0.
			MissionManager.instance.TimeMode = false;
			if (MissionManager.instance.TimeMode)
			{
				Time.timeScale = 1;
			}
			else
			{
				Time.timeScale = 0;
			}
			MissionManager.instance.MissionActive = false;
			UIManager.Instance.SetPanel("Passkill");

		}
		if (Col.gameObject.tag == "labour")
		{
			PlayKill();
			MissionManager.instance.TimeMode = false;
			Time.timeScale = 0;
			MissionManager.instance.MissionActive = false;
			UIManager.Instance.SetPanel("Labourkill");

		}
	}
	private void OnCollisionExit(Collision Col)
	{
		if (Col.gameObject.tag == "Respawn")
		{
			LastPosition.gameObject.transform.position = MissionManager.instance.PlayerIns.transform.position;
			LastPosition.gameObject.transform.rotation = MissionManager.instance.PlayerIns.transform.rotation;
		}

	}
	/// <summary>
	/// Always pauses the game and ends the mission. Only num 0 also opens a panel.
	/// </summary>
	public void MissionFailed(int num)
	{
		MissionManager.instance.TimeMode = false;
		if (MissionManager.instance.TimeMode)
		{
			Time.timeScale = 1;
		}
		else
		{
			Time.timeScale = 0;
		}
		MissionManager.instance.MissionActive = false;
		if (num == 0)
		{
			UIManager.Instance.SetPanel("Comfort");
		}
	}
	public void SpawnPassanger()
	{
		Follow.SetActive(true);
		FollowDrop.SetActive(false);

		if (!SpawnActive)
		{
			// PassCount stays 0 and each RemoveAt shifts the list down, so the loop destroys
			// entries from the front until the list is empty.
			if (PassangerNum.Count > 0)
			{
				PassCount = 0;
				while (PassCount < PassangerNum.Count)
				{
					temp = PassangerNum[PassCount];
					PassangerNum.RemoveAt(PassCount);
					Destroy(temp);

				}
			}
			PassangerNum.Clear();
			// PassangerObj and SpawnPoint are indexed in parallel, so passenger i comes from
			// PassangerObj[i] at SpawnPoint[i]. Both need at least PassangerCount entries.
			PassangerNum.Capacity = PassangerCount;

			PassCount = 0;
			while (PassCount < PassangerCount)
			{

				temp = Instantiate(PassangerObj[PassCount], SpawnPoint[PassCount].transform.position, SpawnPoint[PassCount].transform.rotation);
				PassangerNum.Add(temp);
				PassCount++;
			}
		}
		PassangerView.SetActive(true);
		// With AutoDoor set, the door opens and boarding starts without waiting for a separate
		// call.
		if (AutoDoor)
		{
			DoorOn = true;
			BoardPassangerOn();
		}
		MissionManager.instance.PassangerCamera();

	}
	public void BoardPassangerOn()
	{

		// Each SObjController gets FollowOnDrop false and ClipNum 2 on its SinglePlayer component
		// before StartPassage. The panel shown then depends on whether a mission is active.
		SObjController[] objs = FindObjectsOfType<SObjController>();
		foreach (SObjController obj in objs)
		{
			obj.FollowOnDrop = false;
			obj.GetComponent<SinglePlayer>().ClipNum = 2;
			obj.StartPassage();
		}
		
		if (!MissionManager.instance.MissionActive)
		{
			UIManager.Instance.SetPanel("DropBoard");
		}
		else
		{

			UIManager.Instance.SetPanel("DoorOpen");
		}
		MissionManager.instance.resetInput();
	}
	public void DropPassangerOn()
	{
		// Swaps the follow target from Follow to FollowDrop, then restarts each passenger with
		// FollowOnDrop true.
		Follow.SetActive(false);
		FollowDrop.SetActive(true);
		SObjController[] objs = FindObjectsOfType<SObjController>();
		foreach (SObjController obj in objs)
		{
			obj.FollowOnDrop = true;
			obj.StartPassage();
		}
		
		UIManager.Instance.SetPanel("DoorClose");
		

		
		MissionManager.instance.resetInput();
	}
	public void ResetCall()
	{
		// Found passengers are unparented and added to the list, so the front-removal loop below
		// destroys them along with any still listed from spawning.
		SObjController[] objs = FindObjectsOfType<SObjController>();
		foreach (SObjController obj in objs)
		{
			obj.transform.parent = null;
			PassangerNum.Add(obj.gameObject);
		}

		if (PassangerNum.Count > 0)
		{
			PassCount = 0;
			while (PassCount < PassangerNum.Count)
			{
				temp = PassangerNum[PassCount];
				PassangerNum.RemoveAt(PassCount);
				Destroy(temp);

			}
		}
		PassangerView.SetActive(false);
		MissionManager.instance.PassangerCamera();
		DoorOn = false;
		healthPoint = MaxHP;
		ComfortBar = MaxComfort;
		Follow.SetActive(false);
		FollowDrop.SetActive(false);

		UIManager.Instance.ComfortBar.maxValue = MaxHP;
		UIManager.Instance.ComfortBar.value = MaxHP;

	}

	#region Steering_Code
	private void SteerInit()
	{
		// Steering Cal.
		_steeringWheelGuiScale = Screen.width * (1.0f / 2.7f) * (steeringWheelGuiScale / 256.0f);

		steeringWheelIsTouching = false;
		// The rectangle is in GUI coordinates (y grows downward) and sits at the bottom-left. With
		// 400 px on a 1920-high screen, y = 1920 - 400 - 30 = 1490.
		steeringWheelTextureRect = new Rect(steeringWheelXOffset + _steeringWheelGuiScale / Screen.width, -steeringWheelYOffset + (Screen.height - _steeringWheelGuiScale), _steeringWheelGuiScale, _steeringWheelGuiScale);
		// The center is converted to screen coordinates (y grows upward) to match Touch.position.
		// With the numbers above, y = 1920 - 1490 - 200 = 230.
		steeringWheelWheelCenter = new Vector2(steeringWheelTextureRect.x + steeringWheelTextureRect.width * 0.5f, (Screen.height - steeringWheelTextureRect.y - steeringWheelTextureRect.height * 0.5f));
		steeringWheelsteerAngle = 0;
	}
	public void Update()
	{
		
			SteeringWheelControlling();
		
	}
	public void SteeringWheelControlling()
	{
		if (steeringWheelIsTouching)
		{
			foreach (Touch touch in Input.touches)
			{
				if (touch.fingerId == touchId)
				{
					touchPos = touch.position;

					if ((touch.phase == TouchPhase.Ended) || (touch.phase == TouchPhase.Canceled))
					{
						steeringWheelIsTouching = false;
					}
				}
			}

			// Vector2.Angle is unsigned (0 to 180 from straight up), so the touch's side of the
			// center picks the sign. Touches within 20 px of the center are ignored because the
			// angle is unstable there.
			float touchAngle = Vector2.Angle(Vector2.up, touchPos - steeringWheelWheelCenter);
			if (Vector2.Distance(touchPos, steeringWheelWheelCenter) > 20.0f)
			{
				if (touchPos.x > steeringWheelWheelCenter.x)
				{
					// Dragging from the top to the right side changes the angle by 90 and gives a
					// raw angle of -90, which maps to m_steerAngle 0.5.
					steeringWheelsteerAngle -= (touchAngle - steeringWheelOldAngle);
				}
				else
				{
					steeringWheelsteerAngle += (touchAngle - steeringWheelOldAngle);
				}

			}

			if (steeringWheelsteerAngle > steeringWheelMaximumsteerAngle)
			{
				steeringWheelsteerAngle = steeringWheelMaximumsteerAngle;
			}
			else if
				(steeringWheelsteerAngle < -steeringWheelMaximumsteerAngle)
			{
				steeringWheelsteerAngle = -steeringWheelMaximumsteerAngle;
			}


			// Stored even inside the dead zone, so the next frame measures its change from here.
			steeringWheelOldAngle = touchAngle;

		}
		else if (!steeringWheelIsTouching)
		{
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Began)
				{
					// The touch y is flipped into GUI coordinates before testing the rectangle.
					if (steeringWheelTextureRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
					{
						steeringWheelIsTouching = true;
						steeringWheelOldAngle = Vector2.Angle(Vector2.up, touch.position - steeringWheelWheelCenter);
						touchId = touch.fingerId;
					}
				}
			}

			// When released, the wheel springs back at steeringWheelResetPosspeed degrees per
			// second, about 3.3 per frame at 200 and 60 fps. A step larger than the remaining
			// angle snaps to 0 and returns, leaving m_steerAngle unchanged for that frame.
			if (!Mathf.Approximately(0f, steeringWheelsteerAngle))
			{
				deltaAngle = steeringWheelResetPosspeed * Time.deltaTime;
				if (Mathf.Abs(deltaAngle) > Mathf.Abs(steeringWheelsteerAngle))
				{
					steeringWheelsteerAngle = 0.0f;
					return;
				}
				else if (steeringWheelsteerAngle > 0f)
				{
					steeringWheelsteerAngle -= deltaAngle;
				}
				else
				{
					steeringWheelsteerAngle += deltaAngle;
				}
			}
		}

		m_steerAngle = -steeringWheelsteerAngle / steeringWheelMaximumsteerAngle;

	}


	private void OnGUI()
	{
		

		if (SteerDraw)
		{
			GUI.skin.label.fontSize = 12;
			GUI.skin.box.fontSize = 12;
			// The GUI matrix is saved and restored so the rotation applies only to the wheel
			// texture.
			Matrix4x4 backupMatrix = GUI.matrix;
			GUIUtility.RotateAroundPivot(-steeringWheelsteerAngle, steeringWheelTextureRect.center + steeringWheelPivotPos);
			// The texture is drawn only when UIManager's steer flag is set, the game panel is
			// active, and TimeMode is off.
			if (UIManager.Instance.steer && UIManager.Instance.PanelList[UIManager.Instance.GamePanel].activeInHierarchy && !MissionManager.instance.TimeMode)
			{
				GUI.DrawTexture(steeringWheelTextureRect, steeringWheelTexture);
			}

			GUI.matrix = backupMatrix;
		}
	}

	#endregion

	#region Raycast

	/// <summary>
	/// Searches across the whole scene for nearest colliders to ray.
	/// </summary>
	public float SphereRaycastOthers(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask = Physics.DefaultRaycastLayers)
	{
		// The colliders move to layer 2 during the cast, a layer the default mask skips.
		DisableCollidersRaycast();
		RaycastHit hit;
		// Returns the hit distance, or maxDistance on a miss, so callers always get a usable
		// length.
		bool Result = Physics.SphereCast(origin, radius, direction, out hit, maxDistance, layerMask);
		EnableCollidersRaycast();

		if (Result) return hit.distance;
		else return maxDistance;
	}

	/// <summary>
	/// Searches across the whole scene for nearest colliders to ray.
	/// </summary>
	public Vector3 RaycastOthers(Vector3 from, Vector3 to, int layerMask = Physics.DefaultRaycastLayers)
	{
		// The ray length equals the from-to distance, so the cast stops at `to`. The result is the
		// hit point, or `to` on a miss.
		Vector3 direction = to - from;
		DisableCollidersRaycast();
		RaycastHit hit;
		bool Result = Physics.Raycast(from, direction, out hit, direction.magnitude, layerMask);
		EnableCollidersRaycast();

		if (Result) return hit.point;
		else return to;

	}
	// The bus's own colliders, filled in Start
	Collider[] m_colliders = new Collider[0];
	int[] m_colLayers = new int[0];

	void DisableCollidersRaycast()
	{
		for (int i = 0, t = m_colliders.Length; i < t; i++)
		{
			GameObject go = m_colliders[i].gameObject;
			m_colLayers[i] = go.layer;
			go.layer = 0x2;
		}
	}

	void EnableCollidersRaycast()
	{
		// In reverse, so an object with several colliders gets back the layer its first one stored.
		for (int i = m_colliders.Length - 1; i >= 0; i--)
		{
			m_colliders[i].gameObject.layer = m_colLayers[i];
		}
	}
	#endregion
}
