/*
 * Loads a named image from the streaming assets folder at start and shows it as the background
 * sprite, centered on its pivot.
 */
using UnityEngine;
using System.IO;

public class LoadImagieStreamingAssets : MonoBehaviour {
	[SerializeField]
	private GameObject background;
	[SerializeField]
	private string NameImagieStreamingAsset;
	private string path ;
	void Start () {
		LoadBackground ();
	}
	private void LoadBackground(){
		// The named file in the game's streaming assets.
		path = Path.Combine(Application.streamingAssetsPath, NameImagieStreamingAsset);
		// If the file is missing, the background keeps its current sprite.
		if(File.Exists(path))
		{
			var fileData = File.ReadAllBytes(path);
			// LoadImage resizes this 2x2 texture to the decoded image, so the rect below uses the
			// loaded size.
			var tex = new Texture2D(2, 2);
			tex.LoadImage(fileData); 
			Rect rect = new Rect(0,0,tex.width,tex.height);
			Vector2 pivot = new Vector2(0.5f,0.5f);
			Sprite sprite = Sprite.Create(tex, rect, pivot);
			background.GetComponent<SpriteRenderer>().sprite = sprite;
		}

	}
}
