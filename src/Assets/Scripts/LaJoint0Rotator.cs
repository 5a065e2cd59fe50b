using UnityEngine;

public class LaJoint0Rotator : MonoBehaviour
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
		if (controlo.junta0 - controlo.junta0last != 0) {
			transform.Rotate (new Vector3 (0, 0, -1), controlo.junta0 - controlo.junta0last);
			// Turned about local -Z; storing junta0last keeps the same change from being applied
			// next frame.
			controlo.junta0last = controlo.junta0;
		}              
	}
}
