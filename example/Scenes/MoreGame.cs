// The `MoreGame` scene: the studio's other apps as boards (SetUpAds clones the `Lable` template per app that
// LoadDataFromServer loaded), seen by `CameraMove`, which MoreGame_Control scrolls along the finger as the fixed
// `Main Camera` reads it; the home button and the parents' confirm board ride on CameraMove.
using UnityEngine;
using static Example.Kit;

namespace Example {
	public static partial class Scenes {
		static partial void BuildMoreGame() {
			Camera main = Camera("Main Camera");
			Camera list = Camera("CameraMove", depth: 1, main: false);
			Box(Sprite("ButtonHome", list.gameObject, -8, 4.2f, 5, order: 10), 1.2f, 1.2f);
			GameObject board = ConfirmBoardObjects(list.gameObject, 5);

			GameObject loading = Obj("Loading", null, 0, 0, 1);
			Text(loading);
			GameObject bottom = Sprite("Bottom", null, -0.02f, -5, -1);

			// The label prefab: an active template under an inactive holder, so that its clones are active.
			GameObject prefabs = Obj("Prefabs");
			prefabs.SetActive(false);
			GameObject lable = Obj("Lable", prefabs);
			GameObject adBoard = Obj("Board", lable, 0, 0, 0.5f);
			Add<MeshRenderer>(adBoard);
			GameObject icon = Obj("Icon", lable, -3, 0.5f, -0.1f);
			Add<MeshRenderer>(icon);
			TextMesh title = Text(Obj("NameGame", lable, 1, 1.5f, -0.1f));
			// MoreGame_Control finds the label three parents up from the button.
			GameObject button = Sprite("ButtonCallApp", Obj("Buttons", Obj("Info", lable, 0, 0, -0.2f)), 2.5f, -1.5f, 0, order: 5);
			button.tag = "ButtonCallApp";
			Box(button, 3, 1);
			Add<LableConstruction>(lable, l => {
				l.board = adBoard; l.icon = icon; l.buttonURL = button; l.nameGame = title;
				Set(l, "m_getIt", button.GetComponent<SpriteRenderer>());
				Set(l, "m_getItSprite", new[] { Art("get_it_en"), Art("get_it_fr"), Art("get_it_vi") });
			});

			Add<SetUpAds>(Obj("SetUpAds"), s => { s.lable = lable; s.bottom = bottom; s.loading = loading; });
			GameObject control = Obj("MoreGameControl");
			Add<TouchManager>(control);
			Add<MoreGame_Control>(control, c => { c.cam = main; c.cameraMove = list.gameObject; c.boardConfirm = board; c.bottom = bottom; });
		}
	}
}
