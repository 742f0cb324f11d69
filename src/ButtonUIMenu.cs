/*
 * Handles clicks in the menu scene. Each frame it raycasts from every camera, records the object
 * under a press, and acts on release only if the same object is still hit. The released object is
 * matched by name to open or close the settings, parent and coming-soon boards, toggle mute, call
 * purchases, load scenes, switch language or play a character reaction. The static flags
 * boardEnable, isPause and isSetting expose whether a board is open. While boardEnable is set,
 * only cameras at depth 3 take clicks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using Spine;

public class ButtonUIMenu : MonoBehaviour {

	[SerializeField] GameObject allCamera;
	[SerializeField] GameObject menuSetting;
	[SerializeField] GameObject slider;
	[SerializeField] GameObject[] buttonConstantMusic;
	[SerializeField] GameObject allButtonSetting;
	[SerializeField] GameObject boardConfirm;
	[SerializeField] GameObject boardForParent;
	[SerializeField] GameObject boardComingSoon;

	private GameObject chInFact;
	private string textFact;
    public static bool isPause;
	private string text = string.Empty;
	private int indexArrayFact;
	private int startCountCamera;
	private RaycastHit hit;
	private GameObject touchOld;
	public static bool engLish = true;
    public static bool isSetting;
	public static bool boardEnable;
	private bool isFact;
	private bool pressOnRight;
	private int animalsIndex;
	private Vector3 posTextFact;
	private float offsetY;
	private GameObject pushFactText;
	private int indexAnimalOpenFact;

	/// <summary>
	/// Zeroes the in-memory star counts; Reset calls it before wiping PlayerPrefs so the counts
	/// held in memory match the cleared save.
	/// </summary>
	void SetAgain ()
	{
		for (int i = 0; i < SaveStar.countStar.Length; i++) {
			SaveStar.countStar[i] = 0;
		}
	}

	void Awake ()
	{
		startCountCamera = Camera.allCamerasCount;
		boardEnable = false;
		SetDefaulButton();
	}

	/// <summary>
	/// Index 0 is the icon shown while muted and index 1 the icon shown while sound is on; the one
	/// not matching the current state is hidden.
	/// </summary>
	void SetDefaulButton()
	{

		if(AudioManager.isMute)
		{
			buttonConstantMusic[1].SetActive(false);

		} else buttonConstantMusic[0].SetActive(false);
	}

	/// <summary>
	/// Every word gets a leading space and every line ends with "\n". Example: "aa bb cc" with
	/// maxChar 7 gives " aa bb\n cc\n". A word too long for a line gets a line of its own.
	/// </summary>
	string AutoLineDown (string text, int maxChar)
	{
		//auto change line when length > maxChar
		string[] words = text.Split(new char[] {' '});
		int allLength = 0;
		text = string.Empty;
		for (int i = 0; i < words.Length;) {
			string currentText = string.Empty;
			// The +1 counts the leading space, and the strict test keeps each line, without its
			// newline, shorter than maxChar.
			while (currentText.Length + words[i].Length + 1 < maxChar) {
				currentText += " " + words[i];
				i++;
				if (i == words.Length)
					break;
			}
			// Reached when even the first word does not fit; placing it alone still advances i, so
			// the loop ends.
			if (currentText.Length == 0) {
				currentText += " " + words[i];
				i++;
			}
			currentText += "\n";
			text += currentText;
		}
		return text;
	}

	string ReadFileText (string nameFile)
	{
		TextAsset textAsset = (TextAsset)Resources.Load(nameFile);
		return textAsset.text;
	}

	void DisActiveMenuSetting ()
	{
        
		menuSetting.SetActive(false);
	}

	void IsAppearFact ()
	{
		isFact = true;

	}

	private IEnumerator ResetAnimation(GameObject target)
	{
		// Waits the current clip's length minus 0.2 s, then returns to idle and clears the
		// Scroll.touched flag set when the character was tapped.
		yield return new WaitForSeconds(target.GetComponent<SkeletonAnimation>().skeleton.data.FindAnimation(target.GetComponent<SkeletonAnimation>().AnimationName).duration -0.2f);
		target.GetComponent<SkeletonAnimation>().AnimationName = "character_menu_idle";
        Scroll.touched = false;

	}

	void Reset ()
	{
		//remove all data save for game
		SetAgain();
		// Runs only after the confirm board calls its Confirm delegate, which is set to this
		// method when the reset button is released.
		PlayerPrefs.DeleteAll();
		SceneManager.LoadScene(0, LoadSceneMode.Single);
	}

	void Update ()
	{
		// Press pass: remembers the hit object unless it is tagged "animals"; the release pass
		// below compares against it.
		for (int i = 0; i < Camera.allCamerasCount; i++) {
			Ray ray = Camera.allCameras[i].ScreenPointToRay(Input.mousePosition);
			Vector3 pos = Camera.allCameras[i].ScreenToWorldPoint(Input.mousePosition);
			if (Physics.Raycast(ray, out hit)) {
				if (Input.GetMouseButtonDown(0) && hit.collider.gameObject.tag != "animals") {
					//save object clicked
					touchOld = hit.collider.gameObject;
				}
			}
		}

		for (int i = 0; i < Camera.allCamerasCount; i++) {
			Ray ray = Camera.allCameras[i].ScreenPointToRay(Input.mousePosition);
            float max = Camera.allCameras[0].depth;
			for (int j = 1; j < Camera.allCamerasCount; j++) {
				max = Camera.allCameras[j].depth;
                
			}
			// While a board is open, clicks through cameras not at depth 3 are skipped and isPause
			// stays true; isPause is cleared only when no board is open.
			if(boardEnable && Camera.allCameras[i].depth != 3f)
            {
                //cannot click other things
                isPause = true;
                continue;
                
            }
            else
            {
                if (!boardEnable)
                isPause = false; 
            }
			if (Physics.Raycast(ray, out hit)) {
				if (Input.GetMouseButtonUp(0)) {
					string nameObject = hit.collider.gameObject.name;
					GameObject objectTouch = hit.collider.gameObject;
					// A release over a different object, or one with no recorded press, clears
					// touchOld and ends the whole frame, so the remaining cameras are not checked.
					if (touchOld == objectTouch) {
						touchOld = null;
					} else {
						touchOld = null;
						return;
					}

					if (nameObject == "L_B_Button1") {
						boardConfirm.SetActive(true);
						ConfirmBoard.Confirm = Reset;
					}

					if (nameObject == "R_T_Button1") {
						// Swaps the two child icons, then reads child 0: if the muted icon is now
						// showing, audio is muted, otherwise the mute is cleared.
						if (objectTouch.transform.GetChild(1).gameObject.activeSelf) {
							objectTouch.transform.GetChild(1).gameObject.SetActive(false);
							objectTouch.transform.GetChild(0).gameObject.SetActive(true);

						} else {
							objectTouch.transform.GetChild(0).gameObject.SetActive(false);
							objectTouch.transform.GetChild(1).gameObject.SetActive(true);

						}
						if(nameObject =="R_T_Button1")
						{
							if(objectTouch.transform.GetChild(0).gameObject.activeSelf)
							{
                                AudioManager.audio.Mute();
							}
							else
                            {AudioManager.audio.ClearMute();
							}
						}
					} else if (nameObject.Contains("RestorePurchase")) {
                        Purchaser.instance.RestorePurchases();
					} else if (nameObject.Contains("NoAds")) {
                        Purchaser.instance.BuyRemoveAds();
					}

					// The activeSelf check stops the menu from being opened again while it is
					// already shown.
					if (nameObject == "ButtonSetting" && !menuSetting.activeSelf) {
						boardEnable = true;
						menuSetting.SetActive(true);
                        isSetting = true;
					}

					if (nameObject == "ButtonExitt") {
						boardEnable = false;
                        isSetting = false;
						menuSetting.GetComponentInChildren<Animator>().enabled = true;
						menuSetting.GetComponentInChildren<Animator>().SetTrigger("Close");
						// Deactivation waits 0.5 s so the Close animation can play on the
						// still-active menu.
						Invoke("DisActiveMenuSetting", 0.5f);
					}

                    if (nameObject == "ButtonCinematic") {
						Application.LoadLevel("Intro_1");
					}
					if(nameObject =="ButtonMoreGame")
					{
						Application.LoadLevel("MoreGame");
					}

					if(nameObject =="ButtonForParent")
					{
						boardForParent.SetActive(true);
						boardEnable = true;

					}
					if(nameObject =="ButtonExitForParent")
					{
						boardEnable = false;
						boardForParent.SetActive(false);
					}
					if (nameObject == "Rabbit" || nameObject == "Bear" || nameObject == "Fox") {

                        Scroll.ok = false;
                        Scroll.touched = true;
                        GameObject.Find("SLIDER").SendMessage("OnTouchCharacter", SendMessageOptions.DontRequireReceiver);

                        //stop animation on other
                        StopAllCoroutines();

                        // The integer Range excludes its maximum, so choseSound is 1 or 2. It
                        // picks both the touched01 or touched02 animation and the matching Touch01
                        // or Touch02 sound.
                        int choseSound = UnityEngine.Random.Range(1, 3);

						objectTouch.GetComponent<SkeletonAnimation>().AnimationName = "character_menu_touched0" + choseSound;

                        // Both touch sounds are stopped before one starts, so rapid taps restart
                        // the sound instead of layering it.
                        AudioManager.audio.disActiveSound(string.Empty+ nameObject + "Touch01");
                        AudioManager.audio.disActiveSound(string.Empty + nameObject + "Touch02");
                        AudioManager.audio.setActiveSound(string.Empty + nameObject + "Touch0" + choseSound);
						StartCoroutine(ResetAnimation(objectTouch));

					}
					if (nameObject == "L_T_Button1") {
						LanguageManager.ButtonEvent.Invoke();
					}
					if(nameObject =="ButtonExitBoardComingSoon")
					{
						boardComingSoon.SetActive(false);
					}
					if(nameObject =="R_B_Button1")
					{
						boardComingSoon.SetActive(true);
					}
				}
			}
		}
		// Clearing on every release makes each press and release pair stand alone, even when no
		// camera hit anything.
		if (Input.GetMouseButtonUp(0))
			touchOld = null;
	}
}
