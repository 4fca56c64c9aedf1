/*
 * Drives an EVP vehicle toward a target transform by writing steer, throttle, brake and handbrake
 * inputs every frame. Update first copies the five AIEventTrigger sensors into private flags.
 * FollowWaypoint then computes a proportional steer toward the target and calls AICalculation,
 * which overrides steering from the tight-turn sensors and applies throttle and brake rules in a
 * fixed order, so later rules win. A trigger tagged tagName switches a brake zone with its own
 * speed limit, and touching another car of this type shifts the aim point sideways for one second.
 */
using UnityEngine;

public class EdysTargetAI : MonoBehaviour
{
    public EVP.VehicleController m_vehicle;
    public EVP.VehicleCameraController cameraController;
    [Header("Follow AI")]
    public bool TargetFollow;
    public GameObject Target;
    public float maxRange;
    public Vector3 heading;
    public Vector3 distance;
    public Vector3 direction;

    [Header("Target Direction Math 2")]
    public Vector3 TargetDirection;
    [Space(5)]
    public float throttleInterval = 5;
    public float maxSpeed = 25;
    public float brakeZoneLimit = 10;
    [SerializeField]
    private Transform m_Target;
    private Rigidbody rb;

    [Header("Utility Target")]
    [SerializeField]
    private bool UtilityOn = true;

    [Header("AI Trigger")]
    [SerializeField]
    private bool TriggerUse = true;
    public AIEventTrigger LeftTurn;
    public AIEventTrigger RightTurn;
    public AIEventTrigger BrakeMidTurn;
    public AIEventTrigger LeftINTurn;
    public AIEventTrigger RightINTurn;

    private bool tightTurnRight;
    private bool sideTurnRight;
    private bool tightTurnLeft;
    private bool sideTurnLeft;
    private bool BrakeTurn;
    public string CarSpeed;

    private bool m_Driving = true;

    private Vector3 fwd;
    private float m_AvoidPathOffset = 0;
    private float m_AvoidOtherCarTime;
    private float m_AvoidOtherCarSlowdown;
    private EdysTargetAI otherAI;
    private Vector3 otherCarLocalDelta;
    private float otherCarAngle;

