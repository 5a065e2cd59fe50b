/*
 * Turns this object about local negative Z by each change in ControladorLA's Hj0, then records Hj0
 * as already applied.
 */
using UnityEngine;

public class Head_T0L : MonoBehaviour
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
		if (controlo.Hj0 - controlo.Hj0last != 0) {
			transform.Rotate (new Vector3 (0, 0, -1), controlo.Hj0 - controlo.Hj0last);
			controlo.Hj0last = controlo.Hj0;
		}              

	}



}
