/*
 * Turns about local negative Z by half of each frame's change in Controlador's junta10.
 */
using UnityEngine;

public class TlJoint10FollowerB : MonoBehaviour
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
		if (controlo.junta10 - controlo.junta10last != 0) {
			transform.Rotate (new Vector3 (0, 0, -1), ((controlo.junta10 - controlo.junta10last) / 2f));
		}              
		
	}
	
	void LateUpdate ()
	{
		// Runs after all Updates so both followers read the same junta10 delta.
		controlo.junta10last = controlo.junta10;
		

	}
}
