/*
 * Each frame, casts a ray from every touch through every camera and moves any hit collider tagged
 * touchTag to the hit point. AddBox gives every object with that tag a BoxCollider, because
 * Physics.Raycast only hits 3D colliders.
 */
using UnityEngine;

public class MultiTouchMoveGameObject : MonoBehaviour {
	public string touchTag;
	RaycastHit hit;
	public static bool isInstante = false;

	public void AddBox() {
		GameObject[] checkTouchObject = GameObject.FindGameObjectsWithTag (touchTag);
		for (int i=0;i<checkTouchObject.Length;i++) {
			try {
				checkTouchObject[i].AddComponent<BoxCollider>();
			} catch {
				print("BoxCollider cua gameObject su dung multiTouch phai la 3D. Xoa boxCollider2D va thuc hien lai thao tac");
			}
		}
	}

	void Awake() {
		if (isInstante == false) {
			isInstante = true;
			// Only the first instance is kept across scenes; later instances are not destroyed and
			// still run Update.
			DontDestroyOnLoad(this);
		}
	}

	// Update is called once per frame
	void Update () {
		if ( Input.touchCount > 0 ) {
			for(int i = 0; i < Input.touchCount; i++) {
				for(int j=0;j<Camera.allCamerasCount;j++) {
					Ray ray = Camera.allCameras[j].ScreenPointToRay(Input.GetTouch(i).position);
				
					if ( Physics.Raycast( ray, out hit)) {
						if(hit.collider.gameObject.tag == touchTag) {
							// Only x and y follow the hit point; z keeps the object's depth.
							hit.collider.gameObject.transform.position = new Vector3(hit.point.x, hit.point.y, hit.collider.gameObject.transform.position.z);
						}
					}
				}
			}
		}
	}
}
