// Stand-in for the game engine's animation (UnityEngine). SKELETON: declared only; issue 3 gives
// the work.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default, Once, Loop }

	public class AnimationState
	{
		public string name;
		public float speed = 1, time, length;
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		public AnimationState this[string name] { get { return null; } }
		public bool Play() { return false; }
		public bool Play(string animation) { return false; }
		public void CrossFade(string animation) { }
		public void Stop() { }
		public void Stop(string name) { }
	}
}
