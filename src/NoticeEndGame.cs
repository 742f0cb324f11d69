/*
 * Shows a win or lose picture in the current language on this object's sprite renderer and clears
 * it two seconds later. A static reference is set on start so other code can reach it, and the
 * object hides itself until a notice is requested.
 */
using UnityEngine;

/// <summary>
/// Hien thi thong bao thang thua
/// </summary>
public class NoticeEndGame : MonoBehaviour {
    [SerializeField]
    private Sprite[] win;
    [SerializeField]
    private Sprite[] lose;

    public static NoticeEndGame endGame;

    public enum State
    {
        win,
        lose
    }
    /// <summary>
    /// Hidden on start and shown only when NoticeGame is called through the static reference.
    /// </summary>
    void Start()
    {
        gameObject.SetActive(false);
        endGame = this;
    }
    public void NoticeGame(State state)
    {
        gameObject.SetActive(true);
        // Cleared first so that a state outside win and lose shows nothing.
        GetComponent<SpriteRenderer>().sprite = null;
        if (state == State.win)
        {
            YouWin();
        }
        if (state == State.lose)
        {
            YouLose();
        }
        // After two seconds only the sprite is cleared; the object itself stays active.
        Invoke("Default", 2);
    }
    /// <summary>
    /// Runs the same steps as the one-argument overload.
    /// </summary>
    public void NoticeGame(State state,bool timeUp)
    {
        gameObject.SetActive(true);
        GetComponent<SpriteRenderer>().sprite = null;
        if (state == State.win)
        {
            YouWin();
        }
        if (state == State.lose)
        {
            YouLose();
        }
         Invoke("Default", 2);
    }
    void Default()
    {
        GetComponent<SpriteRenderer>().sprite = null;
    }

    void YouLose()
    {
        // The language enum value indexes the sprite arrays, so win and lose each need one sprite
        // per language.
        GetComponent<SpriteRenderer>().sprite = lose[(int)LanguageManager.languageGame];
    }
    void YouWin()
    {
        // Only a win plays a sound.
        AudioManager.audio.setActiveSoundAgain("YouWin");
        GetComponent<SpriteRenderer>().sprite = win[(int)LanguageManager.languageGame];
    }
}
