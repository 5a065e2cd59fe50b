// The internal model's jobs through the start's own scene and batch, and the rules
// they rest on: the joints' turns, the controller's reading of its bottles, the start's input errors.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Emgu.CV;
using Emgu.CV.Structure;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Every test runs against the scene and ports that InternalModel, Player and Network hold for the
/// whole process, so the constructor and Dispose reset that shared state around each test.
/// </summary>
public class ModelTests : IDisposable
{
	// scenes and ports are process-wide: each test begins from an empty scene with no port open
	public ModelTests ()
	{
		// xUnit creates a new instance for each test and disposes it afterwards, so calling
		// Dispose here also clears anything an earlier failed test left behind.
		Dispose ();
	}

	public void Dispose ()
	{
		Network.fini ();
		Player.Clear ();
	}

	/// <summary>
	/// Compares the four quaternion components one by one, each within 1e-4. The joint's
	/// localRotation must therefore have the same sign as the quaternion AngleAxis builds, not just
	/// describe the same turn.
	/// </summary>
	internal static void AssertTurned (Transform joint, float angle, Vector3 axis)
	{
		Quaternion expected = Quaternion.AngleAxis (angle, axis), actual = joint.localRotation;
		Assert.Equal (new[] { expected.x, expected.y, expected.z, expected.w }, new[] { actual.x, actual.y, actual.z, actual.w }, (a, b) => Math.Abs (a - b) < 1e-4);
	}

	/// <summary>
	/// Six head values; the controller test shows that only the first four reach Hj0 to Hj3.
	/// </summary>
	static readonly float[] Head = { 5, -3, 2, 8, 0, 0 };

	static List<float[]> Particles (int count, int shift = 0)
	{
		// Builds count particles of 16 values each, every value in 0 to 49. For example, i=1, j=2
		// and shift=0 give (7+22)%50 = 29. A shift of 1 moves each value by one modulo 50, so the
		// batch differs.
		return Enumerable.Range (0, count).Select (i => Enumerable.Range (0, 16).Select (j => (float)((i * 7 + j * 11 + shift) % 50)).ToArray ()).ToList ();
	}

	/// <summary>
	/// Build must come before PlayBatch. The return value holds the likelihoods, and the out
	/// argument holds the fingertips bottle.
	/// </summary>
	static Bottle Batch (string arm, float[] head, List<float[]> particles, Image<Bgr, byte> image, out Bottle fingertips)
	{
		InternalModel.Build (arm);
		return InternalModel.PlayBatch (arm, head, particles, image, out fingertips);
	}

	/// <summary>
	/// Plays the batch against a black image of the model's own size, throws away the likelihoods
	/// and keeps only the fingertips.
	/// </summary>
	static Bottle Batch (string arm, float[] head, List<float[]> particles)
	{
		Bottle fingertips;
		Batch (arm, head, particles, new Image<Bgr, byte> (InternalModel.Width, InternalModel.Height), out fingertips);
		return fingertips;
	}

	static dynamic Controller (string arm)
	{
		// The cast to Component gives both branches of the conditional one type. Returning dynamic
		// then lets the tests read fields such as Hj0 on either controller without a shared base
		// type.
		return arm == "left" ? (Component)GameObject.Find ("GameManagerL").GetComponent<ControladorLA> () : GameObject.Find ("GameManager").GetComponent<Controlador> ();
	}

