/*
 * Keeps the star counts shared through static arrays. countStar has 27 entries, read by
 * StarManager and UnLockControl. Awake merges the saved counts in, and after 3 s AutoSlide may
 * move the slide toward a page that has newly passed its star threshold. OnDisable zeroes
 * countStar so that the next Awake reloads it from PlayerPrefs.
 */
using UnityEngine;

public class SaveStar : MonoBehaviour 
{
    public static bool[] unLock = new bool[9];
    public static int[] countStar = new int[27];

    [SerializeField]
    TextMesh allStar;
    public GameObject slide;

    private int[] oldCountStar = new int[27];

	void Awake()
    {
        CountAllStar();
        OpenAnimals();       
        // After StarManager's longest pop of new stars (2 s, then 0.4 s a star), which the slide would stop.
        Invoke("AutoSlide", 3f);
	}

    void AutoSlide()
    {
        int starTotal = 0;
        
        for (int i = 0; i < countStar.Length; i++)
        {
            starTotal += countStar[i];
            // The running total is checked as it grows, and the 5-star test comes first. So once 5
            // stars are reached while UnLock1 is unsaved, the slide goes to -15; the 15-star
            // branch can act only after UnLock1 is saved.
            if (starTotal >= 5 && PlayerPrefs.GetInt("UnLock1") == 0)
            {
                iTween.MoveTo(slide, new Vector3(-15, slide.transform.position.y, slide.transform.position.z), 1f);
                break;
            }
            else if (starTotal >= 15 && PlayerPrefs.GetInt("UnLock2") == 0)
            {
                iTween.MoveTo(slide, new Vector3(-30, slide.transform.position.y, slide.transform.position.z), 1f);
                break;
            }
        }
    }

    void SetFullStar()
    {
        for (int i = 0; i < countStar.Length; i++)
        {
            PlayerPrefs.SetInt("CountStar" + i, 3);
        }
    }

    void OpenAnimals()
    {
        int[] unLockTemp = new int[9];

        for (int i = 0; i < 9; i++)
        {
            unLockTemp[i] = PlayerPrefs.GetInt("UnLock" + i);
            if (unLockTemp[0] == 0)
            {
                unLock[0] = true;
            }
        }
    }

    void CountAllStar()
    {
        int totalStars = 0;

        // Only the first 9 entries are loaded. Each keeps the larger of the in-memory and saved
        // count, so a higher count already in memory is not lowered.
        for (int i = 0; i < 9; i++)
        {
            int savedStars = PlayerPrefs.GetInt("CountStar" + i);
            oldCountStar[i] = savedStars;
            if (countStar[i] <= savedStars)
            {
                countStar[i] = savedStars;
            }

            totalStars += countStar[i];
        }
    }

    void OnDisable()
    {
        // Resets the shared counts when this object is disabled.
        for (int i = 0; i < countStar.Length; i++)
        {
            countStar[i] = 0;
        }
    }
}
