/*
 * Shows the star result: Start saves the best star count for gameIndex at once and, after
 * timeDelay, Complete opens menuComplete; 1.5 s later CountStar fires one Animator trigger per
 * star and resets countStar to 0.
 */
using UnityEngine;

public class EndGameAnimal : MonoBehaviour {
	[SerializeField]
	private int gameIndex;
	public float timeDelay;
	public GameObject menuComplete;
	public static int countStar=0;
	// Use this for initialization
	void Start () {
		Invoke("Complete",timeDelay);
		SetStar();
	}
	void CountStar(){
		if (countStar==3) {
			menuComplete.GetComponentInChildren<Animator> ().SetTrigger ("Star1");
			menuComplete.GetComponentInChildren<Animator> ().SetTrigger ("Star2");
			menuComplete.GetComponentInChildren<Animator> ().SetTrigger ("Star3");
		}
		else if (countStar==2) {
			menuComplete.GetComponentInChildren<Animator> ().SetTrigger ("Star1");
			menuComplete.GetComponentInChildren<Animator>().SetTrigger ("Star2");	
		}
		else if (countStar==1) {
			menuComplete.GetComponentInChildren<Animator>().SetTrigger ("Star1");
		}
		countStar = 0;
	}
	void SetStar()
	{
		int value = PlayerPrefs.GetInt ("Save" + gameIndex);
		// The key "Save" plus gameIndex keeps the best result; a lower countStar leaves it
		// untouched and SaveStar gets the stored value.
		if (value < countStar) 
		{
			PlayerPrefs.SetInt ("Save" + gameIndex,countStar);
			SaveStar.countStar [gameIndex] = countStar;
		}
		else {
			SaveStar.countStar [gameIndex] = value;
		}
	}
	void Complete(){
		menuComplete.SetActive (true);
		Invoke ("CountStar",1.5f);
	}
}
