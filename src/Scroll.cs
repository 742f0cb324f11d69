/*
 * Horizontal page slider. Page p rests at x = -15·p, with page 0 at x = 0. Each frame it saves the
 * resting x in the static xSlide so a reloaded scene can restore it in Start. It also shows and
 * animates the current page's character. When not paused, it handles drag, swipe and arrow-button
 * paging through iTween. The statics ok and touched gate the waving loop, together with this
 * class's own coroutines.
 */
using UnityEngine;
using System.Collections;

public class Scroll : MonoBehaviour 
{

    Vector3 grabOffset;
    Vector3 slidePosition;
    float grabX;
    int currentPage;
    int touchCount;
    bool isSlided;
    [SerializeField]
    GameObject[] menuCharacter;
    [SerializeField]
    GameObject[] character;
	public static bool isSlide;
	public static bool ok = true;
    [SerializeField]
    int maxCharacter;
    [SerializeField]
    Camera cameraControl;
    [SerializeField]
    float timeScroll;
    [SerializeField]
    float maxOfsetScroll;
    [SerializeField]
    float delayScroll = 3f;
    public static bool touched = false;
    public static float xSlide = 0;
    bool startSlide = false;

	void Start () 
    {
        transform.position = new Vector3(Scroll.xSlide, transform.position.y, transform.position.z);
        // Turns the count into the last page index. For example, 9 characters give 8, so the last
        // page rests at x = -120.
        maxCharacter--;
        slidePosition = new Vector3(0, 0, 0);
	}

    void SavePosition()
    {
        // x/3 rounding to a multiple of 5 means x is within 1.5 of a page position. For example, x
        // = -29.6 rounds to -10, so -30 is saved; x = -22 rounds to -7 and is skipped.
        if (Mathf.RoundToInt(this.transform.position.x / 3) % 5 == 0)
        {
            xSlide = Mathf.RoundToInt(this.transform.position.x / 3) * 3;
        }
    }

	void Update () 
    {
        SavePosition();
        AnimationControlMenu();
        if (!ButtonUIMenu.isPause)
        {
            Slide();
            ButtonSlide();
        }
    }

    void OnTouchCharacter()
    {
        // Cancels pending ReturnDefault coroutines so the wave state is not cleared on its timer.
        StopAllCoroutines();
    }

    void AnimationControlMenu()
    {
        if (transform.position.x <= 0)
        {
            // A page change replays the board sound, re-arms the wave, and cancels a pending
            // ReturnDefault.
            if (Mathf.RoundToInt(transform.position.x / -15) != currentPage)
            {
                AudioManager.audio.disActiveSound("Menu_character_board_in");
                AudioManager.audio.setActiveSound("Menu_character_board_in");
                ok = true;
                // Nearest page. For example, x = -22 gives 1.47, which rounds to 1.
                currentPage = Mathf.RoundToInt(transform.position.x / -15);
                StopAllCoroutines();
            }
            // Pages other than the current one are hidden, and the current page is shown if it has
            // a menuCharacter entry.
            for (int i = 0; i < menuCharacter.Length; i++)
            {
                if (i != Mathf.RoundToInt(transform.position.x / -15))
                {
                    menuCharacter[i].SetActive(false);
                }

                if (i != Mathf.RoundToInt(transform.position.x / -15) || !ok)
                {
                    if (!touched && ok)
                    {
                        menuCharacter[i].SetActive(false);
                    }
                }

                int page = Mathf.RoundToInt(transform.position.x / -15);
                if (page < menuCharacter.Length)
                {
                    menuCharacter[page].SetActive(true);
                }

                // While ok stays true, a ReturnDefault is started on every frame. The first one to
                // finish clears ok, which stops the waving sound and further starts.
                if (i == Mathf.RoundToInt(transform.position.x / -15) && ok)
                {
                    AudioManager.audio.setActiveSound(character[i].name + "Waving");

                    StartCoroutine(ReturnDefault(i));
                }
                else
                {
                    AudioManager.audio.disActiveSound(character[i].name + "Waving");
                }
            }
        }        
    }

    IEnumerator ReturnDefault(int index)
    {
        // Waits the character's current skeleton animation length minus 0.5 s.
        yield return new WaitForSeconds(character[index].GetComponent<SkeletonAnimation>().skeleton.data.FindAnimation(character[index].GetComponent<SkeletonAnimation>().AnimationName).duration - 0.5f);
        ok = false;
        touched = false;
    }

