using UnityEngine;


/// <summary>
/// Holds no state and its Start does nothing, so attaching it changes nothing.
/// </summary>
public class ScreenShot : MonoBehaviour
{
	
	
	
	// Use this for initialization
	void Start ()
	{
		
	
	}
	

}
