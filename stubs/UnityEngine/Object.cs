// Stand-in for the Unity engine: UnityEngine.Object (null-equality after Destroy, Destroy, Instantiate, FindObjectOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other == null ? destroyed : ReferenceEquals(this, other); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Host.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Host.DestroyNow(obj); }

		public static T FindObjectOfType<T>() where T : Object
		{
			if (typeof(GameObject).IsAssignableFrom(typeof(T)))
				return Host.objects.Find(g => g.InScene && g.ActiveInHierarchy) as T;
			foreach (Component c in Host.components)
				if (c is T t && !c.destroyed && c.gameObject.InScene && c.gameObject.ActiveInHierarchy) return t;
			return null;
		}

		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }

		// Clones a GameObject hierarchy (or a component's), remapping references into the hierarchy to the clones.
		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// A shallow copy: for a Material the clone shares the original's color and scale
				// tables here, so SetColor on one changes both, whereas Unity's Instantiate gives
				// an independent copy.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + " (Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, map);
			foreach (Object c in map.Values)
				if (c is Component) Remap(c, map);
			Transform rt = root.transform;
			rt.parentT = null;
			rt.localPosition = position ?? src.transform.position;
			rt.localRotation = rotation ?? src.transform.rotation;
			root.name = src.name + " (Clone)";
			Host.Refresh(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			go.activeSelfField = src.activeSelf;
			map[src] = go;
			foreach (Component c in src.components)
			{
				var copy = (Component)c.MemberwiseClone();
				copy.ResetForClone(go);
				go.components.Add(copy);
				Host.components.Add(copy);
				map[c] = copy;
				if (copy is Transform t) { go.transformField = t; t.children = new List<Transform>(); }
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cg = CloneTree(child.gameObject, map);
				cg.transform.parentT = go.transform;
				go.transform.children.Add(cg.transform);
			}
			return go;
		}

		/// <summary>
		/// Every instance field was already copied by MemberwiseClone, while Unity's Instantiate
		/// copies only serialized fields, so a private unserialized field starts from its
		/// initializer in Unity but keeps the original's value here. Only direct Object references,
		/// arrays and generic lists are remapped.
		/// </summary>
		static void Remap(Object target, Dictionary<Object, Object> map)
		{
			for (Type t = target.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(target);
					if (v is Object o) { if (map.TryGetValue(o, out Object n)) f.SetValue(target, n); }
					else if (v is Array a) f.SetValue(target, RemapList((IList)a.Clone(), map));
					else if (v != null && v.GetType().IsGenericType && (v is IList || v is IDictionary))
					{
						object copy = Activator.CreateInstance(v.GetType(), v);
						if (copy is IList l) RemapList(l, map);
						f.SetValue(target, copy);
					}
				}
		}

		static IList RemapList(IList list, Dictionary<Object, Object> map)
		{
			for (int i = 0; i < list.Count; i++)
				if (list[i] is Object o && map.TryGetValue(o, out Object n)) list[i] = n;
			return list;
		}
	}
}
