/*
 * Turns about local positive Y by each change in Controlador's junta8.
 */
using UnityEngine;

public class TlJoint8Rotator : MonoBehaviour
{
	private GameObject go;
	private Controlador controlo;
	
	void Start ()
	{
		go = GameObject.Find ("GameManager");
		controlo = go.GetComponent<Controlador> ();
		
	}
	
	

	void Update ()
	{
		if (controlo.junta8 - controlo.junta8last != 0) {
			transform.Rotate (new Vector3 (0, 1, 0), controlo.junta8 - controlo.junta8last);
			// Stored immediately, so any later reader of junta8 this frame sees zero change.
			controlo.junta8last = controlo.junta8;
		}              
		
	}
}
