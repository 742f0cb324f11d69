// The `MainMenu` scene.
using UnityEngine;
using static Example.Kit;

namespace Example {
	public static partial class Scenes {
		static partial void BuildMainMenu() {
			Camera("Main Camera");
			Sounds();
		}
	}
}
