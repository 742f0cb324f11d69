/*
 * Dims the button's first three child sprites to 20% opacity, either at start when the saved
 * RemoveAds flag is 1 or whenever BlurButton is called.
 */
using UnityEngine;

public class ButtonNoAds : MonoBehaviour
{
    private void Start()
    {
        if(PlayerPrefs.GetInt("RemoveAds")==1)
        {
            BlurButton();
        }
    }

    public void BlurButton()
    {
        transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.2f);
        transform.GetChild(1).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.2f);
        transform.GetChild(2).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.2f);
    }

}
