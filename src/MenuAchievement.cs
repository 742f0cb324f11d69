/*
 * Drives an achievement screen. On start, three mission lines are loaded for this screen's index
 * from a language-specific text asset. A tapped "Button_Instruction" opens the scene whose name is
 * the current scene's name plus "1", if that scene can be loaded. Helpers are kept for reading
 * two-line instruction blocks, for scaling an object step by step, and for wrapping text by
 * character count.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;

public class MenuAchievement : MonoBehaviour {

    public GameObject textAchievementParent;
    public GameObject textLable;

    /// <summary>
    /// Selects which block of three mission lines this screen shows.
    /// </summary>
    public int index;
    public TextMesh mission1;
    public TextMesh mission2;
    public TextMesh mission3;

    void OnMouseUp(GameObject button)
    {
        if (button.name == "Button_Instruction")
        {
            // Checking first avoids loading a scene that is not available to the build.
            if (Application.CanStreamedLevelBeLoaded(Application.loadedLevelName + "1"))
            {
                Application.LoadLevel(Application.loadedLevelName + "1");
            }
        }
    }

    /// <summary>
    /// Changes all three axes by 0.2 per frame and compares only x, then sets the exact target; for
    /// example, x going from 1 to 0.5 passes 0.8, 0.6 and 0.4 before it is set to 0.5.
    /// </summary>
    IEnumerator ScaleTo(GameObject gameObjectCurrent, Vector3 scale)//Phong to thu nho gameObject
    {

        if (scale.x < gameObjectCurrent.transform.localScale.x)
        {
            while (gameObjectCurrent.transform.localScale.x > scale.x)
            {
                gameObjectCurrent.transform.localScale -= new Vector3(0.2f, 0.2f, 0.2f);
                yield return null;
            }
        }
        else
        {
            while (gameObjectCurrent.transform.localScale.x < scale.x)
            {
                gameObjectCurrent.transform.localScale += new Vector3(0.2f, 0.2f, 0.2f);
                yield return null;
            }
        }
        gameObjectCurrent.transform.localScale = scale;
    }

    string LoadText(string nameText)
    {
        // The cast assumes the named asset exists in Resources and is a TextAsset.
        TextAsset textAsset = (TextAsset)Resources.Load(nameText);
        return textAsset.text;
    }
    string[] LoadDataMission(string text, int index)
    {
        string[] infomation = new string[3];
        string[] splitString = text.Split('\n');
        infomation[0] = (splitString[3 * index]);
        infomation[1] = (splitString[3 * index + 1]);
        infomation[2] = (splitString[3 * index + 2]);

        return infomation;
    }
    string[] LoadDataInstruction(string text, int index)
    {
        string[] infomation = new string[2];
        string[] splitString = text.Split('\n');
        infomation[0] = splitString[2 * index];
        infomation[1] = splitString[2 * index + 1];

        return infomation;
    }
    void LoadMission()
    {
        string missionText = string.Empty;
        // Only the English, French and Vietnamese values choose a file, and each reads its own
        // mission text asset.
        if (LanguageManager.languageGame == LanguageManager.LanguageGame.English)
        {
            missionText = LoadText("EN_TextMission");
        }

        else if (LanguageManager.languageGame == LanguageManager.LanguageGame.French)
        {
            missionText = LoadText("FR_TextMission");
        }
        else if (LanguageManager.languageGame == LanguageManager.LanguageGame.VietNamese)
        {
            missionText = LoadText("VI_TextMission");
        }

        string[] missionLines = LoadDataMission(missionText, index);
        mission1.text = missionLines[0];
        mission2.text = missionLines[1];
        mission3.text = missionLines[2];
    }
    void Start()
    {
        LoadMission();
    }
    /// <summary>
    /// Builds lines of whole words, each line starting with a space and ending with '\n'; with
    /// maxChar 10, "ab cd efghijkl" becomes " ab cd\n efghijkl\n".
    /// </summary>
    string AutoLineDown(string text, int maxChar)
    {
        string[] words = text.Split(' ');
        int length = 0;
        text = string.Empty;
        int i = 0;
        while (i < words.Length)
        {
            string oneLine = string.Empty;
            // A word is added while the line plus a space plus the word stays shorter than
            // maxChar.
            while (oneLine.Length + words[i].Length + 1 < maxChar)
            {
                oneLine += " " + words[i];
                i++;
                if (i == words.Length)
                {
                    break;
                }
            }
            // A word too long to fit on an empty line is placed on a line by itself, so the outer
            // loop always moves forward.
            if (oneLine.Length == 0)
            {
                oneLine += " " + words[i];
                i++;
            }
            oneLine += "\n";
            text += oneLine;
        }
        return text;
    }
}
