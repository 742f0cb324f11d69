/*
 * Sits on a balloon and reacts to what it hits. A branch bursts the balloon and knocks both it and
 * the koala sideways and down. A pine nut pushes them horizontally away from the chipmunk, a box
 * creeper bursts the balloon outright, a star adds a point, and the house stops the flight and
 * hides all balloons. A burst plays a break animation on the skeleton and retires the balloon,
 * respawning it higher while the koala is below y 70. It then lowers GM_Koala_2.countBalloon and
 * calls AnimationBalloon.CheckFail.
 */
using UnityEngine;

public class ControllerBalloon : MonoBehaviour
{
	public SkeletonAnimation skeletonBalloon;
	/// <summary>
	/// Horizontal push from a pine nut, signed so it points away from the chipmunk's side.
	/// </summary>
	float FPushBalloon;
	/// <summary>
	/// Every instance assigns itself here in Start, so with several balloons this holds the last
	/// one to start.
	/// </summary>
	public static ControllerBalloon instante;

	void Start ()
	{
		instante = this;
	}

	/// <summary>
	/// Trigger contacts only check for branches. Solid collisions, which begin once CreateBalloon
	/// clears isTrigger, also handle enemies, stars and the house.
	/// </summary>
	void OnTriggerEnter2D (Collider2D coll)
	{
		BustBalloon2 (coll);

	}

	void OnCollisionEnter2D (Collision2D coll)
	{
		BustBalloon (coll);
		EnemyContact (coll);
		EndGameAnimation (coll);
	}

	void BustBalloon (Collision2D coll)
	{
		// An enabled LineRenderer marks a balloon that is still attached. AnimationBalloonBust
		// disables it, so each balloon bursts only once.
		if (coll.gameObject.tag == "branch" && gameObject.GetComponent<LineRenderer> ().enabled == true) {
			KoalaController.instate.speedFly = 1f;
			// speedBust grows with the balloon's distance from x = 0 and is negated when the
			// branch is on the right, so the knockback points away from the branch. Example: with
			// the balloon at x -1.5 and the branch at x 3, speedBust is -3.5 and speedBust2 is 3,
			// giving an x velocity of -3.5 * fReBound / 3.
			KoalaController.instate.speedBust = Mathf.Abs (gameObject.transform.position.x) + 2;
			KoalaController.instate.speedBust2 = Mathf.Abs (coll.gameObject.transform.position.x);
			if (coll.gameObject.transform.position.x > 0) {
				KoalaController.instate.speedBust = -KoalaController.instate.speedBust;
			}
			// The balloon and the koala get the same velocity, so they travel together.
			gameObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (KoalaController.instate.speedBust * KoalaController.instate.fReBound / KoalaController.instate.speedBust2, -KoalaController.instate.fReBoundy);
			KoalaController.instate.GetComponent<Rigidbody2D> ().velocity = new Vector2 (KoalaController.instate.speedBust * KoalaController.instate.fReBound / KoalaController.instate.speedBust2, -KoalaController.instate.fReBoundy);
			AnimationBalloonBust ();
			// One second later StopVelocity zeroes only the balloon's velocity and leaves the
			// koala's as set.
			Invoke ("StopVelocity", 1f);
		}
	}

	void BustBalloon2 (Collider2D coll)
	{
		// Applies the same knockback as BustBalloon, but driven by a trigger contact instead of a
		// collision.
		if (coll.gameObject.tag == "branch" && gameObject.GetComponent<LineRenderer> ().enabled == true) {
			KoalaController.instate.speedFly = 1f;
			KoalaController.instate.speedBust = Mathf.Abs (gameObject.transform.position.x) + 2;
			KoalaController.instate.speedBust2 = Mathf.Abs (coll.gameObject.transform.position.x);
			if (coll.gameObject.transform.position.x > 0) {
				KoalaController.instate.speedBust = -KoalaController.instate.speedBust;
			}
			gameObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (KoalaController.instate.speedBust * KoalaController.instate.fReBound / KoalaController.instate.speedBust2, -KoalaController.instate.fReBoundy);
			KoalaController.instate.GetComponent<Rigidbody2D> ().velocity = new Vector2 (KoalaController.instate.speedBust * KoalaController.instate.fReBound / KoalaController.instate.speedBust2, -KoalaController.instate.fReBoundy);
			AnimationBalloonBust ();
			Invoke ("StopVelocity", 1f);
		}
	}

