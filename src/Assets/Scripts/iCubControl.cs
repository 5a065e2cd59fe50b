/*
 * Spins this object about world up by junta0 degrees every frame, with junta0 set by an on-screen
 * slider.
 */
using UnityEngine;

public class iCubControl : MonoBehaviour
{
	public float junta0 = -25;
	public float junta1 = 20;
	public float junta2;
	public float junta3 = 50;
	public float junta4;
	public float junta5;
	public float junta6;
	

	
	void Awake ()
	{
		Application.targetFrameRate = 2000;
		print ("Awake called.");
	}

	void Start ()
	{
		print ("Start called.");
	}
	
	// Update is called once per frame
	void Update ()
	{
		//control da junta torso dorsal
		transform.Rotate (Vector3.up, junta0);
	}
	
	void OnGUI ()
	{
		// The slider keeps junta0 between -95 and 10.
		junta0 = GUI.HorizontalSlider (new Rect (25, 25, 100, 20), junta0, -95.0f, 10.0f);
		
		
		
	}
}
