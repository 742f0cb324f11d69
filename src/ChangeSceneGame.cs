/*
 * Holds scene-change steps: advancing numbered intro scenes and firing the "Change" trigger on the
 * BlackBG object's animator.
 */
using UnityEngine;
using SpriteLoader;
public class ChangeSceneGame : MonoBehaviour
{
    void ChangeSceneLoading()
    {
    }
    void ChangeSceneIntro()
    {
        // The last character of the scene name is its number: "Intro_2" loads "Intro_3", and
        // nothing loads past 4.
        int index = int.Parse(string.Empty + Application.loadedLevelName[Application.loadedLevelName.Length - 1]);
        if (index < 4)
            Application.LoadLevel("Intro_" + (index + 1));
    }
    void ChangeSceneEffect()
    {
        GameObject.Find("BlackBG").GetComponent<Animator>().SetTrigger("Change");
    }
}
