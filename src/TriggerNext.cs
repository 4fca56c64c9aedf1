/*
 * Turns this object's box collider into a seating or drop zone that fills the Passanger list. With
 * Sit set, an entering SinglePlayer takes the next SittingPosition and is snapped there with clip
 * 4, and the seat count drives the truck's door and the UI panel. With StopDrop set, an entering
 * SObjController is only given the next seat as its target, and the count drives level completion
 * and door closing.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TriggerNext : MonoBehaviour
{
    public int ClipTrigg = 1;
    public GameObject Next;

    public bool Sit;
    public bool StopDrop;
    int DropPassCount;

    [SerializeField] bool DebugTest;
    [SerializeField] int count=5;

    public List<GameObject> SittingPosition;
    public List<GameObject> Passanger;

    Collider m_ObjectCollider;

    int i;

    #region Subscription

    void OnEnable()
    {
        Passanger.Clear();
    }

    void OnDisable()
    {
        Passanger.Clear();
    }

    #endregion
    /// <summary>
    /// When the last child leaves, the list is emptied so seating restarts from the first seat.
    /// </summary>
    void OnTransformChildrenChanged()
    {
        if (transform.childCount == 0)
        {
            Passanger.Clear();
        }
    }

    void Start()
    {
        // RequireComponent guarantees the collider, and forcing isTrigger makes OnTriggerEnter
        // fire instead of a physical collision.
        m_ObjectCollider = GetComponent<Collider>();
        // Make sure that the collider is a trigger
        if (!m_ObjectCollider.isTrigger)
        {
            m_ObjectCollider.isTrigger = true;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.GetComponent<SinglePlayer>() && Sit)
        {
            // After Add, Count - 1 is the new passenger's seat index: with two seated, the third
            // goes to SittingPosition[2].
            if(Passanger.Count < SittingPosition.Count)
            {
                Passanger.Add(other.gameObject);
                Passanger[Passanger.Count - 1].GetComponent<SObjController>().target = SittingPosition[Passanger.Count - 1].transform;

                Passanger[Passanger.Count - 1].gameObject.transform.position = SittingPosition[Passanger.Count - 1].transform.position;

                Passanger[Passanger.Count - 1].gameObject.transform.rotation = SittingPosition[Passanger.Count - 1].transform.rotation;
                Passanger[Passanger.Count - 1].GetComponent<SinglePlayer>().ClipNum = 4;


            }
            else
            {
                // When every seat is taken the list restarts, so the newcomer takes seat 0.
                Passanger.Clear();
                Passanger.Add(other.gameObject);
                Passanger[Passanger.Count - 1].GetComponent<SObjController>().target = SittingPosition[Passanger.Count - 1].transform;
                Passanger[Passanger.Count - 1].gameObject.transform.position = SittingPosition[Passanger.Count - 1].transform.position;

                Passanger[Passanger.Count - 1].gameObject.transform.rotation = SittingPosition[Passanger.Count - 1].transform.rotation;
                Passanger[Passanger.Count - 1].GetComponent<SinglePlayer>().ClipNum = 4;
            }

            // With AutoDoor, a seated passenger opens the door while fewer than count are seated.
            if(MissionManager.instance.PlayerIns.GetComponent<ManagerOnTruck>().AutoDoor)
            {
                if (!MissionManager.instance.PlayerIns.GetComponent<ManagerOnTruck>().DoorOn)
                {
                    if (Passanger.Count < count)
                    {
                        MissionManager.instance.PlayerIns.GetComponent<ManagerOnTruck>().DoorOn = true;
                    }
                }
            }

            // count defaults to 5. Under AutoDoor, the fifth seated passenger hides the passenger
            // view, sets DoorOn false and returns to the game panel and passenger camera;
            // otherwise it shows the Drop panel.
            if (Passanger.Count == count)
            {
                if (MissionManager.instance.PlayerIns.GetComponent<ManagerOnTruck>().AutoDoor)
                {
                    MissionManager.instance.PlayerIns.GetComponent<ManagerOnTruck>().PassangerView.SetActive(false);
                    MissionManager.instance.PlayerIns.GetComponent<ManagerOnTruck>().DoorOn = false;
                    UIManager.Instance.SetPanel("GamePanel");
                    MissionManager.instance.PassangerCamera();
                   
                }
                else
                {
                    UIManager.Instance.SetPanel("Drop");
                }
            }


        }

        // This block is separate from the Sit block, so with both flags set one entry can run
        // both.
        if (other.gameObject.GetComponent<SObjController>() && StopDrop)
        {
           

            if (Passanger.Count < SittingPosition.Count)
            {




                Passanger.Add(other.gameObject);
                // Only the target is set here, and the passenger's SObjController then walks it to
                // the seat.
                Passanger[Passanger.Count - 1].GetComponent<SObjController>().target = SittingPosition[Passanger.Count - 1].transform;
                if (DebugTest)
                {
                    Debug.Log("Passanger index = " + (Passanger.Count - 1));
                }


            }
            else
            {
                Passanger.Clear();
                Passanger.Add(other.gameObject);
            }

            if (MissionManager.instance.PlayerIns.GetComponent<ManagerOnTruck>().DoorOn)
            {
                

                // While the door is on, the second drop completes the level and the fourth or any
                // later one closes the door.
                if (Passanger.Count == 2)
                {
                    MissionManager.instance.LevelCompleteData();


                }

                if (Passanger.Count >= 4)
                {
                    MissionManager.instance.PlayerIns.GetComponent<ManagerOnTruck>().DoorOn = false;
                }
            }

            if(DropPassCount < 0)
            {
                DropPassCount = 0;

            }


        }
    }
}
