// The host's part of the internal model, which Unity, the robot and the particle filter play in the
// real system: it builds the scene of one arm in code, plays the robot and the particle filter on
// ports of its own (stand-in peers), and plays frames until the model sends one batch's likelihoods.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Emgu.CV;
using Emgu.CV.Structure;
using UnityEngine;

public static class InternalModel
{
	/// <summary>
	/// The eye cameras render at this size, and an input image must match it exactly, since
	/// PlayBatch copies Width * Height pixels.
	/// </summary>
	public const int Width = 640, Height = 240;

	public static int Main (string[] args)
	{
		if (args.Length != 3 || (args [0] != "right" && args [0] != "left"))
			return Fail ("usage: example right|left ENCODERS CAMERA_IMAGE");
		foreach (string file in new[] { args [1], args [2] })
			if (!File.Exists (file))
				return Fail (file + ": no such file");
		List<float[]> rows = new List<float[]> ();
		string[] lines = File.ReadAllLines (args [1]);
		for (int i = 0; i < lines.Length; i++) {
			// A null separator splits on any white space, and RemoveEmptyEntries lets several
			// spaces count as one.
			string[] words = lines [i].Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
			// The first line with numbers holds the 6 head angles, and every later one holds a
			// particle's 16 arm angles.
			int wanted = rows.Count == 0 ? 6 : 16;
			if (words.Length == 0)
				continue;
			if (words.Length != wanted)
				return Fail (args [1] + ", line " + (i + 1) + ": " + words.Length + " numbers, expected " + wanted);
			float[] row = new float[wanted];
			for (int j = 0; j < wanted; j++)
				if (!float.TryParse (words [j], NumberStyles.Float, CultureInfo.InvariantCulture, out row [j]))
					return Fail (args [1] + ", line " + (i + 1) + ": '" + words [j] + "' is not a number");
			rows.Add (row);
		}
		// A batch needs the head line and at least one particle.
		if (rows.Count < 2)
			return Fail (args [1] + ": expected the 6 head angles, then at least one line of 16 arm angles");
		Image<Bgr, byte> image;
		try {
			image = new Image<Bgr, byte> (args [2]);
		} catch (Exception e) {
			return Fail (args [2] + ": not a JPEG or PNG image (" + e.Message + ")");
		}
		if (image.Width != Width || image.Height != Height)
			return Fail (args [2] + " is " + image.Width + " x " + image.Height + ", expected " + Width + " x " + Height);

		Build (args [0]);
		Bottle fingertips;
		// rows[0] is the head, and the remaining rows are the particles, in file order.
		Bottle likelihood = PlayBatch (args [0], rows [0], rows.GetRange (1, rows.Count - 1), image, out fingertips);
		if (likelihood == null)
			return Fail ("no likelihoods came on " + Prefix (args [0]) + "/likelihood:o");
		Console.WriteLine ("likelihoods: " + likelihood.toString ());
		Console.WriteLine (fingertips == null ? "fingertips: none in this batch (they come with each 200th particle)" : "fingertips: " + fingertips.toString ());
		return 0;
	}

	static int Fail (string message)
	{
		Console.Error.WriteLine (message);
		return 1;
	}

	public static string Prefix (string arm)
	{
		return arm == "left" ? "/EdgeSim" : "/internalmodel";
	}