	[Theory]
	[InlineData ("right")]
	[InlineData ("left")]
	public void LikelihoodsAreOneForAFlatImageAndLessWhereTheImageHasEdges (string arm)
	{
		Bottle fingertips;
		// On an all-black image, every one of the 200 particles must score exactly 1.0.
		Bottle flat = Batch (arm, Head, Particles (200), new Image<Bgr, byte> (InternalModel.Width, InternalModel.Height), out fingertips);
		Assert.Equal (Enumerable.Repeat (1.0, 200), Enumerable.Range (0, 200).Select (i => flat.get (i).asDouble ()));

		// a one-pixel line: the pixels left of it and on it are edges, 480 of 153600; the next batch's
		// likelihoods come alone
		Image<Bgr, byte> line = new Image<Bgr, byte> (InternalModel.Width, InternalModel.Height);
		// Column 300 of every row is set to 200 in all three channels.
		for (int y = 0; y < InternalModel.Height; y++)
			line.Data [y, 300, 0] = line.Data [y, 300, 1] = line.Data [y, 300, 2] = 200;
		// No Build call here, so this batch reuses the model built above.
		Bottle edged = InternalModel.PlayBatch (arm, Head, Particles (200), line, out fingertips);
		// The count comes from edged.size(), so the bottle must hold exactly 200 entries, with no
		// values left over from the first batch.
		Assert.Equal (Enumerable.Repeat (0.996, 200), Enumerable.Range (0, edged.size ()).Select (i => edged.get (i).asDouble ()));

		// when the scene stops, the model closes its ports, and the next run can open them
		Player.Clear ();
		// Each open succeeds only if Player.Clear released the same port name under the arm's
		// prefix.
		foreach (string port in new[] { "/" + arm + "Arm:i", "/head:i", "/likelihood:o", "/cam:i", "/fingertips:o" })
			Assert.True (new BufferedPortBottle ().open (InternalModel.Prefix (arm) + port));
	}

	[Theory]
	[InlineData ("right")]
	[InlineData ("left")]
	public void FingertipsCome12NumbersAParticleThenTheirCountAndFimAndFollowArmAndHead (string arm)
	{
		// The count sits second to last and "FIM" comes last, so the number of values is the size
		// minus two.
		Bottle fingertips = Batch (arm, Head, Particles (200));
		int count = fingertips.size () - 2;
		Assert.Equal (count, fingertips.get (count).asInt ());
		Assert.Equal ("FIM", fingertips.get (count + 1).asString ());
		Assert.Equal (0, count % 12);
		// There must be at least 12 values for each of the 200 particles.
		Assert.True (count >= 200 * 12);

		// Shifting every particle value by one must change the fingertips.
		Assert.NotEqual (fingertips.toString (), Batch (arm, Head, Particles (200, 1)).toString ());
		// Raising the fourth head value from 8 to 20 must change the fingertips as well.
		Assert.NotEqual (fingertips.toString (), Batch (arm, new float[] { 5, -3, 2, 20, 0, 0 }, Particles (200)).toString ());
	}

	[Theory]
	[InlineData ("right")]
	[InlineData ("left")]
	public void UntilTheRobotAndTheFilterAreAllConnectedTheModelReadsNothingAndFramesGoOn (string arm)
	{
		// Both input ports are connected, and six head values are written, but nothing is ever
		// written on the arm port.
		InternalModel.Build (arm);
		BufferedPortBottle head = new BufferedPortBottle (), arms = new BufferedPortBottle ();
		head.open ("/robot/head:o");
		Network.connect ("/robot/head:o", InternalModel.Prefix (arm) + "/head:i");
		foreach (float angle in Head)
			head.prepare ().addDouble (angle);
		head.write ();
		arms.open ("/filter/arm:o");
		Network.connect ("/filter/arm:o", InternalModel.Prefix (arm) + "/" + arm + "Arm:i");
		// 300 frames run on a worker task, and the 30-second wait checks that the frames keep
		// running while the arm input is missing.
		Task frames = Task.Run (() => {
			for (int frame = 0; frame < 300; frame++)
				Player.Frame ();
		});
		Assert.True (frames.Wait (TimeSpan.FromSeconds (30)));
		// Although the head values were written, Hj0 stays at 0.
		Assert.Equal (0f, (float)Controller (arm).Hj0);
		// The head port must still have exactly one connection after the frames.
		Assert.Equal (1, head.getOutputCount ());
	}

