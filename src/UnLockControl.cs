/*
 * Lock cover for one menu page. index selects the PlayerPrefs key UnLock<index>, and startToUnlock
 * is the star threshold. While the key is 0, Setup hides the sibling icons (all but the parent's
 * last child) at zero scale and freezes the grandparent Animator. Once the star sum reaches the
 * threshold, UnLock runs after 1 s: it saves the key and PopIcon brings the icons back one by one.
 * Taps while still locked shake the menu.
 */
using UnityEngine;
using System.Collections;

public class UnLockControl : MonoBehaviour
{
    public int index;
    public int startToUnlock;
    Vector3 rootPosition;
    GameObject menu;

	void Start ()
    {
        // The grandparent is the menu that gets shaken, and rootPosition is its rest point.
        menu = transform.parent.parent.gameObject;
        rootPosition = menu.transform.localPosition;
	}
	

    public void AutoSlide()
    {
        // Slides SLIDER to this page, at x = -15·index, only when the threshold is met but the
        // unlock is not yet saved.
        if (IsUnLock() && PlayerPrefs.GetInt("UnLock" + index) == 0)
        {
            GameObject slider = GameObject.Find("SLIDER");
            iTween.MoveTo(slider, new Vector3(-15 * index ,slider.transform.position.y, slider.transform.position.z), 0.5f);
        }
    }

    bool IsUnLock()
    {
        int starTotal = 0;

        // Sums countStar[0] through countStar[index*3+1]. For example, index 2 sums entries 0 to
        // 7.
        for (int i = 0; i < index*3 + 2; i++)
        {
            starTotal += SaveStar.countStar[i];
        }
        if (starTotal >= startToUnlock)
        {
            return true;
        }
        return false;
    }
	
    void OnEnable()
    {
        Setup();
    }

    void Setup()
    {
        if (PlayerPrefs.GetInt("UnLock" + index) == 0)
        {
            // The loop stops at childCount - 1, so the parent's last child is never hidden.
            for (int i = 0; i < transform.parent.childCount - 1; i++)
            {
                if (this.gameObject != transform.parent.GetChild(i).gameObject)
                {
                    transform.parent.GetChild(i).gameObject.SetActive(false);
                    transform.parent.GetChild(i).gameObject.transform.localScale = new Vector3(0, 0, 0);
                    transform.parent.parent.GetComponent<Animator>().SetBool("UnLock", true);
                    transform.parent.parent.GetComponent<Animator>().enabled = false;
                }
            }
        }

        // Already unlocked: deactivating triggers OnDisable's unlocked branch, which restores the
        // icons and re-enables the Animator.
        if (PlayerPrefs.GetInt("UnLock" + index) == 1)
        {
            gameObject.SetActive(false);
        }
        else if (IsUnLock())
        {
            Invoke("UnLock", 1f);
        }
    }

    void OnDisable()
    {
        if (PlayerPrefs.GetInt("UnLock" + index) == 1)
        {
            SetIconInitial();
            gameObject.SetActive(false);
            transform.parent.parent.GetComponent<Animator>().enabled = true;

        }
        else
        {
            // Still locked: drops a pending unlock or pop so none runs while disabled.
            CancelInvoke("UnLock");
            CancelInvoke("Setup");
            StopCoroutine("PopIcon");
        }
    }

    void SetIconInitial()
    {
        for (int i = 0; i < transform.parent.childCount - 1; i++)
        {
            if (this.gameObject != transform.parent.GetChild(i).gameObject)
            {
                transform.parent.GetChild(i).gameObject.SetActive(true);
                transform.parent.GetChild(i).gameObject.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    void UnLock()
    {
        if (gameObject.activeSelf)
        {
            // With no child Animator, the icons are restored directly, without an animation or a
            // saved key.
            if (GetComponentInChildren<Animator>() != null)
            {
                GetComponentInChildren<Animator>().SetBool("UnLock", true);
                StartCoroutine("PopIcon");
            }
            else
            {
                SetIconInitial();
            } 
        }
    }

    IEnumerator PopIcon() 
    {
        // Saved before the wait, so the page stays unlocked even if the pop is interrupted.
        PlayerPrefs.SetInt("UnLock" + index, 1);
		
		yield return new WaitForSeconds(1f);
        for (int i = 0; i < transform.parent.childCount - 1; i++)
        {
            if (this.gameObject != transform.parent.GetChild(i).gameObject)
            {
                transform.parent.GetChild(i).gameObject.SetActive(true);
                iTween.ScaleTo(transform.parent.GetChild(i).gameObject, new Vector3(1, 1, 1), 0.5f);
                // Staggers the icons by 0.1 s each.
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    void OnMouseDown()
    {
        if (!IsUnLock())
        {
            StopCoroutine("VibrateEffect");
            StartCoroutine("VibrateEffect");
        }
    }

    IEnumerator VibrateEffect()
    {
        for (int i = 0; i < 20; i++)
        {
            float xOffsetRandom = Random.Range(-0.05f, 0.05f);
            float yOffsetRandom = Random.Range(-0.05f, 0.05f);
            // The wait is a twentieth of a frame, so each step lands on roughly the next frame.
            // That gives about 20 frames of random offsets up to ±0.05, and the menu is then
            // returned to rootPosition.
            yield return new WaitForSeconds(Time.deltaTime / 20);
            menu.transform.localPosition = rootPosition + new Vector3(xOffsetRandom, yOffsetRandom, 0);
        }
        menu.transform.localPosition = rootPosition;
    }
}
