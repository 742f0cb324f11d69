using UnityEngine;
using System.Collections;

public class ScreenCapture : MonoBehaviour {

	/// <summary>
	/// Holds the most recently enabled instance.
	/// </summary>
	public static ScreenCapture take;

	public GameObject menu;
	public GameObject blur;
	public GameObject screenShort;
	/// <summary>
	/// The old capture is destroyed and cleared, and the menu hidden so the capture shows the scene
	/// under the blur, without the menu.
	/// </summary>
	void OnEnable (){
		Destroy (screenShort.GetComponent<Renderer> ().material.mainTexture);
		screenShort.GetComponent<Renderer> ().material.mainTexture = null;
		blur.SetActive (true);
		menu.SetActive (false);
		take = this;
		TakeScreenShort ();
	}

	void OnDisable(){
		screenShort.SetActive (false);
	}


	void Update () {
	}


	public void TakeScreenShort() {
		StartCoroutine(TakeCapture());
	}


	private IEnumerator TakeCapture()
	{

		// ReadPixels needs a finished frame, so reading earlier would grab an incomplete image.
		yield return new WaitForEndOfFrame();
		// A new texture sized to the current screen is made for every capture.
		Texture2D imageOverview = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
		imageOverview.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		imageOverview.Apply();
		screenShort.SetActive (true);
		screenShort.GetComponent<Renderer> ().material.mainTexture = imageOverview;
		menu.SetActive (true);
		blur.SetActive (false);
	}


}
