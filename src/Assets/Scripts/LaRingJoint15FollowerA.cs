/*
 * Turns about local negative Z by one third of the frame's change in ControladorLA's junta15.
 */
using UnityEngine;

public class LaRingJoint15FollowerA : MonoBehaviour
{

	private GameObject go;
	private ControladorLA controlo;

	// Use this for initialization
	void Start ()
	{
		go = GameObject.Find ("GameManagerL");
		controlo = go.GetComponent<ControladorLA> ();
	}
	
	// Update is called once per frame
	void Update ()
	{


		if (controlo.junta15 - controlo.junta15last != 0) {
			transform.Rotate (new Vector3 (0, 0, -1), ((controlo.junta15 - controlo.junta15last) / 3f));
		}               
		  
	}

	void LateUpdate ()
	{
		// Runs after every Update, so each junta15 reader sees the same delta this frame.
		controlo.junta15last = controlo.junta15;
	}
}
