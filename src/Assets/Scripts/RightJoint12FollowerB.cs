/*
 * Turns about local negative Z by half of each frame's change in Controlador's junta12.
 */
using UnityEngine;

public class RightJoint12FollowerB : MonoBehaviour
{
	private GameObject go;
	private Controlador controlo;
	
	// Use this for initialization
	void Start ()
	{
		go = GameObject.Find ("GameManager");
		controlo = go.GetComponent<Controlador> ();
		
	}
	
	void Update ()
	{
		if (controlo.junta12 - controlo.junta12last != 0) {
			transform.Rotate (new Vector3 (0, 0, -1), (controlo.junta12 - controlo.junta12last) / 2f);
		}              
		
	}
	
	void LateUpdate ()
	{
		// Runs after all Updates so both followers read the same junta12 delta.
		controlo.junta12last = controlo.junta12;
		
	}
}
