// Stand-in host, not Unity API: plays the engine's part for the example and the tests (scene
// bookkeeping, the frame loop with the lifecycle messages, input, GUI clicks, registered assets).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static readonly List<string> labels = new List<string>();
		internal static readonly List<Color> labelColors = new List<Color>();
		internal static readonly List<(Texture texture, Rect position, Matrix4x4 matrix)> drawn = new List<(Texture, Rect, Matrix4x4)>();
		internal static bool loaded;
		internal static Vector2? click;
		internal static MonoBehaviour guiCurrent;

		class Pending { public MonoBehaviour target; public Object obj; public string method; public double due; }
		static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<Pending> destroys = new List<Pending>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static double fixedClock;

		public static IList<string> Labels { get { return labels.AsReadOnly(); } }
		// The GUI.color each of those labels was drawn with.
		public static IList<Color> LabelColors { get { return labelColors.AsReadOnly(); } }
		// Textures drawn in the last OnGUI pass, with the GUI matrix they were drawn under.
		public static IList<(Texture texture, Rect position, Matrix4x4 matrix)> Drawn { get { return drawn.AsReadOnly(); } }
		public static string PrefsFile { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin-playerprefs.txt");
		public static string ResourcesFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string LoadedLevel { get; internal set; }

		public static void Reset()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			objects.Clear(); components.Clear(); assets.Clear(); invokes.Clear(); destroys.Clear(); labels.Clear(); labelColors.Clear(); drawn.Clear();
			loaded = false; click = null; guiCurrent = null; fixedClock = 0; LoadedLevel = null;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			PlayerPrefs.Forget();
			Resources.Forget();
			AudioListener.pause = false;
			QualitySettings.pixelLightCount = 4;
			SetScreen(1024, 768);
		}

		public static void Frame(float dt = 0.02f)
		{
			if (!loaded)
			{
				loaded = true;
				foreach (Component c in components.ToArray()) Sync(c);
			}
			Time.Advance(dt);
			foreach (MonoBehaviour mb in Live()) EnsureStarted(mb);
			fixedClock += Time.deltaTime;
			// No cap on fixed steps per frame, unlike Unity's Time.maximumDeltaTime, so a long dt
			// runs every step it covers.
			while (Time.fixedDeltaTime > 0f && fixedClock >= Time.fixedDeltaTime - 1e-6)
			{
				fixedClock -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Pass("FixedUpdate");
				foreach (Component c in components.ToArray())
					if (c is Rigidbody rb && !rb.destroyed && rb.gameObject.InScene && rb.gameObject.ActiveInHierarchy) rb.Step(Time.fixedDeltaTime);
				Time.inFixed = false;
			}
			Pass("Update");
			Pass("LateUpdate");
			RunInvokes();
			GuiPass();
			foreach (Pending d in destroys.Where(d => d.due <= Time.now + 1e-9).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.obj);
			}
		}

		public static void Frames(int n, float dt = 0.02f) { for (int i = 0; i < n; i++) Frame(dt); }

		public static void RunFor(float seconds, float dt = 0.02f)
		{
			for (double t = 0; t < seconds - 1e-6; t += dt) Frame(dt);
		}

		public static void SetTouches(params Touch[] touches) { Input.touchList = touches == null ? new Touch[0] : (Touch[])touches.Clone(); }
		public static void SetTilt(Vector3 acceleration) { Input.tilt = acceleration; }
		public static void Click(Vector2 guiPoint) { click = guiPoint; }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

		public static void RegisterAsset(string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject g) { g.asset = true; Refresh(g); }
		}

		// --- lifecycle ---

		static IEnumerable<MonoBehaviour> Live()
		{
			return components.OfType<MonoBehaviour>().Where(mb => mb.live).ToList();
		}

		static void EnsureStarted(MonoBehaviour mb)
		{
			if (mb.started || !mb.live) return;
			mb.started = true;
			Call(mb, "Start");
		}

		static void Pass(string method)
		{
			foreach (MonoBehaviour mb in Live())
			{
				if (!mb.live || Find(mb.GetType(), method, 0) == null) continue;
				EnsureStarted(mb);
				if (mb.live) Call(mb, method);
			}
		}

		// Brings a component to the state its object asks for: Awake once when first active, OnEnable/OnDisable on change.
		internal static void Sync(Component c)
		{
			// Before the first Frame nothing is awoken or enabled, so objects built then get Awake
			// and OnEnable only when Frame starts; Unity runs Awake on AddComponent at once.
			if (!loaded || c.destroyed) return;
			GameObject g = c.gameObject;
			bool active = g.InScene && g.ActiveInHierarchy;
			if (active && !c.awoken)
			{
				c.awoken = true;
				if (c is MonoBehaviour m) Call(m, "Awake");
				active = !c.destroyed && g.InScene && g.ActiveInHierarchy;
			}
			if (!(c is MonoBehaviour mb)) return;
			bool want = active && mb.awoken && mb.enabled;
			if (want == mb.live) return;
			mb.live = want;
			Call(mb, want ? "OnEnable" : "OnDisable");
		}

		internal static void Refresh(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) Sync(c);
			foreach (Transform child in g.transform.children.ToArray()) Refresh(child.gameObject);
		}

		static MethodInfo Find(Type type, string name, int argc)
		{
			if (methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
			return methods[(type, name, argc)] = found;
		}

		internal static void Call(MonoBehaviour target, string method)
		{
			MethodInfo m = Find(target.GetType(), method, 0);
			if (m != null) Run(m, target, null);
		}

		static void Run(MethodInfo m, object target, object[] args)
		{
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				Console.WriteLine("Exception in " + m.DeclaringType.Name + "." + m.Name + ": " + e.InnerException);
			}
		}

		internal static void SendMessage(GameObject g, string method, object value, bool hasValue)
		{
			if (g.destroyed || !g.ActiveInHierarchy) return;
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo one = Find(mb.GetType(), method, 1), none = Find(mb.GetType(), method, 0);
				if (one != null && (hasValue || none == null))
				{
					Type p = one.GetParameters()[0].ParameterType;
					Run(one, mb, new[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) });
				}
				else if (none != null) Run(none, mb, null);
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
		{
			invokes.Add(new Pending { target = mb, method = method, due = Time.now + delay });
		}

		internal static void CancelInvokes(MonoBehaviour mb) { invokes.RemoveAll(p => ReferenceEquals(p.target, mb)); }

		static void RunInvokes()
		{
			List<Pending> due = invokes.Where(p => p.due <= Time.now + 1e-9).OrderBy(p => p.due).ToList();
			foreach (Pending p in due)
			{
				if (!invokes.Remove(p) || p.target.destroyed) continue;
				Call(p.target, p.method);
			}
		}

		static void GuiPass()
		{
			labels.Clear(); labelColors.Clear();
			drawn.Clear();
			// One OnGUI call per behaviour per frame, where Unity calls OnGUI several times a
			// frame, once per GUI event.
			foreach (MonoBehaviour mb in Live().Where(m => Find(m.GetType(), "OnGUI", 0) != null).OrderBy(m => m.guiDepth))
			{
				if (!mb.live) continue;
				EnsureStarted(mb);
				GUI.BeginPass();
				guiCurrent = mb;
				Call(mb, "OnGUI");
				guiCurrent = null;
			}
			click = null;
		}

		// --- destruction ---

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroys.Add(new Pending { obj = obj, due = Time.now + delay });
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				g.transform.parentT?.children.Remove(g.transform);
				Kill(g);
			}
			else if (obj is Component c)
			{
				// A Transform is left in place without a message, where Unity logs an error.
				if (c is Transform) return;
				Disable(c);
				Release(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(o => o.destroyed);
		}

		static void Kill(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
			foreach (Component c in g.components.ToArray()) Disable(c);
			foreach (Component c in g.components.ToArray()) Release(c);
			g.destroyed = true;
		}

		static void Disable(Component c)
		{
			if (c is MonoBehaviour mb && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
		}

		// OnDestroy reaches only a behaviour that was awoken, as in Unity.
		static void Release(Component c)
		{
			if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
			c.destroyed = true;
		}
	}
}
