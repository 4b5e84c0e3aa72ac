// Stand-in for the Unity engine: Animation and AnimationState. Clips are not sampled; the state is kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState
	{
		public string name;
		public float time, speed = 1f;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}

		public bool isPlaying => playing != null;
		public bool IsPlaying(string name) => playing == name;
		public bool Play(string animation) { playing = this[animation].name; return true; }
		public void CrossFade(string animation) { Play(animation); }
	}
}
