/*
 * Turns this object about its local negative Z axis by each change in ControladorLA's Hj1, then
 * records Hj1 as applied.
 */
using UnityEngine;

public class HeadJoint1Rotator2 : MonoBehaviour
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
		if (controlo.Hj1 - controlo.Hj1last != 0) {
			transform.Rotate (new Vector3 (0, 0, -1), controlo.Hj1 - controlo.Hj1last);
			controlo.Hj1last = controlo.Hj1;
		}              
		
	}
	
	
	
}
