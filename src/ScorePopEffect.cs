/*
 * Shows a score change as a sign sprite and a digit sprite, with numberO as a second digit for
 * plus or minus ten.
 */
using UnityEngine;

public class ScorePopEffect : MonoBehaviour {

	[SerializeField]
	GameObject sign;
	[SerializeField]
	GameObject number;
	[SerializeField]
	GameObject numberO;
	[SerializeField]
	Sprite[] signSprite;
	[SerializeField]
	Sprite[] numberSpriteAdd;
	[SerializeField]
	Sprite[] numberSpriteSub;

	public void SetPopScore(int score){
		// For 10, the second digit shows numberSpriteAdd[0] and the first digit becomes 1, so the
		// pop reads sign, 1, 0. For -10, the same happens with the subtract set.
		if (score == 10) {
			score = 1;
			numberO.SetActive (true);
			numberO.GetComponent<SpriteRenderer> ().sprite = numberSpriteAdd [0];
		} else if(score == -10){
			score = -1;
			numberO.SetActive (true);
			numberO.GetComponent<SpriteRenderer> ().sprite = numberSpriteSub [0];
		}
		if (score > 0) {
			sign.GetComponent<SpriteRenderer> ().sprite = signSprite [0];
		} else {
			sign.GetComponent<SpriteRenderer> ().sprite = signSprite [1];
		}
		// Scores from 1 to 9 use the add set. Zero and negative scores use the subtract set at the
		// absolute value, so -3 shows numberSpriteSub[3], and 0 gets the second sign sprite.
		if (score > 0 && score < 10) {
			number.GetComponent<SpriteRenderer> ().sprite = numberSpriteAdd [Mathf.Abs (score)];
		} else {
			number.GetComponent<SpriteRenderer> ().sprite = numberSpriteSub [Mathf.Abs (score)];
		}
	}
}
