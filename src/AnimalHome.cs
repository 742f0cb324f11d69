/*
 * Switches a Spine skeleton to a touch animation when this object's collider is clicked, then back
 * to idle from a coroutine. Each click stops the running coroutine first, so only the latest touch
 * schedules the idle switch.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Touch Control Animal")]
[RequireComponent(typeof(BoxCollider2D))]
public class AnimalHome : MonoBehaviour
{
	
	[SerializeField] private string idle;
	[SerializeField] private string touch;
	[SerializeField] private float timeFixed;
	
	private Coroutine action;
	private SkeletonAnimation skeleton;
	
	private void Awake ()
	{
		skeleton = GetComponent<SkeletonAnimation>();
	}
	
	private void OnMouseDown ()
	{
		Debug.Log("Touch");
		if (action != null) {
			StopCoroutine(action);
		}
		action = StartCoroutine(Action());
	}
	
	private IEnumerator Action ()
	{
		skeleton.AnimationName = touch;
		float timeAction = skeleton.Skeleton.data.FindAnimation(touch).duration;
		// The wait ends timeFixed seconds before the clip does: a 2 s touch clip with timeFixed
		// 0.2 switches to idle after 1.8 s.
		yield return new WaitForSeconds(timeAction - timeFixed);
		skeleton.AnimationName = idle;
	}
	
}
