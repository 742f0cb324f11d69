// Stand-in for the Spine runtime (skeletal animation) as the game's scripts call it:
// SkeletonAnimation with AnimationName, loop, timeScale, initialSkinName, Reset(), skeleton/Skeleton
// (data.FindAnimation(name).duration) and state.SetAnimation(track, name, loop). The art is a blank
// placeholder: nothing is drawn and no pose is computed. Starting an animation prints
// `anim OBJECT NAME`, which is what the screen would show. The host gives each skeleton the names
// and lengths of its animations (AddAnimation) and the animation it shows when the scene starts
// (startingAnimation).
using System.Collections.Generic;
using UnityEngine;

/// <summary>A Spine skeleton on a GameObject, playing one animation on track 0.</summary>
public class SkeletonAnimation : MonoBehaviour
{
	/// <summary>Host: the animation shown when the scene starts. Showing it prints nothing.</summary>
	public string startingAnimation;
	public bool loop;
	public float timeScale = 1f;
	public string initialSkinName;

	// The skeleton data the host gives (copied by Instantiate, as a prefab's data asset would be).
	List<string> animationNames = new List<string>();
	List<float> animationDurations = new List<float>();

	[System.NonSerialized] Spine.Skeleton runtimeSkeleton;
	[System.NonSerialized] Spine.AnimationState runtimeState;

	/// <summary>Host: gives this skeleton an animation and its length in seconds.</summary>
	public void AddAnimation(string name, float duration)
	{
		animationNames.Add(name);
		animationDurations.Add(duration);
		if (runtimeSkeleton != null)
			runtimeSkeleton.data.Add(name, duration);
	}

	public Spine.Skeleton skeleton
	{
		get
		{
			if (runtimeSkeleton == null)
			{
				var data = new Spine.SkeletonData();
				for (int i = 0; i < animationNames.Count; i++)
					data.Add(animationNames[i], animationDurations[i]);
				runtimeSkeleton = new Spine.Skeleton(data);
			}
			return runtimeSkeleton;
		}
	}

	public Spine.Skeleton Skeleton { get { return skeleton; } }

	public Spine.AnimationState state
	{
		get
		{
			if (runtimeState == null)
				runtimeState = new Spine.AnimationState(this, startingAnimation);
			return runtimeState;
		}
	}

	/// <summary>The animation on track 0. Setting another name starts it (with loop); setting the
	/// name already shown changes nothing. A name the data lacks is shown all the same.</summary>
	public string AnimationName
	{
		get { return state.Current; }
		set
		{
			if (value == state.Current)
				return;
			state.SetAnimation(0, value, loop);
		}
	}

	/// <summary>Rebuilds the state and starts the current animation again from its
	/// first frame, with the current loop flag and initialSkinName. It prints unless that
	/// animation was started this very frame (it has not moved yet, so nothing changes).</summary>
	public void Reset()
	{
		string name = state.Current;
		int startFrame = state.StartFrame;
		runtimeState = new Spine.AnimationState(this, null);
		if (string.IsNullOrEmpty(name))
			return;
		runtimeState.Start(name, startFrame != Time.frameCount);
	}

	internal void Announce(string name)
	{
		Engine.Print("anim " + gameObject.name + " " + name);
	}
}

namespace Spine
{
	/// <summary>The skeleton instance of one SkeletonAnimation.</summary>
	public class Skeleton
	{
		public readonly SkeletonData data;

		public Skeleton(SkeletonData data)
		{
			this.data = data;
		}
	}

	/// <summary>The animations a skeleton has, by name.</summary>
	public class SkeletonData
	{
		readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

		internal void Add(string name, float duration)
		{
			animations[name] = new Animation(duration);
		}

		/// <summary>The animation of that name, or null when the skeleton has none.</summary>
		public Animation FindAnimation(string animationName)
		{
			Animation found;
			if (animationName != null && animations.TryGetValue(animationName, out found))
				return found;
			return null;
		}
	}

	public class Animation
	{
		public readonly float duration;

		public Animation(float duration)
		{
			this.duration = duration;
		}
	}

	/// <summary>Which animation one SkeletonAnimation plays (the scripts use track 0 only).</summary>
	public class AnimationState
	{
		readonly SkeletonAnimation owner;
		internal string Current;
		internal int StartFrame = -1;

		internal AnimationState(SkeletonAnimation owner, string starting)
		{
			this.owner = owner;
			Current = starting;
		}

		/// <summary>Starts the animation from its first frame and prints it. Nothing is posed, so
		/// the track and the loop flag change nothing here.</summary>
		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Start(animationName, true);
		}

		internal void Start(string animationName, bool announce)
		{
			Current = animationName;
			StartFrame = Time.frameCount;
			if (announce)
				owner.Announce(animationName);
		}
	}
}

namespace Spine.Unity
{
	// The scripts import Spine.Unity (the runtime's Unity side) and use nothing from it. A namespace
	// of another assembly exists for `using` only through a type in it; an internal one is enough.
	internal static class Placeholder
	{
	}
}
