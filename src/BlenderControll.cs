/*
 * Runs one round of a hold-to-fill blender minigame: when the game manager signals action, the
 * blender plays its cover-in animation and arms the button after timeFix seconds. Clicking the
 * button starts the run animation and its timed follow-ups, and holding it fills a time bar. The
 * round is judged either when the mouse is released early or shortly before the run animation
 * ends. Success or Fail adjust the score on GM_Koala_3 and GetScoreGame, and ChangeScreenUp resets
 * the flags and the bar and marks the round finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Spine.Unity;

public class BlenderControll : MonoBehaviour {
	public SkeletonAnimation blender;
	GameObject hitObject;
	/// <summary>
	/// True only between IsPress and the click that starts the run; while it is true a click starts
	/// the sequence, but the bar cannot fill.
	/// </summary>
	public bool check = false;
	public bool finished = false;
	/// <summary>
	/// StartBlender runs only while this is true and clears it, so each true value starts the
	/// cover-in sequence once.
	/// </summary>
	public bool checkOne = false;
	/// <summary>
	/// Slots 0 to 3 hold the judging and blender animation coroutines started by AnimationButton,
	/// so Fail and StopBlender can stop them.
	/// </summary>
	Coroutine[] blenderCoroutine = new Coroutine[5];

	[SerializeField]
	private GameObject MinusPlus;
	[SerializeField]
	private GameObject UIScore;

	/// <summary>
	/// Assigned in Start, so it refers to the most recently started instance.
	/// </summary>
	public static BlenderControll instate;

	public SkeletonAnimation[] skeleton_Cup;

	[SerializeField]
	private GameObject UIFull;
	[SerializeField]
	private Image ImageUITime;
	[SerializeField]
	private GameObject particleEffect;
	[SerializeField]
	private float speedUp;
	public bool checkPressUp = false;
	public bool checkPres = false;
	public bool checkPressTutorial = false;
	[SerializeField]
	private float timeFix;

	void Start () {
		instate = this;
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing runs while the game manager's check flag is set or while the game is paused with
		// timeScale 0.
		if (GM_Koala_3.instate.check == false && Time.timeScale != 0) {
			StartBlender ();
			PressButton ();
		}
		
	}

	void StartBlender()
	{
		if (GM_Koala_3.instate.action == true && checkOne == true) {
			blender.AnimationName = "wait_cover_in";
			StartCoroutine (Animation (0.68f, false, blender, "cover_in"));
			// The button is armed only after timeFix seconds, so clicks during the cover-in
			// animation are ignored.
			Invoke ("IsPress", timeFix);
			checkOne = false;
		}
		
	}

	void IsPress()
	{
		check = true;
		checkPressUp = true;
		checkPres = true;
	}

	void PressButton()
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Input counts only when the ray from the cursor hits a collider named button; a miss
		// leaves hitObject at its last value.
		if (Physics.Raycast(ray,out hit)) {
			hitObject = hit.collider.gameObject;
			if (hitObject.name == "button") {
				// AnimationButton clears check, so the hold branch below can start filling in the
				// same frame as the click.
				if (Input.GetMouseButtonDown (0) && check == true) {
					LeafControl.instate.CancelInvokePress ();
					AudioManager.audio.setActiveSoundAgain ("pressButton");
					checkPressTutorial = true;
					UIFull.SetActive (true);
					AnimationButton ();
					LeafControl.instate.BackToInitial ();
				}
				// speedUp is added once per frame while the button is held.
				if (Input.GetMouseButton (0) && ImageUITime.fillAmount<1 && checkPres == true && check==false) {
					this.gameObject.transform.GetChild (2).gameObject.SetActive (true);
					ImageUITime.fillAmount += speedUp;
				} else {
					this.gameObject.transform.GetChild (2).gameObject.SetActive (false);
				}
				// Releasing before the bar is full fails the round; checkPressUp stays true until
				// Success or ChangeScreenUp clears it, so one release can only fail once and a
				// round already judged a success is not failed.
				if(Input.GetMouseButtonUp(0) && checkPressUp == true && check == false && ImageUITime.fillAmount < 1)
				{
					Fail ();
				}

			}
		}
		
	}

	public void WaitCoverIn()
	{
		blender.Reset ();
		blender.timeScale = 1;
		blender.state.SetAnimation (0, "wait_cover_in", false);
	}

	void AnimationButton()
	{
		check = false;
		blenderCoroutine[1] = StartCoroutine(Animation(0,false,blender,"run"));
		AudioManager.audio.disActiveSound ("blenderRun");
		AudioManager.audio.setActiveSound ("blenderRun");

		// Durations come from the skeleton data and schedule the rest of the sequence.
		float runDuration = blender.skeleton.data.FindAnimation ("run").duration;
		float coverOutDuration = blender.skeleton.data.FindAnimation ("cover_out").duration;

		float pourDuration = skeleton_Cup [0].skeleton.data.FindAnimation ("do nuoc").duration;
		float cupOutDuration = skeleton_Cup [0].skeleton.data.FindAnimation ("cup_out").duration;
		float cupInDuration = skeleton_Cup [0].skeleton.data.FindAnimation ("cup_in").duration;

		// For example, with run 2 s and cover_out 0.5 s: cover_out starts at 2 s, the bar is
		// judged at 1.8 s, and water_down starts at 2.5 s.
		blenderCoroutine[2] = StartCoroutine (Animation (runDuration, false, blender, "cover_out"));
		blenderCoroutine[0] = StartCoroutine (EffectImageBar(runDuration - 0.2f));
		blenderCoroutine[3] = StartCoroutine (Animation(coverOutDuration + runDuration, false,blender,"water_down"));

		// ChangeScreenUp fires after the whole blender and cup sequence; Fail cancels it and ends
		// the round itself.
		Invoke ("ChangeScreenUp", runDuration+coverOutDuration+pourDuration+cupOutDuration+cupInDuration);
		
	}

	/// <summary>
	/// Each overload waits, then sets loop and the animation name; the others also set timeScale
	/// and/or restart a sound.
	/// </summary>
	IEnumerator Animation(float timeWait,bool checkLoop,SkeletonAnimation skeletonB,string AnimationNames)
	{
		yield return new WaitForSeconds (timeWait);
		skeletonB.loop = checkLoop;
		skeletonB.AnimationName = AnimationNames;

	}
	IEnumerator Animation(float timeWait,bool checkLoop,SkeletonAnimation skeletonB,string AnimationNames,string sound)
	{
		yield return new WaitForSeconds (timeWait);
		skeletonB.loop = checkLoop;
		skeletonB.AnimationName = AnimationNames;
		AudioManager.audio.disActiveSound (sound);
		AudioManager.audio.setActiveSound (sound);
	}
	IEnumerator Animation(float timeWait,bool checkLoop,SkeletonAnimation skeletonB,string AnimationNames,float timeScale)
	{
		yield return new WaitForSeconds (timeWait);
		skeletonB.loop = checkLoop;
		skeletonB.AnimationName = AnimationNames;
		skeletonB.timeScale = timeScale;

	}
	IEnumerator Animation(float timeWait,bool checkLoop,SkeletonAnimation skeletonB,string AnimationNames,float timeScale,string sound )
	{
		yield return new WaitForSeconds (timeWait);
		skeletonB.loop = checkLoop;
		skeletonB.AnimationName = AnimationNames;
		skeletonB.timeScale = timeScale;
		AudioManager.audio.disActiveSound (sound);
		AudioManager.audio.setActiveSound (sound);
	}

	/// <summary>
	/// Only a fill above 0.95 succeeds, so a bar at exactly 0.95 fails.
	/// </summary>
	IEnumerator EffectImageBar(float timeWait)
	{
		yield return new WaitForSeconds (timeWait);
		if (ImageUITime.fillAmount > 0.95f) {
			Success ();
		} else {
			Fail ();
		}
		yield return null;
	}

	/// <summary>
	/// Ends the round in both outcomes: it disarms all input flags, empties the bar, sets finished
	/// and clears actionUp on the game manager.
	/// </summary>
	void ChangeScreenUp()
	{
		check = false;
		checkPressUp = false;
		checkPres = false;
		ImageUITime.fillAmount = 0;
		finished = true;
		GM_Koala_3.instate.actionUp = false;
	}

	public IEnumerator TutorialPressButton()
	{
		yield return new WaitForSeconds (0.6f);
		if (PlayerPrefs.GetInt ("tutorial") == 0) {
			UIFull.SetActive (true);
			this.gameObject.transform.GetChild (2).gameObject.SetActive (true);
			yield return new WaitForSeconds (1f);
			// The 0.001 s wait works out to about one step per frame, until the bar reaches 0.95.
			while (ImageUITime.fillAmount < 0.95f) {
				ImageUITime.fillAmount += speedUp;
				yield return new WaitForSeconds (0.001f);
			}
			yield return null;
		}
		
	}


	void Fail()
	{
		// Cancelling first stops the scheduled ChangeScreenUp from running a second time after the
		// direct call below.
		CancelInvoke ("ChangeScreenUp");
		UIFull.SetActive (false);
		for (int iteration = 0; iteration <=3; iteration++) {
			if (blenderCoroutine[iteration] != null) {
				StopCoroutine (blenderCoroutine[iteration]);
			}
		}
		AudioManager.audio.setActiveSoundAgain("minusPoint");
		// The score never drops below zero.
		if(GM_Koala_3.instate.score > 0)
		{
			GetScoreGame.instance.UpdateScore (-1);
			GM_Koala_3.instate.score--;
		}

		// hitObject holds the last object the ray hit, so the popup appears at the button.
		GameObject scorePopup = Instantiate (MinusPlus, hitObject.transform.position, Quaternion.identity);
		scorePopup.GetComponent<ScorePopEffect>().SetPopScore(-1);
		Destroy (scorePopup, 1);
		LeafControl.instate.BackToInitial ();
		ChangeScreenUp ();
		AudioManager.audio.disActiveSound ("blenderRun");
		// Freezes the blender mid-animation; WaitCoverIn sets timeScale back to 1.
		blender.timeScale = 0;
		AudioManager.audio.disActiveSound ("Water");
		AudioManager.audio.disActiveSound ("cup");
	}

	void Success()
	{
		// Clearing checkPressUp stops a later release from failing a round already won.
		checkPressUp = false;
		AudioManager.audio.setActiveSoundAgain ("eatPoint");
		UIFull.SetActive (false);
		GameObject effect = Instantiate (particleEffect, ImageUITime.transform.position, Quaternion.identity);
		Destroy (effect, 0.5f);
		GetScoreGame.instance.UpdateScore (1);
		GM_Koala_3.instate.score++;
		GameObject scorePopup = Instantiate (MinusPlus, hitObject.transform.position, Quaternion.identity);
		Destroy (scorePopup, 1);

		// Each cup starts pouring 0.5 s after water_down's length, using the first cup's durations
		// for all cups; these coroutines are not stored, so Fail and StopBlender do not stop them.
		foreach (SkeletonAnimation cup in skeleton_Cup) {
			float pourDuration = skeleton_Cup [0].skeleton.data.FindAnimation ("do nuoc").duration;
			float cupOutDuration = skeleton_Cup [0].skeleton.data.FindAnimation ("cup_out").duration;
			float cupInDuration = skeleton_Cup [0].skeleton.data.FindAnimation ("cup_in").duration;

			float waterDownDuration = blender.skeleton.data.FindAnimation ("water_down").duration;

			StartCoroutine (Animation (0.5f + waterDownDuration, false, cup, "do nuoc", 0.68f, "Water"));
			StartCoroutine (Animation (pourDuration+0.5f+waterDownDuration, false, cup, "cup_out","cup"));
			StartCoroutine (Animation (pourDuration+cupOutDuration+0.5f+waterDownDuration, false, cup, "cup_in","cup"));
		}

	}

	/// <summary>
	/// Stops only the coroutines in slots 0 to 3 and leaves pending Invoke calls in place.
	/// </summary>
	public void StopBlender()
	{
		for (int iteration = 0; iteration <=3; iteration++) {
			if (blenderCoroutine[iteration] != null) {
				StopCoroutine (blenderCoroutine[iteration]);
			}
		}
	}
}
