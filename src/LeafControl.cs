/*
 * Tracks leaf pulling in the koala level. Each frame, while the game runs and isn't paused, it
 * casts a ray from the pointer. The first press on a kinematic "leaf" object makes the leaf fall
 * under physics and counts it. At eight counted leaves it sets changeScence, which GM_Koala_3
 * reads to move the background, and starts the blender cover. Leaf start positions are saved in
 * Start and restored by BackToInitial for the next round, and a delayed press-button hint is
 * scheduled and cancelled here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LeafControl : MonoBehaviour
{
    GameObject hitObject;
    int count;
    /// <summary>
    /// Saved start poses, index-matched to leafs; both arrays need at least 8 entries.
    /// </summary>
    [SerializeField] GameObject[] leafTranforms;
    [SerializeField] GameObject[] leafs;
    /// <summary>
    /// Leaves pulled this round; it is cleared once it reaches 8.
    /// </summary>
    [SerializeField] List<GameObject> listLeaf=new List<GameObject>();

    public bool changeScence;

    public static LeafControl instate;

    float speedBounce;
    [SerializeField] float speedBounceDefault;

    float speedRotate;
    [SerializeField] float speedRotateDefault;

    [SerializeField] float timeBounce;

    [SerializeField] float timeWaitTutorial;

    bool hintHandMoved;

    private void Start()
    {       
        // Only positions are copied, so the rotation and scale that BackToInitial restores come
        // from leafTranforms' own values.
        for (int i = 0; i <= 7; i++)
        {
            leafTranforms[i].transform.position = new Vector3(leafs[i].transform.position.x, leafs[i].transform.position.y, leafs[i].transform.position.z);
        }

        instate = this;
    }

    private void Update()
    {
        if(StartGame.startGame)
        {
            // A timeScale of 0 (paused) blocks pulling and the round-end check.
            if (Time.timeScale != 0)
            {
                FallLeaf();
                CheckRoundEnd();
            }
        }
    }

    private void FallLeaf()
    {
        
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out hit))
        {
            hitObject = hit.collider.gameObject;

            if (Input.GetMouseButton(0) && hitObject.tag == "leaf")
            {
                if (hitObject.GetComponent<Rigidbody>().isKinematic == true)
                {
                    AudioManager.audio.setActiveSoundAgain("pullLeaf");

                    speedBounce = speedBounceDefault;
                    speedRotate = speedRotateDefault;
                    hitObject.transform.Rotate(Vector3.up * speedRotate * Time.deltaTime); //cho chiec la xoay khi keo
                    hitObject.transform.Translate(Vector3.up * speedBounce * Time.deltaTime);
                    // WaitLeafBounce zeroes both speeds after timeBounce seconds.
                    Invoke("WaitLeafBounce", timeBounce); //sau thoi gian thi cho chiec la dung xoay
                    listLeaf.Add(hitObject);
                    
                }
                hitObject.GetComponent<Rigidbody>().isKinematic = false;
                
            }

            // Holding the pointer on the skip button marks the tutorial done and reloads the
            // scene, restarting the level in normal mode.
            if (hitObject.name== "buttonSkip")
            {
                if( Input.GetMouseButton(0))
                {
                    PlayerPrefs.SetInt("tutorial", 1);
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }
            }
        }

    }

    void WaitLeafBounce()
    {
        speedBounce = 0;
        speedRotate = 0;
    }

    private void CheckRoundEnd()
    {
        // Eight pulls, one per leaf, end the round.
        if (listLeaf.Count >= 8)
        {
            BlenderControll.instate.checkPressTutorial = false;
            // After the tutorial, a press hint shows if the player waits timeWaitTutorial.
            // CancelInvokePress cancels it.
            if (PlayerPrefs.GetInt("tutorial") != 0 ) Invoke("PressButtonWaitTimeLong", timeWaitTutorial);
            BlenderControll.instate.WaitCoverIn();
            changeScence = true;
            // Clearing the list makes this branch fire only once per round.
            listLeaf.Clear();
            BlenderControll.instate.finished = false;
        }
    }

    /// <summary>
    /// Restores each leaf as kinematic so it can be pulled and counted again, and clears
    /// changeScence so GM_Koala_3 stops scheduling background moves.
    /// </summary>
    public void BackToInitial()
    {
        for(int i = 0; i <= 7; i++)
        {
            leafs[i].GetComponent<Rigidbody>().isKinematic = true;
            leafs[i].transform.position = new Vector3(leafTranforms[i].transform.position.x, leafTranforms[i].transform.position.y, leafTranforms[i].transform.position.z);
            leafs[i].transform.eulerAngles = new Vector3(leafTranforms[i].transform.eulerAngles.x, leafTranforms[i].transform.eulerAngles.y, leafTranforms[i].transform.eulerAngles.z);
            leafs[i].transform.localScale = new Vector3(leafTranforms[i].transform.localScale.x, leafTranforms[i].transform.localScale.y, leafTranforms[i].transform.localScale.z);         
        }

        changeScence = false;
    }

    public void PressButtonWaitTimeLong()
    {
        GM_Koala_3.instate.tutorialWaitTime.SetActive(true);
        // The hand is moved under tutorialWaitTime only on the first call; later calls find it
        // already there.
        if (!hintHandMoved)
        {
            GM_Koala_3.instate.tutorial.transform.GetChild(0).transform.SetParent(GM_Koala_3.instate.tutorialWaitTime.transform);
            hintHandMoved = true;
        }
        GM_Koala_3.instate.tutorialWaitTime.transform.GetChild(0).gameObject.SetActive(true);
        GM_Koala_3.instate.tutorialWaitTime.transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("isPress", true);
    }
  
    /// <summary>
    /// Called by GM_Koala_3 when the round ends, when the background stops, and on a press after
    /// the tutorial.
    /// </summary>
    public void CancelInvokePress()
    {
        CancelInvoke("PressButtonWaitTimeLong");
    }
}
