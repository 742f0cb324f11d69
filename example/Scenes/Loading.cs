// Scene 0 `LoadingScreen` (on to MainMenu, with the persistent data loader, ads and purchaser) and the
// `LoadingGame` scene (on to the game that LoadingGame.levelToLoad names).
using UnityEngine;
using static Example.Kit;

namespace Example {
	public static partial class Scenes {
		static void BuildLoadingScreen() {
			LoadingObjects("MainMenu");
			Add<LoadDataFromServer>(Obj("LoadDataFromServer"));
			Add<GoogleMobileAdsControl>(Obj("GoogleMobileAdsControl"));
			Add<Purchaser>(Obj("Purchaser"));
		}

		static void BuildLoadingGame() {
			Add<LoadingGame>(LoadingObjects(null));
		}

		/// <summary>The camera, the bar that slides to x 13.6, its text, and the animals along the bar.</summary>
		static GameObject LoadingObjects(string level) {
			Camera("Main Camera");
			Sounds();
			GameObject background = Sprite("Background", null, 0, 0, 5);
			GameObject bar = Sprite("LoadingBar", null, 0, -3);
			GameObject text = Obj("TextLoading", null, 0, -2);
			Text(text);
			GameObject loader = Obj("Loading");
			LoadingScreen screen = Add<LoadingScreen>(loader, l => l.levelToLoad = level);
			Set(screen, "text", text);
			Set(screen, "loadingBar", bar);
			Set(screen, "background", background);

			GameObject setting = Obj("LoadingSetting", null, 1, 0);
			GameObject[] animals = new GameObject[3];
			GameObject[] positions = new GameObject[4];
			string[] names = { "Rabbit", "Bear", "Fox" };
			for (int i = 0; i < 3; i++) {
				animals[i] = Sprite("Land" + names[i], setting, -6 + 5 * i, -1);
				animals[i].SetActive(false);
			}
			for (int i = 0; i < 4; i++) positions[i] = Obj("Position" + i, setting, -6 + 5 * i, -3);
			GameObject end = Sprite("EndLoadingBar", null, -6, -3);
			GameObject runner = Obj("LoadingAnimal", bar, 0, 1);
			SkeletonAnimation skeleton = Skeleton(runner, ("Rabbit", 1f), ("Bear", 1f), ("Fox", 1f));
			Add<LoadingSetting>(setting, s => { s.animals = animals; s.positions = positions; s.endLoadingBar = end; s.loading = skeleton; });
			return loader;
		}
	}
}
