// The intro cinematic `Intro_1` to `Intro_4`. Intro_1: the camera pans along the animals (an iTween move stands
// in for the camera's animation clip), InTroGameManager makes them react and shows `ButtonSkip`. Intro_1 to
// Intro_3 end on the scene Animator's events, which ChangeSceneGame answers (fade of `BlackBG`, next intro);
// Intro_4 zooms out and pans (Intro4_ZoomCamera) on to LoadingScreen, with Skip.
using UnityEngine;
using static Example.Kit;

namespace Example {
	public static partial class Scenes {
		/// <summary>The length of the scene clip of Intro_1 to Intro_3, in seconds.</summary>
		static readonly float[] introLengths = { 20, 15, 15 };

		static partial void BuildIntro(int number) {
			GameObject camera = Camera("Main Camera").gameObject;
			Sounds();
			GameObject background = Sprite("Background", null, 0, 0, 10, "intro" + number + "_background", -10);
			GameObject black = Sprite("BlackBG", camera, 0, 0, 1, "black_bg", 30);
			Add<Animator>(black, a => { a.AddState("Clear", 1, true); a.AddState("Change", 1); });
			if (number == 4) {
				camera.transform.position = new Vector3(-2.9f, 0, -10);
				Add<Intro4_ZoomCamera>(camera, z => Set(z, "cam", camera.GetComponent<Camera>()));
				Add<Intro_4_Controller>(background, c => Set(c, "background", background));
				GameObject skip = Sprite("ButtonSkip", camera, 7.5f, -4, 5, order: 20);
				Box(skip, 1.5f, 0.8f);
				Add<Skip>(skip, s => Set(s, "m_skipSprite", new[] { Art("skip_en"), Art("skip_fr"), Art("skip_vi") }));
				return;
			}
			float length = introLengths[number - 1];
			Add<Animator>(camera, a => {
				a.AddState("Intro_" + number, length);
				a.AddEvent("Intro_" + number, length - 1, "ChangeSceneEffect");
				a.AddEvent("Intro_" + number, length, "ChangeSceneIntro");
			});
			Add<ChangeSceneGame>(camera);
			if (number == 1) IntroAnimals(camera, background);
		}

		/// <summary>Intro_1's animals by x along the 6 s pan to x 12, the white chicken, `chon` (shown at the pan's end),
		/// the hidden `ButtonSkip` and InTroGameManager with its TouchManager.</summary>
		static void IntroAnimals(GameObject camera, GameObject background) {
			const float timeCamera = 6;
			iTween.MoveTo(camera, new Vector3(12, 0, -10), timeCamera);
			Add<Intro_1_Controller>(background, c => Set(c, "background", background));
			string[] names = { "Koala", "Rabbit", "Bear", "Fox" };
			GameObject[] animals = new GameObject[names.Length];
			for (int i = 0; i < names.Length; i++) animals[i] = IntroAnimal(names[i], 3.5f + 3 * i, "intro_idle");
			GameObject chon = IntroAnimal("Chon", 15, "intro_touch");
			chon.SetActive(false);
			GameObject chicken = Obj("WhiteChicken", null, -2, -2.5f);
			Skeleton(chicken, ("intro_idle", 2f));
			GameObject skip = Sprite("ButtonSkip", camera, 7.5f, -4, 5, order: 20);
			Box(skip, 1.5f, 0.8f);
			skip.SetActive(false);
			GameObject manager = Obj("GameManager");
			Add<TouchManager>(manager);
			Add<InTroGameManager>(manager, m => {
				m.mainCamera = camera; m.buttonSkip = skip; m.animals = animals; m.chon = chon; m.whiteChicken = chicken;
				m.timeCamera = timeCamera;
			});
		}

		/// <summary>A touchable animal (tag `animals`) showing its first animation.</summary>
		static GameObject IntroAnimal(string name, float x, string first) {
			GameObject animal = Obj(name, null, x, -2);
			animal.tag = "animals";
			Box(animal, 2, 2);
			Skeleton(animal, ("intro_idle", 2f), ("intro_touch", 1.5f)).startingAnimation = first;
			return animal;
		}
	}
}
