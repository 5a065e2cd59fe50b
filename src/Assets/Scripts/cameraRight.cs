/*
 * Cycles the camera's output through a ring of 200 render textures, one per frame, and once
 * collects their native pointers.
 */
using UnityEngine;

public class cameraRight : MonoBehaviour
{

	public RenderTexture[] ListaTexturas = new RenderTexture[200];
	public int NativeTextureId;
	public System.IntPtr[] NativeTexturePtrs = new System.IntPtr[200];
	bool one = true;
	public int TextureIndex;
	int count;

	void Start ()
	{
		NativeTextureId = camera.targetTexture.GetNativeTextureID ();


		// Each texture is 640x240 with a 24-bit depth buffer.
		for (int pos = 0; pos < 200; pos++)
			ListaTexturas [pos] = new RenderTexture (640, 240, 24, RenderTextureFormat.ARGBHalf);


		
	}

	// Update is called once per frame
	void Update ()
	{

		
		// count stops at 255, so the branch at 250 runs only once.
		if (count < 255)
			count++;
	
		if (count == 250) {
			TextureIndex = 0;
			for (int pos = 0; pos < 200; pos++)
				NativeTexturePtrs [pos] = ListaTexturas [pos].GetNativeTexturePtr ();


			
		} else {
			camera.targetTexture = ListaTexturas [TextureIndex];
			
			TextureIndex = TextureIndex + 1;
			// Wraps the ring; index 199 plus 1 becomes 0.
			TextureIndex = TextureIndex % 200;
		}


	}
}
