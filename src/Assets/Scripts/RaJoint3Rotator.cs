using UnityEngine;

public class RaJoint3Rotator : MonoBehaviour
{
	private GameObject go;
	private Controlador controlo;
	
	// Use this for initialization
	void Start ()
	{
		go = GameObject.Find ("GameManager");
		controlo = go.GetComponent<Controlador> ();
		
	}
	
	
	
	// Update is called once per frame
	void Update ()
	{
		if (controlo.junta3 - controlo.junta3last != 0) {
			transform.Rotate (new Vector3 (0, -1, 0), controlo.junta3 - controlo.junta3last);
			// Turned about local -Y; storing junta3last stops the same change repeating next
			// frame.
			controlo.junta3last = controlo.junta3;
		}              
	}
}
