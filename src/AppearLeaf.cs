/*
 * Drops the koala game's three leaves in a random order and records that order. Each enable resets
 * the leaves, frozen at the start of leaf_in, and repeats RandomAppearLeaf every timeRepeat
 * seconds. Each call unfreezes one leaf left in list_Leaf; once leaf_in has played,
 * ChangeAnimation loops that leaf in leaf_idle, appends it to rememberIndexLeaf and removes it
 * from list_Leaf. After the last drop, WaitPull sets pulled and disables the component so
 * GameManagerKoalaGame1 can take the drags.
 */
using UnityEngine;
using System.Collections;
using System;
public class AppearLeaf : MonoBehaviour
{
    public SkeletonAnimation[] skeleton_Leaf;
    public bool pulled;
    /// <summary>
    /// Seconds between RandomAppearLeaf calls; the first call waits timeStart instead.
    /// </summary>
    public float timeRepeat;
    [SerializeField]
    private System.Collections.Generic.List<int> list_Leaf = new System.Collections.Generic.List<int>();
    [SerializeField]
    private Transform[] leafTransformsDefault;
    public static AppearLeaf instante;
    public GameObject[] indexTutorial;
    /// <summary>
    /// Leaf indices in the order they finished leaf_in; GameManagerKoalaGame1 checks each dragged
    /// leaf's name against the entry at its running count.
    /// </summary>
    public System.Collections.Generic.List<int> rememberIndexLeaf = new System.Collections.Generic.List<int>();

    /// <summary>
    /// Markers placed by AppearIndexTutorial, one per drop position; GameManagerKoalaGame1 destroys
    /// them as the player drags.
    /// </summary>
    public GameObject[] indexTutorialObjectToturial = new GameObject[3];

    // Use this for initialization
    void Start()
    {
        instante = this;
    }


    public static float timeStart = 0;
    void OnEnable()
    {
        // A first-time player whose first marker was placed and has since been destroyed has played
        // the tutorial round: it is marked as done, with that round's point taken back. The slot
        // is empty before the first marker is placed.
        if (PlayerPrefs.GetInt("indexTutorial") == 0 && !ReferenceEquals(indexTutorialObjectToturial[0], null) && indexTutorialObjectToturial[0] == null)
        {
            PlayerPrefs.SetInt("indexTutorial", 1);
            GetScoreGame.instance.UpdateScore(-1);
            GameManagerKoalaGame1.instance.score--;
            GameManagerKoalaGame1.instance.ButtonPause.SetActive(true);
            GameManagerKoalaGame1.instance.ButtonSkip.SetActive(false);
        }
        rememberIndexLeaf.Clear();

        list_Leaf.Add(0);
        list_Leaf.Add(1);
        list_Leaf.Add(2);
        InvokeRepeating("RandomAppearLeaf", timeStart, timeRepeat);
        // Each leaf goes back to its default spot and is held at the start of leaf_in with
        // timeScale 0 until RandomAppearLeaf sets its timeScale to 1.
        for (int i = 0; i < 3; i++)
        {
            skeleton_Leaf[i].transform.parent.transform.position = leafTransformsDefault[i].position;
            skeleton_Leaf[i].loop = false;
            skeleton_Leaf[i].AnimationName = "leaf_in";
            skeleton_Leaf[i].timeScale = 0f;
            skeleton_Leaf[i].Reset();
        }
    }

    void RandomAppearLeaf()
    {
        if (list_Leaf.Count> 0)
        {
            int randomIndex = UnityEngine.Random.Range(0, list_Leaf.Count);
            skeleton_Leaf[list_Leaf[randomIndex]].timeScale = 1f;
            // Leaf 0's leaf_in length is used as the wait for whichever leaf was picked.
            float timeLeafIn = skeleton_Leaf[0].skeleton.data.FindAnimation("leaf_in").duration;
            AudioManager.audio.setActiveSoundAgain("falling");
            StartCoroutine(ChangeAnimation(timeLeafIn, randomIndex, "leaf_idle", true));
        }

        // When this call sees two leaves recorded, the leaf it just started finishes leaf_in 0.15
        // s before WaitPull sets pulled, so it is recorded by then.
        if (rememberIndexLeaf.Count == 2)
        {
            StartCoroutine(WaitPull());
        }
    }

    public void CancelInvokeRandomAppearLeaf()
    {
        CancelInvoke("RandomAppearLeaf");
    }
    IEnumerator ChangeAnimation(float timeWait, int listIndex, string animationName, bool checkLoop)
    {
        yield return new WaitForSeconds(timeWait);
        // listIndex indexes list_Leaf, not skeleton_Leaf. It must still point to the same entry
        // when the wait ends, so nothing may change list_Leaf in between.
        skeleton_Leaf[list_Leaf[listIndex]].loop = checkLoop;
        skeleton_Leaf[list_Leaf[listIndex]].AnimationName = animationName;
        rememberIndexLeaf.Add(list_Leaf[listIndex]);
        AppearIndexTutorial(list_Leaf[listIndex]);
        list_Leaf.RemoveAt(listIndex);
    }
    IEnumerator WaitPull()
    {
        float timeLeafIn = skeleton_Leaf[0].skeleton.data.FindAnimation("leaf_in").duration;
        yield return new WaitForSeconds(timeLeafIn + 0.15f);
        pulled = true;
        // The next round starts when GameManagerKoalaGame1 enables the component again, which
        // reruns OnEnable.
        CancelInvoke();
        gameObject.GetComponent<AppearLeaf>().enabled = false;
    }

    void AppearIndexTutorial(int index)
    {
        // rememberIndexLeaf already holds this leaf, so Count is its drop position: 1 for the
        // first, 2 for the second, otherwise the third.
        if (PlayerPrefs.GetInt("indexTutorial") == 0)
        {
            if (rememberIndexLeaf.Count == 1)
            {
                if (indexTutorial[0].gameObject != null)
                {

                    indexTutorialObjectToturial[0] = Instantiate(indexTutorial[0], leafTransformsDefault[index].position, Quaternion.identity);
                }
            }
            else if (rememberIndexLeaf.Count == 2)
            {
                if (indexTutorial[1].gameObject != null)
                {
                    indexTutorialObjectToturial[1] = Instantiate(indexTutorial[1], leafTransformsDefault[index].position, Quaternion.identity);
                    // Later leaves lose their collider so only the marked first leaf can be
                    // grabbed; PullLeafTutotial in GameManagerKoalaGame1 turns them back on one at
                    // a time.
                    skeleton_Leaf[index].transform.parent.gameObject.GetComponent<BoxCollider>().enabled = false;
                }
            }
            else
            {
                if (indexTutorial[2].gameObject != null)
                {
                    indexTutorialObjectToturial[2] = Instantiate(indexTutorial[2], leafTransformsDefault[index].position, Quaternion.identity);
                    skeleton_Leaf[index].transform.parent.gameObject.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }

    }
}
