/*
 * Makes this camera render just before the camera on the parent's second child by giving it a
 * depth 0.5 lower.
 */
using UnityEngine;

public class BlurSetting : MonoBehaviour {

	void Start() {
		GetComponent<Camera> ().depth = transform.parent.GetChild (1).gameObject.GetComponent<Camera> ().depth - 0.5f;
	}
}
