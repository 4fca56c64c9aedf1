/*
 * Empty behaviour: Start and Update do nothing.
 */
using UnityEngine;

public class CarAI : MonoBehaviour {

    void Start () {
	
	}
	
	void Update () {
	
	}
}
