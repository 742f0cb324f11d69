/*
 * Runs an intro scene as the camera moves right. Each animal, in array order, plays intro_touch
 * once the camera is within 1 unit of it and then returns to idle. Timers show chon and enable
 * touching after timeCamera, show the skip button after 5 s and start the white chicken's
 * animation after 0.5 s. OnMouseDown replays the touch on idle animals and loads the loading
 * screen for the skip button.
 */
using UnityEngine;
using System.Collections;

public class InTroGameManager : MonoBehaviour {
	public GameObject mainCamera;
	public GameObject buttonSkip;
	public GameObject[] animals;
	public GameObject chon;
	public GameObject whiteChicken;
	public float timeCamera;
	private int indexAnimals;
	private bool isTouch;

	void Start()
	{
		Invoke ("IsTouch", timeCamera);
		Invoke ("Skip", 5f);
		whiteChicken.GetComponent<SkeletonAnimation> ().timeScale = 0f;
		Invoke ("EnableWhileChickenAnimation", 0.5f);
	}

	void Skip()
	{
		buttonSkip.SetActive (true);
	}

	void EnableWhileChickenAnimation()
	{
		whiteChicken.GetComponent<SkeletonAnimation> ().timeScale = 1f;
	}

	void Update () 
	{
		if (indexAnimals < animals.Length) {
			// Only the next animal is checked each frame, so the animals must be sorted by x or
			// later ones wait.
			if(mainCamera.transform.position.x > animals[indexAnimals].transform.position.x - 1f){
				animals[indexAnimals].GetComponent<SkeletonAnimation> ().AnimationName = "intro_touch";
				StartCoroutine (ReturnIdle (animals[indexAnimals]));
				indexAnimals++;
			}
		}
	}

	IEnumerator ReturnIdle(GameObject animal)
	{
		SkeletonAnimation skeleton = animal.GetComponent<SkeletonAnimation> ();
		// Switches to idle 0.2 s before the current clip ends. It reads the clip now set, so
		// AnimationName must be assigned before this starts.
		float timeState = skeleton.skeleton.data.FindAnimation(skeleton.AnimationName).duration - 0.2f;
		yield return new WaitForSeconds(timeState);
		skeleton.AnimationName = "intro_idle";
	}

	void IsTouch ()
	{
		chon.SetActive (true);
		StartCoroutine (ReturnIdle (chon));
		isTouch = true;
	}

	void OnMouseDown(GameObject obj)
	{
		// Requiring intro_idle stops a tap from restarting a touch that is still playing.
		if (obj.tag == "animals" && isTouch && obj.GetComponent<SkeletonAnimation>().AnimationName == "intro_idle") {
			obj.GetComponent<SkeletonAnimation> ().AnimationName = "intro_touch";
			StartCoroutine (ReturnIdle (obj));
		}
		if (obj.name == "ButtonSkip") {
			Application.LoadLevel ("LoadingScreen");
		}
	}
}
