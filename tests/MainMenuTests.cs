/*
 * Drives the main menu scene through host commands. Menu stores PlayerPrefs values before loading
 * MainMenu so the scene starts with them. The slider's x position reads out the carousel page: 0,
 * -15 and -30 for the first three pages. Tests cover page turns, character touches, icons that
 * load games through LoadingGame, stars, medals, locks, the settings board, mute, language, the
 * background loaders, and the reset behind the parents' sum.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>The main menu: carousel, game icons, stars and locks, settings, reset behind the parents' sum.</summary>
	public class MainMenuTests : GameTest {
		void Menu(params (string key, int value)[] prefs) {
			Host.Setup();
			foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
			Engine.LoadSceneNow("MainMenu");
			Run("wait 1");
		}

		/// <summary>
		/// Unlike Game1Test.Get, this takes the first match and does not skip null entries.
		/// </summary>
		static GameObject Get(string name) => Engine.Objects.First(o => o.name == name);
		static float SliderX => Get("SLIDER").transform.position.x;

		[Fact]
		public void SwipeTurnsOnePageAndTheNewCharacterWaves() {
			Menu();
			Run("swipe -500 0", "wait 1");
			// A 500 px swipe left turns exactly one page, to -15, brings in the bear and plays its
			// wave.
			Assert.Equal(-15, SliderX, 2);
			Assert.True(Printed("sound SoundSlider") && Printed("sound Menu_character_board_in") && Printed("sound BearWaving"));
			Assert.True(Get("MenuBear").activeSelf);
			Assert.False(Get("MenuRabbit").activeSelf);
			NoException();
		}

		[Theory]
		[InlineData(-190, 0)]
		[InlineData(-250, -15)]
		[InlineData(300, 0)]
		public void SlowSwipeOfFourUnitsOrLessSnapsBackAndAFlingTurnsAPage(float pixels, float page) {
			// -190 px snaps back to page 0, -250 px turns to -15, and +300 px on the first page
			// stays at 0.
			Menu();
			Run("swipe " + pixels, "wait 1");
			Assert.Equal(page, SliderX, 2);
		}

		[Fact]
		public void ArrowButtonsMoveOnePageWithinTheCarousel() {
			Menu();
			Run("click ButtonNextSlide", "wait 1", "click ButtonNextSlide", "wait 1");
			Assert.Equal(-30, SliderX, 2);
			Run("click ButtonNextSlide", "wait 1");
			// A third Next on the last page leaves the slider at -30.
			Assert.Equal(-30, SliderX, 2);
			Run("click ButtonPreviewSlide", "wait 1");
			Assert.Equal(-15, SliderX, 2);
			Assert.True(Printed("sound FoxWaving"));
		}

		[Fact]
		public void TouchedCharacterPlaysATouchAndReturnsToIdle() {
			Menu();
			Run("click Rabbit");
			// Substring(12) drops "anim Rabbit ", which is 12 characters, leaving the animation
			// name.
			string touch = Lines.Single(l => l.StartsWith("anim Rabbit ")).Substring(12);
			Assert.Contains(touch, new[] { "character_menu_touched01", "character_menu_touched02" });
			// The digit that ends the animation name picks the sound, so touched02 pairs with
			// RabbitTouch02.
			Assert.True(Printed("sound RabbitTouch0" + touch[^1]));
			Run("wait 1.5");
			Assert.Equal("anim Rabbit character_menu_idle", Lines.Last(l => l.StartsWith("anim Rabbit")));
		}

		[Fact]
		public void TappedIconLoadsItsGameThroughLoadingGame() {
			Menu();
			Run("click IconGame2", "wait 10");
			Assert.True(Printed("scene LoadingGame"));
			Assert.True(Printed("scene Koala_game2"));
			NoException();
		}

		[Fact]
		public void SwipeStartedOnAnIconLoadsNothing() {
			Menu();
			// The drag ends on another icon, yet neither game loads.
			Run("drag IconGame1 IconGame2", "wait 2");
			Assert.False(Printed("scene LoadingGame"));
		}

		[Fact]
		public void SavedStarsShowWithMedalAtTwoAndBadgeAtThree() {
			Menu(("CountStar0", 3), ("CountStar1", 2), ("CountStar2", 1));
			Run("wait 3");
			for (int g = 0; g < 3; g++) {
				Transform icon = Get("IconGame" + (g + 1)).transform;
				Assert.Equal(3 - g, Enumerable.Range(0, icon.childCount).Count(i => icon.GetChild(i).name == "Star(Clone)"));
				// Child 0 is the medal, shown for two or more stars; its own child is the badge,
				// shown only at three.
				Assert.Equal(g < 2, icon.GetChild(0).gameObject.activeSelf);
				Assert.Equal(g == 0, icon.GetChild(0).GetChild(0).gameObject.activeSelf);
			}
		}

		[Fact]
		public void FiveStarsSlideToTheBearAndOpenItsLock() {
			Host.Setup();
			PlayerPrefs.SetInt("CountStar0", 3);
			PlayerPrefs.SetInt("CountStar1", 1);
			SaveStar.countStar[1] = 2; // the second star just won in game 2 pops before the slide
			Engine.LoadSceneNow("MainMenu");
			Run("wait 1");
			// IconGame4 stays hidden until the slide reaches game 2 and its second star lands.
			// That makes 3 + 2 = 5 stars, saves UnLock1 and shows the icon at full scale.
			Assert.False(Get("IconGame4").activeSelf);
			Run("wait 7");
			Assert.Equal(-15, SliderX, 2);
			Transform icon = Get("IconGame2").transform;
			Assert.Equal(2, Enumerable.Range(0, icon.childCount).Count(i => icon.GetChild(i).name == "Star(Clone)"));
			Assert.Equal(1, PlayerPrefs.GetInt("UnLock1"));
			Assert.True(Get("IconGame4").activeSelf);
			Assert.Equal(Vector3.one, Get("IconGame4").transform.localScale);
			NoException();
		}

		[Fact]
		public void LockShakesWhileTooFewStarsAndTheFoxNeedsFifteen() {
			// Nine stars with UnLock1 already set are short of the fifteen the fox's lock needs.
			Menu(("CountStar0", 3), ("CountStar1", 3), ("CountStar2", 3), ("UnLock1", 1));
			Run("wait 1");
			Assert.Equal(0, SliderX, 2);
			Run("click ButtonNextSlide", "wait 1", "click ButtonNextSlide", "wait 3");
			Vector3 rest = Get("MenuFox").transform.localPosition;
			Run("press Lock2");
			Run("wait 0.1");
			// Pressing the lock shakes the fox off its rest position; release returns it, leaving
			// UnLock2 at 0 and IconGame7 hidden.
			Assert.NotEqual(rest, Get("MenuFox").transform.localPosition);
			Run("release", "wait 1");
			Assert.Equal(rest, Get("MenuFox").transform.localPosition);
			Assert.Equal(0, PlayerPrefs.GetInt("UnLock2"));
			Assert.False(Get("IconGame7").activeSelf);
		}

		[Fact]
		public void SettingsBoardTakesTheTouchesUntilItCloses() {
			Menu();
			// While the settings board is open, the icon tap loads nothing; after its close
			// animation the board is inactive and taps reach the icons again.
			Run("click ButtonSetting", "click IconGame1", "wait 1");
			Assert.True(Get("MenuSetting").activeSelf);
			Assert.False(Printed("scene LoadingGame"));
			Run("click ButtonExitt");
			Assert.Equal("Close", Get("MenuSetting").GetComponent<Animator>().CurrentState);
			Run("wait 0.6");
			Assert.False(Get("MenuSetting").activeSelf);
			Run("click IconGame1", "wait 1");
			Assert.True(Printed("scene LoadingGame"));
		}

		[Fact]
		public void MuteSwapsItsIconsAndSilencesTheMenu() {
			Menu();
			Assert.False(Get("IconSoundOff").activeSelf);
			Run("click ButtonSetting", "click R_T_Button1", "click ButtonExitt", "wait 1");
			Assert.True(Get("IconSoundOff").activeSelf && !Get("IconSoundOn").activeSelf);
			// Only lines printed after this count are checked, so sounds from before muting do not
			// count.
			int heard = Lines.Count;
			Run("swipe -500 0", "wait 1", "click Bear", "wait 1");
			Assert.DoesNotContain(Lines.Skip(heard), l => l.StartsWith("sound"));
			Run("click ButtonSetting", "click R_T_Button1");
			Assert.False(AudioManager.isMute);
			Assert.True(Get("IconSoundOn").activeSelf && !Get("IconSoundOff").activeSelf);
		}

		[Fact]
		public void LanguageButtonGoesEnglishVietnameseFrench() {
			Menu();
			Object.Instantiate(Get("LanguageManager"));
			Run("click ButtonSetting");
			foreach (string lang in new[] { "vi", "fr", "en" }) {
				Run("click L_T_Button1");
				// Each click steps the language: Vietnamese is stored as 2, French as 1 and
				// English as 0, and every listed menu sprite swaps to the matching suffix.
				Assert.Equal(lang == "vi" ? 2 : lang == "fr" ? 1 : 0, PlayerPrefs.GetInt("GameLanguage"));
				foreach (var (obj, art) in new[] { ("IconLanguage", "icon_language"), ("GameName", "game_name"), ("ButtonSetting", "button_setting"),
					("ButtonForParent", "button_for_parent"), ("ButtonMoreGame", "button_more_game"), ("Ribbon", "ribbon"), ("TextConfirm", "text_confirm"), ("ButtonSubmit", "button_submit") })
					Assert.Equal(art + "_" + lang, Get(obj).GetComponent<SpriteRenderer>().sprite.name);
			}
		}

		[Theory]
		[InlineData(typeof(LoadImageFormStreamingAssets), typeof(LoadImagieStreamingAssets))]
		[InlineData(typeof(LoadImagieStreamingAssets), typeof(LoadImageFormStreamingAssets))]
		public void BackgroundComesFromItsPictureInStreamingAssets(System.Type loader, System.Type other) {
			string picture = System.IO.Path.Combine(Application.streamingAssetsPath, "menu_background.png");
			System.IO.File.WriteAllBytes(picture, MoreGameTests.Png(1280, 720));
			try {
				Host.Setup();
				Engine.LoadSceneNow("MainMenu");
				((Behaviour)Get("Background").GetComponent(other)).enabled = false;
				Assert.NotNull(Get("Background").GetComponent(loader));
				Run("wait 0.1");
				Assert.Equal(1280, Get("Background").GetComponent<SpriteRenderer>().sprite.texture.width);
			} finally {
				// Deleting the picture keeps it out of later tests.
				System.IO.File.Delete(picture);
			}
		}

		[Fact]
		public void BoardButtonsOpenAndCloseTheirBoards() {
			Menu();
			Run("click ButtonForParent");
			Assert.True(Get("BoardForParent").activeSelf);
			Run("click ButtonExitForParent", "click ButtonSetting", "click R_B_Button1");
			Assert.False(Get("BoardForParent").activeSelf);
			Assert.True(Get("BoardComingSoon").activeInHierarchy);
			Run("click ButtonExitBoardComingSoon");
			Assert.False(Get("BoardComingSoon").activeSelf);
			Run("click ButtonExitt", "wait 1", "click ButtonCinematic", "wait 0.1");
			Assert.True(Printed("scene Intro_1"));
			// Menu loads the menu again, since the cinematic button left the menu scene.
			Menu();
			Run("click ButtonMoreGame", "wait 0.1");
			Assert.True(Printed("scene MoreGame"));
		}

		/// <summary>
		/// Parses the question the same way as the confirm board tests, summing the numbers before
		/// '='.
		/// </summary>
		int Answer() => GameObject.Find("SumQuestion").GetComponent<TextMesh>().text.Split('=')[0].Split('+').Sum(n => int.Parse(n.Trim()));

		[Fact]
		public void ResetNeedsTheRightSumThenClearsEverythingAndRestarts() {
			Menu(("CountStar0", 3), ("GameLanguage", 1));
			Run("click ButtonSetting", "click L_B_Button1", "wait 0.5");
			Run("click SumQuestion", "type " + (Answer() + 1), "click ButtonSubmit", "wait 0.5");
			// A wrong answer keeps the board up and leaves the saved stars alone.
			Assert.True(Get("BoardConfirm").activeSelf);
			Assert.Equal(3, PlayerPrefs.GetInt("CountStar0"));
			Run("click SumQuestion", "type " + Answer(), "click ButtonSubmit");
			// The right answer clears every PlayerPrefs entry, the language included, and restarts
			// at LoadingScreen.
			Assert.Empty(PlayerPrefs.Entries);
			Assert.True(Printed("scene LoadingScreen"));
			NoException();
		}
	}
}
