// The in-game boards and pieces that the three game scenes share (mission, pause and fail boards, countdown,
// score, time bar, notices, score pop, cameras with their letterbox), built once by GameUI.
using System.Linq;
using UnityEngine;
using static Example.Kit;

namespace Example {
	/// <summary>What GameUI built that a game scene wires to its own scripts.</summary>
	public class GameUIParts {
		/// <summary>`Main Camera` (tag MainCamera, orthographic size 5 at z -10); the UI rides on it, so a scene may move it.</summary>
		public GameObject MainCamera;
		/// <summary>`MissionBoard` (shown at the start) and `Fail_Board` (hidden).</summary>
		public GameObject MissionBoard, FailBoard;
		/// <summary>`MenuComplete` (hidden) with the game's end script (EndGame9_1 for game 1, EndGameKoala3 for game 3);
		/// null for game 2.</summary>
		public GameObject MenuComplete;
		/// <summary>`ButtonPause` (shown), `buttonSkip` (hidden; null for game 2).</summary>
		public GameObject ButtonPause, ButtonSkip;
		/// <summary>`BarTime`, at local x 0 in its frame, to be moved to x -18 (null for game 2).</summary>
		public GameObject BarTime;
		/// <summary>The score pop prefab `MinusPlus` (ScorePopEffect, Animator), showing +1 unless set.</summary>
		public GameObject ScorePop;
		/// <summary>An inactive holder: templates under it stand in for prefabs (their clones come out active).</summary>
		public GameObject Prefabs;
	}

	public static partial class Scenes {
		static readonly (string, float)[] uiSounds = { ("MenuOut", 0.5f), ("MenuSound", 0.5f), ("ClickButton", 0.3f), ("123Start", 4f), ("YouWin", 2f) };

