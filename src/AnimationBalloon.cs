/*
 * Keeps the koala's balloons floating around this object. Each frame it redraws every balloon's
 * string from this transform to the balloon's first child, and steers active, still-tethered
 * balloons back into a ring between rangeMin and rangeMax. When KoalaController raises appearBall,
 * the first three balloons are switched on, scaled up and lifted by CreateBalloon coroutines.
 * ControllerBalloon calls CheckFail after each burst, and once GM_Koala_2.countBalloon reaches
 * zero the koala's fall sequence runs a single time. Other scripts reach this single holder
 * through the static instante.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationBalloon : MonoBehaviour
{
	public Transform transformChipMunk;
	public List<GameObject> balloonObjects = new List<GameObject> ();
	/// <summary>
	/// Built in Start with one entry per balloon, so its indices line up with balloonObjects as the
	/// list stood then.
	/// </summary>
	private LineRenderer[] balloonLines;
	/// <summary>
	/// Overwritten in Start with each balloon's first child, which marks the far end of its string,
	/// so anything assigned in the Inspector is replaced.
	/// </summary>
	public GameObject[] endLineObjects;
	/// <summary>
	/// These are world distances from this transform. A balloon farther than rangeMax is pulled in,
	/// and one closer than rangeMin is pushed out, at one unit per second.
	/// </summary>
	[SerializeField] private float rangeMax;
	[SerializeField] private float rangeMin;
	public float distanceY;
	public float FPush;
	public Transform transformGMKoala2;
	public static AnimationBalloon instante;
	[SerializeField]
	private float balloonParameter ;
	int indexCheckFail = 0;
	/// <summary>
	/// Latched true by CheckFail so the fall sequence runs only once.
	/// </summary>
	bool isFail;
	IEnumerator Start ()
	{
		instante = this;
		balloonLines = new LineRenderer[balloonObjects.Count];
		endLineObjects = new GameObject[balloonObjects.Count];
		for (int i = 0; i < balloonObjects.Count; i++) {
			balloonLines [i] = balloonObjects [i].GetComponent<LineRenderer> ();
			// The two points are this transform and the balloon's end marker; LineControl sets
			// both every frame.
			balloonLines [i].SetVertexCount (2);
			endLineObjects [i] = balloonObjects [i].transform.GetChild (0).gameObject;
		}
		yield return null;
	}

	void Update ()
	{
		LineControl ();
		BallonControl ();
		// appearBall is a one-shot flag and is cleared right after the three coroutines start, so
		// balloons spawn once per request. This needs at least three entries in balloonObjects.
		if (KoalaController.instate.appearBall) {
			StartCoroutine (CreateBalloon (balloonObjects [0]));
			StartCoroutine (CreateBalloon (balloonObjects [1]));
			StartCoroutine (CreateBalloon (balloonObjects [2]));
			KoalaController.instate.appearBall = false;
		}
	}

	public IEnumerator CreateBalloon (GameObject targetObject)
	{
		targetObject.SetActive (true);
		LeanTween.scale (targetObject, Vector3.one, 1.5f);
		float distance = 0f;
		float speedUp = 2f;
		bool once = false;
		// The balloon rises at 2 units per second in its own axes until it is 2 world units from
		// this transform. Each frame it also makes the balloon's collider solid.
		while (distance < 2f) {
			targetObject.transform.Translate (Vector2.up * Time.deltaTime * speedUp);		
			distance = Vector2.Distance (targetObject.transform.position, transform.position);
			targetObject.GetComponent<CircleCollider2D> ().isTrigger = false;
			yield return null;	
		}

		yield break;	

	}

	void BallonControl ()
	{
		for (int a = 0; a < balloonObjects.Count; a++) {
			if (balloonObjects [a].gameObject != null) {
				// Only balloons that are shown, still tethered (line enabled) and not yet
				// reparented under the GM_Koala_2 object are steered; a burst balloon fails at
				// least one of these tests.
				if (balloonObjects [a].activeInHierarchy == true && balloonObjects [a].GetComponent<LineRenderer> ().enabled == true && balloonObjects [a].transform.parent != GM_Koala_2.instate.transform) {
					// The speed grows with the offset. At localPosition.x 2 with balloonParameter
					// 1, the balloon moves left at 3 units per second. On the negative side the
					// factor x - 1 is negative, so Vector2.left turns into a push to the right.
					if (balloonObjects [a].transform.localPosition.x >= balloonParameter) {	
						balloonObjects [a].transform.Translate (Vector2.left * Time.deltaTime * (balloonObjects [a].transform.localPosition.x + 1));
					} else if (balloonObjects [a].transform.localPosition.x <= -balloonParameter) {
						balloonObjects [a].transform.Translate (Vector2.left * Time.deltaTime * (balloonObjects [a].transform.localPosition.x - 1));
					}
					if (Vector2.Distance (balloonObjects [a].transform.position, transform.position) >= rangeMax) {
						Vector2 direction = new Vector2 (balloonObjects [a].transform.position.x - transform.position.x, balloonObjects [a].transform.position.y - transform.position.y).normalized;
						balloonObjects [a].transform.Translate (-direction * Time.deltaTime);
					}      
					if (Vector2.Distance (balloonObjects [a].transform.position, transform.position) <= rangeMin) {
						Vector2 direction = new Vector2 (balloonObjects [a].transform.position.x - transform.position.x, balloonObjects [a].transform.position.y - transform.position.y).normalized;
						balloonObjects [a].transform.Translate (direction * Time.deltaTime);
					}
					// A balloon that sinks below the koala snaps back to local (0, 0.5, 0) under
					// its parent.
					if (balloonObjects [a].transform.position.y < KoalaController.instate.transform.position.y) {
						balloonObjects [a].transform.localPosition = new Vector3 (0f, 0.5f, 0f);
					}
				}
			}
		}
	}

	void LineControl ()
	{			
		for (int a = 0; a < balloonObjects.Count; a++) {
			if (balloonObjects [a].gameObject != null) {
				// Hidden balloons keep their last string positions until they are shown again.
				if (balloonObjects [a].activeInHierarchy == true && balloonObjects [a].activeSelf == true) {
					balloonLines [a].SetPosition (0, transform.position);
					balloonLines [a].SetPosition (1, endLineObjects [a].transform.position);
				}
			}
		}
	}

	public void CheckFail ()
	{
			// ControllerBalloon lowers countBalloon before it calls this method.
			if (GM_Koala_2.countBalloon == 0&& isFail == false) {
				// Both of the koala's polygon colliders are switched off, so it stops colliding
				// while the pop3 animation plays. The Koala needs at least two of these colliders.
				KoalaController.instate.Koala.GetComponents<PolygonCollider2D> () [0].enabled = false;
				KoalaController.instate.Koala.GetComponents<PolygonCollider2D> () [1].enabled = false;

				AudioManager.audio.setActiveSoundAgain ("fallKoala");
				KoalaController.instate.checkFly = false;
				KoalaController.instate.Koala.loop = false;
				KoalaController.instate.Koala.AnimationName = "pop3";
				KoalaController.instate.speedFly = 0f;
				KoalaController.instate.checkControl = true;
				// The first three balloons lose their strings, colliders and sprites through the
				// static instance.
				for (int a = 0; a < 3; a++) {
					instante.balloonObjects [a].gameObject.GetComponent<LineRenderer> ().enabled = false;
					instante.balloonObjects [a].GetComponent<CircleCollider2D> ().enabled = false;
					instante.balloonObjects [a].GetComponent<SpriteRenderer> ().enabled = false;
				}
				StartCoroutine (KoalaController.instate.KoalaFallEndGame ());
				isFail = true;

			}

	}
}
