/*
 * Localised "for parents" panel that scrolls vertically between two marker transforms. OnEnable
 * reads the language index once and uses it to pick sprites and text assets; the texts are
 * word-wrapped by AutoLineDown. Update keeps the panel between bottom and top while the pointer
 * drags it, flings it on release and clamps any overshoot. When the pointer is released near the
 * point where it was pressed, OnTouchButton hit-tests the buttons. The press position (posOld) and
 * the drag offset (yOffset) are the state shared between a press and the frames after it.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class ForParent : MonoBehaviour
{
    [SerializeField]
    private Camera cameraControl;

    [SerializeField]
    private TextMesh[] textFacts;

    [SerializeField]
    private Transform top;
    [SerializeField]
    private Transform bottom;

    [SerializeField]
    private Sprite[] iconGameSprite;
    [SerializeField]
    private SpriteRenderer[] iconGame;

    [SerializeField]
    private TextAsset[] textAsset;

    [SerializeField]
    private GameObject boardConfirm;

    /// <summary>
    /// World-space pointer position from the last press inside the range. Update compares against
    /// it to tell a tap from a drag.
    /// </summary>
    private Vector3 posOld;
    /// <summary>
    /// Pointer-to-panel distance in y, captured on press, so dragging keeps the grab point under
    /// the pointer.
    /// </summary>
    private float yOffset = 0;

    /// <summary>
    /// Cast of LanguageManager.languageGame. Every per-language array in this class is indexed by
    /// it, so each must have an entry for every language.
    /// </summary>
    private int indexLanguage;

    [SerializeField]
    private SpriteRenderer m_forParent;
    [SerializeField]
    private Sprite[]       m_forParentSprite;

    [SerializeField]
    private SpriteRenderer m_rateUs;
    [SerializeField]
    private Sprite[]       m_rateUsSprite;

    [SerializeField]
    private SpriteRenderer m_funFact;
    [SerializeField]
    private Sprite[]       m_funFactSprite;

    [SerializeField]
    private SpriteRenderer m_funFactHold;
    [SerializeField]
    private Sprite[]       m_funFactHoldSprite;

    [SerializeField]
    private SpriteRenderer m_contact;
    [SerializeField]
    private Sprite[]       m_contactSprite;

    [SerializeField]
    private SpriteRenderer m_contactHold;
    [SerializeField]
    private Sprite[]       m_contactHoldSprite;

    [SerializeField]
    private TextAsset[]     m_textAssetAnother;
    [SerializeField]
    private TextMesh[]      m_textAnother;

    void OnEnable()
    {
        // Must run first: the three calls after it all read indexLanguage.
        ChooseLanguage();
        ChangeImageLanguage();
        SetAnotherText();
        SetTextFact();
        LoadIconGame();
    }


    void ChooseLanguage()
    {
        indexLanguage = (int)LanguageManager.languageGame;
    }

    void ChangeImageLanguage()
    {
        m_forParent.sprite = m_forParentSprite[indexLanguage];
        m_rateUs.sprite = m_rateUsSprite[indexLanguage];
        m_funFact.sprite = m_funFactSprite[indexLanguage];
        m_funFactHold.sprite = m_funFactHoldSprite[indexLanguage];
        m_contact.sprite = m_contactSprite[indexLanguage];
        m_contactHold.sprite = m_contactHoldSprite[indexLanguage];
    }

    void SetAnotherText()
    {
        // Line i of the chosen asset feeds text mesh i. The asset needs at least as many lines as
        // m_textAnother has entries; extra lines are ignored.
        string[] text = m_textAssetAnother[indexLanguage].text.Split('\n');

        for(int i = 0; i < m_textAnother.Length; i++)
        {
            // Wrap width 68 here, against 44 for the fact texts.
            m_textAnother[i].text = AutoLineDown(text[i], 68);
        }
    }

    void LoadIconGame()
    {
        // Driven by the sprite count, so iconGame needs at least as many renderers as there are
        // sprites.
        for(int i = 0; i < iconGameSprite.Length; i++)
        {
            iconGame[i].sprite = iconGameSprite[i];
        }
    }

    void SetTextFact()
    {
        // Same line-per-mesh pairing as SetAnotherText, using textAsset and textFacts.
        string[] text = textAsset[indexLanguage].text.Split('\n');
        for (int i = 0; i < textFacts.Length; i++)
        {
            textFacts[i].text = AutoLineDown(text[i], 44);
        }
    }

    /// <summary>
    /// Greedy word wrap. A word joins the line only while line length + word length + 1 &lt;
    /// maxChar. Every output line starts with a space and ends with "\n". Example with maxChar 10
    /// and "ab cd efgh": " ab" is 3 characters, " ab cd" is 6, adding efgh would give 11, so the
    /// result is " ab cd\n efgh\n". A word too long for a line gets a line of its own.
    /// </summary>
    string AutoLineDown(string text,int maxChar)
    {         
        string[] words = text.Split(' ');
        int acc = 0;
        text = string.Empty;
        for (int j = 0; j < words.Length; )
        {
            string line = string.Empty;
            // An empty input splits into one empty word, which still passes this test, so "" comes
            // back as " \n".
            while (line.Length + words[j].Length + 1 < maxChar)
            {
                line += " " + words[j];
                j++;
                // Stops before words[j] is read past the end. Both loops then end together.
                if (j == words.Length)
                {
                    break;
                }
            }
            // Nothing fit on this line, so the oversized word is written on its own to keep j
            // advancing.
            if (line.Length == 0)
            {
                line += " " + words[j];
                j++;
            }

            line += "\n";

            text += line;
        }
        return text;
    }

	void Update ()
    {
        Vector3 mousePos = cameraControl.ScreenToWorldPoint(Input.mousePosition);

        // Pointer input moves the panel only while its world y is within [bottom, top]. Outside
        // that range only yOffset is refreshed, so a later press starts from the current geometry.
        if (transform.position.y >= bottom.position.y)
        {
            if (transform.position.y <= top.position.y)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // Cancels any running fling or button scroll so the drag takes over at once.
                    iTween.Stop(gameObject);
                    yOffset = mousePos.y - transform.localPosition.y;
                    posOld = mousePos;
                }
                else if (Input.GetMouseButton(0))
                {
                    // Only y follows the pointer. This can push the panel past a limit, and the
                    // clamping below then pulls it back.
                    transform.localPosition = new Vector3(transform.localPosition.x, mousePos.y - yOffset, transform.localPosition.z);
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    if (transform.position.y > bottom.position.y)
                    {
                        if (transform.position.y < top.position.y)
                        {
                            // Fling distance is six times the raw vertical mouse delta of the
                            // release frame, and the duration is that delta's absolute value. For
                            // example, a delta of 0.5 moves the panel up 3 units over 0.5 s.
                            iTween.MoveAdd(gameObject, 6 * new Vector3(0, Input.GetAxisRaw("Mouse Y"), 0), Mathf.Abs(Input.GetAxisRaw("Mouse Y")));
                        }
                    }
                }
            }
            else
            {
                yOffset = mousePos.y - transform.localPosition.y;
            }
        }
        else
        {
            yOffset = mousePos.y - transform.localPosition.y;
        }

        // On overshoot, a running "add" tween (the fling) is stopped first, so it does not keep
        // pushing past the limit. The panel is then snapped to the limit's full position, x and z
        // included.
        if (transform.position.y < bottom.position.y || transform.position.y > top.position.y)
        {
            if (GetComponent<iTween>())
            {
                if (GetComponent<iTween>().method == "add")
                {
                    iTween.Stop(gameObject);
                }
            }

            if (transform.position.y < bottom.position.y)
            {
                transform.position = bottom.position;
            }
            else if (transform.position.y > top.position.y)
            {
                transform.position = top.position;
            }
        }



        // Clamps y alone and keeps the current x and z.
        if (transform.position.y < bottom.position.y)
        {
            transform.position = new Vector3(transform.position.x, bottom.position.y, transform.position.z);
        }
        else if (transform.position.y > top.position.y)
        {
            transform.position = new Vector3(transform.position.x, top.position.y, transform.position.z); ;
        }
        
        // A release within 0.5 world units of the press counts as a tap.
        if (Vector3.Distance(mousePos, posOld) < 0.5f)
        {
            OnTouchButton();
        }
	}


    void OnTouchButton()
    {
        RaycastHit hit;
        Ray ray = cameraControl.ScreenPointToRay(Input.mousePosition); 
        // Acts only on the release frame, although Update calls this on every frame the pointer is
        // near posOld.
        if (Input.GetMouseButtonUp(0))
        {
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider != null)
                {
                    GameObject go = hit.collider.gameObject;
                    // Buttons are matched by GameObject name. The first three tween the panel to a
                    // fixed height or to bottom.
                    if (go.name == "ButtonFullFact")
                    {
                        //full fact
                        iTween.MoveTo(gameObject, new Vector3(transform.position.x, -128.18f, transform.position.z), 0.5f);
                    }
                    else if (go.name == "ButtonContact")
                    {
                        //contact
                        iTween.MoveTo(gameObject, new Vector3(transform.position.x, -90.5f, transform.position.z), 1.5f);
                    }
                    else if (go.name == "GoHome")
                    {
                        iTween.MoveTo(gameObject, new Vector3(transform.position.x, bottom.position.y, transform.position.z), 1.5f);
                    }
                    else if (go.name == "ButtonStore")
                    {
                        // This and the following branches only show boardConfirm and store an
                        // opener in the static ConfirmBoard.Confirm. No link is opened here.
                        boardConfirm.SetActive(true);
                        ConfirmBoard.Confirm = ContactStore;
                    }
                    else if (go.name == "ContactFacebook")
                    {
                        boardConfirm.SetActive(true);
                        ConfirmBoard.Confirm = ContactFacebook;
                    }
                    else if (go.name == "ContactTwister")
                    {
                        boardConfirm.SetActive(true);
                        ConfirmBoard.Confirm = ContactTwitter;
                    }
                    else if (go.name == "ContactG+")
                    {
                        boardConfirm.SetActive(true);
                        ConfirmBoard.Confirm = ContactGoogle;
                    }
                    else if (go.name == "ContactYoutube")
                    {
                        boardConfirm.SetActive(true);
                        ConfirmBoard.Confirm = ContactYoutube;
                    }
                }
            }
        }
    }

    void ContactStore()
    {

        // The store link comes from LoadDataFromServer.AppURL at the moment of the call, not when
        // the button is hit.
        Application.OpenURL(LoadDataFromServer.AppURL);
    }
    void ContactFacebook()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio/");
    }
    void ContactTwitter()
    {
        Application.OpenURL("https://twitter.com/ExampleStudio");
    }
    void ContactGoogle()
    {
        Application.OpenURL("http://studio.example");
    }
    void ContactYoutube()
    {
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
    }
}
