/*
 * Turns about local negative Z by half of Controlador's junta14 change; a change of 10 gives 5
 * degrees.
 */
using UnityEngine;

public class MlJoint14FollowerA : MonoBehaviour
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
		if (controlo.junta14 - controlo.junta14last != 0) {
			transform.Rotate (new Vector3 (0, 0, -1), (controlo.junta14 - controlo.junta14last) / 2f);
		}              
		
	}
	
	void LateUpdate ()
	{
		// Runs after all Updates so both followers read the same delta.
		controlo.junta14last = controlo.junta14;
		

		
	}
}