    void ButtonSlide()
    {
        // Casts from every camera, so a button hit through any of them counts.
        for (int i = 0; i < Camera.allCamerasCount; i++)
        {
            RaycastHit hit;
            Ray ray = Camera.allCameras[i].ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit)) 
            {
                // Arrow buttons respond only while the slider rests near a page position, using
                // the same test as SavePosition.
                if (Mathf.RoundToInt(transform.position.x / 3) % 5 == 0)
                {
                    if (Input.GetMouseButtonUp(0))
                    {
                        if (hit.collider.gameObject.name == "ButtonPreviewSlide")
                        {
                            // No previous page from page 0; x must be at or left of -10.
                            if (transform.position.x <= -10)
                            {
                                iTween.MoveTo(gameObject, new Vector3(-currentPage * 15 + 15, 0, 0), timeScroll);
                            }
                        }
                        if (hit.collider.gameObject.name == "ButtonNextSlide")
                        {
                            // No next page from the last page: x must be more than 10 right of the
                            // last page's position.
                            if (transform.position.x > maxCharacter*-15 + 10)
                            {
                                iTween.MoveTo(gameObject, new Vector3(-currentPage * 15 - 15, 0, 0), timeScroll);
                            }
                        }
                    }
                }
            }
        }
    }

    void Slide()
    {
        Vector3 mousePos = cameraControl.ScreenToWorldPoint(Input.mousePosition);
		mousePos.z = transform.position.z ;
		// Zeroing y and z keeps dragging horizontal. grabOffset carries the transform's y and z,
		// so they stay unchanged.
		mousePos.y = 0;
        if (Input.touchCount > 0)
        {
            // A change in finger count starts a new grab: it stops tweens, records grabX and
            // stores the offset. startSlide is set only here, so dragging follows touch input.
            if (Input.touchCount != touchCount)
            {
                touchCount = Input.touchCount;
                Scroll.isSlide = true;
                startSlide = true;
                grabX = mousePos.x;
                iTween.Stop(gameObject);
                grabOffset = mousePos - transform.position;
            }
        }
        else
        {
            touchCount = 0;
        }

        if (Input.GetMouseButton(0) && startSlide)
        {
			// Only x follows the pointer, because y and z are fixed through grabOffset.
			transform.position = mousePos - grabOffset;
		}
        if (Input.GetMouseButtonUp(0))
        {
            if (transform.position.x <= 0)
            {
                if (transform.position.x >= maxCharacter * -15)
                {
                    startSlide = false ;
                    isSlided = true;
                    // A swipe of more than 4 world units from the grab point moves one page.
                    // Anything shorter snaps back to page currentPage.
                    if (mousePos.x < grabX - 4)
                    {
                        iTween.MoveTo(gameObject, new Vector3(currentPage * -15 - 15, 0, 0), timeScroll);
                    }
                    else if (mousePos.x > grabX + 4)
                    {
                        iTween.MoveTo(gameObject, new Vector3(currentPage * -15 + 15, 0, 0), timeScroll);
                    }
                    else
                    {
                        iTween.MoveTo(gameObject, new Vector3(currentPage * -15, 0, 0), timeScroll);
                    }

                    // A release exactly at the grab point clears isSlide, marking it as not a
                    // slide.
                    if (mousePos.x == grabX)
                    {
                        Scroll.isSlide = false;
                    }
                    // A fast horizontal flick (raw delta beyond ±1) issues a further one-page
                    // MoveTo in the flick direction.
                    if (Input.GetAxisRaw("Mouse X") < -1)
                    {
                        iTween.MoveTo(gameObject, new Vector3(currentPage * -15 - 15, 0, 0), timeScroll);
                    }
                    if (Input.GetAxisRaw("Mouse X") > 1)
                    {
                        iTween.MoveTo(gameObject, new Vector3(currentPage * -15 + 15, 0, 0), timeScroll);
                    }
                }
            }
        }

        // Past page 0 on release, or more than maxOfsetScroll right of it while dragging, the
        // slider tweens back to x = 0.
        if (transform.position.x >= 0 && Input.GetMouseButtonUp(0) ||
            transform.position.x > maxOfsetScroll)
        {
            iTween.MoveTo(gameObject, slidePosition, 0.5f);
        }
        // Same rule at the far end. For example, with maxCharacter 8 and maxOfsetScroll 3, it
        // returns to -120 once it passes -123.
        if (transform.position.x <= maxCharacter * -15 && Input.GetMouseButtonUp(0) ||
            transform.position.x < maxCharacter * -15 - maxOfsetScroll)
        {
            iTween.MoveTo(gameObject, slidePosition + new Vector3(maxCharacter * -15, 0, 0), 0.5f);
        }
    }
}
