/*
 * Runs the start-of-round countdown: it hides itself at load, appears after timeDelay seconds with
 * the countdown sound, and switches to number sprites and then a play sprite in the current
 * language. StartPlayGame sets the static startGame flag and hides the countdown again.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{

    public static bool startGame = false;
    public float timeDelay = 0;
    public static bool zoomCamera = false;
    [SerializeField]
    private Sprite[] m_numberSprite;
    [SerializeField]
    private Sprite[] m_playSprite;



    void Awake()
    {
        // The static flag is reset on each load, so a round does not start already marked as
        // started.
        startGame = false;
        gameObject.SetActive(false);
        Invoke("AwakeThis", timeDelay);
    }

    void AwakeThis()
    {
        // zoomCamera is set when the countdown appears, before startGame becomes true.
        zoomCamera = true;
        gameObject.SetActive(true);
        AudioManager.audio.setActiveSoundAgain("123Start");
    }
    void StartPlayGame()
    {
        // Sets the static flag that marks play as started.
        startGame = true;
        gameObject.SetActive(false);
    }
    void ChangeNumberOne()
    {
        GetComponent<SpriteRenderer>().sprite = m_numberSprite[0];
    }
    void ChangeNumberTwo()
    {
        GetComponent<SpriteRenderer>().sprite = m_numberSprite[1];
    }
    void ChangeNumberThree()
    {
        GetComponent<SpriteRenderer>().sprite = m_numberSprite[2];
    }
    void ChangeSprite()
    {
        // The play sprite is indexed by the language enum value, so m_playSprite needs one sprite
        // per language.
        GetComponent<SpriteRenderer>().sprite = m_playSprite[(int)LanguageManager.languageGame];
    }
}
