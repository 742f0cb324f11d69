/*
 * Shows a loading screen while the target scene loads in the background. Start picks a localized
 * label from the language setting and starts the coroutine. The coroutine tweens a bar toward x =
 * 13.6 and holds scene activation back until the bar nearly reaches that point. The percent shown
 * comes from the bar's position rather than from the raw load progress.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using SpriteLoader;

public class LoadingScreen : MonoBehaviour
{
    public string levelToLoad;
    [SerializeField]
    private GameObject text, loadingBar, background;
    private int loadProgress = 0;
    private string m_stringLoading = string.Empty;

    // Use this for initialization
    void Start()
    {
        // Values other than 0, 1 and 2 leave the label empty, so only the number shows.
        switch ((int)LanguageManager.languageGame)
        {
            case 0:
                m_stringLoading = "Loading ";
                break;
            case 1:
                m_stringLoading = "Chargement ";
                break;
            case 2:
                m_stringLoading = "Đang tải ";
                break;
            default:
                break;
        }
        text.GetComponent<TextMesh>().text = m_stringLoading + "0%";
        StartCoroutine(DisplayLoadingScreen(levelToLoad));
    }
    void LoadImage(string path)
    {
        // Reads a file under StreamingAssets and sets it as the background sprite, pivoted at its
        // centre.
        string imagePath = Path.Combine(Application.streamingAssetsPath, path);
        Texture2D tex = new Texture2D(2, 2);
        var rawData = System.IO.File.ReadAllBytes(imagePath);
        tex.LoadImage(rawData);

        background.GetComponent<SpriteRenderer>().sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
    }
    IEnumerator DisplayLoadingScreen(string level)
    {
        yield return new WaitForSeconds(0.5f);
        text.GetComponent<TextMesh>().text = m_stringLoading + loadProgress + " %";
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(level);
        //Asynchronous load
        asyncLoad.allowSceneActivation = false;

        float xRoot = loadingBar.transform.position.x;
        int fakeProgess = 0;
        // The loop has no exit of its own. It runs until the activated scene replaces this one.
        while (true)
        {
            // Progress 0 gives 10, for a target x of 1.36; progress 0.9 gives 100, for a target of
            // 13.6.
            loadProgress = Mathf.RoundToInt(asyncLoad.progress * 100) + 10;
            // chỉnh giá trị loadingBar.transform.position.x ở zoom 100%
            fakeProgess = Mathf.RoundToInt((loadingBar.transform.position.x - xRoot) / (13.6f - xRoot) * 100);
            text.GetComponent<TextMesh>().text = m_stringLoading + fakeProgess + " %";
            if (!LeanTween.isTweening(loadingBar))
            {
                // A new tween starts once the last one has ended, and its duration is the raw
                // progress, so near the end each move takes about 0.9 s.
                LeanTween.moveX(loadingBar, 13.6f * loadProgress / 100, asyncLoad.progress);
            }
            // The threshold of 13.5 sits just short of the 13.6 target, so activation begins
            // before the tween fully ends.
            if (loadingBar.transform.position.x >= 13.5f)
            {
                asyncLoad.allowSceneActivation = true;
            }
            yield return null;
        }
    }
}
