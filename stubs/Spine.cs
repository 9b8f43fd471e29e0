// Stand-in for the Spine animation runtime (Spine, Spine.Unity): SetAnimation plays the named
// animation for a while, then raises Complete with its track entry.
using UnityEngine;

namespace Spine
{
	public class Animation { public string Name { get; internal set; } }
	public class TrackEntry { public Animation Animation { get; internal set; } }

	public class AnimationState
	{
		public const float Duration = 1f;
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public event TrackEntryDelegate Complete;

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var entry = new TrackEntry { Animation = new Animation { Name = animationName } };
			LeanTween.delayedCall(Duration, () => { if (Complete != null) Complete(entry); });
			return entry;
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonGraphic : UnityEngine.UI.Graphic
	{
		readonly AnimationState state = new AnimationState();
		public AnimationState AnimationState { get { return state; } }
	}
}
