/*
 * Shows the skip button in the current language. When the button is released, it destroys the
 * AudioManager object and loads the loading screen.
 */
using UnityEngine;

public class Skip : MonoBehaviour {

	[SerializeField]
	Sprite[] m_skipSprite;

	void Start()
	{
		GetComponent<SpriteRenderer> ().sprite = m_skipSprite [(int)LanguageManager.languageGame];
	}

	void OnMouseUp()
	{
		Destroy (GameObject.Find("AudioManager"));
		Application.LoadLevel ("LoadingScreen");
	}
}
