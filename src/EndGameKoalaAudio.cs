/*
 * Waits timeDelay seconds after Start, then asks AudioManager to turn off the sound named
 * disAudioName.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
public class EndGameKoalaAudio : MonoBehaviour {
	[SerializeField]
	private float timeDelay;
	[SerializeField]
	private string disAudioName;
	void Start () {
		StartCoroutine(TurnOffAudio(disAudioName));
	}
	//CanceL AUdio
	IEnumerator TurnOffAudio(string disAudioName){
		yield return new  WaitForSeconds(timeDelay);
		AudioManager.audio.disActiveSound (disAudioName);
	}

}
