/*
 * Drives koala game 1 through host commands. Game1Test supplies the shared steps: start past the
 * countdown, wait for the three leaves, feed them in order, and force the timer out with a chosen
 * score. Game1Tests uses them to check the tutorial, the penalties, the koala's touch reaction and
 * the stars at time up, and GameMenuTests reuses the same steps.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>Koala game 1 played through its scene: Button_Play, the countdown, leaves dragged to the mouth.</summary>
	public abstract class Game1Test : GameTest {
		/// <summary>
		/// Takes the last non-null object with that name, so a copy created after an earlier one of
		/// the same name wins.
		/// </summary>
		protected static GameObject Get(string name) => Engine.Objects.Last(o => o != null && o.name == name);
		protected static int Score => GetScoreGame.scoreGame;
		/// <summary>
		/// Stays 0 while the tutorial runs untimed and goes negative as the timer runs; TimeUp
		/// moves it to -18 to end the game.
		/// </summary>
		protected static float Bar => Get("BarTime").transform.localPosition.x;

		/// <summary>Koala_game1 after the countdown; the tutorial already done unless asked for.</summary>
		protected void Begin(bool tutorial = false) {
			Start("Koala_game1");
			// Set before Play is clicked so the game reads the tutorial as done and starts a timed
			// round.
			if (!tutorial) PlayerPrefs.SetInt("indexTutorial", 1);
			Run("click Button_Play", "wait 5");
		}

		/// <summary>The leaves in the order they landed, once all three can be dragged.</summary>
		protected int[] Landed() {
			// Polls in 0.1 s steps for up to 10 s until the leaf spawner exists and reports its
			// leaves pulled.
			for (int i = 0; i < 100 && !(AppearLeaf.instante != null && AppearLeaf.instante.pulled); i++) Run("wait 0.1");
			return AppearLeaf.instante.rememberIndexLeaf.ToArray();
		}

		protected void Round() {
			foreach (int leaf in Landed()) Run($"drag {leaf} Mouth");
			Run("wait 0.6");
		}

		/// <summary>Ends the time bar with that score.</summary>
		protected void TimeUp(int score) {
			// Both the manager's score and the shown score are set, since the tests read each of
			// them.
			GameManagerKoalaGame1.instance.score = score;
			GetScoreGame.instance.UpdateScore(score);
			Get("BarTime").transform.localPosition = new Vector3(-18, 0, 0);
			Run("wait 0.1");
		}
	}

	public class Game1Tests : Game1Test {
		[Fact]
		public void TutorialRoundIsTakenBackThenTimedRoundsScore() {
			Begin(tutorial: true);
			Assert.True(Get("buttonSkip").activeSelf);
			Assert.False(Get("ButtonPause").activeSelf);
			Landed();
			Assert.True(Get("Index3(Clone)") != null && Get("Tutorial").activeSelf);
			// The tutorial round eats the leaves but scores nothing and sets indexTutorial to 1;
			// the next round scores 1.
			Round();
			Assert.True(Printed("sound eat"));
			Run("wait 0.5");
			Assert.Equal(1, PlayerPrefs.GetInt("indexTutorial"));
			Assert.Equal(0, Score);
			Assert.True(Get("ButtonPause").activeSelf);
			Assert.False(Get("buttonSkip").activeSelf);
			Round();
			Assert.Equal(1, Score);
			Assert.Equal(1, GameManagerKoalaGame1.instance.score);
			Assert.True(Bar < 0);
			NoException();
		}

		[Fact]
		public void TutorialHasNoTimerAndSkipEndsIt() {
			Begin(tutorial: true);
			Run("wait 3");
			Assert.Equal(0, Bar);
			Run("click buttonSkip", "wait 0.5");
			Assert.Equal(1, PlayerPrefs.GetInt("indexTutorial"));
			// Two scene lines mean skip reloaded the game scene.
			Assert.Equal(2, Count("scene Koala_game1"));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void WrongLeafOrDropOutsideCostsAPointNeverBelowZero(bool outside) {
			Begin();
			Round();
			Assert.Equal(1, Score);
			for (int i = 0; i < 2; i++) {
				int[] order = Landed();
				// Dragging the second leaf first breaks the landing order, and dragging the first
				// leaf to the background drops it outside the mouth. The first miss takes the
				// score from 1 to 0 and the second leaves it at 0.
				Run(outside ? $"drag {order[0]} Background" : $"drag {order[1]} Mouth");
				Assert.True(Printed("sound leafFall"));
				Run("wait 0.6");
				Assert.Equal(i + 1, Count("sound minusPoint"));
				Assert.Equal(0, Score);
				Assert.Equal(0, GameManagerKoalaGame1.instance.score);
			}
			Assert.True(Get("MinusPlus(Clone)") != null);
			Assert.True(Get("Index1(Clone)") != null);
			NoException();
		}

		[Fact]
		public void TouchingTheKoalaWakesIt() {
			Begin();
			Run("click Koala");
			Assert.True(Printed("anim Koala sleep_touch"));
			Run("wait 1.6");
			Assert.Equal("anim Koala Sleep", Lines.Last(l => l.StartsWith("anim Koala")));
		}

		[Theory]
		[InlineData(0, 0)]
		[InlineData(1, 1)]
		[InlineData(2, 1)]
		[InlineData(3, 2)]
		[InlineData(4, 2)]
		[InlineData(5, 3)]
		public void StarsAtTimeUp(int score, int stars) {
			Begin();
			// Stars: 0 gives 0 and the fail board, 1 to 2 give 1, 3 to 4 give 2, and 5 gives 3;
			// the interstitial shows either way.
			TimeUp(score);
			Assert.Equal(stars, EndGameAnimal.countStar);
			Run("wait 4");
			Assert.Equal(stars > 0, Printed("sound YouWin"));
			Assert.Equal(stars > 0, Printed("scene EndGameKoala1"));
			Assert.True(Printed("ad interstitial"));
			if (stars == 0) Assert.True(Get("Fail_Board").activeSelf);
			NoException();
		}
	}
}
