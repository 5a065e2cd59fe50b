/*
 * Each frame renders the camera into a new 320×240 render texture, reads it into a Texture2D kept
 * as atexture, and saves it as a JPEG through an Emgu image.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices.ComTypes;

using Emgu;
using Emgu.CV;
using Emgu.CV.Structure;
using Emgu.Util;
public class CamOlhoEsq : MonoBehaviour {
	
	public Texture2D atexture;

	public static int resWidth=320; 
	public static int resHeight = 240;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        RenderTexture rt = new RenderTexture(resWidth, resHeight, 24, RenderTextureFormat.ARGB32);
        GetComponent<Camera>().targetTexture = rt;
        Texture2D screenShot = new Texture2D(resWidth,resHeight, TextureFormat.RGB24, false);
      

        GetComponent<Camera>().Render();
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, resWidth,resHeight), 0, 0);
       

        
        GetComponent<Camera>().targetTexture = null;
        RenderTexture.active = null;
 
        // The render texture and the previous atexture are destroyed each frame, so only the
        // latest capture is kept.
        Destroy(rt);
        Destroy(atexture);
        atexture=screenShot;

        Color32[] pixels = screenShot.GetPixels32();
    

        byte[, ,] buffer = new byte[resHeight, resWidth,3];

       int q = 0;
        // GetPixels32 lists rows bottom first, so the buffer is filled from its last row upward to
        // give a top-first image, with bytes in Bgr order.
        for (int j = resHeight - 1; j >= 0; --j)
        {
            for (int i = 0; i < resWidth; ++i)
            {
               

                    buffer[j, i, 0] = pixels[q].b;
                    buffer[j, i, 1] = pixels[q].g;
                    buffer[j, i, 2] = pixels[q].r;
                    q++;


             
            }
           
        }
        Image<Bgr, Byte> Imagem = new Image<Bgr, byte>(buffer);

        Imagem.Save("C:\\Users\\jdoe_000\\Desktop\\picture2.jpg");
        Imagem.Dispose();

	}
}
