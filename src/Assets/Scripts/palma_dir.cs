using UnityEngine;

public class palma_dir : MonoBehaviour
{
	public float junta6;
	public float junta6last;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void OnGUI ()
	{
		// OnGUI can run several times per frame, so this copy may repeat.
		junta6last = junta6;
		
		
		
	}
}
