/*
 * Turns about local negative Z by each change in ControladorLA's junta9.
 */
using UnityEngine;

public class LaThumbJoint9Rotator : MonoBehaviour
{

	private GameObject go;
	private ControladorLA controlo;
	
	// Use this for initialization
	void Start ()
	{
		go = GameObject.Find ("GameManagerL");
		controlo = go.GetComponent<ControladorLA> ();
	}
	
	void Update ()
	{

	
		if (controlo.junta9 - controlo.junta9last != 0) {
			transform.Rotate (new Vector3 (0, 0, -1), controlo.junta9 - controlo.junta9last);
			// Stored at once, so any later reader of junta9 this frame sees zero change.
			controlo.junta9last = controlo.junta9;
		}              


	}
}
