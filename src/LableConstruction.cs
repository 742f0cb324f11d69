/*
 * Holds the parts of one entry in the scrolling ad list, and on start picks its "get it" sprite by
 * the current game language.
 */
using UnityEngine;

public class LableConstruction : MonoBehaviour {
    public GameObject board;
    public GameObject icon;
    public GameObject buttonURL;
    public TextMesh nameGame;
    /// <summary>
    /// Position of this entry's data in LoadDataFromServer.infomationApp, set when the entry is
    /// created and read back when its button is tapped.
    /// </summary>
    public int index;
    [SerializeField]
    private SpriteRenderer m_getIt;
    [SerializeField]
    private Sprite[] m_getItSprite;

    void Start()
    {
        // The language enum value is used as the array index, so m_getItSprite needs one sprite
        // for each language value.
        m_getIt.sprite = m_getItSprite[(int)LanguageManager.languageGame];
    }
}
