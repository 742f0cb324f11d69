/*
 * Runs the menus from the OnMouseUp messages that the TouchManager on the same object sends,
 * choosing the action by button name. Time.timeScale 0 freezes play while a menu is up, and 1
 * resumes it. Most menu buttons trigger a "Close" animation and Invoke the next step 0.5 s later.
 * State is shared through statics (AudioManager.audio and isMute, StartGame.startGame,
 * SaveStar.countStar, LoadingGame.levelToLoad) and through PlayerPrefs keys that count completed
 * end scenes.
 */
using UnityEngine;

[AddComponentMenu("UIControl")]
[RequireComponent (typeof(TouchManager))]
public class UIControl : MonoBehaviour {
	public string nameSceneMainGame;

	public GameObject menu;
	public GameObject menuFail;
	public GameObject menuMission;
	public GameObject mainCamera;
	private bool readyPress;
	/// <summary>
	/// When true, Start schedules an async load of nameSceneMainGame 0.1 s later.
	/// </summary>
	public bool loadBeforeScene;
	private GameObject buttonPause;
	private GameObject blurTexture;

	private GameObject buttonSound;
	/// <summary>
	/// StartGame.startGame as it was at pause time; ButtonPlay restores it.
	/// </summary>
	private bool startGameBeforePause;

	void Start () {
		CheckSceneEndGame ();
		buttonPause = GameObject.Find("ButtonPause");
		blurTexture = GameObject.Find ("BlurTexture");
		// If there is a mission menu, the scene opens frozen with the pause button hidden until
		// Button_Play or Button_Instruction.
		if (menuMission != null) {
			Time.timeScale = 0;
			if(buttonPause != null) {
				buttonPause.SetActive(false);
			}
		}
		if (loadBeforeScene) {
			Invoke ("LoadAsync", 0.1f);
		}
	}

	/// <summary>
	/// On any of the three listed end scenes, counts each scene once. A PlayerPrefs flag keyed by
	/// the scene name blocks repeat visits, and the total stops at 3. Example: count 2 and flag 0
	/// make count 3 and flag 1; a later end scene leaves the count at 3.
	/// </summary>
	void CheckSceneEndGame() {
		if (Application.loadedLevelName == "MN1_RB_EndGame" || Application.loadedLevelName == "endgame212" || Application.loadedLevelName == "RG213_EndGame") {
			int countGame = PlayerPrefs.GetInt ("CountCompleteRabbit");

			if (countGame < 3 && PlayerPrefs.GetInt(Application.loadedLevelName) == 0) {
				PlayerPrefs.SetInt ("CountCompleteRabbit", countGame + 1);
				PlayerPrefs.SetInt(Application.loadedLevelName, 1);
			}
		}
	}
	
	void DelayStartGame() {
		Time.timeScale = 0;
	}
	
	void Update () {
		// Keeps the pause button hidden every frame while the fail board shows.
		if ((menuFail != null) && (menuFail.activeSelf) && menuFail.name == "Fail_Board" && buttonPause != null) {
			buttonPause.SetActive(false);
		}
	}

	void LoadAsync() {
		Application.LoadLevelAsync (nameSceneMainGame);
	}

	void LoadSceneMainGame() {
		Application.LoadLevel(nameSceneMainGame);
	}

