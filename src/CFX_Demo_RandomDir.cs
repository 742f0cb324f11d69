/*
 * On Awake, gives the object a random rotation, with each Euler axis picked between min and max.
 * The defaults vary only the Y angle.
 */
using UnityEngine;

public class CFX_Demo_RandomDir : MonoBehaviour
{
	public Vector3 min = new Vector3(0, 0f, 0);	// Minimum rotation
	public Vector3 max = new Vector3(0, 360f, 0);	// Maximum rotation

	void Awake ()
	{
		transform.eulerAngles = new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), Random.Range(min.z, max.z));
	}

}
