/*
 * At Start, swaps in a background sprite decoded from a JPEG on disk, pivoted at its centre. If
 * the file is absent, nothing changes.
 */
using UnityEngine;
using System.IO;
using SpriteLoader;

public class Intro_4_Controller : MonoBehaviour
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
        // path is null until here, so only the bare file name is checked, relative to the working
        // directory.
        path += "BGScene4.jpg";
        if (File.Exists(path))
        {
            var rawData = System.IO.File.ReadAllBytes(path);
            Texture2D tex = new Texture2D(2, 2);
            tex.LoadImage(rawData);

            Rect rect = new Rect(0, 0, tex.width, tex.height);
            Vector2 center = new Vector2(0.5f, 0.5f);
            Sprite sprite = Sprite.Create(tex, rect, center);

            background.GetComponent<SpriteRenderer>().sprite = sprite;
        }
    }
}
