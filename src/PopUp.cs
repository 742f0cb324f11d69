/*
 * Shows a "mission complete" message for mission 1, 2 or 3 after a delay, in English or Vietnamese
 * depending on ButtonUIMenu.engLish, then fires the popup's "Notice" animator trigger. A static
 * reference to the instance is set on start.
 */
using UnityEngine;
using System.Collections;

public class PopUp : MonoBehaviour {
    
    public GameObject popUp;
    public static PopUp pop;
    public TextMesh textPopUp;
    void Start()
    {
        pop = this;
    }
    public void SetPopup(int n)
    {
      
    }
    public void SetPopup(int n, float timeDelay)
    {
     
    }
    /// <summary>
    /// Waits timeDelay seconds before anything changes, so the message appears later than the call.
    /// </summary>
    IEnumerator SetPopupMission(int n, float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);
        // The language comes from ButtonUIMenu.engLish, not from LanguageManager.
        if (ButtonUIMenu.engLish == true)
        {
            // An n other than 1, 2 or 3 leaves the previous text, but the trigger still fires.
            if (n == 1)
            {
                textPopUp.text = "Mission 1 complete";
            }
            else if (n == 2)
            {
                textPopUp.text = "Mission 2 complete";
            }
            else if (n == 3)
            {
                textPopUp.text = "Mission 3 complete";
            }
        }
        else
        {
            if (n == 1)
            {
                textPopUp.text = "Nhiệm vụ 1 hoàn thành";
            }
            else if (n == 2)
            {
                textPopUp.text = "Nhiệm vụ 2 hoàn thành";
            }
            else if (n == 3)
            {
                textPopUp.text = "Nhiệm vụ 3 hoàn thành";
            }
        }
        // The animator's "Notice" trigger shows the popup.
        popUp.GetComponent<Animator>().SetTrigger("Notice");
    }
}
