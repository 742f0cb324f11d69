/*
 * Keeps the game score in a static field, which Start resets to zero. Each change is shown in a
 * text mesh that pulses, and callers reach the component through the static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetScoreGame : MonoBehaviour
{
    public static int scoreGame;

    public GameObject scoreObject;
    [SerializeField]
    private TextMesh m_scoreText;
    Vector3 scaleRoot;
    Vector3 scaleTo;
    public static GetScoreGame instance;
    void Start()
    {
        instance = this;
        scaleRoot = scoreObject.transform.localScale;
        scaleTo = scaleRoot * 1.3f;
        scoreGame = 0;
    }

    public void UpdateScore(int number)
    {
        scoreGame += number;
        // The score never drops below zero: 3 plus -5 becomes 0.
        if (scoreGame < 0)
        {
            scoreGame = 0;
        }
        m_scoreText.text = scoreGame.ToString();
        ScaleScore();
    }

    void ScaleScore()
    {
        // The score object jumps to 1.3 times its size, then tweens back to the start size over
        // 0.15 s.
        scoreObject.transform.localScale = scaleTo;
        LeanTween.scale(scoreObject, scaleRoot, 0.15f);
    }
}
