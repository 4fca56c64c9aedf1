using UnityEngine;

public class AnimatorIkCall : MonoBehaviour {
	
	//foot position multiplier
	public float leftFootPositionWeight;
	public float leftFootRotationWeight;		
	
	//final position
	public Transform leftFootObj;
	

	//Animator
	private Animator animator;
	/// <summary>
	/// An Animator must be on this GameObject, or animator stays null.
	/// </summary>
	private void Start () {
		//assigning animator component
		animator = GetComponent<Animator>();

	}

}