		/// <summary>
		/// The shared in-game UI of game gameIndex (0, 1, 2) in scene sceneName: the camera rig with AllResolution,
		/// the AudioManager with the UI's sounds and the game's own, UIControl with MenuAchievement and LanguageInGame,
		/// the mission board, pause board (ScreenCapture, blur camera), Fail_Board, MenuComplete, StartGame's
		/// countdown, GetScoreGame, NoticeEndGame, the score pop, UIButtonEffect and GoogleMobileAdsControl.
		/// A game scene calls it first, then builds its own objects (at z 0, away from the UI's buttons) and gives its
		/// scripts the parts: its manager's mission board, ButtonPause, buttonSkip, BarTime, MenuComplete or
		/// Fail_Board, score pop. Then `Button_Play` starts the countdown and StartGame.startGame turns true.
		/// </summary>
		public static GameUIParts GameUI(int gameIndex, string sceneName, params (string name, float length)[] gameSounds) {
			GameUIParts p = new GameUIParts();
			p.Prefabs = Obj("Prefabs");
			p.Prefabs.SetActive(false);
			Camera main = Camera("Main Camera");
			p.MainCamera = main.gameObject;
			Camera blur = Camera("BlurCamera", main: false, parent: p.MainCamera);
			Camera uiCamera = Camera("UICamera", depth: 1, main: false, parent: p.MainCamera);
			blur.transform.localPosition = uiCamera.transform.localPosition = Vector3.zero;
			Add<BlurSetting>(blur.gameObject);
			GameObject blackBar = Obj("BlackBar", p.Prefabs);
			Add<SpriteRenderer>(blackBar, r => r.sprite = Art("black_bar", 2000, 200));
			AllResolution resolution = Add<AllResolution>(p.MainCamera);
			Set(resolution, "camOrthographic", new[] { main, blur, uiCamera });
			Set(resolution, "camPerspective", new Camera[0]);
			Set(resolution, "blackBar", blackBar);
			Sounds(uiSounds.Concat(gameSounds).ToArray());
			Add<GoogleMobileAdsControl>(Obj("GoogleMobileAdsControl"));
			ButtonEffect();

			GameObject ui = Obj("UI", p.MainCamera, 0, 0, 5);
			p.ButtonPause = UiButton("ButtonPause", ui, -8, 4.2f, "UIButtonMove");
			if (gameIndex != 1) {
				p.ButtonSkip = Sprite("buttonSkip", ui, 8, -4.2f, order: 5);
				Box(p.ButtonSkip, 1.5f, 0.8f);
				p.ButtonSkip.SetActive(false);
				GameObject frame = Sprite("TimeBar", ui, 0, 4.3f, order: 5);
				p.BarTime = Sprite("BarTime", frame, 0, 0, -0.1f, order: 6);
			}
			GameObject score = Sprite("Score", ui, 7, 4.2f, order: 5);
			TextMesh scoreText = Text(Obj("ScoreText", score, 0.8f, 0, -0.1f), "0");
			Set(Add<GetScoreGame>(score, g => g.scoreObject = score), "m_scoreText", scoreText);

			GameObject notice = Sprite("NoticeEndGame", ui, 0, 1, -1, order: 15);
			NoticeEndGame noticeEnd = Add<NoticeEndGame>(notice);
			Set(noticeEnd, "win", UiArt("you_win"));
			Set(noticeEnd, "lose", UiArt("you_lose"));

			GameObject start = Sprite("StartGame", ui, 0, 0, -1, art: "number_3", order: 15);
			Animator count = Add<Animator>(start);
			count.AddState("Count", 4f);
			count.AddEvent("Count", 0f, "ChangeNumberThree");
			count.AddEvent("Count", 1f, "ChangeNumberTwo");
			count.AddEvent("Count", 2f, "ChangeNumberOne");
			count.AddEvent("Count", 3f, "ChangeSprite");
			count.AddEvent("Count", 3.8f, "StartPlayGame");
			StartGame startGame = Add<StartGame>(start, s => s.timeDelay = 0.5f);
			Set(startGame, "m_numberSprite", new[] { Art("number_1"), Art("number_2"), Art("number_3") });
			Set(startGame, "m_playSprite", UiArt("start"));

			p.ScorePop = UiScorePop(p.Prefabs);

			GameObject blurTexture = Obj("BlurTexture", ui, 0, 0, 1);
			Add<MeshRenderer>(blurTexture);

			p.MissionBoard = Obj("MissionBoard", ui, 0, 0, -2);
			GameObject missionBoard = UiBoard(p.MissionBoard, "BoardMission");
			GameObject missionLabel = Sprite("LabelMission", missionBoard, 0, 3.5f, -0.1f, order: 21);
			TextMesh[] missions = new TextMesh[3];
			for (int i = 0; i < 3; i++) missions[i] = Text(Obj("Mission" + (i + 1), missionBoard, -3, 1.5f - 1.2f * i, -0.1f));
			UiButton("Button_Instruction", missionBoard, -3, -3);
			UiButton("Button_Play", missionBoard, 0, -3);
			UiButton("Button_Quit", missionBoard, 3, -3);

			GameObject pause = Obj("MenuPause", ui, 0, 0, -2);
			GameObject pauseBoard = UiBoard(pause, "BoardPause");
			GameObject pauseLabel = Sprite("LabelPause", pauseBoard, 0, 3.5f, -0.1f, order: 21);
			UiButton("ButtonPlay", pauseBoard, -3, -2);
			UiButton("ButtonReplay", pauseBoard, 0, -2);
			UiButton("ButtonPower", pauseBoard, 3, -2);
			GameObject sound = UiButton("ButtonSound", pause, 0, 1);
			Sprite("SoundOff", sound, 0, 0, -0.1f, order: 23).GetComponent<SpriteRenderer>().enabled = false;
			Sprite("SoundOn", sound, 0, 0, -0.1f, order: 23);
			Add<ScreenCapture>(pause, s => { s.menu = pauseBoard; s.blur = blur.gameObject; s.screenShort = blurTexture; });
			pause.SetActive(false);

			p.FailBoard = Obj("Fail_Board", ui, 0, 0, -2);
			GameObject failBoard = UiBoard(p.FailBoard, "BoardFail");
			GameObject failLabel = Sprite("LabelLose", failBoard, 0, 3.5f, -0.1f, order: 21);
			UiScore("ScoreFail", failBoard);
			UiButton("ButtonReturn", failBoard, -2, -2);
			UiButton("ButtonContinue", failBoard, 2, -2);
			p.FailBoard.SetActive(false);

			if (gameIndex != 1) {
				p.MenuComplete = Obj("MenuComplete", ui);
				if (gameIndex == 0) Set(Add<EndGame9_1>(p.MenuComplete), "Fail_Board", p.FailBoard);
				else Set(Add<EndGameKoala3>(p.MenuComplete), "Fail_Board", p.FailBoard);
				p.MenuComplete.SetActive(false);
			}

			GameObject control = Obj("UIControl");
			Add<UIControl>(control, c => {
				c.nameSceneMainGame = sceneName;
				c.menu = pause; c.menuFail = p.FailBoard; c.menuMission = p.MissionBoard; c.mainCamera = p.MainCamera;
			});
			Add<MenuAchievement>(control, m => { m.index = gameIndex; m.mission1 = missions[0]; m.mission2 = missions[1]; m.mission3 = missions[2]; });
			LanguageInGame language = Add<LanguageInGame>(control);
			Set(language, "m_labelArchivement", missionLabel.GetComponent<SpriteRenderer>());
			Set(language, "m_labelArchivementSprite", UiArt("label_mission"));
			Set(language, "m_labePause", pauseLabel.GetComponent<SpriteRenderer>());
			Set(language, "m_labePauseSprite", UiArt("label_pause"));
			Set(language, "m_labelLoseBoard", failLabel.GetComponent<SpriteRenderer>());
			Set(language, "m_labelLoseBoardSprite", UiArt("label_lose"));
			return p;
		}

