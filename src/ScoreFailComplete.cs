/*
 * Shows the final score in a text mesh on the fail board or the completion menu, chosen by the
 * names of its grandparent and parent.
 */
using UnityEngine;

public class ScoreFailComplete : MonoBehaviour
{
    GameObject scoreText;
    void Start()
    {
        // The object needs a grandparent, or this line throws.
        if (gameObject.transform.parent.parent.name == "Fail_Board")
        {
            GetComponent<TextMesh>().text = GetScoreGame.scoreGame.ToString();
        }
        else if (gameObject.transform.parent.name == "MenuComplete")
        {
            GetComponent<MeshRenderer>().sortingOrder = 10;
            GetComponent<TextMesh>().text = GetScoreGame.scoreGame.ToString();
        }
    }
}
