using UnityEngine;

public class minFinger : MonoBehaviour
{

	public Transform target;
	private Camera camera;

	// Use this for initialization
	void Start ()
	{
		camera = GameObject.Find ("LeftEyeCam").GetComponent<Camera> ();
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		// Pixels count from the bottom-left; needs an active "LeftEyeCam" camera and an assigned
		// target.
		Vector3 screenPos = camera.WorldToScreenPoint (target.position);
		Debug.Log ("target is " + screenPos.x + " pixels from the left");
		Debug.Log ("target is " + screenPos.y + " pixels from the bottom");
		
	}
}
