using UnityEngine;

/// <summary>
/// Shows interstitial ads through the ad network. The first one made is kept across scene loads;
/// any later one removes itself.
/// </summary>
public class GoogleMobileAdsControl : MonoBehaviour {
	public static GoogleMobileAdsControl instance;

	void Awake() {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else if (instance != this) {
			Destroy(this);
		}
	}

	/// <summary>
	/// One interstitial after delay seconds of scaled time, unless ads were removed by then.
	/// </summary>
	public void ShowAds(float delay) {
		Invoke("ShowInterstitial", delay);
	}

	void ShowInterstitial() {
		if (PlayerPrefs.GetInt("RemoveAds") == 1) {
			return;
		}
		AdNetwork.ShowInterstitial();
	}
}
