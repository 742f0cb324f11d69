// The end scenes `EndGameKoala1` to `EndGameKoala3`: the koala's end cinematic with its sounds, then the
// complete board with the score and the stars earned, and the buttons home and replay.
using UnityEngine;
using static Example.Kit;

namespace Example {
	public static partial class Scenes {
		/// <summary>
		/// gameIndex is zero-based: for 2 the replay scene below becomes "Koala_game" + 3 =
		/// "Koala_game3", and the same index goes into EndGameAnimal.
		/// </summary>
		static partial void BuildEndGameKoala(int gameIndex) {
			Camera("Main Camera");
			AudioManager sounds = Sounds(("laugh", 2.5f), ("water", 3f), ("fall", 1.68f), ("fall2", 2.5f), ("FireWork", 2f),
				("StarSound", 0.5f), ("MenuOut", 0.5f), ("ClickButton", 0.3f), ("MusicEndGame", 10f));
			// Sounds adds one child per sound in argument order, so the last child is
			// MusicEndGame; it starts inactive with playOnAwake set, so switching it on after
			// setting loop is what starts the looping music.
			GameObject music = sounds.transform.GetChild(sounds.transform.childCount - 1).gameObject;
			music.GetComponent<AudioSource>().loop = true;
			music.SetActive(true);
			ButtonEffect();
			Sprite("Background", null, 0, 0, 5);

			GameObject koala = Obj("KoalaEndGame", null, 0, -1);
			Set(Add<AnimationEndGame>(koala), "skeletonKoalaEndGame", Skeleton(koala, ("animation", 14f)));
			EndGameKoalaAudio silence = Add<EndGameKoalaAudio>(Obj("EndGameKoalaAudio"));
			Set(silence, "timeDelay", 3f);
			// disAudioName must match the MusicEndGame sound name given to Sounds above.
			Set(silence, "disAudioName", "MusicEndGame");

			GameObject ui = Obj("UI", null, 0, 0, -5);
			GameObject menuComplete = Obj("MenuComplete", ui);
			GameObject board = Sprite("BoardComplete", menuComplete, order: 20);
			Animator stars = Add<Animator>(board);
			stars.AddState("Open", 0.5f);
			for (int i = 1; i <= 3; i++) {
				stars.AddState("Star" + i, 0.5f);
				stars.AddEvent("Star" + i, 0.3f, "TurnOnSoundStar");
			}
			// Star1 is entered from the null source on its own parameter, while Star2 and Star3
			// only follow the star before, so the stars play as a chain; each fires
			// TurnOnSoundStar 0.3 s into its 0.5 s.
			stars.AddTransition(null, "Star1", "Star1");
			stars.AddTransition("Star1", "Star2", "Star2", true);
			stars.AddTransition("Star2", "Star3", "Star3", true);
			stars.AddState("Close", 0.5f);
			Add<StartSoundComplete>(board);
			GameObject label = Sprite("LabelWin", board, 0, 3.5f, -0.1f, order: 21);
			UiButton("ButtonReturn", board, -2, -2);
			UiButton("ButtonContinue", board, 2, -2);
			UiScore("ScoreComplete", menuComplete);
			menuComplete.SetActive(false);

			EndGameAnimal endGame = Add<EndGameAnimal>(Obj("EndGameAnimal"), e => { e.timeDelay = 3; e.menuComplete = menuComplete; });
			Set(endGame, "gameIndex", gameIndex);
			GameObject control = Obj("UIControl");
			// menuFail is given the complete board here, as this scene builds no fail board.
			Add<UIControl>(control, c => { c.nameSceneMainGame = "Koala_game" + (gameIndex + 1); c.menuFail = menuComplete; });
			LanguageInGame language = Add<LanguageInGame>(control);
			Set(language, "m_labelWinBoard", label.GetComponent<SpriteRenderer>());
			Set(language, "m_labelWinBoardSprite", UiArt("label_win"));
		}
	}
}
