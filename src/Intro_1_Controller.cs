/*
 * At Start, replaces the background sprite with an image file read from disk, if that file exists.
 * Otherwise the scene's existing sprite stays.
 */
using UnityEngine;
using System.IO;
using SpriteLoader;

public class Intro_1_Controller : MonoBehaviour
{
    [SerializeField]
    private GameObject background;
    private string path;

    void Start()
    {
        LoadBackground();
    }

    void LoadBackground()
    {
        // path starts as null, so it becomes just the file name, which resolves against the
        // working directory.
        path += "BGScene1.png";
        if (File.Exists(path))
        {
            var rawData = System.IO.File.ReadAllBytes(path);
            // LoadImage resizes this 2x2 texture to the decoded image.
            Texture2D tex = new Texture2D(2, 2);
            tex.LoadImage(rawData);

            Rect rect = new Rect(0, 0, tex.width, tex.height);
            Vector2 center = new Vector2(0.5f, 0.5f);
            Sprite sprite = Sprite.Create(tex, rect, center);

            background.GetComponent<SpriteRenderer>().sprite = sprite;
        }
    }
}
