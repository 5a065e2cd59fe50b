/*
 * Every frame, loads a picture from disk, converts it to grayscale, and thresholds it so pixels
 * above 100 become 255 and the rest 0.
 */
using UnityEngine;
using Emgu.CV;
using Emgu.CV.Structure;


public class ImageThresholdTester : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		
		
		
	}
	
	// Update is called once per frame
	void Update ()
	{


		Image<Bgr, byte> im =new Image<Bgr, byte>("C:\\Users\\example_user\\Desktop\\IMG264.jpg");


		
		Image<Gray, byte> grey = im.Convert<Gray, byte> ();
		Image<Gray, byte> prepimg = grey.ThresholdBinary (new Gray (100), new Gray (255));

		prepimg.Save("C:\\Users\\example_user\\Desktop\\picture3.jpg");
		// The three images are disposed so their native memory is freed each frame.
		im.Dispose ();
		grey.Dispose ();
		prepimg.Dispose ();


		
	}
}
