using UnityEngine;

public class LaJoint6Rotator : MonoBehaviour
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
		if (controlo.junta6 - controlo.junta6last != 0) {
			transform.Rotate (new Vector3 (0, 0, 1), controlo.junta6 - controlo.junta6last);
			// Turned about local +Z; storing junta6last keeps the same change from being applied
			// next frame.
			controlo.junta6last = controlo.junta6;
		}              
	}
}
