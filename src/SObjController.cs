/*
 * Drives a passenger toward a target transform and picks its animation clip number. While FollowOn
 * is set and a target exists, Update calls CheckTargetDis. That method steps the object toward the
 * target, faces it, and on arrival snaps to the target and sets SinglePlayer.ClipNum.
 * StartPassage, the debug P key, this object's trigger entries and TriggerNext zones all write the
 * shared target field.
 */
using UnityEngine;
using DG.Tweening;

public class SObjController : MonoBehaviour
{
   public Transform target;
	public bool FollowOn;
    public bool FollowOnDrop;
    [SerializeField] float dis;
    public float speed = 20f;
    [SerializeField] float disArea = 0.2f;
    void OnEnable()
    {
        if(!target)
        {
        }

    }
    void Update()
   {

        // --- for debug test passanger
        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.O))
        {
            FollowOn = !FollowOn;
        }
        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.P))
        {
            // The P key picks the first child of the player's Follow or FollowDrop object, chosen
            // by FollowOnDrop, or the player transform when that object is unset.
            if(!FollowOnDrop)
            {
                if(MissionManager.instance.PlayerIns.GetComponent<ManagerOnTruck>().Follow)
                    target = MissionManager.instance.PlayerIns.GetComponent<ManagerOnTruck>().Follow.transform.GetChild(0);
                else
                    target = MissionManager.instance.PlayerIns.transform;
            }
            else
            {
                if (MissionManager.instance.PlayerIns.GetComponent<ManagerOnTruck>().FollowDrop)
                    target = MissionManager.instance.PlayerIns.GetComponent<ManagerOnTruck>().FollowDrop.transform.GetChild(0);
                else
                    target = MissionManager.instance.PlayerIns.transform;
            }
        }
        // --- test secton finished ---------


        // ---- starting section----------

        if (FollowOn && target)
        {
            CheckTargetDis();
        }
   }

    private void CheckTargetDis()
    {
        // Moving first means the distance below is measured after this frame's step.
        FollowPath();

        dis = Vector3.Distance(transform.position, target.transform.position);

        transform.LookAt(target);

        // --- fix issue to the target ---- 
        if (dis <= disArea && !target.GetComponent<TriggerNext>())
        {
            GetComponent<SinglePlayer>().ClipNum = 5;
            transform.position = target.position;
            transform.rotation = target.rotation;
            FollowOn = false;
            if (MissionManager.instance.PlayerIns.GetComponent<ManagerOnTruck>().AutoDoor)
            {
                Destroy(gameObject,5);
            }
        }
        else if (dis <= disArea && target.GetComponent<TriggerNext>().ClipTrigg != 4)
        {
            GetComponent<SinglePlayer>().ClipNum = 5;
            transform.position = target.position;
            transform.rotation = target.rotation;
        }

        // The clip ends as 4 on arrival at a ClipTrigg 4 zone, where only the rotation is copied,
        // and as 2 in every other frame.
        if (target && target.GetComponent<TriggerNext>())
        {
            if (target.GetComponent<TriggerNext>().ClipTrigg == 4 && dis <= disArea)
            {
                GetComponent<SinglePlayer>().ClipNum = target.GetComponent<TriggerNext>().ClipTrigg;
                transform.rotation =target.rotation;
            }
            else
            {
                GetComponent<SinglePlayer>().ClipNum = 2;
            }

        }
       
    }

    public void FollowPath()
    {
        // At speed 20 and a 0.02 s frame the step is 0.4 units, and MoveTowards never overshoots
        // the target.
        float range = speed * Time.deltaTime;

        transform.position = Vector3.MoveTowards(transform.position, target.position, range);
    }

    void OnTriggerEnter(Collider other)
    {
        // A "Follow" collider without a TriggerNext has no Next, so the passenger is parented to
        // it below.
        if (other.name == "Follow" || other.GetComponent<TriggerNext>())
        {
           if(other.GetComponent<TriggerNext>() && other.GetComponent<TriggerNext>().Next)
            {
                target = other.GetComponent<TriggerNext>().Next.transform;
            }
            else
            {
                // Without a Next, the passenger is parented to the collider's object and moves
                // with it.
                transform.parent = other.gameObject.transform;
            }
          
        }
    }

    public void StartPassage()
    {
        {

            if (!FollowOnDrop)
            {
                // The matching Follow or FollowDrop must be assigned before this is called, unlike
                // on the P key path.
                target = MissionManager.instance.PlayerIns.GetComponent<ManagerOnTruck>().Follow.transform.GetChild(0);
            }
            else
            {
                target = MissionManager.instance.PlayerIns.GetComponent<ManagerOnTruck>().FollowDrop.transform.GetChild(0);
            }
            FollowOn = true;
        }

    }



}