		/// <summary>An effect prefab under prefabs: a burst in a random direction and a turning looped sparkle stopped
		/// after stopAfter s, each removed when its particles are gone, and their holder when both are.</summary>
		static GameObject Effect(string name, GameObject prefabs, float burstDuration, float lifetime, float stopAfter) {
			GameObject effect = Obj(name, prefabs);
			GameObject burst = Obj("Burst", effect);
			Add<ParticleSystem>(burst, p => { p.duration = burstDuration; p.startLifetime = lifetime; });
			Add<CFX_AutoDestructShuriken>(burst);
			Add<CFX_Demo_RandomDir>(burst, r => r.max = new Vector3(0, 0, 360));
			GameObject sparkle = Obj("Sparkle", effect);
			Add<ParticleSystem>(sparkle, p => { p.loop = true; p.startLifetime = lifetime; });
			Add<CFX2_AutoRotate>(sparkle, r => r.speed = new Vector3(0, 0, 180));
			Add<CFX_AutoStopLoopedEffect>(sparkle, s => s.effectDuration = stopAfter);
			Add<CFX_AutoDestructShuriken>(sparkle);
			Add<CFX_AutodestructWhenNoChildren>(effect);
			return effect;
		}

		/// <summary>The UIButtonEffect that lives on across scenes (the first one made; later ones remove themselves),
		/// with its stand-in parent `NewUI`.</summary>
		public static void ButtonEffect() {
			GameObject newUI = Obj("NewUI");
			Add<UIButtonEffect>(Obj("UIButtonEffect"), e => { e.effect = true; e.newUI = newUI; e.subsidence = 0.8f; });
		}

		/// <summary>A touchable button (BoxCollider) that sinks and tints while pressed (tag UIButton unless given).</summary>
		static GameObject UiButton(string name, GameObject parent, float x, float y, string tag = "UIButton") {
			GameObject b = Sprite(name, parent, x, y, -0.2f, order: 22);
			b.tag = tag;
			Box(b, 1.5f, 1.2f);
			return b;
		}

		/// <summary>A board under root (its child 0) with the Animator that UIControl closes.</summary>
		static GameObject UiBoard(GameObject root, string name) {
			GameObject board = Sprite(name, root, order: 20);
			Animator a = Add<Animator>(board);
			a.AddState("Open", 0.5f);
			a.AddState("Close", 0.5f);
			return board;
		}

		/// <summary>The final score on a fail or complete board (ScoreFailComplete).</summary>
		static GameObject UiScore(string name, GameObject parent) {
			GameObject score = Obj(name, parent, 0, 0.5f, -0.2f);
			Text(score);
			Add<MeshRenderer>(score);
			Add<ScoreFailComplete>(score);
			return score;
		}

		/// <summary>One picture per language (English, French, Vietnamese).</summary>
		static UnityEngine.Sprite[] UiArt(string name) => new[] { Art(name + "_en"), Art(name + "_fr"), Art(name + "_vi") };

		static GameObject UiScorePop(GameObject prefabs) {
			GameObject pop = Obj("MinusPlus", prefabs, 0, 0, -1);
			GameObject sign = Sprite("Sign", pop, -0.5f, 0, 0, "sign_plus", 16);
			GameObject number = Sprite("Number", pop, 0, 0, 0, "add_1", 16);
			GameObject numberO = Sprite("NumberO", pop, 0.5f, 0, 0, "add_0", 16);
			numberO.SetActive(false);
			Animator a = Add<Animator>(pop);
			a.AddState("Pop", 1f);
			ScorePopEffect effect = Add<ScorePopEffect>(pop);
			Set(effect, "sign", sign);
			Set(effect, "number", number);
			Set(effect, "numberO", numberO);
			Set(effect, "signSprite", new[] { Art("sign_plus"), Art("sign_minus") });
			Set(effect, "numberSpriteAdd", Enumerable.Range(0, 10).Select(i => Art("add_" + i)).ToArray());
			Set(effect, "numberSpriteSub", Enumerable.Range(0, 10).Select(i => Art("sub_" + i)).ToArray());
			return pop;
		}
	}
}
