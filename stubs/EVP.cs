// Stand-in for the vehicle physics package (EVP): the vehicle's input fields and its speed, and
// the camera controller's target. It drives nothing; the speed is read off the Rigidbody.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public float steerInput;
        public float throttleInput;
        public float brakeInput;
        public float handbrakeInput;
        public float maxSpeedForward = 27.78f;

        /// <summary>
        /// The Rigidbody's velocity along the vehicle's forward; negative when reversing.
        /// </summary>
        public float speed
        {
            get { return Vector3.Dot(GetComponent<Rigidbody>().velocity, transform.forward); }
        }
    }

    public class VehicleCameraController : MonoBehaviour
    {
        public Transform target;
    }
}
