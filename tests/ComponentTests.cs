// Each component on a GameObject in a scene played by the Unity stand-in's loop.
using System;
using System.IO;
using System.Linq;
using Emgu.CV;
using Emgu.CV.Structure;
using UnityEngine;
using Xunit;

public class ComponentTests : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter log = new StringWriter ();
	readonly string folder = Directory.GetCurrentDirectory ();

	public ComponentTests ()
	{
		// Another test or the example may have left ports open or objects in the scene; both are
		// static and shared.
		Network.fini ();
		Player.Clear ();
		// Player.Send writes a script's exceptions to Console, so they land in this log as well.
		Console.SetOut (log);
	}

	public void Dispose ()
	{
		Console.SetOut (console);
		// InTemporaryFolder changes the process-wide working folder, so it is restored for the
		// next test.
		Directory.SetCurrentDirectory (folder);
		Network.fini ();
		Player.Clear ();
	}

	static Camera NewCamera (string name, int width, int height)
	{
		Camera camera = new GameObject (name).AddComponent<Camera> ();
		camera.targetTexture = new RenderTexture (width, height, 24, RenderTextureFormat.ARGB32);
		return camera;
	}

	// the images' fixed Windows file names are plain file names in the working folder
	void InTemporaryFolder ()
	{
		// The full paths contain backslashes, which are not separators here, so each whole path
		// becomes one file name in this folder.
		Directory.SetCurrentDirectory (Directory.CreateTempSubdirectory ().FullName);
	}

	[Fact]
	public void QuadsShowTheCurrentAndFirstParticleTexturesAndExpJointsTurnWithJoints0To6 ()
	{
		InternalModel.Build ("right");
		// Build has already played one frame, so the texture index is read after three frames in
		// all.
		Player.Frame ();
		Player.Frame ();
		cameraRight eye = GameObject.Find ("RightEyeCam").GetComponent<cameraRight> ();
		Assert.Equal (3, eye.TextureIndex);
		Assert.Same (eye.ListaTexturas [3], GameObject.Find ("quad1").GetComponent<Renderer> ().material.mainTexture);
		Assert.Same (eye.ListaTexturas [0], GameObject.Find ("quad2").GetComponent<Renderer> ().material.mainTexture);

		// Starts again from an empty scene, so only the model and the seven joint scripts below
		// are updated.
		Network.fini ();
		Player.Clear ();
		Controlador model = new GameObject ("GameManager").AddComponent<Controlador> ();
		Type[] scripts = { typeof(ExpJoint0Rotator), typeof(ExpJoint1Rotator), typeof(ExpJoint2Rotator), typeof(ExpJoint3Rotator), typeof(ExpJoint4Rotator), typeof(ExpJoint5Rotator), typeof(JointRotator) };
		Transform[] joints = scripts.Select (script => new GameObject (script.Name).AddComponent (script).transform).ToArray ();
		// The first frame runs Start, so the fields set next are read in the second frame's
		// Update.
		Player.Frame ();
		for (int j = 0; j < joints.Length; j++)
			typeof(Controlador).GetField ("junta" + j).SetValue (model, 10f * (j + 1));
		// Joint j is expected to turn 10 * (j + 1) degrees about the negative z axis, e.g. 70 for
		// the seventh.
		Player.Frame ();
		for (int j = 0; j < joints.Length; j++)
			ModelTests.AssertTurned (joints [j], 10 * (j + 1), new Vector3 (0, 0, -1));
	}

	[Fact]
	public void TorsoSliderKeepsItsValueWithinRangeAndTurnsTheObjectEachFrame ()
	{
		iCubControl torso = new GameObject ("torso").AddComponent<iCubControl> ();
		torso.junta0 = -200;
		// Update turns by -200 before OnGUI's slider clamps the value to -95, so after two frames
		// the turn is -200 + -95 = -295.
		Player.Frame ();
		Assert.Equal (-95, torso.junta0);
		ModelTests.AssertTurned (torso.transform, -200, Vector3.up);
		Player.Frame ();
		ModelTests.AssertTurned (torso.transform, -295, Vector3.up);
	}

	[Fact]
	public void FingertipLoggerLogsPixelsFromTheLeftAndFromTheBottom ()
	{
		NewCamera ("LeftEyeCam", 640, 240);
		GameObject target = new GameObject ("finger");
		target.transform.localPosition = new Vector3 (0.2f, -0.1f, 1);
		new GameObject ("logger").AddComponent<minFinger> ().target = target.transform;
		Player.Frame ();
		// Half the 240-pixel height over tan 30 degrees: a point at x 0.2 and depth 1 lands 0.2 *
		// focal right of the centre column 320.
		double focal = 120 / Math.Tan (Math.PI / 6);
		string[] lines = log.ToString ().Split ('\n');
		Func<string, double> pixels = end => double.Parse (lines.First (l => l.EndsWith (end)).Split (' ') [2]);
		Assert.Equal (320 + 0.2 * focal, pixels (" pixels from the left"), 2);
		Assert.Equal (120 - 0.1 * focal, pixels (" pixels from the bottom"), 2);
	}

	[Fact]
	public void PunchSetsDoPunchOnTriggerExitAndClearsItOnceInHit ()
	{
		GameObject fist = new GameObject ("fist");
		Animator animator = fist.AddComponent<Animator> ();
		fist.AddComponent<Punch> ();
		int doPunch = Animator.StringToHash ("DoPunch");
		// SendMessage calls OnTriggerExit at once, outside any frame.
		fist.SendMessage ("OnTriggerExit", new GameObject ("other").AddComponent<Collider> ());
		Player.Frame ();
		Assert.True (animator.GetBool (doPunch));
		// Play sets the state hash that GetCurrentAnimatorStateInfo reports in the next frame.
		animator.Play ("Base Layer.Hit");
		Player.Frame ();
		Assert.False (animator.GetBool (doPunch));
	}

	[Fact]
	public void ThresholdTesterWrites255WhereGreyIsAbove100Else0 ()
	{
		InTemporaryFolder ();
		Image<Bgr, byte> input = new Image<Bgr, byte> (64, 32);
		for (int y = 0; y < 32; y++)
			for (int x = 0; x < 64; x++)
				input.Data [y, x, 0] = input.Data [y, x, 1] = input.Data [y, x, 2] = (byte)(x < 32 ? 90 : 110);
		input.Save ("C:\\Users\\example_user\\Desktop\\IMG264.jpg");
		new GameObject ("tester").AddComponent<ImageThresholdTester> ();
		Player.Frame ();
		Image<Gray, byte> output = new Image<Gray, byte> ("C:\\Users\\example_user\\Desktop\\picture3.jpg");
		// Column 10 holds grey 90 and column 50 grey 110; the ranges allow for JPEG loss.
		Assert.InRange (output.Data [16, 10, 0], 0, 20);
		Assert.InRange (output.Data [16, 50, 0], 235, 255);
	}

	[Fact]
	public void LeftEyeSnapshotIs320By240WithColoursInPlace ()
	{
		InTemporaryFolder ();
		Camera camera = new GameObject ("LeftEyeCam").AddComponent<Camera> ();
		camera.backgroundColor = new Color (1, 0.5f, 0, 1);
		CamOlhoEsq snapshot = camera.gameObject.AddComponent<CamOlhoEsq> ();
		Player.Frame ();
		Image<Bgr, byte> picture = new Image<Bgr, byte> ("C:\\Users\\jdoe_000\\Desktop\\picture2.jpg");
		Assert.Equal (new[] { 320, 240 }, new[] { picture.Width, picture.Height });
		// The background is red 1, green 0.5, blue 0, and Data is in BGR order, hence 0, 128, 255
		// at the centre, within 8 for JPEG loss.
		Assert.Equal (new[] { 0, 128, 255 }, Enumerable.Range (0, 3).Select (c => (int)picture.Data [120, 160, c]), (a, b) => Math.Abs (a - b) < 8);

		// each frame's texture takes the place of the one before
		Texture2D first = snapshot.atexture;
		Player.Frame ();
		// The implicit bool conversion is false once the object has been destroyed.
		Assert.False (first);
		Assert.True (snapshot.atexture);
	}

	[Fact]
	public void NormalsOverlayDrawsOneFullScreenQuadAPassWithOneMaterial ()
	{
		CaptureNormals overlay = NewCamera ("camera", 64, 48).gameObject.AddComponent<CaptureNormals> ();
		Func<object> material = () => typeof(CaptureNormals).GetField ("mat", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue (overlay);
		Player.Frame ();
		object first = material ();
		Player.Frame ();
		Assert.Same (first, material ());
		// GL.vertices is emptied at the start of every frame, so only the second frame's four
		// corners remain.
		Assert.Equal (new[] { (0f, 0f, 0.1f), (1f, 0f, 0.1f), (1f, 1f, 0.1f), (0f, 1f, 0.1f) }, GL.vertices.Select (v => (v.x, v.y, v.z)));
	}

	[Fact]
	public void SmallComponentsDoTheirOneThing ()
	{
		GameObject holder = NewCamera ("holder", 8, 8).gameObject;
		holder.AddComponent<License> ();
		holder.AddComponent<RightEye> ();
		CameraView view = holder.AddComponent<CameraView> ();
		palma_dir palm = holder.AddComponent<palma_dir> ();
		holder.AddComponent<ScreenShot> ();
		Assert.Contains ("Jane Doe - http://blog.sample.example", log.ToString ());
		Assert.Equal (1000, Application.targetFrameRate);
		palm.junta6 = 5;
		Player.Frame ();
		Assert.Equal (holder.GetComponent<Camera> ().targetTexture.GetNativeTextureID (), view.id);
		Assert.Equal (5, palm.junta6last);
		// Any exception a script threw during Awake or the frame would appear in the log.
		Assert.DoesNotContain ("Exception", log.ToString ());
	}
}
