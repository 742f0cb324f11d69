// Stand-in for the ad network's SDK, as GoogleMobileAdsControl uses it: showing an interstitial
// prints `ad interstitial` (what the screen would show). Nothing is loaded or fetched.
using UnityEngine;

public static class AdNetwork
{
	/// <summary>Shows a full-screen interstitial ad.</summary>
	public static void ShowInterstitial()
	{
		Engine.Print("ad interstitial");
	}
}
