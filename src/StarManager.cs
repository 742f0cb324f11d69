/*
 * Shows a game's stars on the menu. It places three shadow slots at local x -2, 0 and 2, then
 * fills them with stars for gameIndex. The star count is the larger of SaveStar.countStar and
 * PlayerPrefs, and is saved back if it grew. Stars already saved appear at once. New ones pop one
 * by one, and child 0 and its first child show at 2 and 3 stars.
 */
using UnityEngine;
using System.Collections;

public class StarManager : MonoBehaviour 
{
    public GameObject star;
    public GameObject shadow;
    public int gameIndex;

	void Start () 
    {
        StartCoroutine(SetStar());
        SetShadowStar();
	}

    void SetShadowStar()
    {
        for (int i = -2; i <= 2; i += 2) 
        {
            GameObject starShadow = Instantiate(shadow);
            starShadow.transform.SetParent(transform);
            starShadow.transform.localScale = Vector3.one;
            starShadow.transform.localPosition = new Vector3(i, 0.15f, -0.2f);
        }
    }

    IEnumerator SetStar()
    {
        int starSaved = PlayerPrefs.GetInt("CountStar" + gameIndex); 
        // For example, with 1 star saved and 3 in memory: 3 are shown and 3 saved; star 1 is
        // static, then after a 2 s wait stars 2 and 3 pop 0.4 s apart.
        int starsToShow = SaveStar.countStar[gameIndex] > starSaved ? SaveStar.countStar[gameIndex] : starSaved;

        if (starsToShow > starSaved)
        {
            PlayerPrefs.SetInt("CountStar" + gameIndex, starsToShow);
        }

        for (int i = 1; i <= starsToShow; i++) 
        {
            GameObject starTemp = Instantiate(star);
            starTemp.transform.SetParent(transform);
            starTemp.transform.localScale = new Vector3(2.3f, 2.3f, 1);
            starTemp.GetComponent<Animator>().Play("StarDefault");
            // Maps i = 1, 2, 3 to x = -2, 0, 2, over the shadow slots.
            starTemp.transform.localPosition = new Vector3((i - 2) * 2, 0.15f, -0.5f);
            // The 2 s pause comes after the last previously saved star. With nothing saved, it
            // never runs and new stars pop at once.
            if (i == starSaved)
            {
                yield return new WaitForSeconds(2f);
            }
            if (starsToShow >= 2)
            {
                transform.GetChild(0).gameObject.SetActive(true);
            }
            if (starsToShow == 3)
            {
                transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            }
            // Stars beyond the saved count are the newly earned ones. The medal and its child play
            // their animations as the second and third stars pop.
            if (i > starSaved)
            {
                starTemp.GetComponent<Animator>().Play("StarPop");
                yield return new WaitForSeconds(0.4f);
                if (i >= 2)
                {
                    transform.GetChild(0).GetComponent<Animator>().Play("Medal");
                }
                if (i == 3)
                {
                    transform.GetChild(0).GetChild(0).GetComponent<Animator>().Play("Super-Duper");
                }
            }

        }
    }
}
