/*
 * Plays named sounds held as child GameObjects of this object. Awake stores the first instance in
 * the static audio field, optionally keeps it across scene loads, caches the children in
 * audioSound and adds a ClipAudioManager to each to hold its pause flag and saved volume. The play
 * methods look a child up by name and then activate it or spawn a timed clone of it, and most of
 * them do nothing while the static isMute is set. ClearMute restores the volumes that Mute saved,
 * so Mute has to run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {

	/// <summary>
	/// Set only while null, so a second manager's Awake leaves the existing one in place; other
	/// scripts call through this field.
	/// </summary>
	public static AudioManager audio;
	/// <summary>
	/// Static, so the mute state outlives scenes; Awake re-applies it to a new manager's children.
	/// </summary>
	public static bool isMute;
	[SerializeField]
	private bool runInBackGround;

	/// <summary>
	/// Snapshot of the children taken in Awake; name lookups search it, so clones added later never
	/// match a name.
	/// </summary>
	GameObject[] audioSound;

	/// <summary>
	/// Children paused by the last "Pause"; "Play" resumes exactly these.
	/// </summary>
	List<GameObject> listPause = new List<GameObject> ();
	List<GameObject> audioPlaying2 = new List<GameObject>();
	void Awake() {
		if (audio == null) {
			audio = this;
		}

		if (runInBackGround) {
			DontDestroyOnLoad(gameObject);
		}
		audioSound = new GameObject[transform.childCount];
		for (int i=0;i<transform.childCount;i++) {
			audioSound [i] = transform.GetChild (i).gameObject;
			audioSound [i].AddComponent<ClipAudioManager> ();
		}

		if (isMute) {
			Mute();
		}
	}

	/// <summary>
	/// Any action other than "Pause" or "Play" does nothing; "Pause" walks the live children, so
	/// clones alive at that moment are paused too.
	/// </summary>
	public void SetSound(string action) {
		int cout = transform.childCount;

		if (action == "Pause") {
			listPause.Clear();
			for (int i=0;i<cout;i++) {
				transform.GetChild (i).GetComponent<AudioSource>().Pause ();

				transform.GetChild (i).GetComponent<ClipAudioManager>().isPause = true;

				listPause.Add(transform.GetChild(i).gameObject);			
			}
		}
		
		if (action == "Play" && !isMute) {
			for(int i = 0; i < listPause.Count; i++) {
				if(listPause[i] != null) {
					listPause[i].GetComponent<ClipAudioManager>().isPause = false;
					listPause[i].GetComponent<AudioSource>().UnPause();
				}
			}
		}
	}

	/// <summary>
	/// A second Mute without ClearMute in between saves 0 as each volume, so ClearMute would then
	/// restore 0.
	/// </summary>
	public void Mute () {
		isMute = true;
		int count = transform.childCount;
		for(int i = 0; i < count; i++) {
			GameObject audioChild = transform.GetChild(i).gameObject;
			audioChild.GetComponent<ClipAudioManager>().volume = audioChild.GetComponent<AudioSource>().volume;
			audioChild.GetComponent<AudioSource>().volume = 0;
		}
	}

	public void ClearMute () {
		isMute = false;
		for(int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).GetComponent<AudioSource>().volume = transform.GetChild(i).GetComponent<ClipAudioManager>().volume;
		}
	}

	/// <summary>
	/// Stops and activates the matching template, then spawns a clone parented here, so each call
	/// gets its own copy, which lives for the clip's length.
	/// </summary>
	public void setActiveSoundAgain(string soundName) {

		if (!isMute && audioSound.Length > 0) {
			for (int i = 0; i < audioSound.Length; i++) {
				if (soundName == audioSound [i].name) {
					audioSound [i].SetActive (true);
					audioSound [i].GetComponent<AudioSource>().Stop();
					GameObject soundClone = GameObject.Instantiate(audioSound[i]);
					
					soundClone.transform.SetParent(transform);
					// Example: a 1.2 s clip gives a clone destroyed 1.2 s after spawning.
					Destroy(soundClone, soundClone.GetComponent<AudioSource>().clip.length);
				}
			}
		}
	}

	public void setActiveSoundAgain(string soundName, float timeDestroy) {
		if (!isMute) {
			for (int i = 0; i < audioSound.Length; i++) {
				if (soundName == audioSound [i].name) {
					audioSound [i].SetActive (true);
					audioSound [i].GetComponent<AudioSource>().Stop();
					GameObject soundClone = GameObject.Instantiate(audioSound[i]);
					
					soundClone.transform.SetParent(transform);
					Destroy(soundClone, timeDestroy);
				}
			}
		}
	}

	/// <summary>
	/// Walks the live children, so clones with the same name get the new pitch too.
	/// </summary>
	public void ChangePitch(string soundName, float pitch) {
		for(int i = 0; i < transform.childCount; i++) {
			if(soundName == transform.GetChild(i).name) {
				transform.GetChild(i).GetComponent<AudioSource>().pitch = pitch;
			}
		}
	}

	IEnumerator SetOffAudio(float timeDelay, GameObject targetAudio) {
		yield return new WaitForSeconds (timeDelay);
		targetAudio.SetActive (false);
	}

	#region Setting Sound Loop
	
	/// <summary>
	/// Sets the active sound again : Phát lại âm thanh trong thời gian vòng lặp và số lần lặp xác định.
	/// </summary>
	/// <param name="soundName">Sound name.</param>
	/// <param name="timeLoop">vòng lặp ( Time Loop)</param>
	/// <param name="loopCount">lặp ( Loop Count)</param>
	public void setActiveSoundAgain(string soundName, float timeLoop, int loopCount) {
		if (!isMute) {
			// Cancels every coroutine on this component, including another loop or a pending
			// delayed start, so only the newest loop runs.
			StopAllCoroutines();
			StartCoroutine(LoopSound(soundName, timeLoop, loopCount));
		}
	}

	/// <summary>
	/// Sets the active sound again delay: Phát lại âm trong thời thian lặp và số lần lặp xác định,
	/// nhưng chỉ sau thời gian delay xác định
	/// </summary>
	/// <param name="soundName">Sound name.</param>
	/// <param name="timeDelay">delay time ( Thời gian delay)</param>
	/// <param name="timeLoop">vòng lặp (Time Loop)</param>
	/// <param name="loopCount">lặp (Loop count)</param>
	public void setActiveSoundAgain(string soundName, float timeDelay, float timeLoop, int loopCount) {
		StartCoroutine(setActiveSoundAgainDelay(soundName, timeDelay, timeLoop, loopCount));
	} 

	IEnumerator setActiveSoundAgainDelay(string soundName, float timeDelay, float timeLoop, int loopCount) {
		yield return new WaitForSeconds(timeDelay);
		setActiveSoundAgain(soundName, timeLoop, loopCount);
	}
	
	/// <summary>
	/// Example: loopCount 3 and timeLoop 0.5 play at 0, 0.5 and 1.0 s, then wait 0.5 s more before
	/// ending; loopCount 0 or less plays nothing.
	/// </summary>
	IEnumerator LoopSound(string soundName, float timeLoop, int loopCount) {
		while (loopCount > 0) {
			setActiveSoundAgain(soundName);
			loopCount--;
			
			yield return new WaitForSeconds(timeLoop);
		}
	}
	#endregion

	public void setActiveSound(string soundName) {
		if (!isMute) {
			for (int i = 0; i < audioSound.Length; i++) {
				if (soundName == audioSound [i].name) {
					audioSound [i].SetActive (true);
				}
			}
		}
	}


	public void disActiveSound(string soundName) {
		if (!isMute) {
			for (int i = 0; i < audioSound.Length; i++) {
				if (soundName == audioSound [i].name) {
					audioSound [i].SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// Returns the first matching clip's length; an unknown name logs a warning and returns 0.
	/// </summary>
	public float GetTime(string soundName) {
		for (int i = 0; i < audioSound.Length; i++) {
			if (soundName == audioSound [i].name) {
				return audioSound [i].GetComponent<AudioSource>().clip.length;
			}
		}
		Debug.LogWarning ("No Audio has name same" + soundName);
		return 0;
	}
}
