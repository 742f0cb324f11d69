/*
 * Shows the about board in the current game language and sends its link buttons through a confirm
 * board. OnEnable and OnButtonClick both pick the label sprite and the content panel at the index
 * given by LanguageManager.languageGame. OnButtonClick also opens _boardConfirm and gives
 * ConfirmBoard.Confirm a method that opens the matching web page. The isOnClick flag blocks
 * further clicks until Update sees the confirm board inactive again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutBoardControl : MonoBehaviour {

	[SerializeField]
	private ScrollRect _scrollViewRect;
	[SerializeField]
	private RectTransform[] _contents;
	[SerializeField]
	private GameObject _boardConfirm;
	[SerializeField]
	private Image _textLable;
	[SerializeField]
	private Sprite[] _spriteLable;

	bool isOnClick;

	void OnEnable ()
	{
		// The enum value is used as the index, so _spriteLable and _contents must be ordered
		// English, French, VietNamese.
		int indexLang = (int)LanguageManager.languageGame;
		_textLable.sprite = _spriteLable [indexLang];
		for (int i = 0; i < _contents.Length; i++) {
			if (i == indexLang) {
				_contents [i].gameObject.SetActive (true);
				_scrollViewRect.content = _contents [indexLang];
			} else {
				_contents [i].gameObject.SetActive (false);
			}
		}
	}

	void Update ()
	{
		// Clearing the flag only once the confirm board is hidden lets the next click through.
		if (isOnClick && !_boardConfirm.activeInHierarchy) {
			isOnClick = false;
		}
	}

	public void OnButtonClick (string nameButton)
	{
		if (isOnClick)
			return;
		isOnClick = true;
		_boardConfirm.SetActive (true);
		int indexLang = (int)LanguageManager.languageGame;
		_textLable.sprite = _spriteLable [indexLang];
		for (int i = 0; i < _contents.Length; i++) {
			if (i == indexLang) {
				// Turning the panel off and then on again runs its disable and enable handlers
				// again.
				_contents [i].gameObject.SetActive (false);
				_contents [i].gameObject.SetActive (true);
				_scrollViewRect.content = _contents [indexLang];
			} else {
				_contents [i].gameObject.SetActive (false);
			}
		}

		// Buttons are matched by a substring of their name. A name with none of the four words
		// leaves Confirm as it was.
		if (nameButton.Contains ("Facebook")) {
			ConfirmBoard.Confirm = OnFacebookButton;
		} else if (nameButton.Contains ("Twitter")) {
			ConfirmBoard.Confirm = OnTwiterButton;
		} else if (nameButton.Contains ("Youtube")) {
			ConfirmBoard.Confirm = OnYoutubeButton;
		} else if (nameButton.Contains ("Website")) {
			ConfirmBoard.Confirm = OnWebsiteButton;
		}
	}

	void OnFacebookButton ()
	{
		Application.OpenURL ("https://www.facebook.com/sampleplaychannel/");
	}

	void OnTwiterButton ()
	{
		Application.OpenURL ("https://twitter.com/SamplePlayChannel");
	}

	void OnWebsiteButton ()
	{
		Application.OpenURL ("http://sampleplay.example");
	}

	void OnYoutubeButton ()
	{
		Application.OpenURL ("https://www.youtube.com/channel/SamplePlayChannel");
	}

}
