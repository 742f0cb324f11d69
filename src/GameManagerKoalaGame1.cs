/*
 * Runs the koala leaf-feeding round. Update starts the round once StartGame.startGame is set,
 * moves the time bar outside the tutorial, and handles mouse input through PullLeaf while
 * Time.timeScale is not 0. AppearLeaf drops three leaves and records their order; once it sets
 * pulled, the player must drag the leaves into the koala's mouth in that order, with count
 * tracking the next expected entry. Three correct leaves score a point and restart AppearLeaf. A
 * wrong or dropped leaf ends the attempt, costs a point while the score is above zero and resets
 * count. The first-play tutorial (indexTutorial 0 in PlayerPrefs) guides each drag with markers
 * and a moving hand.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManagerKoalaGame1 : MonoBehaviour
{

    public static GameManagerKoalaGame1 instance = null;

    [SerializeField]
    private GameObject MenuComplete;

    [SerializeField]
    private AppearLeaf scripAppearLeaf;

    [SerializeField]
    private Transform targetTransforms;

    [SerializeField]
    private Transform OutLeaf;

    [HideInInspector]
    [SerializeField]
    private Transform[] leafTransformsDefault;
    /// <summary>
    /// Handles of the latest EatLeaf and MoveToKoala runs; EatLeaf uses them to stop both once the
    /// leaf has shrunk away.
    /// </summary>
    Coroutine coroutineLeaf;
    Coroutine coroutineLeafMove;
    [HideInInspector]
    [SerializeField]
    System.Collections.Generic.List<int> listRandomTransformsLeaf = new System.Collections.Generic.List<int>();

    private bool checkStart;
    private bool playing;

    /// <summary>
    /// Half the mouth box's height around targetTransforms; mouthLength is half its width. A leaf
    /// released inside the box counts as fed.
    /// </summary>
    [SerializeField]
    private float mouthWidth;
    [SerializeField]
    private float mouthLength;
    /// <summary>
    /// Correct leaves fed so far in this attempt, which is also the rememberIndexLeaf position of
    /// the leaf expected next; back to 0 after three correct or any miss.
    /// </summary>
    int count;
    [SerializeField]
    private GameObject barTime;
    [SerializeField]
    private GameObject missionBoard;
    [SerializeField]
    private GameObject MinusPlus;
    /// <summary>
    /// Round length in seconds, turned into the time bar's speed in ControlBarTime.
    /// </summary>
    [Range(1, 100), SerializeField]
    private int timePlay;
    private GameObject hitObject;
    public int score;

    [SerializeField]
    private GameObject UIScore;

    [SerializeField]
    private SkeletonAnimation skeleton_Koala;

    [SerializeField]
    private float timeFall;

    [SerializeField]
    private float timeMinusScore;



    [SerializeField]
    private GameObject tutorial;

    [SerializeField]
    private GameObject handTutorial;

    public GameObject ButtonPause;
    public GameObject ButtonSkip;

    bool handTutorialStarted;

    [SerializeField]
    private float speedMoveMounthKoala;

    /// <summary>
    /// Order markers shown by ApperIndexFail after a miss and destroyed a second later by
    /// HideIndexFail.
    /// </summary>
    GameObject[] indexGameObjectFail = new GameObject[3];

    /// <summary>
    /// The three leaf objects; a press leaves only the grabbed one with an enabled collider, and a
    /// release turns all three back on.
    /// </summary>
    [SerializeField]
    private GameObject[] leafIndex;

    bool onceAds;

    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        instance = this;
        missionBoard.SetActive(true);
        onceAds = false;
    }

    void Update()
    {
        StartGame1Koala();
        if (Time.timeScale != 0)
        {
            PullLeaf();
        }
        PullTutorial();
    }
    void StartGame1Koala()
    {
        // Runs once, on the first frame StartGame.startGame is true; enabling AppearLeaf runs its
        // OnEnable, which starts the first drop.
        if (StartGame.startGame && checkStart == false)
        {
            skeleton_Koala.timeScale = 0.5f;
            scripAppearLeaf.enabled = true;
            scripAppearLeaf.pulled = false;
            // The tutorial round offers Skip in place of Pause.
            if (PlayerPrefs.GetInt("indexTutorial") == 0)
            {
                ButtonPause.SetActive(false);
                ButtonSkip.SetActive(true);
            }
            else
            {
                ButtonPause.SetActive(true);
                ButtonSkip.SetActive(false);
            }
            checkStart = true;
            playing = true;
        }
        // The time bar only moves outside the tutorial, so the tutorial round has no time limit.
        if (playing && PlayerPrefs.GetInt("indexTutorial") == 1)
        {
            ControlBarTime();
        }
    }
    void ControlBarTime()
    {
        // The bar moves left at 18 / timePlay units per second until x reaches -18; with timePlay
        // 30 that is 0.6 units per second, so a bar starting at x 0 takes 30 s.
        if (barTime.transform.localPosition.x > -18f)
        {
            barTime.transform.Translate(Vector3.left * 18 / timePlay * Time.deltaTime);
        }
        else
        {
            // Once time is up, this block repeats every frame: stars are set from score,
            // AppearLeaf is turned off, every leaf and the koala are frozen and the completion
            // menu is shown.
            CheckStar();
            scripAppearLeaf.pulled = false;
            scripAppearLeaf.enabled = false;
            scripAppearLeaf.skeleton_Leaf[0].timeScale = 0f;
            scripAppearLeaf.skeleton_Leaf[1].timeScale = 0f;
            scripAppearLeaf.skeleton_Leaf[2].timeScale = 0f;
            skeleton_Koala.timeScale = 0f;
            MenuComplete.SetActive(true);

            if (onceAds == false)
            {
                onceAds = true;
            }
        }
    }
    /// <summary>
    /// Maps score to stars: 1 to 2 gives one, 3 to 4 two, 5 or more three, each later check
    /// overwriting the earlier; a score of 0 leaves countStar as it was.
    /// </summary>
    void CheckStar()
    {
        //CheckStar
        if (score >= 1)
            EndGameAnimal.countStar = 1;
        if (score >= 3)
            EndGameAnimal.countStar = 2;
        if (score >= 5)
            EndGameAnimal.countStar = 3;
    }
    /// <summary>
    /// Raycasts from the mouse each frame and acts on the hit object. Leaves respond only after
    /// AppearLeaf has set pulled: holding moves the hit leaf, a press locks the other two leaves,
    /// and a release judges the drop by mouth position and expected order. A click on the koala is
    /// handled only before that, and holding on buttonSkip is checked in either state.
    /// </summary>
    void PullLeaf()
    {
        // ham xu li raycast khi pull leaf
        RaycastHit hit;
        Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(mouseRay, out hit))
        {
            hitObject = hit.collider.gameObject;
            if (scripAppearLeaf.pulled)
            {
                if (hitObject.tag == "leaf")
                {
                    if (Input.GetMouseButton(0))
                    {
                        //Tutorial
                        if (PlayerPrefs.GetInt("indexTutorial") == 0)
                        {
                            tutorial.SetActive(false);
                            // count selects the tutorial step: its marker is destroyed and the
                            // repeating call that snaps the hand back to it is cancelled.
                            // Destroying marker 0 is what AppearLeaf's OnEnable later reads as the
                            // tutorial round having been played.
                            if (count == 0)
                            {
                                Destroy(AppearLeaf.instante.indexTutorialObjectToturial[0]);
                                CancelInvoke("BackTransform");
                            }
                            else if (count == 1)
                            {
                                Destroy(AppearLeaf.instante.indexTutorialObjectToturial[1]);
                                CancelInvoke("BackTransformTutorial1");
                            }
                            else if (count == 2)
                            {
                                Destroy(AppearLeaf.instante.indexTutorialObjectToturial[2]);
                                CancelInvoke("BackTransformTutorial2");
                            }
                        }
                        //Vector3
                        Vector3 target = hit.point;
                        //Remember
                        hitObject.transform.position = new Vector3(target.x, target.y, hitObject.transform.position.z);

                    }
                    else if (Input.GetMouseButtonUp(0))
                    {
                        bool inMouth = false;
                        // Inside means strictly within targetTransforms ± mouthLength in x and ±
                        // mouthWidth in y.
                        if (hitObject.transform.position.x > targetTransforms.position.x - mouthLength)
                        {
                            if (hitObject.transform.position.x < targetTransforms.position.x + mouthLength)
                            {
                                if (hitObject.transform.position.y > targetTransforms.position.y - mouthWidth)
                                {
                                    if (hitObject.transform.position.y < targetTransforms.position.y + mouthWidth)
                                    {
                                        inMouth = true;
                                        // Leaf objects are named by their index, so the parsed
                                        // name must equal the leaf AppearLeaf dropped at position
                                        // count; with drop order 2, 0, 1, leaf 2 must come first,
                                        // then 0, then 1.
                                        if (int.Parse(hitObject.name) == scripAppearLeaf.rememberIndexLeaf[count])
                                        {
                                            // In the tutorial PullLeafTutotial advances count
                                            // instead, so each correct leaf adds one in either
                                            // mode.
                                            if (PlayerPrefs.GetInt("indexTutorial") != 0)
                                            {
                                                count++;
                                            }
                                            AudioManager.audio.setActiveSoundAgain("eatRight");
                                            //Countro appear next leaf
                                            PullLeafTutotial();
                                            //Leaf dissapear
                                            coroutineLeaf = StartCoroutine(EatLeaf(hitObject, 0.09f));
                                            //move
                                            coroutineLeafMove = StartCoroutine(MoveToKoala(hitObject, targetTransforms.position, speedMoveMounthKoala));
                                            // Koala Eating 
                                            skeleton_Koala.timeScale = 1;
                                            skeleton_Koala.AnimationName = "eating";
                                            Invoke("AutoSleep", skeleton_Koala.skeleton.data.FindAnimation("eating").duration);
                                            //Pull
                                            PullLeafRight();
                                        }
                                        else if (int.Parse(hitObject.name) != scripAppearLeaf.rememberIndexLeaf[count])
                                        {
                                            // With fewer than two correct, the leaves are knocked
                                            // down and AppearLeaf restarts after timeFall; after
                                            // two correct it restarts in 0.2 s without LeafFall.
                                            if (count < 2)
                                            {
                                                LeafFall();
                                            }
                                            else
                                            {
                                                Invoke("TurnOnScriptAppearLeaf", 0.2f);
                                            }
                                            if (PlayerPrefs.GetInt("indexTutorial") == 0)
                                            {
                                                HideIndexFailTutorial();
                                            }

                                            StartCoroutine(EatLeafFall());
                                            AudioManager.audio.setActiveSoundAgain("eatFall");
                                            //show index fail
                                            Invoke("MinusScore", timeMinusScore);
                                            // The wrong leaf is parked at OutLeaf and the attempt
                                            // ends: pulled is cleared and count restarts at 0.
                                            hitObject.transform.position = OutLeaf.position;
                                            scripAppearLeaf.pulled = false;
                                            count = 0;
                                        }
                                    }
                                }
                            }
                        }
                        // A release outside the mouth box costs a point the same way a wrong leaf
                        // does.
                        if (!inMouth)
                        {
                            if (count < 2)
                            {
                                LeafFall();
                            }
                            else
                            {
                                Invoke("TurnOnScriptAppearLeaf", 0.2f);
                            }
                            StartCoroutine(EatLeafFall());
                            if (PlayerPrefs.GetInt("indexTutorial") == 0)
                            {
                                HideIndexFailTutorial();
                            }

                            AudioManager.audio.setActiveSoundAgain("eatFall");
                            //Index fail
                            Invoke("MinusScore", timeMinusScore);
                            hitObject.transform.position = OutLeaf.position;
                            skeleton_Koala.timeScale = 1f;
                            scripAppearLeaf.pulled = false;
                            count = 0;
                        }

                        // Every release gives all three leaves their colliders back after the
                        // press locked two of them.
                        leafIndex[0].GetComponent<BoxCollider>().enabled = true;
                        leafIndex[1].GetComponent<BoxCollider>().enabled = true;
                        leafIndex[2].GetComponent<BoxCollider>().enabled = true;
                    }
                    // On press only the grabbed leaf keeps its collider, so the ray stays on it
                    // while it is dragged across the others.
                    if (Input.GetMouseButtonDown(0))
                    {
                        if (hitObject.name == "0")
                        {
                            leafIndex[1].GetComponent<BoxCollider>().enabled = false;
                            leafIndex[2].GetComponent<BoxCollider>().enabled = false;
                        }
                        else if (hitObject.name == "1")
                        {
                            leafIndex[0].GetComponent<BoxCollider>().enabled = false;
                            leafIndex[2].GetComponent<BoxCollider>().enabled = false;
                        }
                        else if (hitObject.name == "2")
                        {
                            leafIndex[1].GetComponent<BoxCollider>().enabled = false;
                            leafIndex[0].GetComponent<BoxCollider>().enabled = false;
                        }

                        AudioManager.audio.setActiveSoundAgain("pullLeaf");
                    }
                }
            }
            else if (hitObject.name == "Koala" && Input.GetMouseButtonDown(0))
            {
                if (Input.GetMouseButtonDown(0))
                {
                    skeleton_Koala.loop = false;
                    skeleton_Koala.timeScale = 1;
                    skeleton_Koala.AnimationName = "sleep_touch";
                    Invoke("AutoSleep", skeleton_Koala.skeleton.data.FindAnimation("sleep_touch").duration);
                }

            }
            // Holding on buttonSkip marks the tutorial done and reloads the scene, so the reloaded
            // round runs in normal mode.
            if (hitObject.name == "buttonSkip")
            {
                if (Input.GetMouseButton(0))
                {
                    PlayerPrefs.SetInt("indexTutorial", 1);
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }
            }

        }
    }
    /// <summary>
    /// Runs timeMinusScore after a miss: shows the expected order for 1 s, spawns a -1 popup
    /// destroyed after 2 s and takes a point off only while score is above 0, so a miss here never
    /// drives it negative.
    /// </summary>
    void MinusScore()
    {

        AudioManager.audio.setActiveSoundAgain("minusPoint");
        ApperIndexFail();
        Invoke("HideIndexFail", 1f);
        GameObject minusPopout = Instantiate(MinusPlus, transform.position, Quaternion.identity);
        minusPopout.GetComponent<ScorePopEffect>().SetPopScore(-1);
        minusPopout.GetComponent<Animator>().speed = 0.68f;
        Destroy(minusPopout, 2f);
        // xu li socre khi pull leaf wrong
        if (score > 0)
        {
            GetScoreGame.instance.UpdateScore(-1);
            score--;
        }
    }
    /// <summary>
    /// Clears any tutorial markers still alive and turns back on any leaf collider
    /// AppearIndexTutorial turned off; it reads rememberIndexLeaf 0 to 2, so all three leaves must
    /// have been recorded.
    /// </summary>
    void HideIndexFailTutorial()
    {
        for (int i = 0; i < 3; i++)
        {
            if (AppearLeaf.instante.indexTutorialObjectToturial[i] != null)
            {
                Destroy(AppearLeaf.instante.indexTutorialObjectToturial[i]);
            }
            if (AppearLeaf.instante.skeleton_Leaf[AppearLeaf.instante.rememberIndexLeaf[i]].transform.parent.gameObject.GetComponent<BoxCollider>().enabled == false)
            {
                AppearLeaf.instante.skeleton_Leaf[AppearLeaf.instante.rememberIndexLeaf[i]].transform.parent.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }
    void HideIndexFail()
    {
        Destroy(indexGameObjectFail[0]);
        Destroy(indexGameObjectFail[1]);
        Destroy(indexGameObjectFail[2]);
    }
    /// <summary>
    /// Shrinks the leaf by reduce each frame; with 0.09 the scale runs 0.91, 0.82 and so on and
    /// falls below zero on the twelfth frame. The next frame stops MoveToKoala, parks the leaf at
    /// OutLeaf at full size and stops this coroutine through coroutineLeaf.
    /// </summary>
    IEnumerator EatLeaf(GameObject leaf, float reduce)
    {
        float scale = 1f;
        while (true)
        {
            if (scale > 0f)
            {
                scale = scale - reduce;
                leaf.transform.localScale = new Vector3(scale, scale, scale);
            }
            else
            {
                if (coroutineLeafMove != null)
                {
                    StopCoroutine(coroutineLeafMove);
                }
                leaf.transform.position = OutLeaf.position;
                leaf.transform.localScale = new Vector3(1, 1, 1);
                if (coroutineLeaf != null)
                {

                    StopCoroutine(coroutineLeaf);
                }
            }
            yield return null;
        }

    }
    /// <summary>
    /// Moves the leaf toward position at speed units per second until it is exactly there; EatLeaf
    /// stops it if it is still running when the shrink ends.
    /// </summary>
    IEnumerator MoveToKoala(GameObject leaf, Vector3 position, float speed)
    {
        while (leaf.transform.position != position)
        {
            leaf.transform.position = Vector3.MoveTowards(leaf.transform.position, position, speed * Time.smoothDeltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// Plays eating_fail, chains koalaEatFall2 after koalaEatFall's length through SoundConnect,
    /// and puts the koala back to sleep when the animation ends.
    /// </summary>
    IEnumerator EatLeafFall()
    {
        AudioManager.audio.setActiveSoundAgain("koalaEatFall");
        StartCoroutine(SoundConnect());
        skeleton_Koala.timeScale = 1;
        skeleton_Koala.AnimationName = "eating_fail";
        float timeEatFall = skeleton_Koala.skeleton.data.FindAnimation("eating_fail").duration;
        yield return new WaitForSeconds(timeEatFall);
        AutoSleep();
    }
    IEnumerator SoundConnect()
    {
        yield return new WaitForSeconds(AudioManager.audio.GetTime("koalaEatFall"));
        AudioManager.audio.setActiveSoundAgain("koalaEatFall2");
    }
    void AutoSleep()
    {
        skeleton_Koala.loop = true;
        skeleton_Koala.timeScale = 1;
        skeleton_Koala.AnimationName = "Sleep";

    }
    /// <summary>
    /// Called after each correct leaf; count reaches 3 only when all three matched, which scores a
    /// point with a popup and restarts AppearLeaf in 0.5 s with count back at 0. At count 1 or 2
    /// nothing happens.
    /// </summary>
    void PullLeafRight()
    {
        if (count % 3 == 0 && count > 1)
        {
            GameObject right = Instantiate(MinusPlus, transform.position, Quaternion.identity);
            right.GetComponent<Animator>().speed = 0.5f;
            Destroy(right, 2f);
            GetScoreGame.instance.UpdateScore(1);
            score++;
            AudioManager.audio.setActiveSoundAgain("eat");
            scripAppearLeaf.pulled = false;
            Invoke("TurnOnScriptAppearLeaf", 0.5f);
            count = 0;
        }
    }
    /// <summary>
    /// Each leaf independently gets leaf_out or leaf_out2, since integer Random.Range(0, 2) returns
    /// 0 or 1; AppearLeaf comes back after timeFall.
    /// </summary>
    void LeafFall()
    {
        for (int i = 0; i < 3; i++)
        {
            int random = UnityEngine.Random.Range(0, 2);
            scripAppearLeaf.skeleton_Leaf[i].loop = false;
            if (random == 0)
            {
                scripAppearLeaf.skeleton_Leaf[i].AnimationName = "leaf_out";
            }
            else
            {
                scripAppearLeaf.skeleton_Leaf[i].AnimationName = "leaf_out2";
            }
        }
        AudioManager.audio.setActiveSoundAgain("leafFall");
        scripAppearLeaf.pulled = false;
        Invoke("TurnOnScriptAppearLeaf", timeFall);
    }
    /// <summary>
    /// Enabling AppearLeaf runs its OnEnable, which resets the leaves and starts a new drop; pulled
    /// stays false until its WaitPull.
    /// </summary>
    void TurnOnScriptAppearLeaf()
    {
        scripAppearLeaf.pulled = false;
        scripAppearLeaf.enabled = true;
        skeleton_Koala.timeScale = 0.5f;
        skeleton_Koala.AnimationName = "Sleep";
    }

    /// <summary>
    /// In the tutorial, once leaves are pullable, the hand moves 1.5% of the remaining way to the
    /// mouth each frame; on the first such frame BackTransform starts snapping it back to marker 0
    /// every 4 s, so the gesture repeats.
    /// </summary>
    void PullTutorial()
    {
        if (PlayerPrefs.GetInt("indexTutorial") == 0)
        {
            if (scripAppearLeaf.pulled)
            {
                handTutorial.transform.position = Vector3.Lerp(handTutorial.transform.position, targetTransforms.position, 1.5f * 0.01f);
                if (handTutorialStarted == false)
                {
                    tutorial.SetActive(true);

                    InvokeRepeating("BackTransform", 0f, 4f);
                    handTutorialStarted = true;
                }

            }
        }
    }

    void BackTransform()
    {
        handTutorial.transform.position = AppearLeaf.instante.indexTutorialObjectToturial[0].transform.position;
    }
    /// <summary>
    /// Advances count for a correct tutorial leaf and unlocks the next: the leaf recorded at that
    /// position gets its collider back, the hint reappears and the hand loops from that step's
    /// marker every 4 s. At count 3 nothing more is unlocked.
    /// </summary>
    void PullLeafTutotial()
    {
        if (PlayerPrefs.GetInt("indexTutorial") == 0)
        {
            count++;
            if (count == 1)
            {
                AppearLeaf.instante.skeleton_Leaf[AppearLeaf.instante.rememberIndexLeaf[1]].transform.parent.gameObject.GetComponent<BoxCollider>().enabled = true;
                tutorial.SetActive(true);
                InvokeRepeating("BackTransformTutorial1", 0f, 4f);
            }
            if (count == 2)
            {
                AppearLeaf.instante.skeleton_Leaf[AppearLeaf.instante.rememberIndexLeaf[2]].transform.parent.gameObject.GetComponent<BoxCollider>().enabled = true;
                tutorial.SetActive(true);
                InvokeRepeating("BackTransformTutorial2", 0f, 4f);
            }
        }
    }

    void BackTransformTutorial1()
    {
        handTutorial.transform.position = AppearLeaf.instante.indexTutorialObjectToturial[1].transform.position;
    }
    void BackTransformTutorial2()
    {
        handTutorial.transform.position = AppearLeaf.instante.indexTutorialObjectToturial[2].transform.position;
    }
    /// <summary>
    /// Places marker i over the default spot of the i-th dropped leaf, showing the order that was
    /// expected.
    /// </summary>
    void ApperIndexFail()
    {
        for (int i = 0; i < 3; i++)
        {
            if (AppearLeaf.instante.indexTutorial[i] != null)
            {
                indexGameObjectFail[i] = Instantiate(AppearLeaf.instante.indexTutorial[i], leafTransformsDefault[AppearLeaf.instante.rememberIndexLeaf[i]].position, Quaternion.identity);
            }
        }
    }
}
