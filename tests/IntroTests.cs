/*
 * Runs the four intro scenes and checks their timing, the animals' touch reactions and the skip
 * button. It also checks the background pictures that replace the scene art when files with those
 * names exist in the working folder.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>The intro cinematic: Intro_1 to Intro_4 on to the menu, the animals' touches, skip, the pictures on disk.</summary>
	public class IntroTests : GameTest {
		static Sprite Background() => GameObject.Find("Background").GetComponent<SpriteRenderer>().sprite;

		[Fact]
		public void IntroPlaysOnToTheMainMenuByTimeAlone() {
			Start("Intro_1");
			Run("wait 19.5");
			Assert.Equal("Change", GameObject.Find("BlackBG").GetComponent<Animator>().CurrentState);
			Run("wait 33");
			// The expected size is 5.9 × (854 / 480) ÷ (width / height); it gives 5.9 exactly at
			// 854×480 and grows as the screen gets narrower.
			Assert.Equal(5.9f * 854 * Screen.height / (480f * Screen.width), GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize, 3);
			Run("wait 20");
			// About 72.5 s without input take the intro from Intro_1 through to MainMenu.
			Assert.Equal(new[] { "Intro_1", "Intro_2", "Intro_3", "Intro_4", "LoadingScreen", "MainMenu" },
				Lines.Where(l => l.StartsWith("scene ")).Select(l => l.Substring(6)));
			NoException();
		}

		[Fact]
		public void AnAnimalReactsToATouchOnlyAfterTheCameraPanAndSkipShowsAtFiveSeconds() {
			Start("Intro_1");
			Run("wait 3", "click Koala");
			Assert.Equal(1, Count("anim Koala intro_touch"));
			// The skip button is absent at 3 s and present by 8 s.
			Assert.Null(GameObject.Find("ButtonSkip"));
			Run("wait 5", "click Koala");
			Assert.Equal(2, Count("anim Koala intro_touch"));
			Run("click ButtonSkip", "wait 0.1");
			Assert.True(Printed("scene LoadingScreen"));
		}

		[Fact]
		public void Intro4SkipIsInTheLanguageAndLeavesAtOnce() {
			Start("Intro_4");
			LanguageManager.languageGame = LanguageManager.LanguageGame.French;
			// A language set after the scene starts still reaches the skip sprite within 0.5 s.
			Run("wait 0.5");
			Assert.Equal("skip_fr", GameObject.Find("ButtonSkip").GetComponent<SpriteRenderer>().sprite.name);
			Run("click ButtonSkip", "wait 0.1");
			Assert.True(Printed("scene LoadingScreen"));
		}

		[Fact]
		public void BackgroundsComeFromPictureFilesWhenThere() {
			Start("Intro_1");
			Run("wait 0.1");
			Assert.Equal("intro1_background", Background().name);
			File.WriteAllBytes("BGScene1.png", MoreGameTests.Png(1920, 1080));
			File.WriteAllBytes("BGScene4.jpg", new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 17, 8, 3, 132, 6, 64 });
			// The finally block deletes both files so that later tests get the scenes' own art.
			try {
				Start("Intro_1");
				Run("wait 0.1");
				// Each scene's background takes the size of the picture file written for it.
				Assert.Equal((1920, 1080), (Background().texture.width, Background().texture.height));
				Start("Intro_4");
				Run("wait 0.1");
				Assert.Equal((1600, 900), (Background().texture.width, Background().texture.height));
			} finally {
				File.Delete("BGScene1.png");
				File.Delete("BGScene4.jpg");
			}
		}
	}
}
