using UnityEngine;

public class Punch : MonoBehaviour
{
	private Animator anim;
	private int hitState;
	private int doPunchBool;
	
	void Awake ()
	{
		// Cache the animator component
		anim = GetComponent<Animator> ();
		// Cache the hash value of the "Hit" state of the base layer
		hitState = Animator.StringToHash ("Base Layer.Hit");
		// Cache the hash value for the "DoPunch" bool
		doPunchBool = Animator.StringToHash ("DoPunch");
	}
	
	/// <summary>
	/// Only an object leaving the trigger starts the punch; entering or staying does nothing.
	/// </summary>
	void OnTriggerExit (Collider other)
	{
		// When the trigger is activated by something exiting it, set the "DoPunch" bool
		// in the animator ON
		anim.SetBool (doPunchBool, true);
	}
	
	void Update ()
	{
		// Check if the current animator state is equal to the "Hit" state. If it is, we
		// set the "DoPunch" bool to OFF to avoid the animation from looping.
		if (anim.GetCurrentAnimatorStateInfo (0).nameHash == hitState) {
			anim.SetBool (doPunchBool, false);
		}
	}
}
