using UnityEngine;

/// <summary>
/// In-app purchase of "remove ads", through the app store. Lives in scene 0 and is kept across
/// scene loads; a copy from a later load of scene 0 removes itself.
/// </summary>
public class Purchaser : MonoBehaviour {
	public static Purchaser instance;

	const string productRemoveAds = "removeads";

	void Awake() {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else if (instance != this) {
			Destroy(this);
		}
	}

	public void BuyRemoveAds() {
		if (Store.Purchase(productRemoveAds)) {
			RemoveAds();
		}
	}

	public void RestorePurchases() {
		if (Store.Restore(productRemoveAds)) {
			RemoveAds();
		}
	}

	/// <summary>
	/// GoogleMobileAdsControl reads the key before each ad; the menu's NoAds button, when shown,
	/// is dimmed at once (it dims itself on Start in later scenes).
	/// </summary>
	void RemoveAds() {
		PlayerPrefs.SetInt("RemoveAds", 1);
		ButtonNoAds button = FindObjectOfType<ButtonNoAds>();
		if (button != null) {
			button.BlurButton();
		}
	}
}
