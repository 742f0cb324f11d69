/*
 * Per-child holder for AudioManager's pause flag and pre-mute volume.
 */
using UnityEngine;

public class ClipAudioManager : MonoBehaviour {

	public bool isPause = false;
	public float volume = 0;
}
