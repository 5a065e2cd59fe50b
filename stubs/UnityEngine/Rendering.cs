// Stands in for Unity's Material, Renderer and GL immediate mode. Nothing is drawn: GL keeps the
// vertices given in the current frame, so that a host can see what would have been drawn.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture;
		public readonly int passCount;

		public Material (string contents)
		{
			passCount = Regex.Matches (contents, @"\bPass\s*\{").Count;
		}

		public bool SetPass (int pass)
		{
			return pass < passCount;
		}
	}

	public class Renderer : Component
	{
		Material shared;

		// never null, as in Unity, where a renderer always has a material
		public Material material {
			// This gives the shared material itself, while Unity's material gives a copy for each
			// renderer.
			get { return shared ?? (shared = new Material ("")); }
			set { shared = value; }
		}
	}

	public static class GL
	{
		public const int QUADS = 7;
		public static readonly List<Vector3> vertices = new List<Vector3> ();

		public static void PushMatrix ()
		{
		}

		public static void PopMatrix ()
		{
		}

		public static void LoadOrtho ()
		{
		}

		public static void Begin (int mode)
		{
		}

		public static void End ()
		{
		}

		public static void TexCoord (Vector3 v)
		{
		}

		public static void Vertex3 (float x, float y, float z)
		{
			vertices.Add (new Vector3 (x, y, z));
		}
	}
}
