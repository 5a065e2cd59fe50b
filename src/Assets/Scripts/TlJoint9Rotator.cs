/*
 * Turns about local negative Z by each change in Controlador's junta9.
 */
using UnityEngine;

public class TlJoint9Rotator : MonoBehaviour
{
	private GameObject go;
	private Controlador controlo;
	
	void Start ()
	{
		go = GameObject.Find ("GameManager");
		controlo = go.GetComponent<Controlador> ();
		
	}
	
	
	// Update is called once per frame
	void Update ()
	{

		
		if (controlo.junta9 - controlo.junta9last != 0) {
			transform.Rotate (new Vector3 (0, 0, -1), controlo.junta9 - controlo.junta9last);
			// Stored immediately, so any later reader of junta9 this frame sees zero change.
			controlo.junta9last = controlo.junta9;
		}              
		
		
	}
}
