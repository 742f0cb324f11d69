/*
 * Plays koala game 3 through host commands. Play starts the scene with or without the tutorial
 * flag, Pull clicks the eight leaves, and Round adds the wait for the cover, the held button and
 * the wait for the next round. The tests count "sound" lines and read GM_Koala_3's score and
 * GetScoreGame to check scoring, penalties, the idle hint and the end of time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>Koala game 3: eight leaves pulled, the blender button held until the bar fills, tutorial, timer, stars.</summary>
	public class Game3Tests : GameTest {
		void Play(bool tutorialDone) {
			Start("Koala_game3");
			// Game 3 keeps its flag under "tutorial", not under game 1's "indexTutorial".
			if (tutorialDone) PlayerPrefs.SetInt("tutorial", 1);
			Run("click Button_Play", "wait 5");
		}

		void Pull() => Run(Enumerable.Range(1, 8).Select(i => "click Leaf" + i).ToArray());

		/// <summary>Pulls the eight leaves, waits for the cover, holds the button, lets the round come back.</summary>
		void Round(float hold) {
			Pull();
			// A 3 s hold fills the bar, while a 0.5 s hold releases too early.
			Run("wait 3", "press button", "wait " + hold, "release", "wait 4");
		}

		static bool Shown(string name) => GameObject.Find(name) != null;

		[Fact]
		public void TutorialRoundShowsTheHandsFillsTheBarAndTakesItsPointBack() {
			Play(false);
			Assert.True(Shown("buttonSkip"));
			Assert.False(Shown("ButtonPause"));
			Pull();
			Run("wait 6");
			Assert.Equal("Press", GameObject.Find("Hand").GetComponent<Animator>().CurrentState);
			Assert.True(GameObject.Find("ImageUITime").GetComponent<UnityEngine.UI.Image>().fillAmount >= 0.95f);
			// In the tutorial the round plays the eat sound but takes its point back, leaving the
			// score at 0 and the flag at 1.
			Run("press button", "wait 2", "release", "wait 5");
			Assert.Equal(1, Count("sound eatPoint"));
			Assert.Equal(0, Count("sound minusPoint"));
			Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));
			Assert.Equal(0, GM_Koala_3.instate.score);
			Assert.Equal(0, GetScoreGame.scoreGame);
			Assert.True(Shown("ButtonPause"));
			Assert.False(Shown("buttonSkip"));
			NoException();
		}

		[Fact]
		public void SkipEndsTheTutorialAndReloads() {
			Play(false);
			Run("click buttonSkip");
			Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));
			Assert.Equal(2, Count("scene Koala_game3"));
		}

		[Fact]
		public void TimedRoundScoresAFullBarAndPutsTheLeavesBack() {
			Play(true);
			Round(3);
			Assert.Contains("sound pullLeaf", Lines);
			Assert.Contains("anim Blender run", Lines);
			Assert.Contains("anim Cup1 cup_in", Lines);
			Assert.Equal(1, GM_Koala_3.instate.score);
			Assert.Equal("1", GameObject.Find("ScoreText").GetComponent<TextMesh>().text);
			Assert.True(GameObject.Find("BarTime").transform.localPosition.x < -2);
			GameObject leaf = GameObject.Find("Leaf3");
			Assert.True(leaf.GetComponent<Rigidbody>().isKinematic);
			// After scoring, the leaf is back on its rest point and kinematic again.
			Assert.Equal(GameObject.Find("LeafRest3").transform.position, leaf.transform.position);
			NoException();
		}

		[Fact]
		public void EarlyReleaseTakesAPointButNeverBelowZero() {
			Play(true);
			Round(3);
			// Trace: the score is 1 after the full hold, 0 after the first early release, and
			// still 0 after the second, though each early release plays minusPoint.
			Round(0.5f);
			Assert.Equal(1, Count("sound minusPoint"));
			Assert.Equal(0, GM_Koala_3.instate.score);
			Round(0.5f);
			Assert.Equal(2, Count("sound minusPoint"));
			Assert.Equal(0, GM_Koala_3.instate.score);
			Assert.Equal(0, GetScoreGame.scoreGame);
			Round(3);
			Assert.Equal(1, GM_Koala_3.instate.score);
		}

		[Fact]
		public void WaitingWithoutPressingShowsThePressHint() {
			Play(true);
			Pull();
			Run("wait 3");
			// The hint is absent 3 s after pulling and up 2 s later; pressing the button removes
			// it.
			Assert.False(Shown("TutorialWaitTime"));
			Run("wait 2");
			Assert.True(Shown("TutorialWaitTime"));
			Assert.Equal("Press", GameObject.Find("Hand").GetComponent<Animator>().CurrentState);
			Run("press button", "wait 0.1");
			Assert.False(Shown("TutorialWaitTime"));
		}

		[Theory]
		[InlineData(0, 0)]
		[InlineData(1, 1)]
		[InlineData(2, 1)]
		[InlineData(3, 2)]
		[InlineData(4, 2)]
		[InlineData(5, 3)]
		public void TimeUpGivesStarsByScoreAndWinsOrFails(int score, int stars) {
			Play(true);
			GM_Koala_3.instate.score = score;
			// Time runs out between 59 s and 60.1 s after the countdown. The star table matches
			// game 1, and zero stars leaves the fail board up without the end scene.
			Run("wait 59");
			Assert.Null(GameObject.Find("MenuComplete"));
			Run("wait 1.1");
			Assert.NotNull(GameObject.Find("MenuComplete"));
			Assert.Equal(stars, EndGameAnimal.countStar);
			Run("wait 3.5");
			if (stars > 0) Assert.True(Printed("ad interstitial") && Printed("scene EndGameKoala3"));
			else Assert.True(Shown("Fail_Board") && !Printed("scene EndGameKoala3"));
			NoException();
		}
	}
}
