// Stand-in for LeanTween as the game's scripts call it: LeanTween.scale(object, scale, seconds) and
// LeanTween.moveX(object, x, seconds). Tweens run linearly on scaled time, each frame, from a hidden
// updater object (kept across scene loads, made on first use) until done; a 0 s tween jumps at once.
// Tweens on one object run side by side, in the order they were made: the newest writes last.
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
	static LeanTweenRunner runner;

	/// <summary>Scales the object's localScale to <paramref name="to"/> in time s.</summary>
	public static void scale(GameObject gameObject, Vector3 to, float time)
	{
		Add(new LeanTweenRunner.Tween { target = gameObject.transform, scale = true, from = gameObject.transform.localScale, to = to, time = time });
	}

	/// <summary>Moves the object's world x to <paramref name="to"/> in time s.</summary>
	public static void moveX(GameObject gameObject, float to, float time)
	{
		Add(new LeanTweenRunner.Tween { target = gameObject.transform, from = new Vector3(gameObject.transform.position.x, 0, 0), to = new Vector3(to, 0, 0), time = time });
	}

	/// <summary>Whether a tween is running on the object.</summary>
	public static bool isTweening(GameObject gameObject)
	{
		return runner != null && runner.tweens.Exists(t => t.target == gameObject.transform);
	}

	static void Add(LeanTweenRunner.Tween tween)
	{
		if (tween.time <= 0)
		{
			tween.Apply(1f);
			return;
		}
		if (runner == null)
		{
			GameObject go = new GameObject("LeanTween");
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTweenRunner>();
		}
		runner.tweens.Add(tween);
	}
}

/// <summary>The hidden updater: advances every running LeanTween tween once a frame.</summary>
class LeanTweenRunner : MonoBehaviour
{
	internal class Tween
	{
		public Transform target;
		public bool scale;      // localScale; else world position x (from.x to to.x)
		public Vector3 from, to;
		public float time, elapsed;

		public void Apply(float t)
		{
			Vector3 value = t >= 1f ? to : Vector3.Lerp(from, to, t);
			if (scale)
				target.localScale = value;
			else
			{
				Vector3 p = target.position;
				target.position = new Vector3(value.x, p.y, p.z);
			}
		}
	}

	[System.NonSerialized] internal List<Tween> tweens = new List<Tween>();

	void Update()
	{
		foreach (Tween tween in tweens.ToArray())
		{
			if (tween.target == null)
			{
				tweens.Remove(tween);
				continue;
			}
			tween.elapsed += Time.deltaTime;
			tween.Apply(tween.elapsed / tween.time);
			if (tween.elapsed >= tween.time)
				tweens.Remove(tween);
		}
	}
}
