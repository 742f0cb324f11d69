/*
 * Plays the firework sound on start and the star sound when TurnOnSoundStar is called, both
 * through AudioManager.
 */
using UnityEngine;

public class StartSoundComplete : MonoBehaviour {

	void TurnOnSoundStar()
    {
        AudioManager.audio.setActiveSoundAgain("StarSound");
    }
    void Start()
    {
        AudioManager.audio.setActiveSoundAgain("FireWork");
    }
}
