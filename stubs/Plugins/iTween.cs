// Stand-in for iTween (tweens as components) as the game's scripts call it: MoveTo, MoveAdd and
// ScaleTo with (object, vector, seconds), Stop(object), Count(object) and the component's `method`
// field ("to" or "add"). Each tween is an iTween component on the moved object: it moves linearly on
// scaled time in Update, lands exactly on its end value, then removes itself. A new move (MoveTo or
// MoveAdd) replaces a running move on the same object, a new ScaleTo a running ScaleTo; the same
// tween asked for again keeps the running one.
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>"to" (MoveTo, ScaleTo) or "add" (MoveAdd).</summary>
	public string method;

	bool scale;          // a ScaleTo (localScale) rather than a move (world position)
	Vector3 target;      // the end value, or the amount for "add"
	float duration;
	float elapsed;
	bool started;
	bool done;
	Vector3 from, to;

	/// <summary>Moves the object's world position to <paramref name="position"/> in time s.</summary>
	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Launch(target, false, "to", position, time);
	}

	/// <summary>Moves the object by <paramref name="amount"/> (world axes) in time s.</summary>
	public static void MoveAdd(GameObject target, Vector3 amount, float time)
	{
		Launch(target, false, "add", amount, time);
	}

	/// <summary>Scales the object's localScale to <paramref name="scale"/> in time s.</summary>
	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, true, "to", scale, time);
	}

	/// <summary>Stops and removes every tween on the object, leaving it where it is.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.Finish();
	}

	/// <summary>How many tweens are running on the object.</summary>
	public static int Count(GameObject target)
	{
		int count = 0;
		foreach (iTween tween in target.GetComponents<iTween>())
			if (!tween.done)
				count++;
		return count;
	}

	static void Launch(GameObject go, bool scale, string method, Vector3 value, float time)
	{
		foreach (iTween running in go.GetComponents<iTween>())
			if (!running.done && running.scale == scale)
			{
				// The same tween asked for again (a script asking each frame) leaves the running one be, as iTween does.
				if (running.method == method && running.target == value && running.duration == time)
					return;
				running.Finish();
			}
		iTween tween = go.AddComponent<iTween>();
		tween.scale = scale;
		tween.method = method;
		tween.target = value;
		tween.duration = time;
	}

	// The start value is taken on the tween's first frame, as the object stands then.
	void Update()
	{
		if (done)
			return;
		if (!started)
		{
			started = true;
			from = scale ? transform.localScale : transform.position;
			to = method == "add" ? from + target : target;
		}
		elapsed += Time.deltaTime;
		bool end = elapsed >= duration;
		Vector3 value = end ? to : Vector3.Lerp(from, to, elapsed / duration);
		if (scale)
			transform.localScale = value;
		else
			transform.position = value;
		if (end)
			Finish();
	}

	void Finish()
	{
		if (done)
			return;
		done = true;
		Destroy(this);
	}
}
