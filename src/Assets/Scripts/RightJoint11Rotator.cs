using UnityEngine;

public class RightJoint11Rotator : MonoBehaviour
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
		if (controlo.junta11 - controlo.junta11last != 0) {
			transform.Rotate (new Vector3 (0, 0, -1), controlo.junta11 - controlo.junta11last);
			// Written in Update right after turning, so the same change of junta11 is never
			// applied twice.
			controlo.junta11last = controlo.junta11;
		}              
		
		
	}
}
