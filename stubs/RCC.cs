// Stand-in for the car controller package (RCCCarControllerV2, RCCCamManager1): the controller's
// steering-wheel switch and the camera manager's target. It drives nothing.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool steeringWheelControl;
}

public class RCCCamManager1 : MonoBehaviour
{
    public Transform target;
}
