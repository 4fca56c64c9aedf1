/*
 * Draws editor gizmos that show where the surface of a collider comes nearest to a target
 * transform. It prefers a Collider on this object and otherwise uses the one assigned in the
 * inspector. It draws a solid sphere at the target and a wire sphere at the nearest point.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowClosestPoint : MonoBehaviour
{
    public Transform location;
    public Collider collider;
    public Vector3 closestPoint;
    [SerializeField]
    private bool DebugOn;
	public void OnDrawGizmos()
    {
       // An attached collider overrides whatever was assigned to the field.
       if(GetComponent<Collider>())
       {
            collider = GetComponent<Collider>();
        }
       if(!collider)
        { return; }

        if (collider) 
        {
            // Collider.ClosestPoint returns the position itself when it lies inside the collider.
            closestPoint = collider.ClosestPoint(location.position);
            if (DebugOn)
            {
                Debug.Log(closestPoint);
            }

                Gizmos.DrawSphere (location.position, 1.0f);
                Gizmos.DrawWireSphere (closestPoint, 1.0f);
            
        }

       
    }
}
