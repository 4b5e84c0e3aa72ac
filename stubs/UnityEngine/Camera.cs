// Stand-in for the Unity engine: Camera, RenderingPath and AudioListener (state only, nothing rendered or heard).
namespace UnityEngine
{
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }

	public class Camera : Behaviour
	{
		public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;

		public static Camera main
		{
			get
			{
				foreach (Component c in Host.components)
					if (c is Camera cam && cam.enabled && !cam.destroyed && cam.tag == "MainCamera" && cam.gameObject.InScene && cam.gameObject.ActiveInHierarchy) return cam;
				return null;
			}
		}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
	}
}
