// Stand-in for the Unity engine: GameObject (components, activation, messages, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformField;
		internal bool activeSelfField = true;
		internal bool asset;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			Host.objects.Add(this);
			if (withTransform) Attach(new Transform());
		}

		public Transform transform { get { return transformField; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfField; } }
		internal bool ActiveInHierarchy { get { return activeSelfField && (transformField.parentT == null || transformField.parentT.gameObject.ActiveInHierarchy); } }
		internal bool InScene { get { return transformField.parentT == null ? !asset : transformField.parentT.gameObject.InScene; } }

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			activeSelfField = value;
			Host.Refresh(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }

		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found)
		{
			if (!go.ActiveInHierarchy) return;
			foreach (Component c in go.components) if (c is T t) found.Add(t);
			foreach (Transform child in go.transformField.children) Collect(child.gameObject, found);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Host.Sync(c);
			// Calls Reset on every added behaviour, which Unity does only in the editor.
			if (c is MonoBehaviour mb) Host.Call(mb, "Reset");
			return c;
		}

		void Attach(Component c)
		{
			c.gameObjectField = this;
			if (c is Transform t) transformField = t;
			components.Add(c);
			Host.components.Add(c);
		}

		public void SendMessage(string methodName) { Host.SendMessage(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Host.SendMessage(this, methodName, value, true); }

		public static GameObject Find(string name)
		{
			// Matches the whole name only; Unity also reads a name containing '/' as a path
			// through the hierarchy.
			return Host.objects.Find(g => g.name == name && !g.destroyed && g.InScene && g.ActiveInHierarchy);
		}
	}
}