	// the scene of one arm, from an empty one: the game manager first, so that its Update comes before the eyes';
	// then its first frame, in which the scripts open their ports in Start
	public static void Build (string arm)
	{
		// This closes ports and destroys scripts left from an earlier scene, so that the same port
		// and object names can be used again.
		Network.fini ();
		Player.Clear ();
		bool left = arm == "left";
		float side = left ? -1 : 1;
		new GameObject (left ? "GameManagerL" : "GameManager").AddComponent (left ? typeof(ControladorLA) : typeof(Controlador));

		Transform neck = Chain (null, new Vector3 (0, 0.03f, 0), left
			? new[] { typeof(Head_T0L), typeof(HeadJoint1Rotator2), typeof(HeadJoint2Rotator2), typeof(HeadJoint3Rotator2) }
			: new[] { typeof(Head_T0), typeof(HeadJoint1Rotator), typeof(HeadJoint2Rotator), typeof(HeadJoint3Rotator) });
		Eye ("RightEyeCam", neck, 0.034f).AddComponent<cameraRight> ();
		Component leftEye = Eye ("LeftEyeCam", neck, -0.034f).AddComponent (left ? typeof(LeftEye_LA) : typeof(LeftEye));

		Transform shoulder = Point ("shoulder", null, new Vector3 (side * 0.05f, 0.12f, 0.75f));
		Transform wrist = Chain (shoulder, new Vector3 (side * 0.025f, -0.015f, 0.005f), left
			? new[] { typeof(LaJoint0Rotator), typeof(LaJoint1Rotator), typeof(LaJoint2Rotator), typeof(LaJoint3Rotator), typeof(LaJoint4Rotator), typeof(LaJoint5Rotator), typeof(LaJoint6Rotator) }
			: new[] { typeof(RaJoint0Rotator), typeof(RaJoint1Rotator), typeof(RaJoint2Rotator), typeof(RaJoint3Rotator), typeof(RaJoint4Rotator), typeof(RaJoint5Rotator), typeof(RaJoint6Rotator) });
		Transform hand = Point ("hand", wrist, new Vector3 (side * 0.03f, 0, 0));
		Type[][] fingers = left ? new[] {
			new[] { typeof(LaThumbJoint8Rotator), typeof(LaThumbJoint9Rotator), typeof(LaThumbJoint10FollowerA), typeof(LaThumbJoint10FollowerB) },
			new[] { typeof(LeftJoint11Rotator), typeof(LeftJoint12RotatorA), typeof(LeftJoint12RotatorB) },
			new[] { typeof(LeftJoint13Rotator), typeof(LeftJoint14RotatorA), typeof(LeftJoint14RotatorB) },
			new[] { typeof(LaRingJoint15FollowerA), typeof(LaRingJoint15FollowerB), typeof(LeftJoint15RotatorA) },
			new[] { typeof(LeftJoint15RotatorB), typeof(LeftJoint15RotatorC), typeof(LeftJoint15RotatorD) }
		} : new[] {
			new[] { typeof(TlJoint8Rotator), typeof(TlJoint9Rotator), typeof(TlJoint10FollowerA), typeof(TlJoint10FollowerB) },
			new[] { typeof(RightJoint11Rotator), typeof(RightJoint12FollowerA), typeof(RightJoint12FollowerB) },
			new[] { typeof(MlJoint13Rotator), typeof(MlJoint14FollowerA), typeof(MlJoint14FollowerB) },
			new[] { typeof(RilJoint15FollowerA), typeof(RilJoint15FollowerB), typeof(RilJoint15FollowerC) },
			new[] { typeof(LilJoint15FollowerA), typeof(LilJoint15FollowerB), typeof(LilJoint15FollowerC) }
		};
		for (int i = 0; i < fingers.Length; i++) {
			// side mirrors x for the left arm, and y spreads the fingers: 0.016 for the first, 0
			// for the third, -0.016 for the fifth.
			Vector3 phalanx = new Vector3 (side * 0.012f, 0.008f * (2 - i), 0.004f);
			Transform tip = Point ("fingertip" + (i + 1), Chain (hand, phalanx, fingers [i]), phalanx);
			// This sets the public fields finger1 to finger5 by name, and GetField gives null when
			// there is no such field.
			leftEye.GetType ().GetField ("finger" + (i + 1)).SetValue (leftEye, tip);
		}
		leftEye.GetType ().GetField ("hand").SetValue (leftEye, hand);

		new GameObject ("quad1").AddComponent<Renderer> ().gameObject.AddComponent<exp1_material> ();
		new GameObject ("quad2").AddComponent<Renderer> ().gameObject.AddComponent<exp2_material> ();
		Player.Frame ();
	}

	static Transform Point (string name, Transform parent, Vector3 offset)
	{
		GameObject point = new GameObject (name);
		point.transform.parent = parent;
		point.transform.localPosition = offset;
		return point.transform;
	}

