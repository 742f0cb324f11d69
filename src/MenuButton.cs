/*
 * Menu icon: on press it messages SLIDER, and on release it loads the LoadingGame scene after 0.3
 * s, handing over nameSencedCall. A release counts only if the menu is not paused and horizontal
 * travel stays under 20 pixels (positions are divided by 100).
 */
using UnityEngine;

public class MenuButton : MonoBehaviour 
{
    public string nameSencedCall;
    Vector3 mouseDown;
    Vector3 mouseUp;

	void OnMouseDown () 
    {
        mouseDown = Input.mousePosition/100;
        GameObject.Find("SLIDER").SendMessage("OnPushIcon", SendMessageOptions.DontRequireReceiver);
	}

    void OnMouseUp()
    {
        if (!ButtonUIMenu.isPause)
        {
            mouseUp = Input.mousePosition / 100;
            if (Mathf.Abs(mouseDown.x - mouseUp.x) < 0.2f)
            {
                if (nameSencedCall != string.Empty)
                {
                    Invoke("LoadSceneNew", 0.3f);
                }
            }
        }
        
    }

    void LoadSceneNew()
    {
        LoadingGame.levelToLoad = nameSencedCall;
        Application.LoadLevel("LoadingGame");
    }

}
