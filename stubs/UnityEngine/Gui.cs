// Stand-in for the Unity engine: immediate-mode GUI (nothing drawn: texts and textures are recorded for Host.Labels and Host.Drawn,
// buttons answer the host's pending click), GUI styles and skins, GUITexture.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class GUI
	{
		static GUISkin skinSet, defaultSkin = new GUISkin();

		public static GUISkin skin { get { return skinSet ? skinSet : defaultSkin; } set { skinSet = value; } }
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		// Order of the calling script's OnGUI among the others (lower is in front and gets the click first).
		public static int depth
		{
			get { return Host.guiCurrent != null ? Host.guiCurrent.guiDepth : 0; }
			set { if (Host.guiCurrent != null) Host.guiCurrent.guiDepth = value; }
		}

		public static void Label(Rect position, string text) { Record(text); }
		public static void Label(Rect position, string text, GUIStyle style) { Record(text); }
		public static void Box(Rect position, string text) { Record(text); }
		public static void DrawTexture(Rect position, Texture image) { Host.drawn.Add((image, position, matrix)); }
		public static bool Button(Rect position, string text) { return Button(position, text, skin.GetStyle("button")); }

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Record(text);
			if (Host.click == null) return false;
			Vector2 p = Host.click.Value;
			if (matrix != Matrix4x4.identity) p = matrix.inverse.MultiplyPoint3x4(p);
			if (!position.Contains(p)) return false;
			Host.click = null;
			return true;
		}

		static void Record(string text) { if (!string.IsNullOrEmpty(text)) { Host.labels.Add(text); Host.labelColors.Add(color); } }

		internal static void BeginPass() { skinSet = null; color = Color.white; matrix = Matrix4x4.identity; }
		internal static void Reset() { BeginPass(); defaultSkin = new GUISkin(); }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 p = pivotPoint;
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0f, 0f, angle), Vector3.one)
				* Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		// A style not defined yet is made with default settings, so a skin can be built up by name.
		public GUIStyle GetStyle(string styleName)
		{
			if (!styles.TryGetValue(styleName, out GUIStyle s)) styles[styleName] = s = new GUIStyle { name = styleName };
			return s;
		}
	}

	public class GUIStyle
	{
		public string name { get; set; } = "";
		public int fontSize { get; set; }
		public RectOffset padding { get; set; } = new RectOffset();
		public GUIStyleState normal { get; set; } = new GUIStyleState();

		// Approximate text extent: 0.6 em per character of the longest line, 1.25 em per line, plus padding.
		public Vector2 CalcSize(GUIContent content)
		{
			float em = fontSize > 0 ? fontSize : 13f;
			string[] lines = (content.text ?? "").Split('\n');
			return new Vector2(lines.Max(l => l.Length) * em * 0.6f + padding.left + padding.right,
				lines.Length * em * 1.25f + padding.top + padding.bottom);
		}

		public static implicit operator GUIStyle(string styleName) { return GUI.skin.GetStyle(styleName); }
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
	}

	public class RectOffset
	{
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
	}

	public class GUIContent
	{
		public string text { get; set; }
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture { get; set; }

		// Screen point (pixels, y up) inside the element: pixelInset offset by the transform's viewport position.
		public bool HitTest(Vector3 screenPosition)
		{
			Rect r = pixelInset;
			r.x += transform.position.x * Screen.width;
			r.y += transform.position.y * Screen.height;
			return r.Contains(screenPosition);
		}
	}
}
