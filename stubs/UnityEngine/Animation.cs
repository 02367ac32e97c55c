// Stand-in for the game engine's animation (UnityEngine). The level adds each clip with its length
// and its effect: what the clip does to the animated object at a clip time (the engine's clips are
// art; here they are level data). One clip plays at a time; each frame its time moves by
// deltaTime x speed and its effect is applied. It stops at either end, unless wrapMode is Loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default, Once, Loop }

	public class AnimationState
	{
		public string name;
		public float speed = 1, time, length;
		internal Action<GameObject, float> effect;
		internal bool playing;
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		List<AnimationState> clips = new List<AnimationState>();

		// The host's side: adds a clip; effect applies it to this object at clip time t.
		public AnimationState AddClip(string name, float length, Action<GameObject, float> effect)
		{
			AnimationState state = new AnimationState { name = name, length = length, effect = effect };
			clips.Add(state);
			return state;
		}

		// A copy made by Instantiate gets its own clip states.
		internal override Component Copy()
		{
			Animation copy = (Animation)base.Copy();
			copy.clips = clips.ConvertAll(s => new AnimationState { name = s.name, speed = s.speed, time = s.time, length = s.length, effect = s.effect, playing = s.playing });
			return copy;
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in clips) if (s.name == name) return s;
				return null;
			}
		}
		public bool isPlaying { get { return clips.Exists(s => s.playing); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }

		// The first clip added.
		public bool Play() { return clips.Count > 0 && Play(clips[0].name); }
		// Stops the others; a clip already playing goes on from where it is.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in clips) if (s != state) s.playing = false;
			state.playing = true;
			return true;
		}
		// No blending here: the clip plays at once.
		public void CrossFade(string animation) { Play(animation); }
		// Stopping rewinds, as the engine does; the object keeps its pose.
		public void Stop() { foreach (AnimationState s in clips) Stop(s.name); }
		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s == null) return;
			s.playing = false;
			s.time = 0;
		}

		// The first clip plays when the object starts, unless a script has already played one.
		void Start()
		{
			if (playAutomatically && !isPlaying) Play();
		}

		void Update()
		{
			foreach (AnimationState s in clips.ToArray())
			{
				if (!s.playing) continue;
				s.time += Time.deltaTime * s.speed;
				if (wrapMode == WrapMode.Loop) s.time = s.length > 0 ? Mathf.Repeat(s.time, s.length) : 0;
				else if (s.speed > 0 ? s.time >= s.length : s.speed < 0 && s.time <= 0)
				{
					s.time = Mathf.Clamp(s.time, 0, s.length);
					s.playing = false;
				}
				if (s.effect != null) s.effect(gameObject, s.time);
			}
		}
	}
}
