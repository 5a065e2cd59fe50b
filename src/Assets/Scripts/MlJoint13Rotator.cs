/*
 * Turns about local negative Z by each change in Controlador's junta13.
 */
using UnityEngine;

public class MlJoint13Rotator : MonoBehaviour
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
		
		
		if (controlo.junta13 - controlo.junta13last != 0) {
			transform.Rotate (new Vector3 (0, 0, -1), (controlo.junta13 - controlo.junta13last));
			// Stored immediately, so any later reader of junta13 this frame sees zero change.
			controlo.junta13last = controlo.junta13;
		}              
		
		
	}
}
