// A small working replacement of Emgu CV's Image: Data is [rows, columns, channels], Bgr images keep
// blue, green, red in that order; files are read and written by StbImageSharp and StbImageWriteSharp.
using System;
using System.IO;
using System.Numerics;
using System.Runtime.InteropServices;
using Emgu.CV.Structure;
using Emgu.Util;
using StbImageSharp;
using StbImageWriteSharp;

namespace Emgu.CV
{
	public class Image<TColor, TDepth> : PinnedArray<TDepth>
		where TColor : struct, IColor
		where TDepth : unmanaged, INumber<TDepth>
	{
		static readonly int channels = default(TColor).Dimension;

		public Image (int width, int height) : base (new TDepth[height, width, channels])
		{
		}

		public Image (TDepth[,,] data) : base (data)
		{
		}

		public Image (string fileName) : base (Load (fileName))
		{
		}

		public int Width { get { return Data.GetLength (1); } }

		public int Height { get { return Data.GetLength (0); } }

		/// <summary>
		/// Only the data pointer, the alignment, the channel count and the row step are filled in
		/// here. Width, height and depth stay zero, unlike the header that Emgu CV builds.
		/// </summary>
		public MIplImage MIplImage {
			get {
				return new MIplImage { imageData = Ptr, align = 4, nChannels = channels,
					widthStep = Width * channels * Marshal.SizeOf<TDepth> () };
			}
		}

		// stb keeps red, green, blue: a three-channel image reads them in reverse
		static int StbChannel (int channel)
		{
			return channels == 3 ? 2 - channel : channel;
		}

		static TDepth[,,] Load (string fileName)
		{
			ImageResult file = ImageResult.FromMemory (File.ReadAllBytes (fileName),
				channels == 1 ? StbImageSharp.ColorComponents.Grey : StbImageSharp.ColorComponents.RedGreenBlue);
			TDepth[,,] data = new TDepth[file.Height, file.Width, channels];
			for (int y = 0; y < file.Height; y++)
				for (int x = 0; x < file.Width; x++)
					for (int c = 0; c < channels; c++)
						data [y, x, c] = TDepth.CreateSaturating (file.Data [(y * file.Width + x) * channels + StbChannel (c)]);
			return data;
		}

		public void Save (string fileName)
		{
			byte[] bytes = new byte[Width * Height * channels];
			for (int y = 0; y < Height; y++)
				for (int x = 0; x < Width; x++)
					for (int c = 0; c < channels; c++)
						bytes [(y * Width + x) * channels + StbChannel (c)] = byte.CreateSaturating (Data [y, x, c]);
			StbImageWriteSharp.ColorComponents components = channels == 1 ? StbImageWriteSharp.ColorComponents.Grey : StbImageWriteSharp.ColorComponents.RedGreenBlue;
			string extension = Path.GetExtension (fileName).ToLowerInvariant ();
			using (Stream stream = File.Create (fileName)) {
				// Only .png, .jpg and .jpeg are written, with JPEG at quality 95, and any other
				// extension throws. Emgu CV's Save goes through OpenCV, which also writes formats
				// such as .bmp and .tiff.
				if (extension == ".png")
					new ImageWriter ().WritePng (bytes, Width, Height, components, stream);
				else if (extension == ".jpg" || extension == ".jpeg")
					new ImageWriter ().WriteJpg (bytes, Width, Height, components, stream, 95);
				else
					throw new NotSupportedException ("cannot save " + fileName + ": only .jpg and .png are written");
			}
		}

		// Bgr to Gray weighs the channels as OpenCV does; Gray to Bgr repeats the intensity
		public Image<TOtherColor, TOtherDepth> Convert<TOtherColor, TOtherDepth> ()
			where TOtherColor : struct, IColor
			where TOtherDepth : unmanaged, INumber<TOtherDepth>
		{
			int otherChannels = default(TOtherColor).Dimension;
			TOtherDepth[,,] data = new TOtherDepth[Height, Width, otherChannels];
			for (int y = 0; y < Height; y++)
				for (int x = 0; x < Width; x++)
					for (int c = 0; c < otherChannels; c++) {
						double value = channels == otherChannels ? double.CreateChecked (Data [y, x, c])
							: channels == 1 ? double.CreateChecked (Data [y, x, 0])
							: 0.114 * double.CreateChecked (Data [y, x, 0]) + 0.587 * double.CreateChecked (Data [y, x, 1]) + 0.299 * double.CreateChecked (Data [y, x, 2]);
						data [y, x, c] = TOtherDepth.CreateSaturating (Math.Round (value));
					}
			return new Image<TOtherColor, TOtherDepth> (data);
		}

		// each value above the threshold becomes maxValue, the rest 0
		public Image<TColor, TDepth> ThresholdBinary (TColor threshold, TColor maxValue)
		{
			Image<TColor, TDepth> result = new Image<TColor, TDepth> (Width, Height);
			double[] limit = threshold.Values, max = maxValue.Values;
			for (int y = 0; y < Height; y++)
				for (int x = 0; x < Width; x++)
					for (int c = 0; c < channels; c++)
						if (double.CreateChecked (Data [y, x, c]) > limit [c])
							result.Data [y, x, c] = TDepth.CreateSaturating (max [c]);
			return result;
		}
	}
}
