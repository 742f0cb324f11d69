/*
 * Opens another installed Android app by package name through the Unity Android bridge, and falls
 * back to opening a web address when that app cannot be launched. The current activity's package
 * manager is asked for a launch intent, and the intent is started only if the lookup neither
 * throws nor returns null. Every Java reference taken along the way is disposed at the end.
 */
using UnityEngine;

public class CallAnotherApp : MonoBehaviour
{

    public static void OpenApp(string nameID, string url)
    {
        bool lookupFailed = false;
        // UnityPlayer's static currentActivity is the entry point into the running Android
        // activity, and its getPackageManager gives the lookup used below.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject launchIntent = null;
        try
        {
            // An exception here is caught and handled the same way as a null intent, so either
            // case sends the user to the url.
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", nameID);
        }
        catch (System.Exception)
        {
            lookupFailed = true;
        }

        if (lookupFailed == false && launchIntent != null)
        {
            currentActivity.Call("startActivity", launchIntent);
        }
        else
        {
            // Application.OpenURL hands the url to the system, so the fallback needs no Java
            // objects.
            Application.OpenURL(url);
        }
        // The Java-side references are released here, after the intent has been used or skipped;
        // launchIntent may still be null when no app matched.
        jc.Dispose();
        currentActivity.Dispose();
        packageManager.Dispose();
        if (launchIntent != null)
        {
            launchIntent.Dispose();
        }
    }
}
