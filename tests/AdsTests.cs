/*
 * Drives the ad control and the main menu's settings panel through the host's script commands,
 * then checks what gets printed and what lands in PlayerPrefs. Each test sets up the host first.
 * MenuSettings loads MainMenu, builds the ad control and opens the settings panel by clicking
 * ButtonSetting before the test acts.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>Interstitials after their delay, and the remove-ads purchase through the menu's settings.</summary>
	public class AdsTests : GameTest {
		void Ads() => Engine.Build(() => Kit.Add<GoogleMobileAdsControl>(Kit.Obj("GoogleMobileAdsControl")));

		void MenuSettings(bool adsRemoved = false) {
			Host.Setup();
			if (adsRemoved) PlayerPrefs.SetInt("RemoveAds", 1);
			Engine.LoadSceneNow("MainMenu");
			Ads();
			Run("wait 0.5", "click ButtonSetting", "wait 0.1");
		}

		static bool Dimmed() {
			Transform button = GameObject.Find("NoAds").transform;
			// The float comparison is exact, so this passes only when each of NoAds' first three
			// children has its alpha set to exactly 0.2f.
			return Enumerable.Range(0, 3).All(i => button.GetChild(i).GetComponent<SpriteRenderer>().color.a == 0.2f);
		}

		[Fact]
		public void InterstitialComesAfterItsDelayOncePerCall() {
			Host.Setup();
			Ads();
			GoogleMobileAdsControl.instance.ShowAds(2);
			GoogleMobileAdsControl.instance.ShowAds(1);
			// The ShowAds(1) call is due at 1 s and the ShowAds(2) call at 2 s, so the check at
			// 1.9 s sees one interstitial and the check at 2.1 s sees both.
			Run("wait 1.9");
			Assert.Equal(1, Count("ad interstitial"));
			Run("wait 0.2");
			Assert.Equal(2, Count("ad interstitial"));
		}

		[Fact]
		public void UnpaidPurchaseAndRestoreAreRefusedAndAdsStay() {
			MenuSettings();
			Run("click NoAds", "click RestorePurchase");
			Assert.Equal(2, Count("store removeads refused"));
			Assert.False(PlayerPrefs.HasKey("RemoveAds"));
			Assert.False(Dimmed());
			GoogleMobileAdsControl.instance.ShowAds(0);
			Run("wait 0.1");
			Assert.True(Printed("ad interstitial"));
			NoException();
		}

		[Theory]
		[InlineData("NoAds")]
		[InlineData("RestorePurchase")]
		public void PaidProductDimsTheButtonAndStopsTheAds(string button) {
			MenuSettings();
			Store.MarkPaid("removeads");
			Run("click " + button);
			Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
			Assert.True(Dimmed());
			GoogleMobileAdsControl.instance.ShowAds(0);
			Run("wait 0.1");
			Assert.False(Printed("ad interstitial"));
		}

		[Fact]
		public void ButtonDimsItselfWhenAdsWereRemoved() {
			MenuSettings(adsRemoved: true);
			Assert.True(Dimmed());
		}
	}
}
