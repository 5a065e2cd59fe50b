// A small working replacement of Emgu CV's colour types and MIplImage (Emgu.CV.Structure), and of
// Emgu.Util's owner of an image's data, which stays pinned until the owner is disposed.
using System;
using System.Runtime.InteropServices;

namespace Emgu.CV.Structure
{
	public interface IColor
	{
		int Dimension { get; }

		double[] Values { get; }
	}

	public struct Bgr : IColor
	{
		readonly double blue, green, red;

		public Bgr (double blue, double green, double red)
		{
			this.blue = blue;
			this.green = green;
			this.red = red;
		}

		public int Dimension { get { return 3; } }

		public double[] Values { get { return new[] { blue, green, red }; } }
	}

	public struct Gray : IColor
	{
		readonly double intensity;

		public Gray (double intensity)
		{
			this.intensity = intensity;
		}

		public int Dimension { get { return 1; } }

		public double[] Values { get { return new[] { intensity }; } }
	}

	/// <summary>
	/// This holds only four of the fields of Emgu CV's MIplImage.
	/// </summary>
	public struct MIplImage
	{
		public IntPtr imageData;
		public int align;
		public int widthStep;
		public int nChannels;
	}
}

namespace Emgu.Util
{
	public abstract class PinnedArray<T> : IDisposable where T : unmanaged
	{
		GCHandle handle;
		public readonly T[,,] Data;

		protected PinnedArray (T[,,] data)
		{
			Data = data;
			handle = GCHandle.Alloc (data, GCHandleType.Pinned);
		}

		public IntPtr Ptr { get { return handle.AddrOfPinnedObject (); } }

		// unpins the data, as Emgu CV frees an image's own memory
		public void Dispose ()
		{
			if (handle.IsAllocated)
				handle.Free ();
			GC.SuppressFinalize (this);
		}

		~PinnedArray ()
		{
			handle.Free ();
		}
	}
}
