/*
 * Counts the colliders inside this trigger volume and keeps TriggerOn true while at least one
 * counted collider is present. Objects on IgnoreLayer, objects tagged TagNameIgnore and objects
 * with a LoadUnLoad component are not counted. EdysTargetAI reads TriggerOn every frame as a turn
 * or brake sensor.
 */
using UnityEngine;

public class AIEventTrigger : MonoBehaviour
{
    public enum TriggerType
    {
        Enter,
        Stay,
        Exit
    }
    public LayerMask IgnoreLayer;
    public string TagNameIgnore;
    public int ObjCount;
    public bool TriggerOn;
    public TriggerType ActiveTrigger;
    void OnEnable()
    {
        // Each enabled period starts with an empty count and the flag cleared.
        ObjCount = 0;
        TriggerOn = false;
    }
    void OnDisable()
    {
        ObjCount = 0;
        TriggerOn = false;
    }
    void OnTriggerEnter(Collider other)
    {
        // Shifts 1 by the layer index to test mask membership. For example, layer 8 gives 256,
        // which is nonzero here only if bit 8 of IgnoreLayer is set.
        if ((IgnoreLayer & (1 << other.gameObject.layer)) != 0)
        {

        }
        else if (other.gameObject.tag == TagNameIgnore)
        {

        }
        else if (other.gameObject.GetComponent<LoadUnLoad>())
        {

        }
        else
        {
            ObjCount++;
        }

        if (ObjCount > 0)
        {
            TriggerOn = true;

        }
    }

    void OnTriggerExit(Collider other)
    {
        if ((IgnoreLayer & (1 << other.gameObject.layer)) != 0)
        {

        }
        else if (other.gameObject.tag == TagNameIgnore)
        {

        }
        else if (other.gameObject.GetComponent<LoadUnLoad>())
        {

        }
        else
        {
            ObjCount--;
        }

        // Clamps at zero so that more exits than counted enters cannot make the count negative.
        if (ObjCount <= 0)
        {
            ObjCount = 0;
            TriggerOn = false;
        }
    }
}
