using UnityEngine;

public class Intro4_ZoomCamera : MonoBehaviour {


	bool zoomDone = false;
	bool sceneChangeStarted = false;

	float size;

	float aspectRatio;
	float currentSize;
	float targetSize;
	float currentPosition;
	float targetPosition1;
	float targetPosition2;

	[SerializeField]
	private Camera cam;

	void Start () {
		// Equals 1 on the 854×480 reference screen, where the size zooms from 3.92 to 5.9. At
		// 1067×480 it is 1.25, giving 3.136 to 4.72.
		aspectRatio = 480f * Screen.width / (854f * Screen.height);
		currentSize = 3.92f / (aspectRatio);
		targetSize = 5.9f / (aspectRatio);
		currentPosition = -2.9f;
		targetPosition1 = -2f;
		targetPosition2 = 14.24f;
	}
	
	void Update () {
		// Zooms out at 2 units per second. It clamps at targetSize and sets zoomDone, which starts
		// the pan.
		cam.orthographicSize = currentSize;
		if(currentSize < targetSize && !zoomDone)
			currentSize += Time.deltaTime * 2f;
		else if(currentSize >= targetSize && !zoomDone){
			currentSize = targetSize;
			zoomDone = true;
		}

		if(zoomDone){
			// Reaching x = 14.24 fires the fade, then loads the loading scene 1 s later.
			// sceneChangeStarted keeps this from firing again.
			if (cam.transform.position.x >= targetPosition2 && !sceneChangeStarted) {
				ChangeSceneEffect();
				Invoke("ChangeSceneLoading",1f);
				sceneChangeStarted = true;
			}
		}

		// A new MoveTo starts only when no tween is running on the camera.
		if (zoomDone && iTween.Count(cam.gameObject) == 0) {
			iTween.MoveTo (cam.gameObject, new Vector3(targetPosition2, cam.transform.position.y, cam.transform.position.z), 3.5f);


		}
	}

	void ChangeSceneLoading(){
		Destroy (GameObject.Find("AudioManager"));
		Application.LoadLevel ("LoadingScreen");
	}

	void ChangeSceneIntro() {
		// Reads the scene name's last character as one digit, e.g. "Intro_3" loads "Intro_4". A
		// non-digit ending makes int.Parse throw.
		int i = int.Parse(string.Empty + Application.loadedLevelName[Application.loadedLevelName.Length - 1]);
		Application.LoadLevel ("Intro_" + (i+1));
	}

	void ChangeSceneEffect(){
		GameObject.Find ("BlackBG").GetComponent<Animator> ().SetTrigger ("Change");
	}
}
