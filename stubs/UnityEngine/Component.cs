// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectField;
		internal bool awoken;

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField.transformField; } }
		public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }
		public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }

		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() { return gameObjectField.GetComponentsInChildren<T>(); }

		public T GetComponentInChildren<T>()
		{
			T[] all = gameObjectField.GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parentT)
				if (t.gameObject.ActiveInHierarchy && t.gameObject.GetComponent<T>() is T found) return found;
			return default(T);
		}

		/// <summary>
		/// A message with no receiver is silently dropped here, while Unity by default logs an
		/// error for it.
		/// </summary>
		public void SendMessage(string methodName) { gameObjectField.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectField.SendMessage(methodName, value); }

		// Unity 4 shortcuts: the component of that type on the same GameObject, or null.
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		internal virtual void ResetForClone(GameObject owner)
		{
			gameObjectField = owner;
			destroyed = false;
			awoken = false;
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set { if (_enabled == value) return; _enabled = value; Host.Sync(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started, live;
		internal int guiDepth;

		/// <summary>
		/// An unknown method name makes no call and no log here, while Unity logs an error.
		/// </summary>
		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { Host.CancelInvokes(this); }

		internal override void ResetForClone(GameObject owner)
		{
			base.ResetForClone(owner);
			started = live = false;
		}
	}
}
