// Stands in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour):
// a plain stand-in that lets the scripts run, not a rebuild of the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// as in Unity, nothing to destroy is no error; a script gets OnDestroy, and so do a GameObject's scripts
		public static void Destroy (Object obj)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			if (obj is MonoBehaviour)
				Player.Send ((MonoBehaviour)obj, "OnDestroy");
			// The object is destroyed at once here, whereas Unity waits until the end of the
			// current frame.
			obj.destroyed = true;
			if (obj is GameObject) {
				Player.objects.Remove ((GameObject)obj);
				foreach (Component component in ((GameObject)obj).components)
					Destroy (component);
			}
		}

		// Unity's "if (!obj)": false once the object is destroyed
		public static implicit operator bool (Object exists)
		{
			return (object)exists != null && !exists.destroyed;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			Player.objects.Add (this);
			transform = AddComponent<Transform> ();
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		public Component AddComponent (Type type)
		{
			Component component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			if (component is MonoBehaviour)
				Player.Send (component, "Awake");
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			foreach (Component component in components)
				if (component is T && !component.destroyed)
					return (T)component;
			return null;
		}

		public static GameObject Find (string name)
		{
			return Player.objects.Find (o => o.name == name);
		}

		/// <summary>
		/// No receiver is no error here, while Unity's default logs one.
		/// </summary>
		public void SendMessage (string methodName, object value = null)
		{
			foreach (Component component in components.ToArray ())
				if (component is MonoBehaviour)
					Player.Send (component, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		// the Unity 4 shortcuts
		public Camera camera { get { return GetComponent<Camera> (); } }

		public Renderer renderer { get { return GetComponent<Renderer> (); } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print (object message)
		{
			Debug.Log (message);
		}

		public void StartCoroutine (IEnumerator routine)
		{
			Player.Resume (this, routine);
		}
	}
}
