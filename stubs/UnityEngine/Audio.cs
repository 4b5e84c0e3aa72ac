// Stand-in for the Unity engine: AudioClip and AudioSource. No sound is made; the state is kept.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f, volume = 1f, panLevel = 1f;
		public bool isPlaying { get; private set; }

		// As in Unity, a disabled source or one on an inactive object does not play.
		public void Play() { if (enabled && gameObject.ActiveInHierarchy) isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
