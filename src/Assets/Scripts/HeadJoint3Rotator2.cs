/*
 * Turns this object about local negative Z by each change in ControladorLA's Hj3, then records Hj3
 * as already applied.
 */
using UnityEngine;

public class HeadJoint3Rotator2 : MonoBehaviour
{

	private GameObject go;
	private ControladorLA controlo;
	
	void Start ()
	{
		go = GameObject.Find ("GameManagerL");
		controlo = go.GetComponent<ControladorLA> ();
		
	}
	
	
	void Update ()
	{
		if (controlo.Hj3 - controlo.Hj3last != 0) {
			transform.Rotate (new Vector3 (0, 0, -1), controlo.Hj3 - controlo.Hj3last);
			controlo.Hj3last = controlo.Hj3;
		}              
		
	}
}
