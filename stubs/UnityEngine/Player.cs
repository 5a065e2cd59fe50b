// Stands in for the Unity player loop: Player.Frame() plays one frame over the live objects, in the
// order they were created and their components in the order added; Player.Clear() empties the scene,
// as stopping it does: each script gets OnDestroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static List<KeyValuePair<MonoBehaviour, IEnumerator>> nextFrame = new List<KeyValuePair<MonoBehaviour, IEnumerator>> ();
		static List<KeyValuePair<MonoBehaviour, IEnumerator>> endOfFrame = new List<KeyValuePair<MonoBehaviour, IEnumerator>> ();

		public static void Clear ()
		{
			foreach (GameObject o in objects.ToArray ())
				Object.Destroy (o);
			nextFrame.Clear ();
			endOfFrame.Clear ();
			GL.vertices.Clear ();
			RenderTexture.active = null;
		}

		public static void Frame ()
		{
			GL.vertices.Clear ();
			List<Component> components = objects.SelectMany (o => o.components).ToList ();
			List<MonoBehaviour> behaviours = components.OfType<MonoBehaviour> ().ToList ();
			foreach (MonoBehaviour behaviour in behaviours.Where (b => !b.started)) {
				behaviour.started = true;
				Send (behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in behaviours)
				Send (behaviour, "Update");
			ResumeAll (ref nextFrame);
			foreach (MonoBehaviour behaviour in behaviours)
				Send (behaviour, "LateUpdate");
			foreach (Camera camera in components.OfType<Camera> ().Where (c => !c.destroyed)) {
				camera.Render ();
				camera.gameObject.SendMessage ("OnPostRender");
			}
			// OnGUI runs once a frame here, whereas Unity calls it once for each GUI event,
			// several times a frame.
			foreach (MonoBehaviour behaviour in behaviours)
				Send (behaviour, "OnGUI");
			ResumeAll (ref endOfFrame);
		}

		// calls the message's method on the component, when it has one; a script's exception goes to the console
		internal static void Send (Component component, string message, object value = null)
		{
			if (component.destroyed)
				return;
			MethodInfo method = component.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return;
			try {
				method.Invoke (component, method.GetParameters ().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Console.WriteLine (e.InnerException);
			}
		}

		// runs a coroutine up to its next yield: WaitForEndOfFrame resumes it at the end of this frame, anything else next frame
		internal static void Resume (MonoBehaviour owner, IEnumerator routine)
		{
			try {
				if (!routine.MoveNext ())
					return;
			} catch (Exception e) {
				Console.WriteLine (e);
				return;
			}
			(routine.Current is WaitForEndOfFrame ? endOfFrame : nextFrame).Add (new KeyValuePair<MonoBehaviour, IEnumerator> (owner, routine));
		}

		static void ResumeAll (ref List<KeyValuePair<MonoBehaviour, IEnumerator>> waiting)
		{
			List<KeyValuePair<MonoBehaviour, IEnumerator>> now = waiting;
			waiting = new List<KeyValuePair<MonoBehaviour, IEnumerator>> ();
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> pair in now)
				if (!pair.Key.destroyed)
					Resume (pair.Key, pair.Value);
		}
	}
}
