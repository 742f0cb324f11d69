using UnityEngine;

/// <summary>
/// Moves its object along direction (its own axes) at speed units per second. CFX_AutoStopLoopedEffect
/// switches it off when the effect stops.
/// </summary>
public class CFX_Demo_Translate : MonoBehaviour
{
	public float speed = 30f;
	public Vector3 direction = Vector3.forward;

	void Update ()
	{
		transform.Translate(direction * speed * Time.deltaTime);
	}
}
