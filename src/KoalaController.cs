/*
 * Controls the koala player. After StartGame.startGame it walks the koala in, then a coroutine
 * switches it to flying: each frame it climbs, steers by tilt or arrow keys, and pushes the
 * balloon rigidbodies held by AnimationBalloon the same way. Contact handlers do the rest:
 * branches pop a balloon and knock the koala back, stars score, loose balloons get attached, and
 * the swing and bough run the finishing sequence. Near the destination, tilt control stops and the
 * koala eases toward it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KoalaController : MonoBehaviour {
	[SerializeField]
	private float parameter;
	[SerializeField]
	private float speedMoveDestination= 0.5f;
	public Transform[] parentBalloon;
	[SerializeField]
	private float speedFlyUp;
	public float fReBoundy;
	public float fReBound;
	[SerializeField]
	private float timeFixAnimation;
	public GameObject swing;
	public float timeScalePopEndGame;
	[SerializeField]
	private float speedFall;
	float transformKoalaFall;
	public float speedMove;
	public int score;
	public SkeletonAnimation Koala;
	public int index;
	public float speedFly;
	public bool checkFly;
	[SerializeField]
	private GameObject camera;
	[SerializeField]
	private GameObject shadow;
	private float speedSkew;
	[SerializeField]
	private float speedSkewEditor;
	public bool checkFail;
	bool checkFinish2;
	public bool checkComplete;
	/// <summary>
	/// Start assigns the most recently started instance to this field. AnimationBallBustKoala and
	/// RandomBallonAppear read parentBalloon and the koala's position through it.
	/// </summary>
	public static KoalaController instate;
	[SerializeField]
	private Transform destination;
	[SerializeField]
	private float timeWaitStart;
	[SerializeField]
	private float between;
	public GameObject particleStar;
	[SerializeField]
	private GameObject UIScore;
	bool checkStart;
	bool checkRunStart;
	GameObject[] branch;
	float steerInput;
	int checkRight;
	public float speedBust;
	public float speedBust2;
	public bool checkControl;
	bool checkPopOnce;
	bool checkToFinish;
	public bool appearBall;
	bool endGameFall;
	void Start () {
		index = 0;
		instate = this;
	}
	void Update () {
		// MoveStart runs in two phases. It runs during the walk-in until WaitMoveStart sets
		// checkRunStart, and again after the swing once FallFinish sets checkFinish2.
		if (StartGame.startGame) {
			// checkStart starts the coroutine only once, even though startGame is checked every
			// frame.
			if(!checkStart){
				StartCoroutine(WaitMoveStart(timeWaitStart));
				checkStart=true;
			}
			if(!checkRunStart){
				MoveStart();
			}
		}
		ControlPhone();
		ControlDesktop();
		KoalaFly();
		if (checkFinish2) {
			 MoveStart();
		}
		MoveDestination();
		ControlBalloonLaptop();
		ControlBalloon();
		KoalaEndGameFall();
	}
	private void ControlPhone(){

		if(checkFly && checkControl==false)
		{
			// Tilt x is scaled by 10, so a tilt of 0.2 gives steerInput 2, the same value the
			// arrow keys give. speedSkew is 0 until WaitMoveStart copies speedSkewEditor into it,
			// and MoveDestination sets it back to 0.
			steerInput = Input.acceleration.x * 10;
			transform.Translate(steerInput * speedSkew * Time.deltaTime, 0, 0);
		}
			
	}
	/// <summary>
	/// Runs after ControlPhone and before ControlBalloon in Update. With no arrow key held,
	/// steerInput keeps the tilt value while tilt steers, so the balloons follow it; otherwise it is
	/// reset to 0.
	/// </summary>
	private void ControlBalloonLaptop(){
		if(Input.GetKey(KeyCode.RightArrow)){
			steerInput = 2;
		}
		else if(Input.GetKey(KeyCode.LeftArrow)){
			steerInput = - 2;
		}
		else if (!checkFly || checkControl) {
			steerInput = 0;
		}
	}
	private void ControlBalloon(){
		// The dead zone is the closed interval [-between, between]; inside it every balloon is
		// stopped, outside it each gets velocity fReBound * steerInput * parameter, so the sign of
		// steerInput sets the direction.
		if (steerInput < -between) {
			// Null entries in balloonObjects are skipped, not removed.
			for (int i = 0; i < AnimationBalloon.instante.balloonObjects.Count; i++) {
				if (AnimationBalloon.instante.balloonObjects [i] != null) {
					// Example: fReBound 2, steerInput 2 and parameter 0.5 give each balloon 2
					// units/s to the right. The same input with a negative sign sends them left.
					AnimationBalloon.instante.balloonObjects [i].GetComponent<Rigidbody2D> ().velocity = new Vector2 (fReBound * steerInput * parameter, 0);
				}
			}
		} else if (steerInput > between) {
			for (int j = 0; j < AnimationBalloon.instante.balloonObjects.Count; j++) {
				if (AnimationBalloon.instante.balloonObjects [j] != null) {
					AnimationBalloon.instante.balloonObjects [j].GetComponent<Rigidbody2D> ().velocity = new Vector2 (fReBound * steerInput * parameter, 0);
				}
			}
		} else if (steerInput >= (-between) && steerInput <= between) {
			for (int j = 0; j < AnimationBalloon.instante.balloonObjects.Count; j++) {
				if (AnimationBalloon.instante.balloonObjects [j] != null) {
					AnimationBalloon.instante.balloonObjects [j].GetComponent<Rigidbody2D> ().velocity = new Vector2 (0,0);
				}
			}
		}
	}
	private void ControlDesktop(){
		if (checkFly) {
			// Right wins when both arrow keys are held.
			if(Input.GetKey(KeyCode.RightArrow)){ //r
				transform.Translate(Vector3.right * speedMove * Time.deltaTime);
			}
			else if(Input.GetKey(KeyCode.LeftArrow)){//l
				transform.Translate(-Vector3.right * speedMove * Time.deltaTime);
			}	
		}
	}
	private void KoalaFly(){
		if(checkFly){	
			// speedFly grows by speedFlyUp each frame while it is below 2.5, so it can overshoot
			// by up to one step. With speedFlyUp 0.4, starting from 1 it goes 1.4, 1.8, 2.2, 2.6
			// and then stays at 2.6.
			if(speedFly < 2.5f) {
				speedFly += speedFlyUp;
			}
			gameObject.transform.Translate(Vector3.up * speedFly * Time.deltaTime);
			// The camera follows only vertically, staying 3.19 units above the koala.
			camera.transform.position = new Vector3(camera.transform.position.x, transform.position.y + 3.19f
				, camera.transform.position.z);	
		}
		ControlShadow();	
	}
	private void ControlShadow(){
		// The shadow follows the koala's x only and keeps its own height, even when the koala is
		// not flying.
		shadow.transform.position = new Vector3(transform.position.x, shadow.transform.position.y,
			shadow.transform.position.z);
	}
	private void MoveStart(){
		// Resets the looping Walk animation on every call and moves the koala right at speedMove.
		Koala.loop = true;
		Koala.AnimationName = "Walk";
		transform.Translate(Vector3.right * speedMove * Time.deltaTime);
	}
	IEnumerator WaitMoveStart(float timeWait){
		// Walk-in phase: after timeWait the koala switches to hovering and appearBall is set.
		// Flying and tilt steering begin two seconds after that.
		AudioManager.audio.setActiveSoundAgain("walk");
		yield return new WaitForSeconds(timeWait);
		Koala.loop = false;
		checkRunStart = true;
		Koala.loop = true;
		Koala.AnimationName = "FLYING_IDLE";
		appearBall = true;
		yield return new WaitForSeconds(2.0f);
		speedSkew = speedSkewEditor;
		checkFly = true;
		// Clearing isTrigger sends later contacts to OnCollisionEnter2D instead of
		// OnTriggerEnter2D.
		gameObject.GetComponent<PolygonCollider2D>().isTrigger = false;
	}
	private void MoveDestination(){
		// Within 15 units below the destination height, tilt is disabled and the koala covers
		// Time.deltaTime*speedMoveDestination of the remaining gap each frame. At 50 fps with
		// speed 0.5 that is 1% per frame, so it slows as it nears. The swing sets that speed to 0,
		// which freezes this pull.
		if(transform.position.y > destination.position.y - 15){
			checkControl = true;
			speedSkew = 0;
			transform.position = Vector3.Lerp(transform.position,destination.position,Time.deltaTime*speedMoveDestination);
		}
	}
	void OnTriggerEnter2D(Collider2D coll){
		BustBalloon2(coll);
	}
	void OnCollisionEnter2D(Collision2D coll){
		// All four handlers run on every contact, and each one tests the other object's tag or
		// name itself.
		BustBalloon(coll);
		FinishAnimation(coll);
		EnemyContact(coll);
		IncreaseBalloon(coll);	
	}
	private void BustBalloon(Collision2D coll){
		if (coll.gameObject.tag == "branch") { //ballon BustBalloon
			AudioManager.audio.setActiveSoundAgain("throw");
			if(AnimationBalloon.instante.balloonObjects.Count > 0){
			// A branch at x > 0 pops the rightmost attached balloon; a branch at x <= 0 pops the
			// leftmost one.
			if (coll.gameObject.transform.position.x > 0) {
				AnimationBallBustKoala(CheckBallonPositionRight(AnimationBalloon.instante.balloonObjects).name);
			} else {
				AnimationBallBustKoala(CheckBallonPositionLeft(AnimationBalloon.instante.balloonObjects).name);
				}
			}

			speedFly = 1;
			// Knockback velocity x is ±(|koala x| + 1) * fReBound / |branch x|, directed away from
			// the branch side. Example: koala at x 1, branch at x 2, fReBound 3 gives speedBust -2
			// and velocity x -3. Resetting speedFly to 1 restarts the climb slowly.
			speedBust = Mathf.Abs (gameObject.transform.position.x) + 1;
			speedBust2 = Mathf.Abs(coll.gameObject.transform.position.x);
			if (coll.gameObject.transform.position.x > 0) {
				speedBust = -speedBust;
			} 
			gameObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (speedBust * fReBound/speedBust2,-fReBoundy);
			// StopVelocity clears the knockback one second later.
			Invoke ("StopVelocity", 1);
		}
	}
	private void BustBalloon2(Collider2D coll){
		// Does the same as BustBalloon, but for trigger contacts.
		if (coll.tag == "branch") { //ballon BustBalloon
			AudioManager.audio.setActiveSoundAgain("throw");
			if(AnimationBalloon.instante.balloonObjects.Count > 0){
			if (coll.gameObject.transform.position.x > 0) {
					AnimationBallBustKoala(CheckBallonPositionRight(AnimationBalloon.instante.balloonObjects).name);
				} else {
					AnimationBallBustKoala(CheckBallonPositionLeft(AnimationBalloon.instante.balloonObjects).name);
				}
			}
			speedFly = 1;
			speedBust = Mathf.Abs (gameObject.transform.position.x) +1;
			speedBust2 = Mathf.Abs (coll.gameObject.transform.position.x);
			if (coll.gameObject.transform.position.x > 0) {
				speedBust = -speedBust;
			}
			gameObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (speedBust* fReBound/speedBust2,-fReBoundy);
			Invoke ("StopVelocity", 1);
		}
	}
	private void StopVelocity(){
		gameObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, 0);
	}
	private void FinishAnimation(Collision2D coll){
		// Disabling the swing collider makes this fire once. Zeroing speedFly and
		// speedMoveDestination stops both the climb and the destination pull.
		if (coll.gameObject.name == "swing") {
			checkToFinish = false;
			speedFly = 0;
			speedMoveDestination = 0;
			swing.GetComponent<BoxCollider2D>().enabled = false;
			StartCoroutine (FallFinish());
		}
		// Final win state. The body becomes kinematic so physics stops moving it. An ad is
		// requested after 2.2 s, and the end scene loads after 2.5 s.
		if (coll.gameObject.name == "bough") {
			Koala.timeScale = 1;
			Koala.AnimationName = "Idel";
			checkFinish2 = false;
			checkFly = false;
			speedFly = 0;
			coll.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
			NoticeEndGame.endGame.NoticeGame(NoticeEndGame.State.win, true);
			checkComplete = true;
			GoogleMobileAdsControl.instance.ShowAds(2.2f);

			Invoke("ChangeScreenEndGame",2.5f);
			speedMove = 0;
			speedSkew = 0;
		}
	}
	IEnumerator FallFinish(){
		// Needs at least two PolygonCollider2D components on the skeleton; the first is turned off
		// and the second on.
		Koala.GetComponents<PolygonCollider2D>()[0].enabled = false;
		Koala.GetComponents<PolygonCollider2D>()[1].enabled = true;
		Koala.timeScale = 1.5f;
		speedFly = 0;
		checkFly = false;
		SetAnimationKoala(false,"Victory");
		// Victory plays at 1.5x speed, so the wait is its duration / 1.5. A 3 s animation gives a
		// 2 s wait.
		yield return new WaitForSeconds(Koala.skeleton.data.FindAnimation("Victory").duration/1.5f);
		SetAnimationKoala(true,"Walk");
		// From here Update calls MoveStart every frame, walking the koala right at speed 2 until
		// it touches the bough.
		checkFinish2 = true;
		speedMove = 2;
	}
	private void SetAnimationKoala(bool checkAnimationLoop, string AnimtionName){
		Koala.loop = checkAnimationLoop;
		Koala.AnimationName = AnimtionName;
	}
	void ChangeScreenEndGame(){
		UnityEngine.SceneManagement.SceneManager.LoadScene("EndGameKoala2");
	}
	void EnemyContact(Collision2D coll){
		if(coll.gameObject.name == "pineNut"){
			AudioManager.audio.setActiveSoundAgain("throw");
			// The pine nut is parked, deactivated and frozen, not destroyed.
			coll.gameObject.transform.localPosition = new Vector3(0,0,-2);
			coll.gameObject.SetActive(false);
			coll.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
			coll.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
		}
		if(coll.gameObject.name == "boxCreeper"){
			// The creeper's collider is off for two seconds, so contacts in that time are ignored.
			coll.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
			StartCoroutine(WaitBoxCreeper(coll.gameObject));
		}
		if(coll.gameObject.name == "star" || coll.gameObject.tag == "star"){
			AudioManager.audio.setActiveSoundAgain("eatPoint");
			// Destroys the star's parent, so the star must have one. The score goes up in both
			// GetScoreGame and the local score field.
			Destroy(coll.gameObject.transform.parent.gameObject);
			GetScoreGame.instance.UpdateScore(1);
			score ++;
			GameObject starEffect = Instantiate(particleStar,coll.transform.position, Quaternion.identity);
			Destroy(starEffect.gameObject,0.5f);
		}
	}
	IEnumerator WaitBoxCreeper(GameObject boxCreeper){
		yield return new WaitForSeconds(2);
		boxCreeper.GetComponent<PolygonCollider2D>().enabled = true;
	}
	void IncreaseBalloon(Collision2D coll){
		// A disabled LineRenderer marks a free balloon and an enabled one marks an attached
		// balloon. CheckBallonPosition and AnimationBallBustKoala rely on the same flag. The name
		// picks parentBalloon slot 0, 1 or 2. The balloon is hidden at zero scale and handed to
		// the CreateBalloon coroutine.
		if(coll.gameObject.tag == "balloon1" && coll.gameObject.GetComponent<LineRenderer>().enabled == false){
			if(coll.gameObject.name == "Ballon_1"){
				coll.gameObject.transform.SetParent(parentBalloon[0]);
			}
			else if(coll.gameObject.name == "Ballon_2"){
				coll.gameObject.transform.SetParent(parentBalloon[1]);
			}
			else if(coll.gameObject.name == "Ballon_3"){
				coll.gameObject.transform.SetParent(parentBalloon[2]);
			}
			coll.gameObject.GetComponent<ControllerBalloon>().enabled = true;
			coll.gameObject.SetActive(false);
			coll.gameObject.GetComponent<LineRenderer>().enabled = true;
			gameObject.GetComponent<LineRenderer>().enabled = true;
			coll.gameObject.GetComponent<LineRenderer>().SetVertexCount (2);
			coll.gameObject.GetComponent<CircleCollider2D>().isTrigger = true;
			coll.gameObject.transform.localPosition = new Vector3(0,0.5f,0);
			coll.gameObject.transform.localScale = new Vector3(0,0,0);
			StartCoroutine(AnimationBalloon.instante.CreateBalloon(coll.gameObject));
			GM_Koala_2.countBalloon++;
		}
	}
	public IEnumerator KoalaFallEndGame(){
		// Waits for pop3 to finish, lets KoalaEndGameFall drop the koala at speedFall for 0.68 s,
		// then hides it and reports a loss.
		yield return new WaitForSeconds(Koala.skeleton.data.FindAnimation("pop3").duration);
		endGameFall = true;
		yield return new WaitForSeconds(0.68f);
		speedFall = 0;
		endGameFall = false;
		gameObject.GetComponent<MeshRenderer>().enabled = false;
		NoticeEndGame.endGame.NoticeGame(NoticeEndGame.State.lose, true);
		GM_Koala_2.instate.checkFail = true;
	}
	void KoalaEndGameFall(){
		if(endGameFall){
			checkControl = true;
			checkFly = false;
			speedFly = 0;
			transform.Translate(Vector3.down * speedFall * Time.deltaTime);
		}
	}
	GameObject CheckBallonPositionRight(List<GameObject> balloonObjects){
		if (balloonObjects.Count > 0) {
			GameObject chosenBalloon = shadow.gameObject;
			float chosenX = 0;
			// The first loop seeds the search with the last attached balloon. The second keeps the
			// attached balloon with the greatest x, and later ones win ties. With balloons at x
			// -1, 2 and 0.5, the seed is 0.5 and the result is 2. If none are attached, shadow is
			// returned.
			for (int i = 0; i < balloonObjects.Count; i++) {
				if (balloonObjects [i].GetComponent<LineRenderer> ().enabled == true) {
					chosenBalloon = balloonObjects [i].gameObject;
					chosenX = balloonObjects [i].gameObject.transform.position.x;
				}
			}
			for (int i = 0; i < balloonObjects.Count; i++) {
				if (balloonObjects [i].transform.position.x >= chosenX
					&& balloonObjects [i].GetComponent<LineRenderer> ().enabled == true) {
					chosenX = balloonObjects [i].transform.position.x;
					chosenBalloon = balloonObjects [i];
				}
			}
			return chosenBalloon.gameObject;
		}
		return shadow.gameObject;
	}
	GameObject CheckBallonPositionLeft(List<GameObject> balloonObjects){
		if (balloonObjects.Count > 0) {
			GameObject chosenBalloon = shadow.gameObject;
			float chosenX = 0;
			for (int i = 0; i < balloonObjects.Count; i++) {
				if (balloonObjects [i].GetComponent<LineRenderer> ().enabled == true) {
					chosenBalloon = balloonObjects [i].gameObject;
					chosenX = balloonObjects [i].gameObject.transform.position.x;
				}
			}
			for (int i = 0; i < balloonObjects.Count; i++) {
				// Mirror of the right-hand search: keeps the attached balloon with the smallest x.
				if (chosenX >= balloonObjects [i].transform.position.x
					&& balloonObjects [i].GetComponent<LineRenderer> ().enabled == true) {
					chosenX = balloonObjects [i].transform.position.x;
					chosenBalloon = balloonObjects [i];
				}
			}
			return chosenBalloon.gameObject;
		}
		return shadow.gameObject;
	}
	private void AnimationBallBustKoala(string balloonName){
		// GameObject.Find looks the balloon up by name among the active objects in the scene.
		GameObject Balloon = GameObject.Find(balloonName);
		AudioManager.audio.setActiveSoundAgain("ballBust");
		if(Balloon.name == "Ballon_1"){
			// One shared break-effect skeleton is moved to the popped balloon's slot and given
			// that balloon's color skin.
			ControllerBalloon.instante.skeletonBalloon.transform.SetParent(instate.parentBalloon[0].transform);
			ControllerBalloon.instante.skeletonBalloon.initialSkinName = "balloon_green";
		}
		else if(Balloon.name == "Ballon_2"){
			ControllerBalloon.instante.skeletonBalloon.transform.SetParent(instate.parentBalloon[1].transform);
			ControllerBalloon.instante.skeletonBalloon.initialSkinName = "balloon_red";
		}
		else if(Balloon.name == "Ballon_3"){
			ControllerBalloon.instante.skeletonBalloon.transform.SetParent(instate.parentBalloon[2].transform);
			ControllerBalloon.instante.skeletonBalloon.initialSkinName = "balloon_pink";
		}
		ControllerBalloon.instante.skeletonBalloon.transform.localPosition = new Vector3(0,0,-2);
		ControllerBalloon.instante.skeletonBalloon.AnimationName = "break";
		ControllerBalloon.instante.skeletonBalloon.Reset();
		// Disabling the line marks the balloon as detached. The koala's own line is switched off
		// too, and IncreaseBalloon turns it back on.
		Balloon.GetComponent<LineRenderer>().enabled = false;
		Balloon.GetComponent<ControllerBalloon>().enabled = false;
		gameObject.GetComponent<LineRenderer>().enabled = false;
		// Below height 70 the popped balloon is moved ahead of the koala for reuse; higher up it
		// is just hidden.
		if(instate.transform.position.y < 70){
			RandomBallonAppear(Balloon);
		}
		else{
			Balloon.SetActive(false);
		}

		Balloon.transform.SetParent(AnimationBalloon.instante.transformGMKoala2);
		// The balloon count drops 0.2 s later, and then AnimationBalloon.CheckFail runs.
		Invoke("FixYouLose",0.2f);
	}
	private void RandomBallonAppear(GameObject Balloon){
		float positionX = Random.Range(-5f,5f);
		float positionRandom = Random.Range(0f,10f);
		if(positionX == 0){
			// y is koala y + distanceY + a random 0 to 10. Koala at 20 with distanceY 8 and a roll
			// of 3 gives y 31. x is random in -5 to 5.
			Balloon.transform.position = new Vector3(positionX, instate.transform.position.y + AnimationBalloon.instante.distanceY + positionRandom, 0f);
		}
		else{
			Balloon.transform.position = new Vector3(positionX, instate.transform.position.y + AnimationBalloon.instante.distanceY + positionRandom, 0f);
		}				
	}
	private void FixYouLose(){
		GM_Koala_2.countBalloon--;
		AnimationBalloon.instante.CheckFail();
	}
}
