/*
 * Plays koala game 2 in real time through host commands, so each timed wait and held key brings
 * the koala to a star, branch, creeper or pine nut at a known moment of the climb. The tests read
 * the koala's controller, the balloon count on GM_Koala_2 and the koala's Rigidbody2D velocity to
 * see what each hit did. StarsFollowTheScoreAtTheEnd instead sets the score and the end flag
 * directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>Koala game 2: the flight up the tree on three balloons, steered with the arrow keys.</summary>
	public class Game2Tests : GameTest {
		// Out to the first three stars at the sides and back to the middle each time, between the branches.
		static readonly string[] sideStars = { "click Button_Play", "wait 15.2", "key LEFT 0.9", "key RIGHT 0.9", "wait 1.4",
			"key RIGHT 0.9", "key LEFT 0.9", "key LEFT 0.9", "key RIGHT 0.9" };

		static Vector2 KoalaVelocity => KoalaController.instate.GetComponent<Rigidbody2D>().velocity;

		[Fact]
		public void SteeringToTheSideStarsReachesTheHouseWithThreeStars() {
			Start("Koala_game2");
			Run(sideStars);
			Run("wait 25.5");
			Assert.True(Printed("anim Koala Victory") && Printed("sound YouWin"));
			// The route collects 22 stars and keeps all three balloons, which gives three stars;
			// the interstitial only follows 3 s later.
			Assert.Equal(3, GM_Koala_2.countBalloon);
			Assert.Equal(22, KoalaController.instate.score);
			Assert.Equal(3, EndGameAnimal.countStar);
			Assert.False(Printed("ad interstitial"));
			Run("wait 3");
			Assert.True(Printed("ad interstitial") && Printed("scene EndGameKoala2"));
			NoException();
		}

		[Fact]
		public void HoldingAKeyIntoTheBranchesFallsOnTheFailBoard() {
			Start("Koala_game2");
			// Holding right for 6 s runs the koala into the branches until all three balloons are
			// gone.
			Run("click Button_Play", "wait 9", "key RIGHT 6", "wait 2");
			Assert.Equal(0, GM_Koala_2.countBalloon);
			Assert.True(Printed("anim Koala pop3") && Printed("sound fallKoala"));
			Assert.False(KoalaController.instate.GetComponent<MeshRenderer>().enabled);
			Assert.NotNull(GameObject.Find("Fail_Board"));
			Run("wait 4");
			Assert.Equal(1, Count("ad interstitial"));
			Assert.False(Printed("anim Koala Victory"));
			NoException();
		}

		[Fact]
		public void TiltSteersTheKoalaAndItsBalloonsFollow() {
			Start("Koala_game2");
			Run("click Button_Play", "wait 12");
			float x = KoalaController.instate.transform.position.x;
			Run("tilt 0.3", "wait 0.3");
			Assert.True(KoalaController.instate.transform.position.x > x);
			Assert.All(AnimationBalloon.instante.balloonObjects, b => Assert.True(b.GetComponent<Rigidbody2D>().velocity.x > 0));
		}

		[Fact]
		public void StarsFollowTheScoreAtTheEnd() {
			Start("Koala_game2");
			Run("wait 0.1");
			// Here 0 to 14 gives one star, 15 to 21 two and 22 three; setting checkComplete on
			// each pass makes the end run again with the new score.
			foreach (var (score, stars) in new[] { (0, 1), (14, 1), (15, 2), (21, 2), (22, 3) }) {
				KoalaController.instate.score = score;
				KoalaController.instate.checkComplete = true;
				Run("wait 0.1");
				Assert.Equal(stars, EndGameAnimal.countStar);
			}
		}

		[Fact]
		public void ABranchBurstsABalloonAndALooseOneIsTiedOnAgain() {
			Start("Koala_game2");
			Run("click Button_Play", "wait 24", "key RIGHT 1.3", "key LEFT 0.6", "wait 1");
			Assert.Equal(2, GM_Koala_2.countBalloon);
			Assert.True(Printed("sound ballBust") && Printed("anim BalloonBreak break"));
			Assert.True(KoalaVelocity.x < 0);
			Transform koala = KoalaController.instate.transform;
			// The burst-off balloon is the one reparented under GM_Koala_2, floating above the
			// koala with its string hidden.
			GameObject loose = AnimationBalloon.instante.balloonObjects.Single(b => b.transform.parent == GM_Koala_2.instate.transform);
			Assert.True(loose.activeSelf && loose.transform.position.y > koala.position.y);
			Assert.False(loose.GetComponent<LineRenderer>().enabled);

			// Moving it one unit above the koala ties it on again: its parent's parent becomes the
			// koala and its string shows.
			loose.transform.position = koala.position + new Vector3(0, 1, 0);
			Run("wait 0.1");
			Assert.Equal(3, GM_Koala_2.countBalloon);
			Assert.Same(koala, loose.transform.parent.parent);
			Assert.True(loose.GetComponent<LineRenderer>().enabled);
		}

		[Fact]
		public void AStarScoresOneWithItsParticleGoneASecondLater() {
			Start("Koala_game2");
			Run("click Button_Play", "wait 10.7");
			Assert.Equal(1, GetScoreGame.scoreGame);
			Assert.Equal(1, KoalaController.instate.score);
			Assert.Equal("1", GameObject.Find("ScoreText").GetComponent<TextMesh>().text);
			Assert.True(Printed("sound eatPoint"));
			GameObject particle = GameObject.Find("StarParticle(Clone)");
			Assert.NotNull(particle);
			Run("wait 1");
			// Compared with == null, so the destroyed particle counts as gone.
			Assert.True(particle == null);
		}

		[Fact]
		public void TheCreeperClimbsWithTheKoalaAndBurstsABalloonWithoutAPush() {
			Start("Koala_game2");
			Run("click Button_Play", "wait 23.2", "key LEFT 0.6");
			Assert.Equal(new Vector3(-5, 40, 0), GameObject.Find("Creeper").transform.position);
			Assert.Equal(new Vector3(-6.5f, 35, 0), GameObject.Find("Chipmunk").transform.position);
			Assert.Equal(2, GM_Koala_2.countBalloon);
			Assert.True(Printed("sound ballBust"));
			// Unlike a branch, the creeper's burst leaves the koala without any push.
			Assert.Equal(Vector2.zero, KoalaVelocity);
		}

		[Fact]
		public void APineNutOnABalloonPushesTheKoalaAwayFromTheChipmunk() {
			Start("Koala_game2");
			Run("click Button_Play", "wait 16.2", "key RIGHT 0.6");
			Assert.True(Printed("sound heyYa") && Printed("sound throw"));
			// The push is half a unit per second to the left.
			Assert.Equal(new Vector2(-0.5f, 0), KoalaVelocity);
		}
	}
}
