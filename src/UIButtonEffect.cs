/*
 * Gives pressed buttons visual feedback. It receives OnMouseDown and OnMouseUp from the
 * TouchManager on the same object and acts by the button's tag when effect is true. ButtonSlide
 * and ButtonSetting swap child sprites and lower one or two children by 0.1 units on press.
 * UIButton and UIButtonMove shrink by subsidence and are tinted with down. The release handler
 * reverses each press change with inverse arithmetic, so presses and releases must come in pairs.
 */
using UnityEngine;

[AddComponentMenu("ButtonEffect")]
[RequireComponent (typeof(TouchManager))]
public class UIButtonEffect : MonoBehaviour {
	/// <summary>
	/// Static: once one instance has started, every later instance destroys itself and its newUI in
	/// Start.
	/// </summary>
	public static bool oneTime = false;

	/// <summary>
	/// When false, both handlers do nothing.
	/// </summary>
	public bool effect;
	/// <summary>
	/// The button's parent at press time; release puts the button back under it.
	/// </summary>
	GameObject parentUI;
	/// <summary>
	/// Doi tuong thay the
	/// </summary>
	public GameObject newUI;
	/// <summary>
	/// Kich thuoc UI
	/// </summary>
	Vector3 sizeRoot;
	/// <summary>
	/// Muc do thu nho
	/// </summary>
	[Range(0.1f,1f)]
	public float subsidence = 1;
	/// <summary>
	/// Mau sac khi an 
	/// </summary>
	public Color down = Color.green;

	void Start () {
		if (oneTime) {
			Destroy (gameObject);
			Destroy (newUI);
		} else {
			// Passing the component keeps its whole GameObject across scene loads.
			DontDestroyOnLoad (this);
			DontDestroyOnLoad (newUI);
			oneTime = true;
		}
	}

	void OnMouseDown (GameObject button) {
		if (effect && button.tag == "ButtonSlide") {
			AudioManager.audio.setActiveSoundAgain("ClickButton");

			if(button.transform.childCount > 0) {
				button.GetComponent<SpriteRenderer>().enabled = false;
				// Pressed look: the button's own sprite is hidden and its last child is shown;
				// release swaps them back.
				button.transform.GetChild(button.transform.childCount - 1).gameObject.SetActive(true);
			}

			// The child count picks whether the first one or two children sink 0.1 units; release
			// raises the same ones, so the count must be the same at release.
			if(button.transform.childCount == 2) {
				button.transform.GetChild(0).transform.position -= new Vector3 (0, 0.1f, 0);
			} else if(button.transform.childCount == 3) {
				button.transform.GetChild(0).gameObject.transform.position -= new Vector3 (0, 0.1f, 0);
				button.transform.GetChild(1).gameObject.transform.position -= new Vector3 (0, 0.1f, 0);
			}
		} else if (effect && button.tag == "ButtonSetting") {
			AudioManager.audio.setActiveSoundAgain("ClickButton");

			// Hides the second-to-last child while pressed, which needs at least two children.
			button.transform.GetChild(button.transform.childCount - 2).gameObject.SetActive(false);

			if(button.transform.childCount == 3) {
				button.transform.GetChild(0).transform.position -= new Vector3 (0, 0.1f, 0);
			} else if(button.transform.childCount == 4) {
				button.transform.GetChild(0).gameObject.transform.position -= new Vector3 (0, 0.1f, 0);
				button.transform.GetChild(1).gameObject.transform.position -= new Vector3 (0, 0.1f, 0);
			}
		} else if (effect && button.tag == "CharacterWhite") {
			print ("1");
		}
		if (effect && button.tag == "UIButton") {
			AudioManager.audio.setActiveSoundAgain("ClickButton");
			parentUI = button.transform.parent.gameObject;
			// newUI is moved onto the button, then placed under the button's old parent with that
			// world position and scale kept, and the button goes inside it, so scaling newUI
			// shrinks the button about its own position.
			if (!newUI.transform.IsChildOf(button.transform)) {
				newUI.transform.SetParent(button.transform);
			}
			newUI.transform.localPosition = Vector3.zero;
			newUI.transform.localScale = Vector3.one;
			newUI.transform.SetParent(parentUI.transform);

			button.transform.SetParent (newUI.transform);
			
			sizeRoot = newUI.transform.localScale;
			// Example with subsidence 0.8: the collider size is multiplied by 1.25 while the
			// wrapper is scaled by 0.8, so the collider's world size stays the same.
			button.GetComponent<BoxCollider>().size /= subsidence;
			newUI.transform.localScale *= subsidence;
			// Without a SpriteRenderer the color access throws, and the empty catch skips the
			// tint.
			try {
				button.GetComponent<SpriteRenderer>().color = down;
			} catch {
				
			}
		}
		if (effect && button.tag == "UIButtonMove") {
			AudioManager.audio.setActiveSoundAgain("ClickButton");
			button.GetComponent<BoxCollider>().size /= subsidence;
			button.transform.localScale *= subsidence;
			try {
				button.GetComponent<SpriteRenderer>().color = down;
			} catch {
				
			}
		}
	}

	void OnMouseUp (GameObject button) {
		if (effect && button.tag == "ButtonSlide") {

			if(button.transform.childCount > 0) {
				button.GetComponent<SpriteRenderer>().enabled = true;
				button.transform.GetChild(button.transform.childCount - 1).gameObject.SetActive(false);
			}
			
			if(button.transform.childCount == 2) {
				button.transform.GetChild(0).transform.position += new Vector3 (0, 0.1f, 0);
			} else if(button.transform.childCount == 3) {
				button.transform.GetChild(0).gameObject.transform.position += new Vector3 (0, 0.1f, 0);
				button.transform.GetChild(1).gameObject.transform.position += new Vector3 (0, 0.1f, 0);
			}
		} else if (effect && button.tag == "ButtonSetting") {

			button.transform.GetChild(button.transform.childCount - 2).gameObject.SetActive(true);
			
			if(button.transform.childCount == 3) {
				button.transform.GetChild(0).transform.position += new Vector3 (0, 0.1f, 0);
			} else if(button.transform.childCount == 4) {
				button.transform.GetChild(0).gameObject.transform.position += new Vector3 (0, 0.1f, 0);
				button.transform.GetChild(1).gameObject.transform.position += new Vector3 (0, 0.1f, 0);
			}
		} else if (effect && button.tag == "CharacterWhite") {
		}
		if (effect && button.tag == "UIButton") {
			// Reverses the press: the collider is multiplied by subsidence and the wrapper divided
			// by it, then the button returns to its saved parent and newUI is detached to the
			// scene root.
			button.GetComponent<BoxCollider>().size *= subsidence;
			newUI.transform.localScale /= subsidence;
			try {
				button.GetComponent<SpriteRenderer>().color = Color.white;
			} catch {
				
			}
			button.transform.SetParent(parentUI.transform);
			newUI.transform.SetParent(null);
		}
		if (effect && button.tag == "UIButtonMove") {
			button.GetComponent<BoxCollider>().size *= subsidence;
			button.transform.localScale /= subsidence;
			try {
				button.GetComponent<SpriteRenderer>().color = Color.white;
			} catch {
				
			}
		}
	}
}
