/*
 * Chooses which animal animation plays and how many animal figures the loading screen shows. In
 * the scene named "LoadingScreen", the choice comes from unlock flags in PlayerPrefs; elsewhere it
 * comes from the name of the scene about to load. Each SetLand call also moves the bar's end
 * marker and this object, so the last call decides their positions.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingSetting : MonoBehaviour
{
    public GameObject[] animals,positions;
    public GameObject endLoadingBar;
    public SkeletonAnimation loading;

    string[] animationName = new string[] { "Rabbit", "Bear", "Fox" };
    // Use this for initialization
    void Start()
    {
        if (Application.loadedLevelName != "LoadingScreen")
            SetAnimation(LoadingGame.levelToLoad);
        else
            SetAnimation();
    }

    void SetAnimation(string sceneName)
    {
        // Scene names outside these three groups change nothing.
        if (sceneName == "MN1_RB_MainGame1" || sceneName == "2.1" || sceneName == "RG213_MainGame")
        {
            loading.AnimationName = "Rabbit";
            SetLand(0);
        }
        else if (sceneName == "4.1" || sceneName == "5.1" || sceneName == "6.1")
        {
            loading.AnimationName = "Bear";
            SetLand(0);
            SetLand(1);
        }
        else if (sceneName == "7.1" || sceneName == "FG232_MainGame" || sceneName == "9.1")
        {
            loading.AnimationName = "Fox";
            SetLand(0);
            SetLand(1);
            SetLand(2);
        }
    }
    void SetAnimation()
    {
        // Missing keys read as 0. A later unlocked animal overrides the animation set by an
        // earlier one.
        for (int i = 0; i < animationName.Length; i++)
        {
            if (PlayerPrefs.GetInt("UnLock" + i) == 1)
            {
                loading.AnimationName = animationName[i];
                SetLand(i);
            }
        }
    }

    void SetLand(int index)
    {
        animals[index].SetActive(true);
        // positions needs at least index + 2 entries.
        endLoadingBar.transform.position = positions[index+1].transform.position;
        transform.position = new Vector3(1-index,0,0);
        // The shrinking compounds over calls: Fox divides by 1, 15/13 and 17/13, about 1.51 in
        // all.
        transform.localScale /= (13 + 2 * index) / 13f;
    }
}
