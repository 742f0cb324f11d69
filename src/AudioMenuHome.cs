/*
 * Polls a slider object's x position every frame and restarts the slider sound whenever the
 * position moves into a different 15-unit step.
 */
using UnityEngine;

public class AudioMenuHome : MonoBehaviour {
    [SerializeField] GameObject slider;
    private int countOld,count;
	// Use this for initialization
	void Start () {
        countOld = Mathf.RoundToInt(slider.transform.position.x / 15f);
        count = countOld;

    }
	
    void AudioManagerSlider()
    {
        // Rounding puts x = 22 in step 1 and x = 23 in step 2, so crossing 22.5 fires the sound
        // once.
        count = Mathf.RoundToInt(slider.transform.position.x / 15f);
     
        if(count != countOld)
        {
            AudioManager.audio.disActiveSound("SoundSlider");
            AudioManager.audio.setActiveSound("SoundSlider");
            countOld = count;
        }
    }

	// Update is called once per frame
	void Update () {
        AudioManagerSlider();
	}
}
