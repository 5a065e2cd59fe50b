using UnityEngine;

public class CameraView : MonoBehaviour {
    public int id = -1;

	// Use this for initialization
	void Start () {
       
        // Start needs the camera to have a target texture set.
        id = GetComponent<Camera>().targetTexture.GetNativeTextureID();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
