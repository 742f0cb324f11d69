/*
 * Holds the round's state: it resets the shared balloon count to 3, keeps the screen awake, and
 * shows the fail board 1.5 seconds after checkFail is set. Once the koala reports checkComplete,
 * its score is mapped to a star count every frame.
 */
using UnityEngine;

public class GM_Koala_2 : MonoBehaviour
{

	[SerializeField] private GameObject background;
	[SerializeField] private GameObject FailBoard;
	/// <summary>
	/// Static, so its value survives scene reloads; Start puts it back to 3.
	/// </summary>
	public static int countBalloon = 3;
	[SerializeField] private GameObject missiomFail;
	[Range (1.0f, 100.0f)] [SerializeField] private int timePlay;
	public static GM_Koala_2 instate;
	public float speedMapRun = 0.5f;
	public bool checkFail;
	void Start ()
	{
		countBalloon = 3;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		instate = this;
		missiomFail.SetActive (true);
	}

	void Update ()
	{
		// IsInvoking stops a second Fail from being queued while one is pending.
		if (checkFail && !FailBoard.activeSelf && !IsInvoking ("Fail")) {
			Invoke ("Fail", 1.5f);
		}
		Finish ();
	}

	void Fail ()
	{
		FailBoard.SetActive (true);
		GoogleMobileAdsControl.instance.ShowAds (0.8f);
	}

	void Finish ()
	{
		if (KoalaController.instate.checkComplete) {
			checkStar ();
		}
	}

	void checkStar ()
	{
		// A score of 22 or more gives 3 stars, 15 to 21 gives 2, and anything from 0 up gives 1.
		if (KoalaController.instate.score >= 22) {
			EndGameAnimal.countStar = 3;
		} else if (KoalaController.instate.score >= 15) {
			EndGameAnimal.countStar = 2;
		} else if (KoalaController.instate.score >= 0) {
			EndGameAnimal.countStar = 1;
		}

	}
}
