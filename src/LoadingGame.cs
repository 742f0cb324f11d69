using UnityEngine;

/// <summary>
/// The LoadingGame scene's loader: levelToLoad is the game scene chosen before this scene was
/// loaded; Awake hands it to the LoadingScreen on this object before its Start begins loading.
/// </summary>
public class LoadingGame : MonoBehaviour {
	public static string levelToLoad;

	void Awake() {
		// Without a chosen level (the scene started on its own) the scene's own level stays.
		if (!string.IsNullOrEmpty(levelToLoad)) {
			GetComponent<LoadingScreen>().levelToLoad = levelToLoad;
		}
	}
}
