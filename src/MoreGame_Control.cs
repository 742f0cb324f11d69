/*
 * Lets the user scroll the ad list by dragging a camera vertically between y = 0 and five units
 * above the bottom marker, with a flick on release. A tap on an ad button opens a confirm board,
 * and confirming launches the matching app or its url through CallAnotherApp. While the board is
 * shown, dragging stops, and a tap that followed a drag does not count as a press.
 */
using UnityEngine;



public class MoreGame_Control : MonoBehaviour {

    public Camera cam;
    public GameObject cameraMove;
    public GameObject boardConfirm;
    public GameObject bottom;

    Vector3 positionRoot;
    /// <summary>
    /// Vertical gap between the finger and the camera at press time, so the camera follows the
    /// finger without jumping.
    /// </summary>
    float offset;

    /// <summary>
    /// Set once the pointer moves more than 0.5 units from where it went down, so releasing after a
    /// drag is not treated as a button tap.
    /// </summary>
    bool isMove;
    bool isStop;
    string id;
    string url;

    void Start()
    {

    }
    void Update()
    {
        // While the confirm board is shown, no scrolling is done.
        if (boardConfirm.activeSelf == true)
        {
            return;
        }
        Vector3 touchPosition = cam.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            // A new press cancels any flick still moving the camera.
            iTween.Stop(cameraMove);
            offset = touchPosition.y - cameraMove.transform.position.y;
            positionRoot = touchPosition;
        }
        if (Input.GetMouseButton(0))
        {
            if (Vector3.Distance(touchPosition, positionRoot) > 0.5)
            {
                isMove = true;
            }
            // Dragging is applied only while the camera is inside its range; the clamp below then
            // pulls it back into the range.
            if (cameraMove.transform.position.y <= 0)
            {
                if (cameraMove.transform.position.y >= bottom.transform.position.y + 5)
                {
                    cameraMove.transform.position = new Vector3(cameraMove.transform.position.x, touchPosition.y - offset, cameraMove.transform.position.z);
                }

            }
        }
        // The camera is held between bottom.y + 5 and 0; SetUpAds places bottom below the last
        // label, so the range grows with the number of entries.
        if (cameraMove.transform.position.y < bottom.transform.position.y + 5)
        {
            cameraMove.transform.position = new Vector3(cameraMove.transform.position.x, bottom.transform.position.y + 5, cameraMove.transform.position.z);
        }
        else if (cameraMove.transform.position.y > 0)
        {
            cameraMove.transform.position = new Vector3(cameraMove.transform.position.x, 0, cameraMove.transform.position.z);
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (cameraMove.transform.position.y < 0)
            {
                if (cameraMove.transform.position.y > bottom.transform.position.y + 5)
                {
                    // The flick moves the camera by three times the last vertical pointer delta
                    // over that delta's size in seconds, so faster flicks travel farther and for
                    // longer.
                    iTween.MoveAdd(cameraMove, new Vector3(0, Input.GetAxisRaw("Mouse Y") * 3, 0), Mathf.Abs(Input.GetAxisRaw("Mouse Y")));
                }
            }
        }
    }
    void OnMouseUp(GameObject button)
    {
        // Raycasting from cameraMove's camera checks that the given button is really the object
        // under the pointer; otherwise nothing happens.
        Ray ray = cameraMove.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.gameObject != button)
            {
                return;
            }
        }
        else
        {
            return;
        }
        if (button.name == "ButtonExitBoardConfirm")
        {
            boardConfirm.SetActive(false);
        }
        if (button.name == "ButtonHome")
        {
            Application.LoadLevel("LoadingScreen");
            return;
        }
        // A release after a drag, or while the board is open, is swallowed and clears isMove for
        // the next tap.
        if (isMove == true || boardConfirm.activeSelf == true)
        {
            isMove = false;
            return;
        }
        if (button.tag == "ButtonCallApp")
        {
            // The entry index is read from the LableConstruction three levels up from the button
            // and matches the slot in LoadDataFromServer.infomationApp.
            int index = button.transform.parent.parent.parent.GetComponent<LableConstruction>().index;
            id = LoadDataFromServer.infomationApp[index].AppId;
            url = LoadDataFromServer.infomationApp[index].URL;
            boardConfirm.SetActive(true);
            // CallApp is handed to ConfirmBoard.Confirm, and the id and url stored above are the
            // values it uses.
            ConfirmBoard.Confirm = CallApp;
        }
    }
    void CallApp()
    {
        CallAnotherApp.OpenApp(id, url);
    }
}
