// A small working replacement of YARP's Bottle and Value and of its ImageRgb: a bottle is a list of
// values that the scripts read from the end (pop() takes the last), an image a block of RGB bytes,
// top row first, that stays in place while the image keeps its size.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

public class Value
{
	readonly object content;

	internal Value (object content)
	{
		this.content = content;
	}

	public double asDouble ()
	{
		return content is int ? (int)content : content is double ? (double)content : 0;
	}

	public int asInt ()
	{
		return content is int ? (int)content : content is double ? (int)(double)content : 0;
	}

	public string asString ()
	{
		return content as string ?? "";
	}

	public string toString ()
	{
		return Convert.ToString (content, CultureInfo.InvariantCulture);
	}
}

public class Bottle
{
	readonly List<Value> values = new List<Value> ();

	public void addDouble (double x)
	{
		values.Add (new Value (x));
	}

	public void addInt (int x)
	{
		values.Add (new Value (x));
	}

	public void addString (string text)
	{
		values.Add (new Value (text));
	}

	// adds each element of the other bottle, flat
	public void append (Bottle other)
	{
		values.AddRange (other.values.ToList ());
	}

	public Value pop ()
	{
		Value last = values [values.Count - 1];
		values.RemoveAt (values.Count - 1);
		return last;
	}

	public Value get (int index)
	{
		return values [index];
	}

	public int size ()
	{
		return values.Count;
	}

	public void clear ()
	{
		values.Clear ();
	}

	public void copy (Bottle other)
	{
		List<Value> copied = other.values.ToList ();
		values.Clear ();
		values.AddRange (copied);
	}

	public string toString ()
	{
		return string.Join (" ", values.Select (v => v.toString ()));
	}
}

public class ImageRgb
{
	int w, h;
	byte[] pixels = GC.AllocateArray<byte> (0, pinned: true);

	public void resize (int width, int height)
	{
		w = width;
		h = height;
		if (pixels.Length != width * height * 3)
			pixels = GC.AllocateArray<byte> (width * height * 3, pinned: true);
	}

	public int width ()
	{
		return w;
	}

	public int height ()
	{
		return h;
	}

	public IntPtr getRawImage ()
	{
		return Marshal.UnsafeAddrOfPinnedArrayElement (pixels, 0);
	}

	internal ImageRgb Clone ()
	{
		ImageRgb copy = new ImageRgb ();
		copy.resize (w, h);
		pixels.CopyTo (copy.pixels, 0);
		return copy;
	}
}
