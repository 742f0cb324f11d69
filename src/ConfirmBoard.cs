using UnityEngine;

/// <summary>
/// The parents' confirm board. Whoever opens it sets Confirm to the action to run. ButtonSubmit
/// runs it only after the parent has typed the sum (ResetGame.isChecked); ButtonExitBoardConfirm
/// closes the board without running it. Clicks come from TouchManager on this object, as in UIControl.
/// </summary>
[RequireComponent (typeof(TouchManager))]
public class ConfirmBoard : MonoBehaviour {
	/// <summary>
	/// The action of the current opening. It is cleared when the board closes, so an action runs at
	/// most once and never for a later opening.
	/// </summary>
	public static System.Action Confirm;

	void OnDisable() {
		Confirm = null;
	}

	void OnMouseUp(GameObject button) {
		if (button.name == "ButtonSubmit") {
			// A wrong or missing answer leaves the board open.
			if (ResetGame.isChecked) {
				System.Action action = Confirm;
				// Closed first, so the board is gone even when the action fails.
				gameObject.SetActive(false);
				if (action != null) {
					action();
				}
			}
		} else if (button.name == "ButtonExitBoardConfirm") {
			gameObject.SetActive(false);
		}
	}
}
