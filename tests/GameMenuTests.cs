/*
 * Checks the in-game boards through game 1, reusing Game1Test's start, round and time-up steps. It
 * covers the mission board that holds time at zero until Play, the pause board with its blurred
 * capture and sound toggle, and the fail board. It also covers the end scene that keeps the best
 * stars, the board texts in each language and the pressed-button effect. Exits are judged by the
 * last "scene" line printed.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>The in-game boards (mission, pause, fail) and the end scene, through game 1.</summary>
	public class GameMenuTests : Game1Test {
		[Fact]
		public void MissionBoardHoldsTimeUntilPlay() {
			Start("Koala_game1");
			Run("wait 1");
			Assert.Equal(0, Time.timeScale);
			Assert.False(Printed("sound 123Start"));
			Assert.False(Get("ButtonPause").activeSelf);
			Assert.True(Get("BlurTexture").activeSelf);
			// While the mission board is up, time is frozen, the pause button is hidden and the
			// blur camera draws at depth 0.5.
			Assert.Equal(0.5f, Get("BlurCamera").GetComponent<Camera>().depth);
			Run("click Button_Play", "wait 1");
			Assert.Equal(1, Time.timeScale);
			Assert.False(Get("MissionBoard").activeSelf || Get("BlurTexture").activeSelf);
			Assert.True(Get("ButtonPause").activeSelf && Printed("sound 123Start"));
			NoException();
		}

		[Theory]
		[InlineData(0, LanguageManager.LanguageGame.English, "Feed the koala 1 time", "Feed the koala 5 times", "en")]
		[InlineData(1, LanguageManager.LanguageGame.French, "Ramène le koala à la maison", "Ramasse 22 étoiles", "fr")]
		[InlineData(2, LanguageManager.LanguageGame.VietNamese, "Làm 1 cốc nước ép", "Làm 5 cốc nước ép", "vi")]
		public void MissionsAndLabelsOfTheGameInTheLanguage(int game, LanguageManager.LanguageGame language, string first, string third, string suffix) {
			Host.Setup();
			// Game index 0, 1 or 2 builds the UI for Koala_game1, 2 or 3; the language is set
			// after building and has taken effect by the end of the 0.1 s wait.
			Engine.Build(() => Scenes.GameUI(game, "Koala_game" + (game + 1)));
			LanguageManager.languageGame = language;
			Run("wait 0.1");
			Assert.Equal(first, Get("Mission1").GetComponent<TextMesh>().text);
			Assert.Equal(third, Get("Mission3").GetComponent<TextMesh>().text);
			foreach (string label in new[] { "LabelMission", "LabelPause", "LabelLose" })
				Assert.EndsWith("_" + suffix, Get(label).GetComponent<SpriteRenderer>().sprite.name);
		}

		[Fact]
		public void InstructionStartsPlayWithTheTutorialBackOn() {
			Start("Koala_game1");
			PlayerPrefs.SetInt("indexTutorial", 1);
			Run("click Button_Instruction", "wait 1");
			// Instruction sets the tutorial flag back to 0 and starts play at once.
			Assert.Equal(0, PlayerPrefs.GetInt("indexTutorial"));
			Assert.Equal(1, Time.timeScale);
			Assert.False(Get("MissionBoard").activeSelf);
		}

		[Fact]
		public void PauseFreezesTheGameAndPlayResumesIt() {
			Begin();
			Run("wait 1", "click ButtonPause");
			float bar = Bar;
			Assert.Equal(0, Time.timeScale);
			Assert.False(StartGame.startGame);
			Assert.True(Printed("sound MenuSound"));
			Assert.True(Get("BoardPause").activeInHierarchy && Get("BlurTexture").activeSelf);
			Assert.False(Get("BlurCamera").activeSelf);
			Run("wait 2");
			// The bar does not move while paused; after resuming it has moved further left.
			Assert.Equal(bar, Bar);
			Texture capture = Get("BlurTexture").GetComponent<Renderer>().material.mainTexture;
			Run("click ButtonPlay", "wait 1");
			Assert.True(StartGame.startGame);
			Assert.False(Get("MenuPause").activeSelf);
			Assert.True(Bar < bar);
			Round();
			Assert.Equal(1, Score);
			Run("click ButtonPause", "wait 0.1");
			// Each pause takes a fresh capture: the first pause's texture has been destroyed and a
			// new one is in place.
			Assert.True(capture == null && Get("BlurTexture").GetComponent<Renderer>().material.mainTexture != null);
			NoException();
		}

		[Fact]
		public void SoundButtonMutesAndUnmutes() {
			Begin();
			Run("click ButtonPause", "click ButtonSound");
			Assert.True(AudioManager.isMute);
			Assert.True(Get("SoundOff").GetComponent<SpriteRenderer>().enabled);
			Assert.False(Get("SoundOn").GetComponent<SpriteRenderer>().enabled);
			Run("click ButtonPlay", "wait 1");
			Lines.Clear();
			Round();
			Assert.Equal(1, Score);
			// While muted, a whole round still scores but prints no sound line.
			Assert.DoesNotContain(Lines, l => l.StartsWith("sound"));
			Run("click ButtonPause", "click ButtonSound");
			Assert.False(AudioManager.isMute);
			Assert.True(Get("SoundOn").GetComponent<SpriteRenderer>().enabled);
		}

		[Theory]
		[InlineData("mission", "Button_Quit", "LoadingScreen")]
		[InlineData("pause", "ButtonPower", "LoadingScreen")]
		[InlineData("pause", "ButtonReplay", "Koala_game1")]
		[InlineData("fail", "ButtonContinue", "LoadingScreen")]
		[InlineData("fail", "ButtonReturn", "Koala_game1")]
		public void BoardButtonsLeaveTheGame(string board, string button, string scene) {
			// Mission cases stay on the board without clicking Play. The other cases play first,
			// and fail cases end time with score 0 and wait 3.5 s for the fail board.
			if (board == "mission") Start("Koala_game1");
			else Begin();
			if (board == "pause") Run("click ButtonPause");
			if (board == "fail") {
				TimeUp(0);
				Run("wait 3.5");
				Assert.Equal("0", Get("ScoreFail").GetComponent<TextMesh>().text);
				Assert.False(Get("ButtonPause").activeSelf);
			}
			Lines.Clear();
			Run("click " + button, "wait 1");
			Assert.Equal("scene " + scene, Lines.Last(l => l.StartsWith("scene")));
			// Leaving to LoadingScreen also sets time running again and reaches MainMenu within 8
			// s.
			if (scene == "LoadingScreen") {
				Assert.Equal(1, Time.timeScale);
				Run("wait 8");
				Assert.True(Printed("scene MainMenu"));
			}
			NoException();
		}

		/// <summary>
		/// Expects the game scene to be started already, and clicks Play itself.
		/// </summary>
		void WinWith(int score) {
			Run("click Button_Play", "wait 5");
			TimeUp(score);
			Run("wait 2.5");
			Assert.True(Printed("scene EndGameKoala1"));
		}

		[Fact]
		public void WinIsKeptAsTheBestStarsInTheMenu() {
			Start("Koala_game1");
			PlayerPrefs.SetInt("indexTutorial", 1);
			// Score 5 gives Star3 and saves 3 under Save0. The later score of 1 shows Star1, but
			// Save0 stays 3, so the best is kept, and CountStar0 and the menu icon both show 3.
			WinWith(5);
			Run("wait 13");
			Assert.Equal("5", Get("ScoreComplete").GetComponent<TextMesh>().text);
			Assert.Equal("Star3", Get("BoardComplete").GetComponent<Animator>().CurrentState);
			Assert.Equal(3, Count("sound StarSound"));
			// laugh is heard twice, first and last.
			Assert.Equal(new[] { "laugh", "water", "fall", "fall2", "laugh" },
				Lines.Where(l => new[] { "sound laugh", "sound water", "sound fall", "sound fall2" }.Contains(l)).Select(l => l.Substring(6)));
			Assert.False(Get("MusicEndGame").activeSelf);
			Assert.Equal(3, PlayerPrefs.GetInt("Save0"));
			Run("click ButtonReturn", "wait 8");
			Assert.True(Printed("scene LoadingGame"));
			Lines.Clear();
			WinWith(1);
			Run("wait 5");
			Assert.Equal("Star1", Get("BoardComplete").GetComponent<Animator>().CurrentState);
			Assert.Equal(3, PlayerPrefs.GetInt("Save0"));
			Run("click ButtonContinue", "wait 10");
			Assert.True(Printed("scene LoadingScreen") && Printed("scene MainMenu"));
			Assert.Equal(3, PlayerPrefs.GetInt("CountStar0"));
			Assert.Equal(3, Get("IconGame1").GetComponentsInChildren<Transform>().Count(t => t.name == "Star(Clone)"));
			NoException();
		}

		[Fact]
		public void ButtonsSinkWhilePressedAndOneEffectLivesOn() {
			Start("Koala_game1");
			UIButtonEffect effect = Engine.Components<UIButtonEffect>().Single();
			// Pressing tints the button green and scales the effect object to 0.8; release brings
			// back white and a collider width of 1.5.
			Run("press Button_Play");
			GameObject play = Get("Button_Play");
			Assert.Equal(Color.green, play.GetComponent<SpriteRenderer>().color);
			Assert.Equal(0.8f, effect.newUI.transform.localScale.x, 3);
			Assert.True(Printed("sound ClickButton"));
			Run("release");
			Assert.Equal(Color.white, play.GetComponent<SpriteRenderer>().color);
			Assert.Equal(1.5f, play.GetComponent<BoxCollider>().size.x, 3);
			Run("wait 1", "click ButtonPause", "click ButtonReplay", "wait 1");
			Assert.Equal(2, Count("scene Koala_game1"));
			// The same effect instance remains after Replay reloads the scene.
			Assert.Same(effect, Engine.Components<UIButtonEffect>().Single());
		}
	}
}
