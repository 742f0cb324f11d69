// The scenes in build order. Each scene's builder lives in its own file and makes the objects that the
// scene file holds: names, tags, fields and children that the scripts look up.
using UnityEngine;

namespace Example {
	public static partial class Scenes {
		public static void Register() {
			Engine.AddScene("LoadingScreen", BuildLoadingScreen);
			Engine.AddScene("MainMenu", () => BuildMainMenu());
			Engine.AddScene("LoadingGame", BuildLoadingGame);
			Engine.AddScene("Koala_game1", () => BuildKoala_game1());
			Engine.AddScene("Koala_game2", () => BuildKoala_game2());
			Engine.AddScene("Koala_game3", () => BuildKoala_game3());
			Engine.AddScene("EndGameKoala1", () => BuildEndGameKoala(0));
			Engine.AddScene("EndGameKoala2", () => BuildEndGameKoala(1));
			Engine.AddScene("EndGameKoala3", () => BuildEndGameKoala(2));
			Engine.AddScene("Intro_1", () => BuildIntro(1));
			Engine.AddScene("Intro_2", () => BuildIntro(2));
			Engine.AddScene("Intro_3", () => BuildIntro(3));
			Engine.AddScene("Intro_4", () => BuildIntro(4));
			Engine.AddScene("MoreGame", () => BuildMoreGame());
		}

		static partial void BuildMainMenu();
		static partial void BuildKoala_game1();
		static partial void BuildKoala_game2();
		static partial void BuildKoala_game3();
		static partial void BuildEndGameKoala(int gameIndex);
		static partial void BuildIntro(int number);
		static partial void BuildMoreGame();
	}
}
