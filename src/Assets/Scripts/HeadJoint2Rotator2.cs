/*
 * Turns this object about local negative Z by each change in ControladorLA's Hj2, then records Hj2
 * as already applied.
 */
using UnityEngine;

public class HeadJoint2Rotator2 : MonoBehaviour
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
		if (controlo.Hj2 - controlo.Hj2last != 0) {
			transform.Rotate (new Vector3 (0, 0, -1), controlo.Hj2 - controlo.Hj2last);
			controlo.Hj2last = controlo.Hj2;
		}              
		
	}
}
