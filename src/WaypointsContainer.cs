/*
 * Holds an ordered list of waypoints and draws it in the editor as spheres joined by green lines,
 * plus a closing line from the last point back to the first. When ForAnimation is set, drawing
 * also links each waypoint's TriggerNext to the one after it. Start then adds a kinematic,
 * gravity-free Rigidbody to this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaypointsContainer : MonoBehaviour {

	public List<Transform> waypoints = new List<Transform>();
	public bool ForAnimation;
	void OnDrawGizmos()
	{


        for (int i = 0; i < waypoints.Count; i++)
        {
            // Each waypoint gets a translucent cyan solid sphere with radius 0.5 and a wire sphere
            // with radius 2.
            Gizmos.color = new Color(0f, 1f, 1f, .3f);
            Gizmos.DrawSphere(waypoints[i].transform.position,0.5f);
			Gizmos.DrawWireSphere (waypoints [i].transform.position, 2f);
            if (i < waypoints.Count - 1)
            { 
            // Both ends must exist; a null entry breaks the line at that point.
            if (waypoints[i]&& waypoints[i+1] && waypoints.Count > 0)
            {
                Gizmos.color = Color.green;
                if (i < waypoints.Count - 1)
                {
                    Gizmos.DrawLine(waypoints[i].position, waypoints[i + 1].position);
                }
                // True for every i below Count-2, so the closing line needs at least three
                // waypoints and is drawn again on each of those passes.
                if (i < waypoints.Count - 2)
                {
                    Gizmos.DrawLine(waypoints[waypoints.Count - 1].position, waypoints[0].position);
                }
            }
                }
        }
		if (ForAnimation) {
			for (int i = 0; i < waypoints.Count; i++) {
				// The last waypoint is not linked, and every other waypoint must have a
				// TriggerNext component.
				if (i < waypoints.Count && i< waypoints.Count-1) {
				 waypoints[i].GetComponent<TriggerNext>().Next = waypoints[i+1].gameObject;
			}
				}
		}
	}

	void Start()
	{
		if(ForAnimation)
		{
			// Kinematic and gravity-free, so physics does not move the object.
			Rigidbody body = this.gameObject.AddComponent<Rigidbody> ();
			body.isKinematic = true;
			body.useGravity = false;
		}
	}
}
