using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

[AddComponentMenu("LoadImage %&i")]
[RequireComponent(typeof(SpriteRenderer))]
public class LoadImageFormStreamingAssets : MonoBehaviour
{
    [SerializeField] string nameTexture;

    private void Start()
    {
        string path = Path.Combine(Application.streamingAssetsPath, nameTexture);  //lay link file anh trong bo nho , promise chung dung cho iso va android
        // Reads through WWW because files in streaming assets on Android sit inside the package,
        // where File cannot reach them. Elsewhere the path is a plain file path, which WWW reads
        // only as a file:// URL.
        if (!path.Contains("://"))
            path = "file://" + path;
        StartCoroutine(LoadAndroid(path));
    }

    void LoadIOS(string path)
    {
        Texture2D texture = new Texture2D(0, 0);
        if (File.Exists(path))
        {
            byte[] fileData = File.ReadAllBytes(path);
            texture.LoadImage(fileData);
            GetComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));  //truyen file de trung vao gameogject
        }
        else
        {
            Debug.Log("Cant Load");
        }

    }

    IEnumerator LoadAndroid(string path)
    {
        WWW data = new WWW(path);

        yield return data;

        // On error the sprite stays as it was.
        if (data.error == null)
        {
            Texture2D texture = data.texture;
            GetComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }


}
