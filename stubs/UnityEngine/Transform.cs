// Stands in for Unity's Transform, Vector3 and Quaternion: a parent chain of local positions and
// rotations, so that a child's world position follows its parents' rotations.
using System;

namespace UnityEngine
{
	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>
		/// Read-only here, while Unity's Transform lets position and rotation be assigned. To move
		/// or turn an object in this stub, set localPosition or localRotation.
		/// </summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
		}

		// turns the object about an axis of its own space, as Unity does by default
		public void Rotate (Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis (angle, axis);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			double half = angle * Math.PI / 360;
			float length = (float)Math.Sqrt (axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			Vector3 v = axis * (float)(Math.Sin (half) / length);
			return new Quaternion (v.x, v.y, v.z, (float)Math.Cos (half));
		}

		public static Quaternion Inverse (Quaternion q)
		{
			return new Quaternion (-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
			return new Vector3 (r.x, r.y, r.z);
		}
	}
}