	// a chain of joints from parent, each offset from the one before and carrying one script; gives the last
	static Transform Chain (Transform parent, Vector3 offset, params Type[] scripts)
	{
		foreach (Type script in scripts) {
			parent = Point (script.Name, parent, offset);
			parent.gameObject.AddComponent (script);
		}
		return parent;
	}

	static GameObject Eye (string name, Transform head, float x)
	{
		GameObject eye = Point (name, head, new Vector3 (x, 0, 0)).gameObject;
		eye.AddComponent<Camera> ().targetTexture = new RenderTexture (Width, Height, 24, RenderTextureFormat.ARGB32);
		return eye;
	}

	// Plays the robot and the particle filter for one batch: the head's 6 angles, the camera image and the
	// particles' 16 arm angles each, then their count. Gives the likelihoods, or null when none came.
	public static Bottle PlayBatch (string arm, float[] head, IList<float[]> particles, Image<Bgr, byte> image, out Bottle fingertips)
	{
		string model = Prefix (arm);
		// The model's input ports are only there after Build's frame, in which the scripts opened
		// them in Start.
		BufferedPortBottle headOut = Open (new BufferedPortBottle (), "/robot/head:o", model + "/head:i");
		BufferedPortImageRgb camOut = Open (new BufferedPortImageRgb (), "/robot/cam:o", model + "/cam:i");
		BufferedPortBottle armOut = Open (new BufferedPortBottle (), "/filter/" + arm + "Arm:o", model + "/" + arm + "Arm:i");
		BufferedPortBottle likelihoodIn = Open (new BufferedPortBottle (), "/filter/likelihood:i", null);
		BufferedPortBottle fingertipsIn = Open (new BufferedPortBottle (), "/filter/fingertips:i", null);
		// connect gives false when either port is not open, and then no likelihoods come.
		Network.connect (model + "/likelihood:o", "/filter/likelihood:i");
		Network.connect (model + "/fingertips:o", "/filter/fingertips:i");

		Bottle bottle = headOut.prepare ();
		foreach (float angle in head)
			bottle.addDouble (angle);
		headOut.write ();
		// Emgu keeps BGR, and the robot's image is RGB, so channel c takes 2 - c. Pixel (y 1, x 2)
		// starts at (1 * 640 + 2) * 3 = 1926.
		byte[] rgb = new byte[Width * Height * 3];
		for (int y = 0; y < Height; y++)
			for (int x = 0; x < Width; x++)
				for (int c = 0; c < 3; c++)
					rgb [(y * Width + x) * 3 + c] = image.Data [y, x, 2 - c];
		ImageRgb picture = camOut.prepare ();
		picture.resize (Width, Height);
		// This copies 640 * 240 * 3 = 460800 bytes into the prepared image.
		Marshal.Copy (rgb, 0, picture.getRawImage (), rgb.Length);
		camOut.write ();
		bottle = armOut.prepare ();
		foreach (float[] particle in particles)
			foreach (float angle in particle)
				bottle.addDouble (angle);
		// The count goes last, so n particles make 16 * n + 1 values.
		bottle.addInt (particles.Count);
		armOut.write ();

		// the model waits 255 frames, reads the head in the next and poses one particle a frame after that:
		// a frame more and it would wait for the next batch
		Bottle likelihood = null;
		fingertips = null;
		// Build played frame 1. With 3 particles, frames 2 to 259 are played at most.
		for (int frame = 2; frame <= 256 + particles.Count && likelihood == null; frame++) {
			Player.Frame ();
			likelihood = likelihoodIn.read (false);
			// A frame without fingertips gives null, so the last ones received are kept.
			fingertips = fingertipsIn.read (false) ?? fingertips;
		}
		// Closing frees the names, so that a later batch can open them again.
		foreach (Port port in new Port[] { headOut, camOut, armOut, likelihoodIn, fingertipsIn })
			port.close ();
		return likelihood;
	}

	/// <summary>
	/// With a null "to", the port is only opened and not connected.
	/// </summary>
	static T Open<T> (T port, string name, string to) where T : Port
	{
		port.open (name);
		if (to != null)
			Network.connect (name, to);
		return port;
	}
}
