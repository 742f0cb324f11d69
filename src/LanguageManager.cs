/*
 * Holds the game language and shows the menu labels in it. Each enabled manager loads the saved
 * index from PlayerPrefs and subscribes to the static ButtonEvent. The parameterless
 * ChangeLanguage saves the next language and redraws every label. The static languageGame is what
 * other scripts read to pick their sprites.
 */
using UnityEngine;

public class LanguageManager : MonoBehaviour {

	[SerializeField]
	SpriteRenderer m_iconLanguage;
	[SerializeField]
	Sprite[] m_iconLanguageSprite;

	[SerializeField]
	SpriteRenderer m_gameName;
	[SerializeField]
	Sprite[] m_gameNameSprite;

	[SerializeField]
	SpriteRenderer m_forParent;
	[SerializeField]
	Sprite[] m_forParentSprite;

	[SerializeField]
	SpriteRenderer m_moreGame;
	[SerializeField]
	Sprite[] m_moreGameSprite;

	[SerializeField]
	SpriteRenderer m_setting;
	[SerializeField]
	Sprite[] m_settingSprite;

	[SerializeField]
	SpriteRenderer[] m_ribbon;
	[SerializeField]
	Sprite[] m_ribbonSprite;

	[SerializeField]
	SpriteRenderer m_textConfirm;
	[SerializeField]
	Sprite[] m_textConfirmSprite;

	[SerializeField]
	SpriteRenderer m_buttonSubmit;
	[SerializeField]
	Sprite[] m_buttonSubmitSprite;

	/// <summary>
	/// Static, so it keeps its last value until a manager sets it again.
	/// </summary>
	public static LanguageGame languageGame;

	public enum LanguageGame{
		English,French,VietNamese
	}

	public delegate void ButtonDelegate ();
	public static ButtonDelegate ButtonEvent;
	/// <summary>
	/// The language this manager shows. The button steps on from it, so every enabled manager
	/// takes the same next language.
	/// </summary>
	LanguageGame shownLanguage;

	void OnEnable(){
		// GetInt returns 0, English, when no language has been saved.
		ChangeLanguage (PlayerPrefs.GetInt ("GameLanguage"));
		ButtonEvent += ChangeLanguage;

	}
	void OnDisable(){
		ButtonEvent -= ChangeLanguage;
	}
	//khi ấn button ngôn ngữ
	public void ChangeLanguage(){
		// The cycle goes English (0) to VietNamese (2), VietNamese to French (1), and French back
		// to English (0).
		if (shownLanguage == LanguageGame.French) {
			PlayerPrefs.SetInt ("GameLanguage", 0);
			ChangeLanguage (0);
		} else if (shownLanguage == LanguageGame.English) {
			PlayerPrefs.SetInt ("GameLanguage", 2);
			ChangeLanguage (2);
		} else if (shownLanguage == LanguageGame.VietNamese) {
			PlayerPrefs.SetInt ("GameLanguage", 1);
			ChangeLanguage (1);
		}
	}
	void ChangeLanguage(int indexLanguage){
		languageGame = (LanguageGame)indexLanguage;
		shownLanguage = languageGame;

		// Every sprite array must hold one sprite per enum value, in enum order, or this indexing
		// fails.
		m_iconLanguage.sprite = m_iconLanguageSprite [indexLanguage];
		m_gameName.sprite = m_gameNameSprite [indexLanguage];
		m_forParent.sprite = m_forParentSprite [indexLanguage];
		m_moreGame.sprite = m_moreGameSprite [indexLanguage];
		m_setting.sprite = m_settingSprite [indexLanguage];
		m_textConfirm.sprite = m_textConfirmSprite[indexLanguage];
		m_buttonSubmit.sprite = m_buttonSubmitSprite [indexLanguage];

		for (int i = 0; i < m_ribbon.Length; i++) {
			m_ribbon [i].sprite = m_ribbonSprite [indexLanguage];
		}
		Debug.Log (languageGame);
	}
}