    [SerializeField]
    private string tagName = "Respawn";
    [SerializeField]
    private bool BrakeZone = false;
    // Use this for initialization
    void Start()
    {
       
        // Both branches take the Rigidbody from the vehicle's object, because FollowWaypoint reads
        // its velocity.
        if (!m_vehicle)
        {
            m_vehicle = GetComponent<EVP.VehicleController>();
            rb = m_vehicle.GetComponent<Rigidbody>();
        }
        else
        {
            rb = m_vehicle.GetComponent<Rigidbody>();
        }
        if (!cameraController) {
            cameraController = FindObjectOfType<EVP.VehicleCameraController>();
        }
        // Without an assigned Target, the camera controller's target is used, so a
        // VehicleCameraController with a target must exist when TargetFollow is set.
        if (TargetFollow && !Target) {

            Target = cameraController.target.gameObject;
        }
        if (TargetFollow) {
            m_Target = Target.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Sensors are sampled before steering so that FollowWaypoint and AICalculation see this
        // frame's trigger state.
        CalculateEvent();
        if (UtilityOn)
        {
            FollowWaypoint();
        }
        }

    void CalculateEvent()
    {
        // All five sensor references must be assigned, because each is read every frame.
        tightTurnRight = RightTurn.TriggerOn;
        tightTurnLeft = LeftTurn.TriggerOn;
        BrakeTurn = BrakeMidTurn.TriggerOn;
        sideTurnRight = RightINTurn.TriggerOn;
        sideTurnLeft = LeftINTurn.TriggerOn;

        CarSpeed = m_vehicle.speed.ToString();
    }

    void FollowWaypoint()
    {
        // With no target, or when m_Driving is false, nothing is written and the vehicle keeps its
        // previous inputs.
        if (m_Target == null || !m_Driving)
        {
    
        }
        else
        {
            fwd = transform.forward;
            // Above 10% of forward top speed, direction comes from velocity rather than the body's
            // facing, so a sliding car judges by where it is actually moving. For example, with
            // maxSpeedForward 30 this switches above 3.
            if (rb.velocity.magnitude > m_vehicle.maxSpeedForward * 0.1f)
            {
                fwd = rb.velocity;
            }
            float desiredAngle = Vector3.Angle(m_Target.forward, fwd);

            // targetAngle is the angle in degrees to the right of forward. steer is 0.1 per
            // degree, clamped to ±1: a target 5° to the right gives 0.5, anything past 10° gives
            // full lock, and the sign flips when the car is reversing.
            Vector3 targetPos = m_Target.position;
            // Inside the avoidance window set by OnCollisionStay, the aim point moves along the
            // target's right axis by m_AvoidPathOffset, which is ±0.1.
            if (Time.time < m_AvoidOtherCarTime)
            {
                targetPos += m_Target.right * m_AvoidPathOffset;
            }

            // calculate the local-relative position of the target, to steer towards
            Vector3 targetLocalPos = transform.InverseTransformPoint(targetPos);
            // work out the local angle towards the target
            float targetAngle = Mathf.Atan2(targetLocalPos.x, targetLocalPos.z) * Mathf.Rad2Deg;

            // Steer based on the direction to the waypoint
            float steer = Mathf.Clamp((targetAngle) * 0.1f, -1f, 1f) * Mathf.Sign(m_vehicle.speed);

            if (TriggerUse && !sideTurnRight && !sideTurnLeft && !tightTurnRight && !tightTurnLeft)
            {
                m_vehicle.steerInput = 0f;
            }


            // Steer vehicle
            m_vehicle.steerInput = steer;

            // Runs after the steer is written so sensor overrides win. It runs with TriggerUse off
            // too, since the throttle and speed rules live there.
            AICalculation();

           
        }
    }

    /// <summary>
    /// Rules run in order, and each can overwrite inputs set earlier: tight-turn steering,
    /// side-sensor handbrake, the timed brake-turn cycle, full throttle when every sensor is clear,
    /// the maxSpeed cut and finally the brake zone, which has the last say on throttle.
    /// </summary>
    void AICalculation()
    {
        
        if (TriggerUse)
        {
            // Only a one-sided hit steers. If both tight sensors fire, the computed steer stands.
            // A right hit forces full left (-1), and a left hit forces full right.
            if (tightTurnRight && !tightTurnLeft)
            {
                m_vehicle.steerInput = -1;
            }

            if (tightTurnLeft && !tightTurnRight)
            {
                m_vehicle.steerInput = 1;
            }
        }

        // Tests the throttle left from earlier frames, since this method has not yet written
        // throttle this frame. A side hit swaps drive for handbrake.
        if (m_vehicle.throttleInput > 0)
        {
            if (sideTurnRight || sideTurnLeft)
            {
                m_vehicle.throttleInput = 0;
                m_vehicle.handbrakeInput = 1;
                m_vehicle.brakeInput = 0;
            }
        }

        if (BrakeTurn)
        {

            // Repeats an 8-second cycle on the game clock. During phase 5 to 8 it reverses at full
            // throttle, and otherwise it holds the handbrake. For example, Time.time 13.5 gives
            // phase 5.5, so the car reverses.
            if (Time.time % 8 >= 5)
            {
                m_vehicle.throttleInput = -1;
                m_vehicle.handbrakeInput = 0;
                m_vehicle.brakeInput = 0;
            }
            else
            {
                m_vehicle.throttleInput = 0;
                m_vehicle.handbrakeInput = 1;
                m_vehicle.brakeInput = 0;
            }
        }

        // Full throttle is set only when every sensor is clear. Otherwise throttle keeps whatever
        // the earlier rules or frames left.
        if (!sideTurnRight && !sideTurnLeft && !tightTurnRight && !tightTurnLeft && !BrakeTurn)
        {
            m_vehicle.throttleInput = 1;
            m_vehicle.handbrakeInput = 0;
            m_vehicle.brakeInput = 0;


        }

        // Cuts throttle above maxSpeed but leaves the brakes alone, so the car coasts down.
        if (m_vehicle.speed > maxSpeed)
        {
            m_vehicle.throttleInput = 0;
        }

        // Inside a brake zone, above brakeZoneLimit the throttle is cut and light braking is
        // applied. At or below the limit it gets half throttle, and brakeInput is not reset here.
        if (BrakeZone)
        {
            if(m_vehicle.speed > brakeZoneLimit)
            {
                m_vehicle.throttleInput = 0.0f;
                m_vehicle.brakeInput = 0.2f;
            }
            else
            {
                m_vehicle.throttleInput = 0.5f;

            }
        }
      }

    void OnTriggerEnter(Collider col)
    {
        // A single flag rather than a count: leaving any tagged collider clears it.
        if (col.tag == tagName)
        {
            BrakeZone = true;
        }
    }
     void OnTriggerExit(Collider col)
    {
        if (col.tag == tagName)
        {
            BrakeZone = false;
        }
    }
    
    private void OnCollisionStay(Collision col)
    {
        // detect collision with other cars, so as to avoid them:
        if (col.rigidbody != null)
        {
            // Only bodies carrying another EdysTargetAI start avoidance, and each frame of contact
            // extends the one-second window.
            otherAI = col.rigidbody.GetComponent<EdysTargetAI>();
            if (otherAI != null)
            {
                // we'll try to avoid the other car for 1 second:
                m_AvoidOtherCarTime = Time.time + 1;

                // but only if the other car is in front
                if (Vector3.Angle(transform.forward, otherAI.transform.position - transform.position) < 90)
                {
                    m_AvoidOtherCarSlowdown = 0;
                }
                else
                {
                    m_AvoidOtherCarSlowdown = 1;
                }

                // and work out the direction in local-space to the other car, to get the 
                // direction that we should avoid being in
                otherCarLocalDelta = transform.InverseTransformPoint(otherAI.transform.position);
                otherCarAngle = Mathf.Atan2(otherCarLocalDelta.x, otherCarLocalDelta.z);
                // The offset points away from the other car. A car to the right has a positive
                // angle, which gives -0.1 and shifts the aim to the left.
                m_AvoidPathOffset = 0.1f * -Mathf.Sign(otherCarAngle);
            }
        }
    }
}
