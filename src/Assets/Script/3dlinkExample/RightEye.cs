using UnityEngine;

public class RightEye : MonoBehaviour
{
	
	// Use this for initialization
	void Awake ()
	{
		// Frame-rate request; whichever script sets targetFrameRate last wins, such as
		// iCubControl's 2000.
		Application.targetFrameRate = 1000;
	}
		
	void Start ()
	{
		
	}

	void Update ()
	{


	}
}