	/// <summary>
	/// From another scene, goes through LoadingGame with levelToLoad set; otherwise reloads the
	/// current scene.
	/// </summary>
	void Replay() {
		if (Application.loadedLevelName != nameSceneMainGame) {
			Application.LoadLevel("LoadingGame");
			LoadingGame.levelToLoad = nameSceneMainGame;
		} else {
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	/// <summary>
	/// Loads Intro_1 at most once: the Intro flag must be 0, the scene must be a listed end scene,
	/// at least 3 end scenes must be complete, and the first three star counts must total 6 or
	/// more. Every other case loads LoadingScreen. Example: count 3 with stars 2+2+1=5 loads
	/// LoadingScreen.
	/// </summary>
	void LoadMenuHome() {
		if (PlayerPrefs.GetInt ("Intro") == 0) {
			if (Application.loadedLevelName == "MN1_RB_EndGame" || Application.loadedLevelName == "endgame212" || Application.loadedLevelName == "RG213_EndGame") {
				if (PlayerPrefs.GetInt ("CountCompleteRabbit") >= 3 && SaveStar.countStar [0] + SaveStar.countStar [1] + SaveStar.countStar [2] >= 6) {
					Application.LoadLevel ("Intro_1");
					PlayerPrefs.SetInt ("Intro", 1);
				} else {
					Application.LoadLevel ("LoadingScreen");
				}
			} else {
				Application.LoadLevel("LoadingScreen");
			}
		} else {
			Application.LoadLevel("LoadingScreen");
		} 
	}
	
	void ReturnMainGameAfterPause() {
		menu.SetActive(false);
		if (menuMission != null) {
			menuMission.SetActive(false);
		}
	}

	/// <summary>
	/// Works only when the scene has a pause button: saves and clears StartGame.startGame, shows
	/// the menu, matches the sound button's sprites to the mute state, freezes time and pauses all
	/// audio.
	/// </summary>
	void PauseGame () {
		if(buttonPause != null) {
			startGameBeforePause = StartGame.startGame;
			StartGame.startGame = false;

			menu.SetActive(true);

			buttonSound = GameObject.Find("ButtonSound");
			if(buttonSound != null) {
				if (AudioManager.isMute) {
					buttonSound.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
					buttonSound.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
				} else {
					buttonSound.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
					buttonSound.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
				}
			}

			Time.timeScale = 0;

			// Pause runs before MenuSound, so the MenuSound clone made afterward is not in the
			// paused list.
			AudioManager.audio.SetSound("Pause");
			AudioManager.audio.setActiveSoundAgain("MenuSound");
		}
	}

	void OnApplicationPause() {
	}

	/// <summary>
	/// ButtonReplay and ButtonSound are checked on their own; the other names form a single else-if
	/// chain.
	/// </summary>
	void OnMouseUp(GameObject button) {
		if(button.name == "ButtonReplay") {
			Application.LoadLevel(Application.loadedLevel);
		}

		if(button.name == "ButtonSound") {
			if (AudioManager.isMute) {
				button.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
				button.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
				AudioManager.audio.ClearMute();
			} else {
				button.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
				button.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
				AudioManager.audio.Mute();
			}
		} 

		if (button.name == "Button_Play") {
			if(buttonPause != null) {
				buttonPause.SetActive(true);
			}
			
			Time.timeScale = 1f;

			AudioManager.audio.setActiveSoundAgain("MenuOut");
			menuMission.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Close");
			
			if(blurTexture != null) {
				blurTexture.SetActive(false);
			}
			Invoke ("ReturnMainGameAfterPause", 0.5f);
		}
		
		else if (button.name == "Button_Instruction") {
			if(buttonPause != null) {
				buttonPause.SetActive(true);
			}
			
			Time.timeScale = 1f;

			AudioManager.audio.setActiveSoundAgain("MenuOut");
			menuMission.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Close");
			
			if(blurTexture != null) {
				blurTexture.SetActive(false);
			}

			// Resets a PlayerPrefs tutorial key to 0 for the two listed scenes only.
			if(nameSceneMainGame == "Koala_game1") {
				PlayerPrefs.SetInt("indexTutorial", 0);
			} else if(nameSceneMainGame == "Koala_game3") {
				PlayerPrefs.SetInt("tutorial", 0);
			}
			Invoke ("ReturnMainGameAfterPause", 0.5f);
		}
		
		else if (button.name == "Button_Quit") {
			Time.timeScale = 1f;

			if (mainCamera != null && mainCamera.GetComponent<Animator>()) {
				mainCamera.GetComponent<Animator>().enabled = false;
			}

			AudioManager.audio.setActiveSoundAgain("MenuOut");
			menuMission.GetComponentInChildren<Animator>().SetTrigger("Close");
			Invoke ("LoadMenuHome", 0.5f);
		} 
		
		else if(button.name == "ButtonPause" && !menu.activeSelf) {
			PauseGame();
		}
		
		else if(button.name == "ButtonPlay") {
			StartGame.startGame = startGameBeforePause;
			Time.timeScale = 1f;
			menu.GetComponentInChildren<Animator>().SetTrigger("Close");
			Invoke ("ReturnMainGameAfterPause", 0.5f);

			// Resumes the sounds paused by PauseGame, unless muted.
			AudioManager.audio.SetSound("Play");
			AudioManager.audio.setActiveSoundAgain("MenuOut");
		}
		
		else if(button.name == "ButtonPower") {
			Time.timeScale = 1f;
			menu.GetComponentInChildren<Animator>().SetTrigger("Close");
			Invoke("LoadMenuHome", 0.5f);
			AudioManager.audio.SetSound("Play");
			AudioManager.audio.setActiveSoundAgain("MenuOut");
		}
		
		else if(button.name == "ButtonReturn") {
			Time.timeScale = 1f;
			menuFail.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Close");
			Invoke ("Replay", 0.5f);
			AudioManager.audio.setActiveSoundAgain("MenuOut");
		}
		
		else if (button.name == "ButtonContinue") {
			Time.timeScale = 1f;
			menuFail.GetComponentInChildren<Animator>().SetTrigger("Close");
			Invoke("LoadMenuHome", 0.5f);
			AudioManager.audio.setActiveSoundAgain("MenuOut");
		}
	}
}
