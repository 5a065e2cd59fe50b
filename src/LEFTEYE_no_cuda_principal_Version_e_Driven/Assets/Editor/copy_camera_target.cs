/*
 * After the camera renders, draws a full-screen quad using a material built from inline shader
 * source that samples _CameraNormalsTexture.
 */
using UnityEngine;
using UnityEditor;
 
    public class CaptureNormals : MonoBehaviour
{
        private Material mat;
   
        void OnPostRender()
            {
               
               
            // The material is created on the first call and then reused.
            if (!mat)
                {
                mat = new Material("Shader \"Hidden/SetAlpha\" {" + "SubShader {" + "    Pass {" + "        ZTest Always Cull Off ZWrite Off" + "        SetTexture [_CameraNormalsTexture] { combine texture }" + "    }" + "    }" + "}");
                }
       
            GL.PushMatrix();
            // LoadOrtho maps 0..1 onto the screen, so the quad from (0,0) to (1,1) covers the
            // whole view; PushMatrix and PopMatrix restore the previous matrices.
            GL.LoadOrtho();
            
            for (int i = 0; i < mat.passCount; ++i)
                {
                mat.SetPass(i);
                GL.Begin(GL.QUADS);
                GL.TexCoord(new Vector3(0, 0, 0)); GL.Vertex3(0, 0, 0.1f);
                GL.TexCoord(new Vector3(1, 0, 0)); GL.Vertex3(1, 0, 0.1f);
                GL.TexCoord(new Vector3(1, 1, 0)); GL.Vertex3(1, 1, 0.1f);
                GL.TexCoord(new Vector3(0, 1, 0)); GL.Vertex3(0, 1, 0.1f);
                GL.End();
                }
            GL.PopMatrix();
            }
   
   
}
