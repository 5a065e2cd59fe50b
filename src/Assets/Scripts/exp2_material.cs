using UnityEngine;


public class exp2_material : MonoBehaviour
{
	
	
	
	
	
	// Use this for initialization
	void Start ()
	{
		
		
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// This shows the right eye's first texture, at index 0.
		renderer.material.mainTexture = GameObject.Find("RightEyeCam").GetComponent<cameraRight>().ListaTexturas[0];

	}
	
	
}
