/*
 * Shows the win or lose notice based on the star count, then either loads the EndGameKoala3 scene
 * after 2 seconds or shows the fail board after 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndGameKoala3 : MonoBehaviour {
	[SerializeField]
	private GameObject Fail_Board;

	// Use this for initialization
	void Start () {
		// One star or more counts as a win.
		if (EndGameAnimal.countStar >= 1) {
			NoticeEndGame.endGame.NoticeGame (NoticeEndGame.State.win, true);
			GoogleMobileAdsControl.instance.ShowAds (1.7f);
			Invoke ("ChangeScreenEndGame", 2);
		} else {
			NoticeEndGame.endGame.NoticeGame (NoticeEndGame.State.lose, true);
			Invoke ("Fail", 3f);
		}
	}

	void ChangeScreenEndGame()
	{
		SceneManager.LoadScene ("EndGameKoala3");
	}
	void Fail()
	{
		Fail_Board.SetActive (true);
		GoogleMobileAdsControl.instance.ShowAds (0.8f);
	}
}
