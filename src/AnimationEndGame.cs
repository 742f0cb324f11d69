/*
 * Plays five sounds in a fixed timed order once the object starts: laugh, water 4.5 s later, fall
 * after 3 s more, fall2 after 1.68 s more, then laugh again after 2.5 s more.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationEndGame : MonoBehaviour {
	[SerializeField]
	SkeletonAnimation skeletonKoalaEndGame;
	
	// Use this for initialization
	void Start () {
		StartCoroutine (WaitTimeEndGame());
	}
	IEnumerator WaitTimeEndGame(){
		AudioManager.audio.setActiveSoundAgain ("laugh",4.5f);

		yield return new WaitForSeconds(4.5f);
		AudioManager.audio.setActiveSoundAgain ("water");

		yield return new WaitForSeconds(3f);
		AudioManager.audio.setActiveSoundAgain ("fall");

		yield return new WaitForSeconds(1.68f);
		AudioManager.audio.setActiveSoundAgain ("fall2");

		yield return new WaitForSeconds(2.5f);
		AudioManager.audio.setActiveSoundAgain ("laugh",4.5f);

	
	}
}
