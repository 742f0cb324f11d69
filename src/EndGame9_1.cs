/*
 * Ends the round from the star count: with at least one star it shows the win notice and an ad,
 * then loads EndGameKoala1 after 2 s; otherwise it shows the lose notice and, after 3 s, the fail
 * board and an ad.
 */
using UnityEngine;
using Anime;
using  UnityEngine.SceneManagement;
public class EndGame9_1 : MonoBehaviour {
	bool m1;
	bool m2;
	bool m3;
	Animator animator;
	[SerializeField]
	private GameObject Fail_Board;
	// Use this for initialization
	void Start () {
		if (EndGameAnimal.countStar>=1) {
			NoticeEndGame.endGame.NoticeGame(NoticeEndGame.State.win,true); 
			GoogleMobileAdsControl.instance.ShowAds(1.7f);
			Invoke ("ChangeScreenEndGame", 2f);
		}
		else {
			NoticeEndGame.endGame.NoticeGame(NoticeEndGame.State.lose,true); 
			Invoke("Fail",3f);
		}
	}
	void ChangeScreenEndGame()
	{
		SceneManager.LoadScene("EndGameKoala1");
	}
	void Fail()
	{
		Fail_Board.SetActive (true);
		GoogleMobileAdsControl.instance.ShowAds(0.8f);
	}
}
