/*
 * At start, shows the in-game achievement, pause, win and lose labels in the current language,
 * with each sprite array indexed by LanguageManager.languageGame.
 */
using UnityEngine;

public class LanguageInGame : MonoBehaviour {

	[SerializeField]
	SpriteRenderer m_labelArchivement;
	[SerializeField]
	Sprite[] m_labelArchivementSprite;

	[SerializeField]
	SpriteRenderer m_labePause;
	[SerializeField]
	Sprite[] m_labePauseSprite;

	[SerializeField]
	SpriteRenderer m_labelWinBoard;
	[SerializeField]
	Sprite[] m_labelWinBoardSprite;

	[SerializeField]
	SpriteRenderer m_labelLoseBoard;
	[SerializeField]
	Sprite[] m_labelLoseBoardSprite;

	void Start(){
		int i = (int)LanguageManager.languageGame;
		// An unassigned label is skipped, but each assigned one needs a sprite for every language.
		if(m_labelArchivement != null)
			m_labelArchivement.sprite = m_labelArchivementSprite[i];
		if(m_labePause != null)
			m_labePause.sprite = m_labePauseSprite [i];
		if(m_labelWinBoard != null)
			m_labelWinBoard.sprite = m_labelWinBoardSprite [i];
		if(m_labelLoseBoard != null)
			m_labelLoseBoard.sprite = m_labelLoseBoardSprite [i];
	}
}