	[Theory]
	[InlineData ("right")]
	[InlineData ("left")]
	public void ControllerPopsTheCountLastThenJoints15DownTo0AndReadsFourHeadJointsOfSix (string arm)
	{
		// The two particles hold distinct values, 100 to 115 and 200 to 215, so the test can tell
		// which one the controller kept.
		List<float[]> particles = new List<float[]> {
			Enumerable.Range (100, 16).Select (j => (float)j).ToArray (),
			Enumerable.Range (200, 16).Select (j => (float)j).ToArray ()
		};
		Batch (arm, new float[] { 1, 2, 3, 4, 5, 6 }, particles);
		dynamic model = Controller (arm);
		// the last particle is posed first, so the first one stays
		Assert.Equal (particles [0], Enumerable.Range (0, 16).Select (j => (float)model.GetType ().GetField ("junta" + j).GetValue (model)));
		// Head values 5 and 6 are not checked.
		Assert.Equal (new float[] { 1, 2, 3, 4 }, new float[] { model.Hj0, model.Hj1, model.Hj2, model.Hj3 });
	}

	[Theory]
	[InlineData ("right")]
	[InlineData ("left")]
	public void FollowersShareTheirJointsChangeInOneFrameAndAnUnchangedJointStays (string arm)
	{
		bool left = arm == "left";
		// The manager gets the name that Controller looks up, so each rotator finds this
		// controller rather than one from a batch.
		GameObject manager = new GameObject (left ? "GameManagerL" : "GameManager");
		dynamic model = manager.AddComponent (left ? typeof(ControladorLA) : typeof(Controlador));
		// Creates one GameObject per script, named after the script type, and returns its
		// transform.
		Func<Type, Transform> joint = script => new GameObject (script.Name).AddComponent (script).transform;
		Transform still = joint (left ? typeof(LaJoint1Rotator) : typeof(RaJoint1Rotator));
		Transform[] halves = (left ? new[] { typeof(LeftJoint12RotatorA), typeof(LeftJoint12RotatorB) }
			: new[] { typeof(RightJoint12FollowerA), typeof(RightJoint12FollowerB) }).Select (joint).ToArray ();
		Transform[] thirds = (left ? new[] { typeof(LeftJoint15RotatorB), typeof(LeftJoint15RotatorC), typeof(LeftJoint15RotatorD) }
			: new[] { typeof(RilJoint15FollowerA), typeof(RilJoint15FollowerB), typeof(RilJoint15FollowerC) }).Select (joint).ToArray ();
		// One frame runs before the values change, so the rotators start from zero.
		Player.Frame ();
		model.junta12 = 30f;
		model.junta15 = 30f;
		Player.Frame ();
		Player.Frame ();
		// AngleAxis with 0 degrees is the identity, so the joint-1 rotator must not have moved.
		AssertTurned (still, 0, Vector3.up);
		foreach (Transform half in halves)
			AssertTurned (half, 15, new Vector3 (0, 0, -1));
		foreach (Transform third in thirds)
			AssertTurned (third, 10, new Vector3 (0, 0, -1));
	}

	[Fact]
	public void TheStartTellsBadInputAndExitsNonZero ()
	{
		// The encoders file holds six head numbers on the first line and joint numbers on the
		// second.
		string dir = Directory.CreateTempSubdirectory ().FullName, encoders = Path.Combine (dir, "encoders.txt"), image = Path.Combine (dir, "small.png");
		File.WriteAllText (encoders, "1 2 3 4 5 6\n" + string.Join (" ", Enumerable.Repeat ("0", 15)) + "\n");
		new Image<Bgr, byte> (64, 24).Save (image);
		// A missing encoders file must make Main return a nonzero code.
		Assert.NotEqual (0, InternalModel.Main (new[] { "right", Path.Combine (dir, "missing.txt"), image }));
		// Fifteen joint values must also be rejected.
		Assert.NotEqual (0, InternalModel.Main (new[] { "right", encoders, image }));
		// With 16 values the joint line has the full length, yet the left-arm run must still
		// return nonzero.
		File.WriteAllText (encoders, "1 2 3 4 5 6\n" + string.Join (" ", Enumerable.Repeat ("0", 16)) + "\n");
		Assert.NotEqual (0, InternalModel.Main (new[] { "left", encoders, image }));
	}
}
