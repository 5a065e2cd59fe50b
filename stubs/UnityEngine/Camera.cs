// Stands in for Unity's Camera and textures. The renderer is not rebuilt: rendering a camera only
// clears its targetTexture to its backgroundColor. Every texture keeps its pixels as RGBA bytes,
// bottom row first, pinned for its life.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
		public float fieldOfView = 60;
		public Color backgroundColor = new Color (0.19f, 0.3f, 0.47f, 0);

		public void Render ()
		{
			if (targetTexture != null)
				MemoryMarshal.Cast<byte, Color32> (targetTexture.pixels.AsSpan ()).Fill (backgroundColor);
		}

		// pinhole projection: the camera looks along its own +z with +y up; pixels from the bottom left, z the depth
		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 p = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			float focal = (float)(targetTexture.height / 2.0 / Math.Tan (fieldOfView * Math.PI / 360));
			return new Vector3 (targetTexture.width / 2f + focal * p.x / p.z, targetTexture.height / 2f + focal * p.y / p.z, p.z);
		}
	}

	public class Texture : Object
	{
		static int lastId;
		readonly int id = ++lastId;
		public readonly int width, height;
		internal readonly byte[] pixels;

		internal Texture (int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = GC.AllocateArray<byte> (width * height * 4, pinned: true);
		}

		public IntPtr GetNativeTexturePtr ()
		{
			return Marshal.UnsafeAddrOfPinnedArrayElement (pixels, 0);
		}

		public int GetNativeTextureID ()
		{
			return id;
		}
	}

	public enum TextureFormat
	{
		RGB24
	}

	public enum RenderTextureFormat
	{
		ARGB32,
		ARGBHalf
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) : base (width, height)
		{
		}

		public Texture2D (int width, int height, TextureFormat format, bool mipmap) : base (width, height)
		{
		}

		// copies a rectangle of RenderTexture.active to (destX, destY)
		public void ReadPixels (Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			for (int row = 0; row < (int)source.height; row++)
				Array.Copy (from.pixels, (((int)source.y + row) * from.width + (int)source.x) * 4,
					pixels, ((destY + row) * width + destX) * 4, (int)source.width * 4);
		}

		public Color32[] GetPixels32 ()
		{
			return MemoryMarshal.Cast<byte, Color32> (pixels).ToArray ();
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture (int width, int height, int depth, RenderTextureFormat format) : base (width, height)
		{
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	[StructLayout (LayoutKind.Sequential)]
	public struct Color32
	{
		public byte r, g, b, a;

		public static implicit operator Color32 (Color c)
		{
			return new Color32 { r = Byte (c.r), g = Byte (c.g), b = Byte (c.b), a = Byte (c.a) };
		}

		static byte Byte (float f)
		{
			return (byte)Math.Round (Math.Clamp (f, 0, 1) * 255);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}
}
