/*
 * Runs one round of the koala level. Once StartGame.startGame is set, it plays the leaf intro and
 * counts down a time bar. When the bar runs out, it freezes the blender, turns the score into
 * stars and shows the completion menu. Each frame it also raises and lowers the background between
 * two stop points, driven by flags on LeafControl and BlenderControll. While the saved "tutorial"
 * pref is 0, it also walks the player through the tutorial hints. Other scripts reach it through
 * the static instate, which Start sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GM_Koala_3 : MonoBehaviour
{
    [SerializeField] GameObject missiomFail;
    [SerializeField] GameObject barTime;
    [Range(1, 100)]
    [SerializeField] int timePlay;
    [SerializeField] GameObject MenuComplete;
    /// <summary>
    /// Set true when the round ends; from then on the time bar stops moving.
    /// </summary>
    public bool check= false;

    /// <summary>
    /// Makes the end-of-round block in ControlBarTime run only once.
    /// </summary>
    bool roundEnded;
    //dieukhien background
    [SerializeField] Transform background;
    [SerializeField] float speedFall;
    [SerializeField] Transform[] pointStop;

    [SerializeField] float timeDelayDown;
    [SerializeField] float timeDelayUp;

    //Animation
    [SerializeField] SkeletonAnimation skeleton_Leaf;

    public bool action= false ;
    public bool actionUp = false;

    public static bool mission1;
    public static bool mission2;
    public static bool mission3;

    public int score;

    /// <summary>
    /// LeafControl reads tutorial and tutorialWaitTime through this reference, so it must be set in
    /// Start before the first press hint fires.
    /// </summary>
    public static GM_Koala_3 instate;

    bool introStarted;

    public GameObject tutorial;

    bool pressHintStarted;
    bool tutorialWait;

    /// <summary>
    /// Set when the background drops below pointStop[0]; in tutorial mode this ends the tutorial.
    /// </summary>
    bool backgroundStopped;

    [SerializeField] GameObject ButtonPause;
    [SerializeField] GameObject ButtonSkip;

    public GameObject tutorialWaitTime;
    private void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        score = 0;
        instate = this;
        // The background starts low with actionUp true, so the lowering branch in
        // ControlBackground stays idle until the background has risen.
        background.position = new Vector3(0, -9, 0);
        actionUp = true;
        missiomFail.SetActive(true);
    }

    private void Update()
    {
        AnimtionStart();
        ControlBackground();
        Tutorial();
    }

    private void AnimtionStart()
    {
        if(StartGame.startGame)
        {
            if (!introStarted)
            {
                // A pref value of 0 means first play, so the claw-leaf hint and the skip button
                // are shown instead of pause.
                if (PlayerPrefs.GetInt("tutorial") == 0)
                {
                    StartCoroutine(ClawLeaf(1));
                    tutorial.SetActive(true);
                    ButtonPause.SetActive(false);
                    ButtonSkip.SetActive(true);                
                }
                else
                {
                    ButtonPause.SetActive(true);
                    ButtonSkip.SetActive(false);
                }

                skeleton_Leaf.timeScale = 1;
                // After the leaf_in clip has run its full duration, AnimationIdle swaps in the
                // looping idle clip.
                Invoke("AnimationIdle", skeleton_Leaf.skeleton.data.FindAnimation("leaf_in").duration);
                introStarted = true;
            }

            ControlBarTime();
        }

        
    }

    private void AnimationIdle()
    {
        skeleton_Leaf.loop = true;
        skeleton_Leaf.AnimationName = "leaf_idle";
    }

    private void ControlBarTime()
    {
        // The countdown only runs after the tutorial is done, so a tutorial round has no time
        // limit.
        if (PlayerPrefs.GetInt("tutorial") == 1)
        {
            if (!roundEnded)
            {
                // Moves 18/timePlay units per second, so 18 units take timePlay seconds; for
                // example, timePlay 20 gives 0.9 units per second over 20 seconds.
                if (barTime.transform.localPosition.x > -18 && check == false) barTime.transform.Translate(Vector3.left * 18 / timePlay * Time.deltaTime);
                else
                {
                    BlenderControll.instate.StopBlender();
                    LeafControl.instate.CancelInvokePress();
                    BlenderControll.instate.blender.timeScale = 0;
                    foreach (SkeletonAnimation item in BlenderControll.instate.skeleton_Cup)
                    {
                        item.timeScale = 0;
                    }
                    BlenderControll.instate.check = false;
                    BlenderControll.instate.checkPressUp = false;
                    BlenderControll.instate.checkPres = false;

                    // Stars are set before the menu is activated, so the menu sees the final
                    // countStar.
                    CheckStar();

                    MenuComplete.SetActive(true);
                    check = true;
                    speedFall = 0;

                    roundEnded = true;
                }
            }
           
        }
       
    }

    void CheckStar()
    {
        // Thresholds overwrite in order: a score of 4 passes the first two checks and ends at 2
        // stars, and a score of 0 leaves countStar as it was.
        if (score >= 1) EndGameAnimal.countStar =  1 ;
        if (score >= 3) EndGameAnimal.countStar = 2;
        if (score >= 5) EndGameAnimal.countStar = 3;
    }

    private void ControlBackground()
    {
        // Rising past the upper stop point sets action, which halts MoveBackgroundDown and lets
        // MoveBackgroundUp run.
        if (background.position.y > pointStop[1].position.y && action == false )
        {
            BlenderControll.instate.checkOne = true;
            action = true;
            actionUp = false;
        }

        // Dropping past the lower stop point resets the blender to its cover-in pose and flags
        // backgroundStopped.
        if (background.position.y < pointStop[0].position.y && actionUp == false )
        {
            LeafControl.instate.CancelInvokePress();
            BlenderControll.instate.blender.AnimationName = "wait_cover_in";
            BlenderControll.instate.blender.Reset();
            backgroundStopped = true;

            actionUp = true;
            action = false;
        }

        // This check repeats every frame while changeScence stays true, and each pass schedules
        // another single-step MoveBackgroundDown after timeDelayDown.
        if (LeafControl.instate.changeScence)
        {
            actionUp = true;
            BlenderControll.instate.finished = false;
            Invoke("MoveBackgroundDown", timeDelayDown);
        }

        // In the same way, each frame with finished set schedules one MoveBackgroundUp step after
        // timeDelayUp.
        if (BlenderControll.instate.finished)
        {
            Invoke("MoveBackgroundUp", timeDelayUp);
        }

       
    }

    /// <summary>
    /// Moves the background one frame's worth in +y and does nothing once action is true.
    /// </summary>
    private void MoveBackgroundDown()
    {
        if (action == false)
        {
            background.Translate(Vector3.up * speedFall * Time.deltaTime);
        }
    }

    /// <summary>
    /// Moves the background one frame's worth in -y until actionUp is set.
    /// </summary>
    private void MoveBackgroundUp()
    {
        if (actionUp == false)
        {
            background.Translate(-Vector3.up * speedFall * Time.deltaTime);
        }
    }

    private void Tutorial()
    {
        if (PlayerPrefs.GetInt("tutorial") == 0 )
        {
            
            // Once the leaves are cleared, the claw hint is hidden and the press hint appears 3
            // seconds later; pressHintStarted limits this to once.
            if (introStarted && LeafControl.instate.changeScence && !pressHintStarted)
            {
                tutorial.SetActive(false);
                tutorial.transform.GetChild(0).gameObject.SetActive(false);
                StartCoroutine(PressButton(3));
                pressHintStarted = true;
            }

            if(BlenderControll.instate.checkPressTutorial)
            {
                if (tutorial.activeSelf)
                {
                    tutorial.SetActive(false);
                }
            }

            // This runs only once, because the pref becomes 1 and the else branch takes over on
            // the next frame; the tutorial round's score is reduced by 1.
            if(backgroundStopped)
            {
                PlayerPrefs.SetInt("tutorial", 1);
                GetScoreGame.instance.UpdateScore(-1);
                instate.score -= 1;
                ButtonPause.SetActive(true);
                ButtonSkip.SetActive(false);
            }

        }
        else 
        {
            // After the tutorial, a press hides the waiting hint and cancels any pending re-show.
            if(BlenderControll.instate.checkPressTutorial)
            {
                if (tutorialWaitTime.activeSelf)
                {
                    tutorialWaitTime.SetActive(false);
                    LeafControl.instate.CancelInvokePress();
                }
            }
        }
        
    }

    /// <summary>
    /// After the wait, it shows the hand with its press animation and hands control to
    /// BlenderControll's tutorial coroutine.
    /// </summary>
    IEnumerator PressButton(float timeWait)
    {
        yield return new WaitForSeconds(timeWait);
        tutorial.SetActive(true);
        tutorial.transform.GetChild(0).gameObject.SetActive(true);
        tutorial.transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("isPress", true);
        StartCoroutine(BlenderControll.instate.TutorialPressButton());
    }

    /// <summary>
    /// Starts the hand's claw-leaf animation after timeWait seconds.
    /// </summary>
    IEnumerator ClawLeaf(float timeWait)
    {
        yield return new WaitForSeconds(timeWait);
        tutorial.transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("isClawLeaf", true);
    }
}