	void StopVelocity ()
	{
		gameObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0f, 0f);
	}

	void EnemyContact (Collision2D coll)
	{
		// The pine nut is recognised by its object name. It is then hidden, made kinematic and
		// stopped, which lets ThrowPineNut reactivate and launch it again.
		if (coll.gameObject.name == "pineNut") {
			AudioManager.audio.setActiveSoundAgain ("throw");
			// A chipmunk on the right (x > 0) pushes left by FPush; otherwise the push goes right.
			if (AnimationBalloon.instante.transformChipMunk.position.x > 0) {
				FPushBalloon = -AnimationBalloon.instante.FPush;
			} else {
				FPushBalloon = AnimationBalloon.instante.FPush;
			}
			KoalaController.instate.gameObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (FPushBalloon, 0f);
			gameObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (FPushBalloon, 0f);
			coll.gameObject.transform.localPosition = new Vector3 (0f, 0f, -2f);
			coll.gameObject.SetActive (false);
			coll.gameObject.GetComponent<Rigidbody2D> ().isKinematic = true;
			coll.gameObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0f, 0f);
		}
		if (coll.gameObject.name == "boxCreeper") {
			AnimationBalloonBust ();
		}
		if (coll.gameObject.name == "star" || coll.gameObject.tag == "star") {
			//星の効果音を再生
			AudioManager.audio.setActiveSoundAgain ("eatPoint");
			//星のゲームオブジェクトを削除する
			Destroy (coll.gameObject.transform.parent.gameObject);
			//現在使われているスコア表示のスクリプトを利用している
			GetScoreGame.instance.UpdateScore (1);
			// GM_Koala_2 turns this score into a star count once the level completes.
			KoalaController.instate.score ++;
			//CoinParticleの生成
			GameObject effect = Instantiate (KoalaController.instate.particleStar, coll.transform.position, Quaternion.identity);
			//CoinParticleの削除
			Destroy (effect.gameObject, 0.5f);
		}
	}

	void AnimationBalloonBust ()
	{
		//風船が割れる音を再生
		AudioManager.audio.setActiveSoundAgain ("ballBust");
		// The balloon's name picks which parentBalloon slot the break skeleton moves to and which
		// skin it shows. Any other name leaves the skeleton's parent and skin unchanged.
		if (gameObject.name == "Ballon_1") {
			skeletonBalloon.transform.SetParent (KoalaController.instate.parentBalloon [0]);
			skeletonBalloon.initialSkinName = "balloon_green";
		} else if (gameObject.name == "Ballon_2") {			
			skeletonBalloon.transform.SetParent (KoalaController.instate.parentBalloon [1]);
			skeletonBalloon.initialSkinName = "balloon_red";
		} else if (gameObject.name == "Ballon_3") {
			skeletonBalloon.transform.SetParent (KoalaController.instate.parentBalloon [2]);

			skeletonBalloon.initialSkinName = "balloon_pink";
		}
		//座標はゼロに設定
		skeletonBalloon.transform.localPosition = new Vector3 (0f, 0f, -2f);
		//アニメーション名は破裂する名前にして
		skeletonBalloon.AnimationName = "break";
		//他現在使われているアニメーション完全に止める
		skeletonBalloon.Reset ();
		//風船を消す。生きるの下に入っているコードはそれぞれが風船の線描画、風船スクリプト、コアラ描画/オブジェクトの非表示
		gameObject.GetComponent<LineRenderer> ().enabled = false;
		// Disabling this script stops further collision handling for this balloon.
		gameObject.GetComponent<ControllerBalloon> ().enabled = false;
		KoalaController.instate.GetComponent<LineRenderer>().enabled=false;
		// Below y 70 the balloon is moved to a random spot above the koala; from y 70 up it is
		// deactivated instead.
		if (KoalaController.instate.transform.position.y < 70f) {
			RandomBallonAppear ();
		} else {
			gameObject.SetActive (false);
		}
//     風船を指定された親にセットする
		gameObject.transform.SetParent (AnimationBalloon.instante.transformGMKoala2);
		// The count must be lowered before CheckFail reads it. Start resets it to 3, so the third
		// burst brings it to zero and triggers the fall.
		GM_Koala_2.countBalloon --;		
		AnimationBalloon.instante.CheckFail ();
	}

	void EndGameAnimation (Collision2D coll)
	{
		// Reaching the house halts movement, enables the swing's collider and the house's first
		// child collider, plays the koala at timeScalePopEndGame, and hides every balloon.
		if (coll.gameObject.name == "house") {
			KoalaController.instate.speedMove = 0f;
			KoalaController.instate.swing.GetComponent<BoxCollider2D> ().enabled = true;
			KoalaController.instate.Koala.timeScale = KoalaController.instate.timeScalePopEndGame;
			coll.gameObject.transform.GetChild (0).GetComponent<BoxCollider2D> ().enabled = true;
			KoalaController.instate.checkFly = false;
			KoalaController.instate.speedFly = 0f;
			for (int a = 0; a < AnimationBalloon.instante.balloonObjects.Count; a++) {
				AnimationBalloon.instante.balloonObjects [a].gameObject.GetComponent<LineRenderer> ().enabled = false;
				AnimationBalloon.instante.balloonObjects [a].SetActive (false);
			}
		}
	}

	void RandomBallonAppear ()
	{
		// Example: with x 2, y 4, distanceY 5 and the koala at y 30, the balloon is placed at (2,
		// 39, 0).
		float x = Random.Range (-5f, 5f);
		float y = Random.Range (0f, 10f);
		if (x == 0) {
			gameObject.transform.position = new Vector3 (x, KoalaController.instate.transform.position.y + AnimationBalloon.instante.distanceY + y, 0f);
		} else {
			gameObject.transform.position = new Vector3 (x, KoalaController.instate.transform.position.y + AnimationBalloon.instante.distanceY + y, 0f);
		}
	}
}
