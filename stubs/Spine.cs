// Stand-in for the Spine animation runtime (Spine, Spine.Unity): a SkeletonGraphic plays the named
// animation on its AnimationState while it is active; at the animation's end the state raises
// Complete with that track's entry.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Animation { public string Name { get; internal set; } }

	public class TrackEntry
	{
		public Animation Animation { get; internal set; }
		internal bool loop;
		internal float time;
	}

	public class AnimationState
	{
		/// <summary>How long every animation plays, in seconds.</summary>
		public const float Duration = 1f;
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public event TrackEntryDelegate Complete;

		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		/// <summary>Replaces what plays on the track with the named animation, from its start.</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var entry = new TrackEntry { Animation = new Animation { Name = animationName }, loop = loop };
			tracks[trackIndex] = entry;
			return entry;
		}

		/// <summary>Advances every track; a looping one completes at each pass, another once at its end.</summary>
		internal void Update(float delta)
		{
			foreach (var pair in new List<KeyValuePair<int, TrackEntry>>(tracks))
			{
				var entry = pair.Value;
				entry.time += delta;
				if (entry.time < Duration) continue;
				if (entry.loop) entry.time -= Duration; else tracks.Remove(pair.Key);
				if (Complete != null) Complete(entry);
			}
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonGraphic : UnityEngine.UI.Graphic
	{
		readonly AnimationState state = new AnimationState();
		public AnimationState AnimationState { get { return state; } }

		void Update() { state.Update(Time.deltaTime); }
	}
}
