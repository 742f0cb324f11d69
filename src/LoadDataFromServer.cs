/*
 * Fetches a JSON list of promoted apps from a server at startup and keeps it in static fields so
 * that scenes loaded later can read it. Each entry has three images. Each image is first looked up
 * as a file in the streaming assets folder, and only missing images are downloaded, then saved
 * under the same flattened name. picturesLoaded counts images taken from the cache and downloaded
 * ones alike, and isDone is set once it reaches three per entry. The object survives scene loads
 * so the coroutines it starts can finish.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;
using LitJson;

public class LoadDataFromServer : MonoBehaviour {

    /// <summary>
    /// One promoted app: three images plus the text fields taken from the same JSON object.
    /// </summary>
    public struct InfomationApp
    {
        public string AppId;
        public Texture2D AdImage;
        public Texture2D AdFullscreen;
        public Texture2D AdRectangle;
        public string Title;
        public string Description;
        public string URL;
    }

    public static string AppURL = null;

    /// <summary>
    /// Starts empty so readers see no entries until the JSON has been parsed, then is replaced with
    /// one slot per notification.
    /// </summary>
    public static InfomationApp[] infomationApp = new InfomationApp[0];
    public static LoadDataFromServer loadData;

    /// <summary>
    /// Becomes true once all three images of every entry are in memory.
    /// </summary>
    public static bool isDone = false;
    /// <summary>
    /// Counts images placed into infomationApp, whether from the file cache (LoadData) or by
    /// download (LoadPicture).
    /// </summary>
    private int picturesLoaded = 0;

    void Awake()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
        // Sets the static instance and keeps this object alive across scene changes before the
        // download starts, so its coroutines are not cut off by a scene load.
        loadData = this;
        DontDestroyOnLoad(gameObject);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        LoadDataApp();
    }

    public void LoadDataApp()
    {
        StartCoroutine(LoadFileJson()); 
    }

    IEnumerator LoadPicture(string nameInfo, string url,int index)
    {
        // The image name from the JSON is appended to a fixed upload path, so that name may
        // contain '/' separators.
        WWW data = new WWW("http://ralnofen.example/notifications/adv/public/upload/images/" + url);
        // Yielding the WWW waits for the request to finish, and the loop keeps yielding frames for
        // as long as the device reports no network.
        do
        {
            yield return data;
        }
        while (Application.internetReachability == NetworkReachability.NotReachable);
        // A failed download leaves the slot empty and does not raise picturesLoaded, so isDone
        // cannot be reached in that run.
        if (data.error != null)
        {

            yield break;
        }
        // Stored before use, so the next run finds it with LoadData instead of downloading it
        // again.
        SaveData(data.bytes, url);
        if (nameInfo == "AdFullscreen")
        {
            try
            {
                infomationApp[index].AdFullscreen = data.texture;
                picturesLoaded++;
                // The check runs after each image, so whichever image arrives last sets isDone;
                // for example, 2 entries need a count of 6.
                if (picturesLoaded >= infomationApp.Length * 3)
                {
                    isDone = true;
                }
            }
            catch { }
        }
        else if (nameInfo == "AdImage")
        {
            try
            {
                infomationApp[index].AdImage = data.texture;
                picturesLoaded++;
                if (picturesLoaded >= infomationApp.Length * 3)
                {
                    isDone = true;
                }
            }
            catch { }
        }
        else if (nameInfo == "AdRectangle")
        {
            try
            {
                infomationApp[index].AdRectangle = data.texture;
                picturesLoaded++;
                if (picturesLoaded >= infomationApp.Length * 3)
                {
                    isDone = true;
                }
            }
            catch { }
        }
    }

    /// <summary>
    /// Parses the notifications array and the config app store address, then fills each entry's
    /// images from the cache or starts downloads for the missing ones.
    /// </summary>
    void GetInfomationApp(string infomationText)
    {
        JsonData infomation = JsonMapper.ToObject(infomationText);
        int size = infomation["notifications"].Count;
        AppURL = infomation["config"]["appstoreurl"].ToString();
        // Replaces the array at its final size before any download starts, so LoadPicture can
        // write into infomationApp[i] by index.
        infomationApp = new InfomationApp[size];
        Texture2D texture = null;
        for (int i = 0; i < size; i++)
        {
            string url = null;
            url = infomation["notifications"][i]["AdFullscreen"].ToString();
            texture = LoadData(url);
            if (texture != null)
            {
                infomationApp[i].AdFullscreen = texture;
            }
            else
            {
                // The download coroutine keeps i, so it writes into the same entry when it
                // finishes.
                StartCoroutine(LoadPicture("AdFullscreen", url, i));
            }

            url = infomation["notifications"][i]["AdImage"].ToString();
            texture = LoadData(url);
            if (texture != null)
            {
                infomationApp[i].AdImage = texture;
            }
            else
            {
                StartCoroutine(LoadPicture("AdImage", url, i));
            }

            url = infomation["notifications"][i]["AdRectangle"].ToString();
            texture = LoadData(url);
            if (texture != null)
            {
                infomationApp[i].AdRectangle = texture;
            }
            else
            {
                StartCoroutine(LoadPicture("AdRectangle", url, i));
            }

            infomationApp[i].AppId = infomation["notifications"][i]["AppId"].ToString();
            infomationApp[i].Description = infomation["notifications"][i]["Description"].ToString();
            infomationApp[i].Title = infomation["notifications"][i]["Title"].ToString();
            infomationApp[i].URL = infomation["notifications"][i]["URL"].ToString();
        }
        // Covers the case where every image came from the cache; downloads started above cannot
        // have been counted yet, since each waits on its request first.
        if (picturesLoaded >= size * 3)
        {
            isDone = true;
        }
    }

    IEnumerator LoadFileJson()
    {
        // The bundle id and version are sent as query parameters of the list request.
        string bundleID = Application.bundleIdentifier;
        string version = Application.version;
        string target = "4";
        string url = "http://ralnofen.example/notifications/get_notifications.php?appid=" + bundleID + "&udid=defaultudid" + "&version=" + version + "&vconfig=1&target=" + target + "&product=1";
        WWW data = null;
        // On the first pass data is null, so the first request goes out without a wait.
        do
        {
            // A failed request is sent again a second later, until the list comes.
            if (data != null)
                yield return new WaitForSeconds(1f);
            data = new WWW(url);
            yield return data;
        }
        while (data.error != null);
        string jsonText = data.text;
        // The first character of the response is dropped before the text is parsed as JSON.
        jsonText = jsonText.Remove(0, 1);
        Debug.Log(jsonText);
        GetInfomationApp(jsonText);

    }
    /// <summary>
    /// Writes downloaded bytes into the streaming assets folder under the image name with every '/'
    /// removed, so for example "img/ab.png" becomes "imgab.png"; write errors are swallowed.
    /// </summary>
    void SaveData(byte[] bytes, string nameTexture)
    {
        if (nameTexture != null)
        {
            try
            {
                string fileName = string.Concat(nameTexture.Split('/'));
                // Stops names that would still point outside the folder, such as an empty name,
                // "..", or one containing '\' or a null character.
                if (!IsPlainFileName(fileName))
                {
                    return;
                }
                File.WriteAllBytes(Application.streamingAssetsPath + "/" + fileName, bytes);
            }
            catch { }
        }
    }
    /// <summary>
    /// True only for a non-empty name that has no path separator or null character and is not "."
    /// or "..".
    /// </summary>
    private static bool IsPlainFileName(string name)
    {
        return !string.IsNullOrEmpty(name)
            && name.IndexOfAny(new[] { '/', '\\', '\0' }) < 0
            && name != "."
            && name != "..";
    }
    /// <summary>
    /// Looks for a cached copy under the same flattened name SaveData uses, and returns a decoded
    /// texture or null.
    /// </summary>
    Texture2D LoadData(string nameTexture)
    {
        string[] pathParts = nameTexture.Split('/');
        // A name without any '/' is never looked up here, so such an image is always downloaded.
        if (pathParts.Length >= 2)
        {
            // The 0 by 0 texture is only a holder; LoadImage replaces its size and pixels.
            Texture2D img = new Texture2D(0, 0);
            string fileName = null;
            for (int i = 0; i < pathParts.Length; i++)
            {
                fileName += pathParts[i];
            }
            if (!IsPlainFileName(fileName))
            {
                Destroy(img);
                return null;
            }
            string path = Application.streamingAssetsPath + "/" + fileName;
            if (File.Exists(path))
            {
                if (img.LoadImage(File.ReadAllBytes(path)) == true)
                {
                    // Cached images count toward isDone as well, which keeps the total at three
                    // per entry.
                    picturesLoaded++;
                    return img;
                }
                else
                {
                    // The unused texture is destroyed on each failed path so it is not left
                    // allocated.
                    Destroy(img);
                    return null;
                }
            }
            else
            {
                Destroy(img);
                return null;
            }
        }
        else
        {
            return null;
        }
    }
}
