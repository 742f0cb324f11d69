/*
 * Builds the scrolling list of promoted apps from LoadDataFromServer's static data when the scene
 * starts. Each entry that has both its rectangle and icon images gets a label placed 12 units
 * below the previous one, and the bottom marker is set below the last label so MoreGame_Control
 * knows how far scrolling may go. A loading text in the current language is shown until there is
 * at least one entry.
 */
using UnityEngine;
using System.Collections;

public class SetUpAds : MonoBehaviour {
    public class OldAds
    {
        Texture2D AdFullScreen;
        Texture2D AdImage;
        Texture2D AdRectang;
        string ApId;
        string Description;
        string Title;
        string URL;
    }
    public GameObject lable;
    public GameObject bottom;
    public GameObject loading;
    void ChooseLanguage()
    {
        // Index 0, 1 and 2 choose English, French and Vietnamese text.
        int language = (int)LanguageManager.languageGame;
        if (language == 0)
        {
            loading.GetComponent<TextMesh>().text = "Loading...";
        }
        else if (language == 1)
        {
            loading.GetComponent<TextMesh>().text = "Chargement...";
        }
        else if (language == 2)
        {
            loading.GetComponent<TextMesh>().text = "Đang tải...";
        }
    }
    void Start()
    {
        ChooseLanguage();
        SetAds();
    }

    void SetAds()
    {
        int sizeInfomationApp = LoadDataFromServer.infomationApp.Length;
        // With no entries yet, the loading text stays visible.
        if (sizeInfomationApp > 0)
        {
            loading.SetActive(false);
        }
        int count = 0;
        for (int i = 0; i < sizeInfomationApp; i++)
        {
            Texture2D adRectangle = LoadDataFromServer.infomationApp[i].AdRectangle;
            Texture2D adIcon = LoadDataFromServer.infomationApp[i].AdImage;
            // Entries without both images get no label, and count is not raised, so later labels
            // leave no gap.
            if (adRectangle == null || adIcon == null)
            {
                continue;
            }

            // Uses count and not i for placement: the third shown label sits at y = -24.
            GameObject labelObject = Instantiate(lable, new Vector3(0, count * -12, 1), Quaternion.identity);
            count++;
            LableConstruction label = labelObject.GetComponent<LableConstruction>();
            StartCoroutine(LoadAdRectangle(label, LoadDataFromServer.infomationApp[i].AdRectangle));
            StartCoroutine(LoadAdImage(label, LoadDataFromServer.infomationApp[i].AdImage));
            label.nameGame.text = LoadDataFromServer.infomationApp[i].Title;
            // The button object's name is set to the app's URL.
            label.buttonURL.name = LoadDataFromServer.infomationApp[i].URL;
            // Keeps the original data index even when earlier entries were skipped, so
            // MoreGame_Control reads the right entry.
            label.index = i;
        }
        if (sizeInfomationApp > 0)
        {
            // For example, 3 labels put bottom at y = -29, so MoreGame_Control lets the camera go
            // down to y = -24.
            bottom.transform.position = new Vector3(-0.02f, count * -12 + 7, -1);
        }

    }

    /// <summary>
    /// Tải Image liên quan đến ad
    /// </summary>
    IEnumerator LoadAdImage(LableConstruction info, Texture2D adIcon)
    {
        // Waits frame by frame while the given texture reference is null, then puts it on the
        // icon.
        while (adIcon == null)
        {
            yield return null;
        }
        info.icon.GetComponent<MeshRenderer>().material.mainTexture = adIcon;
    }
    IEnumerator LoadAdRectangle(LableConstruction info, Texture2D adRectangle)
    {
        while (adRectangle == null)
        {
            yield return null;
        }

        info.board.GetComponent<MeshRenderer>().material.mainTexture = adRectangle;
        // The board is sized from the image in pixels divided by 100, so a 400 by 200 image gives
        // a scale of 4 by 2.
        info.board.transform.localScale = new Vector3(adRectangle.width, adRectangle.height, 1) / 100f;
    }
}
