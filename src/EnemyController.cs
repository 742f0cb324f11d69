/*
 * Moves the creeper and chipmunk enemies to fixed heights as the koala climbs, and runs the
 * chipmunk's pine-nut throws. Each frame AdvanceStages compares the koala's y with a set of
 * thresholds. m_levelGame steps from level_1 to level_6, repositioning or flipping the enemies and
 * starting or stopping the ThrowPineNut coroutine, while m_levelv restarts throwing at y 30, 65
 * and 80. The creeper animation loops in its own coroutine with a one-second frozen pause between
 * plays. The start and stop paths share the stored throwPineNut handle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
	[SerializeField]
	SkeletonAnimation   skeleton_creeper;
	[SerializeField] private SkeletonAnimation  skeleton_chipmunk;
	[SerializeField] private GameObject pineNut;
	[SerializeField] float angle;
	[SerializeField] private Transform transformPineNutDefault;
	public float vthrow;
	[SerializeField] private float timeWaitThrow;
		
	public static EnemyController instante;
	/// <summary>
	/// These are stage trackers. Each advances at most one step per frame, so a large jump in
	/// height is caught up over several frames.
	/// </summary>
	LevelGame  m_levelGame ;
	LevelV  m_levelv ;
	/// <summary>
	/// Filled in Start from the creeper's and chipmunk's scene positions: x is kept or mirrored,
	/// and y is replaced by a fixed height.
	/// </summary>
	Vector3 positionCreeper1 = new Vector3 (0, 0, 0);
	Vector3 positionCreeper2 = new Vector3 (0, 0, 0);
	Vector3 positionCreeper3 = new Vector3 (0, 0, 0);
	Vector3 positionCreeper4 = new Vector3 (0, 0, 0);
	Vector3 positionChipmunk1 = new Vector3 (0, 0, 0);
	Vector3 positionChipmunk2 = new Vector3 (0, 0, 0);
	Vector3 positionChipmunk3 = new Vector3 (0, 0, 0);
	Coroutine throwPineNut;

	void Start ()
	{
		m_levelGame = LevelGame.level_1;
		m_levelv  = LevelV.l_1  ;
		instante = this;
	StartCoroutine (AnimationCreeper ());
		AudioManager.audio.setActiveSoundAgain("creeper");

		//creeper position
		positionCreeper1 = new Vector3 (skeleton_creeper.transform.position.x, 20f, skeleton_creeper.transform.position.z);
		// Negating x places the creeper on the opposite side from where it starts in the scene.
		positionCreeper2 = new Vector3 (-skeleton_creeper.transform.position.x, 40f, skeleton_creeper.transform.position.z);
		positionCreeper3 = new Vector3 (-skeleton_creeper.transform.position.x, 62f, skeleton_creeper.transform.position.z);
		positionCreeper4 = new Vector3 (-skeleton_creeper.transform.position.x, 78f, skeleton_creeper.transform.position.z);

		//chipmank position
		positionChipmunk1 = new Vector3 (-skeleton_chipmunk.transform.position.x, 35f, skeleton_chipmunk.transform.position.z);
		positionChipmunk2 = new Vector3 (-skeleton_chipmunk.transform.position.x, 68f, skeleton_chipmunk.transform.position.z);
		positionChipmunk3 = new Vector3 (skeleton_chipmunk.transform.position.x, 83f, skeleton_chipmunk.transform.position.z);

	}
	//create loop animation for molo animation
	IEnumerator  AnimationCreeper ()
	{
		// Plays the clip named animation once, freezes for one second, then resets and replays it.
		// The creeper sound is skipped once GM_Koala_2.checkFail is set.
		skeleton_creeper.timeScale = 1f;
		float timeCreeper = skeleton_creeper.skeleton.data.FindAnimation ("animation").duration;
		while (true) {
			yield return new WaitForSeconds (timeCreeper);
			skeleton_creeper.timeScale = 0;
			yield return new WaitForSeconds (1f);
			skeleton_creeper.Reset ();
			if (GM_Koala_2.instate.checkFail == false) {
				AudioManager.audio.setActiveSoundAgain ("creeper");
			}
			skeleton_creeper.timeScale = 1f;
		}
	}

	void Update ()
	{

		AdvanceStages();
	}
void AdvanceStages(){
	// Thresholds: level_2 at y > 10 (creeper to its first spot, throwing starts), level_3 at > 23,
	// level_4 at > 42, level_5 at > 70 and level_6 at > 75.
	if (KoalaController.instate.transform.position.y > 10f && m_levelGame == LevelGame.level_1) {
		m_levelGame = LevelGame.level_2;
		skeleton_creeper.transform.position = positionCreeper1;
		throwPineNut = StartCoroutine (ThrowPineNut ());
		AudioManager.audio.setActiveSoundAgain("chipmunk");
	} else if (KoalaController.instate.transform.position.y >23f && m_levelGame == LevelGame.level_2) {
		// Throwing stops while the enemies move to their new spots; the m_levelv steps below
		// resume it.
		StopCoroutinethrowPineNut();
		skeleton_creeper.transform.position = positionCreeper2;
		skeleton_creeper.transform.rotation = Quaternion.Euler(0, 180, 0);
		skeleton_chipmunk.transform.position = positionChipmunk1;
		skeleton_chipmunk.transform.rotation=Quaternion.Euler(0,180,0);
		m_levelGame = LevelGame.level_3;
	} else if (KoalaController.instate.transform.position.y > 42f && m_levelGame == LevelGame.level_3) {
		StopCoroutinethrowPineNut();
		skeleton_creeper.transform.position = positionCreeper3;
		skeleton_chipmunk.transform.position = positionChipmunk2;
		m_levelGame = LevelGame.level_4;
	} else if (KoalaController.instate.transform.position.y > 70f && m_levelGame == LevelGame.level_4) {
		skeleton_creeper.transform.position = positionCreeper4;
		m_levelGame = LevelGame.level_5;
	} else if (KoalaController.instate.transform.position.y > 75f && m_levelGame == LevelGame.level_5) {
		StopCoroutinethrowPineNut();
		skeleton_chipmunk.transform.position = positionChipmunk3;
		skeleton_chipmunk.transform.rotation=Quaternion.Euler(0,0,0);
		m_levelGame = LevelGame.level_6;
	}
	//V字
	if (KoalaController.instate.transform.position.y > 30f && m_levelv==LevelV.l_1 ) {
		// Throwing restarts only when a handle has been stored. StopCoroutinethrowPineNut stops
		// the coroutine but leaves the field set, so once throwing has begun at y 10, the stops at
		// 23, 42 and 75 are followed by restarts at 30, 65 and 80.
		if (throwPineNut != null) {
			throwPineNut = StartCoroutine (ThrowPineNut ());
			AudioManager.audio.setActiveSoundAgain("chipmunk");
		}
		m_levelv = LevelV.l_2;
	} else if (KoalaController.instate.transform.position.y > 65f && m_levelv ==LevelV.l_2) {
		if (throwPineNut != null) {
			throwPineNut = StartCoroutine (ThrowPineNut ());
			AudioManager.audio.setActiveSoundAgain("chipmunk");
		}
		m_levelv = LevelV.l_3;
	} else if (KoalaController.instate.transform.position.y > 80f && m_levelv == LevelV.l_3) {
		if (throwPineNut != null) {
			throwPineNut = StartCoroutine (ThrowPineNut ());
			AudioManager.audio.setActiveSoundAgain("chipmunk");
		}
		m_levelv = LevelV.l_4;
	}

}

	public IEnumerator ThrowPineNut ()
	{
		// Runs the chipmunk in and waits for the length of the run_in2 clip. It then idles for an
		// eighth of the idle clip before the throw loop begins.
		skeleton_chipmunk.timeScale = 1f;
		skeleton_chipmunk.AnimationName = "run_in";
		float timeRun = skeleton_chipmunk.skeleton.data.FindAnimation ("run_in2").duration;
		yield return new WaitForSeconds (timeRun);
		skeleton_chipmunk.AnimationName = "idle";
		float  timeidle = skeleton_chipmunk.skeleton.data.FindAnimation ("idle").duration;
		yield return new WaitForSeconds (timeidle / 8f);
		while (true) {
			
			skeleton_chipmunk.loop = false;
			skeleton_chipmunk.AnimationName = "run_in2";
			float timeThrow =  skeleton_chipmunk.skeleton.data.FindAnimation ("run_in2").duration;
			// The nut is shown while the throw animation plays. 0.2 s before that animation ends,
			// the nut is reparented to its default holder, released from kinematic and launched.
			pineNut.SetActive (true);
			pineNut.GetComponent<SpriteRenderer> ().enabled = true;

			yield return new WaitForSeconds (timeThrow-0.2f);
			if (GM_Koala_2.instate.checkFail == false) {
				AudioManager.audio.setActiveSoundAgain ("heyYa");
			}
			pineNut.transform.localPosition = new Vector3 (0f, 0f, -2f);
			pineNut.transform.SetParent (transformPineNutDefault);

			skeleton_chipmunk.loop = true;
			skeleton_chipmunk.AnimationName = "idle";
			pineNut.GetComponent<Rigidbody2D> ().isKinematic = false;
			pineNut.transform.rotation = Quaternion.Euler (0f, 0f, 0f);
			// A chipmunk right of x 0 throws left with x speed -vthrow. The value of angle is used
			// directly as the upward speed.
			if (skeleton_chipmunk.transform.position.x > 0) {
				pineNut.GetComponent<Rigidbody2D> ().velocity = new Vector2 (-vthrow, angle);
			} else {
				pineNut.GetComponent<Rigidbody2D> ().velocity = new Vector2 (vthrow, angle);
			}

			// After timeWaitThrow the nut is hidden and reset for the next throw, and the loop
			// then waits one second less than the idle clip.
			yield return new WaitForSeconds (timeWaitThrow);
			pineNut.SetActive (false);
			pineNut.GetComponent<Rigidbody2D> ().isKinematic = true;
			pineNut.transform.localPosition = new Vector3 (0f, 0f, -2f);
			pineNut.transform.SetParent (transformPineNutDefault);
			yield return new WaitForSeconds (timeidle - 1f);
		}
	}

	void StopCoroutinethrowPineNut ()
	{
		// When a throw coroutine has been started, it freezes the chipmunk on a reset run_in pose
		// and hides the nut before stopping the coroutine. Otherwise it does nothing.
		if (throwPineNut != null) {
			pineNut.GetComponent<SpriteRenderer> ().enabled = false;
			skeleton_chipmunk.loop = false;
			skeleton_chipmunk.timeScale = 0;
			skeleton_chipmunk.AnimationName = "run_in";
			skeleton_chipmunk.Reset ();
			StopCoroutine (throwPineNut);
		}
	}
}
