/*
 * Turns about local negative Z by one third of each frame's change in Controlador's junta15.
 */
using UnityEngine;

public class RilJoint15FollowerB : MonoBehaviour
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
		if (controlo.junta15 - controlo.junta15last != 0) {
			transform.Rotate (new Vector3 (0, 0, -1), ((controlo.junta15 - controlo.junta15last) / 3f));
		}              
		
	}
	
	void LateUpdate ()
	{
		// Set in LateUpdate, after all Updates, so every follower reads the same delta.
		controlo.junta15last = controlo.junta15;

		
	}
}
