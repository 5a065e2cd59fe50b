// Stands in for the rest of Unity that the scripts call: GUI (no input device here, so a slider
// keeps its value within its range), Application, Debug, Animator (no controller asset drives it:
// a host moves it to a state with Play), Collider and WaitForEndOfFrame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public static float HorizontalSlider (Rect position, float value, float leftValue, float rightValue)
		{
			return Math.Clamp (value, Math.Min (leftValue, rightValue), Math.Max (leftValue, rightValue));
		}
	}

	public static class Application
	{
		public static int targetFrameRate;
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, bool> bools = new Dictionary<int, bool> ();
		int state;

		// FNV-1a: the same hash for the same name in every run
		public static int StringToHash (string name)
		{
			uint hash = 2166136261;
			foreach (char c in name)
				hash = (hash ^ c) * 16777619;
			return (int)hash;
		}

		public void SetBool (int id, bool value)
		{
			bools [id] = value;
		}

		public bool GetBool (int id)
		{
			bool value;
			return bools.TryGetValue (id, out value) && value;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
		{
			return new AnimatorStateInfo { nameHash = state };
		}

		public void Play (string stateName)
		{
			state = StringToHash (stateName);
		}
	}

	public class Collider : Component
	{
	}

	public class WaitForEndOfFrame
	{
	}
}
