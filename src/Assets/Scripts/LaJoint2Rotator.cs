using UnityEngine;

public class LaJoint2Rotator : MonoBehaviour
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
		if (controlo.junta2 - controlo.junta2last != 0) {
			transform.Rotate (new Vector3 (0, -1, 0), controlo.junta2 - controlo.junta2last);
			// Turned about local -Y; storing junta2last keeps the same change from being applied
			// next frame.
			controlo.junta2last = controlo.junta2;
		}              
	}
}
