/*
 * Turns mouse input into SendMessage calls to components on this same object, passing the
 * GameObject that was hit. It raycasts through the cameras from last to first and sends
 * OnMouseDown on a press, OnMouseOver and OnMouseUpOver while a collider is hit, OnMouseExit on a
 * miss after a press, and OnMouseUp to the pressed object on release.
 */
using UnityEngine;

[AddComponentMenu("TabInputManager")]
public class TouchManager : MonoBehaviour {
	void OnMouseDown(GameObject button) {}
	
	RaycastHit hit;
	GameObject touchOld;

	int startCountCamera;
	bool[] exit = new bool[30];
	void Awake() {
		startCountCamera = Camera.allCamerasCount;
	}
	void Update() {
		for (int i=Camera.allCamerasCount-1;i>=0;i--) {
			Ray ray = Camera.allCameras [i].ScreenPointToRay (Input.mousePosition);
			if ( Physics.Raycast(ray, out hit)) {
				if(Input.GetMouseButtonDown(0)) {
					touchOld = hit.collider.gameObject;
					// RequireReceiver logs an error if nothing here handles OnMouseDown; the empty
					// OnMouseDown(GameObject) above always receives it.
					SendMessage ("OnMouseDown", touchOld, SendMessageOptions.RequireReceiver);
					break;
				} else if (Input.GetMouseButtonUp(0)) {
					SendMessage ("OnMouseUpOver", hit.collider.gameObject, SendMessageOptions.DontRequireReceiver);
				}
			
				SendMessage ("OnMouseOver", hit.collider.gameObject, SendMessageOptions.DontRequireReceiver);
			} else {
				if(touchOld != null) {
					SendMessage ("OnMouseExit", touchOld, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		if (Input.GetMouseButtonUp(0)) {
			if(touchOld != null) {
				SendMessage ("OnMouseUp", touchOld, SendMessageOptions.DontRequireReceiver);
				touchOld = null;
			}
		}
	}
}
