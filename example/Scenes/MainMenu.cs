// The `MainMenu` scene: the home (background, title, a touchable koala, the buttons that open the boards or
// load MoreGame and Intro_1), the carousel SLIDER of three pages 15 units apart (Rabbit with the three game
// icons, Bear and Fox behind their locks), and the boards (settings, coming soon, parents, confirm) at y 20,
// where the board camera of depth 3 sees them.
using UnityEngine;
using static Example.Kit;

namespace Example {
	public static partial class Scenes {
		/// <summary>Fills the parents' board `BoardForParent` (inactive, in front of the settings board; it holds
		/// `ButtonExitForParent`). The confirm board `BoardConfirm` is built already.</summary>
		static partial void BuildParentsBoard(GameObject board);
		/// <summary>Adds the About board to the settings board `MenuSetting` (inactive, at y 20).</summary>
		static partial void BuildAboutBoard(GameObject settingsBoard);

		/// <summary>
		/// Builds a menu button: a sprite at sort order 5 with a square box of side `size`, so it
		/// can be touched; z defaults to -1, in front of the background at z 10.
		/// </summary>
		static GameObject MenuTouchable(string name, GameObject parent, float x, float y, float z = -1, float size = 1.2f) {
			GameObject go = Sprite(name, parent, x, y, z, order: 5);
			Box(go, size, size);
			return go;
		}

		/// <summary>
		/// The steps run in order: home, prefabs, slider, then the boards, and only at the end the
		/// parents' and About boards, because those look up `BoardConfirm` by name and need it
		/// built first.
		/// </summary>
		static partial void BuildMainMenu() {
			Camera main = Camera("Main Camera");
			Sounds(("Menu_character_board_in", 1f), ("RabbitWaving", 2f), ("BearWaving", 2f), ("FoxWaving", 2f),
				("RabbitTouch01", 1.5f), ("RabbitTouch02", 1.5f), ("BearTouch01", 1.5f), ("BearTouch02", 1.5f),
				("FoxTouch01", 1.5f), ("FoxTouch02", 1.5f), ("SoundSlider", 0.5f), ("ClickButton", 0.3f));
			ButtonEffect();
			Add<Purchaser>(Obj("Purchaser"));

			GameObject background = Sprite("Background", null, 0, 0, 10, "menu_background", -10);
			Add<AllScreen>(background, a => Set(a, "isScale", true));
			Add<LoadImageFormStreamingAssets>(background, l => Set(l, "nameTexture", "menu_background.png"));
			Add<LoadImagieStreamingAssets>(background, l => { Set(l, "background", background); Set(l, "NameImagieStreamingAsset", "menu_background.png"); });
			GameObject gameName = Sprite("GameName", null, 0, 4.2f, 1);
			GameObject koala = Obj("Koala", null, 6.5f, -3.5f, -1);
			Skeleton(koala, ("idle", 2f), ("touch", 1.5f));
			Box2D(koala, 2, 2);
			Add<AnimalHome>(koala, a => { Set(a, "idle", "idle"); Set(a, "touch", "touch"); Set(a, "timeFixed", 0.2f); });

			GameObject buttonSetting = MenuTouchable("ButtonSetting", null, -8, 4.2f);
			GameObject buttonForParent = MenuTouchable("ButtonForParent", null, 8, 4.2f);
			GameObject buttonMoreGame = MenuTouchable("ButtonMoreGame", null, 6.5f, 4.2f);
			MenuTouchable("ButtonCinematic", null, -6.5f, 4.2f);
			// Both slide arrows, at x -8 and 8, share the tag `ButtonSlide`; each holds a hidden
			// `Pressed` sprite at order 6, one above the button's 5, and slightly nearer at z
			// -0.1.
			foreach (GameObject slide in new[] { MenuTouchable("ButtonPreviewSlide", null, -8, 0), MenuTouchable("ButtonNextSlide", null, 8, 0) }) {
				slide.tag = "ButtonSlide";
				Sprite("Pressed", slide, 0, 0, -0.1f, order: 6).SetActive(false);
			}
			buttonSetting.tag = "ButtonSetting";
			// The settings button's three parts sit on it at order 6, so they draw over the
			// button's own sprite.
			foreach (string part in new[] { "Icon", "Frame", "Shadow" }) Sprite(part, buttonSetting, 0, 0, -0.1f, order: 6);

			// Prefabs: active templates under an inactive holder, so that their clones are active.
			GameObject prefabs = Obj("Prefabs");
			prefabs.SetActive(false);
			GameObject star = Sprite("Star", prefabs);
			Add<Animator>(star, a => { a.AddState("StarDefault", 1f, true); a.AddState("StarPop", 0.4f); });
			GameObject shadow = Sprite("StarShadow", prefabs);

			GameObject slider = Obj("SLIDER");
			string[] animals = { "Rabbit", "Bear", "Fox" };
			GameObject[] boards = new GameObject[3], characters = new GameObject[3];
			SpriteRenderer[] ribbons = new SpriteRenderer[3];
			// Page i sits 15 units after the last: its character at 15i - 4.5 and its board at 15i
			// + 3, so for Fox (i 2) they are at x 25.5 and 33.
			for (int i = 0; i < 3; i++) {
				characters[i] = Obj(animals[i], slider, 15 * i - 4.5f, -1, -1);
				Skeleton(characters[i], ("character_menu_idle", 3f), ("character_menu_touched01", 1.5f), ("character_menu_touched02", 1.5f));
				Box(characters[i], 3, 4);
				boards[i] = Obj("Menu" + animals[i], slider, 15 * i + 3, 0);
				Add<Animator>(boards[i], a => a.AddState("BoardIdle", 1f, true));
				ribbons[i] = Sprite("Ribbon", boards[i], 0, 3.2f, -0.5f).GetComponent<SpriteRenderer>();
				GameObject games = Obj("Games", boards[i]);
				// Only the Rabbit page (i 0) has playable icons: three at x -2.5, 0 and 2.5 under
				// `Games`, loading `Koala_game1` to `Koala_game3`, each with a hidden medal and a
				// hidden badge on it.
				if (i == 0) {
					for (int g = 0; g < 3; g++) {
						GameObject icon = Sprite("IconGame" + (g + 1), games, -2.5f + 2.5f * g, 0, -0.5f);
						Box(icon, 2.2f, 2.2f);
						Add<MenuButton>(icon, m => m.nameSencedCall = "Koala_game" + (g + 1));
						GameObject medal = Sprite("Medal", icon, 0, -1, -0.3f);
						Add<Animator>(medal, a => a.AddState("Medal", 0.5f));
						GameObject badge = Sprite("Badge", medal, 0, 0, -0.1f);
						Add<Animator>(badge, a => a.AddState("Super-Duper", 0.5f));
						badge.SetActive(false);
						medal.SetActive(false);
						// A copy made in each pass, so the lambda keeps this icon's index (0 to 2)
						// whenever it runs, not the loop variable's latest value.
						int index = g;
						Add<StarManager>(icon, s => { s.star = star; s.shadow = shadow; s.gameIndex = index; });
					}
				} else {
					// The Bear and Fox pages show one icon, `IconGame4` for i 1 and `IconGame7`
					// for i 2, under a lock of 6 by 6 at z -1, in front of the icon.
					Sprite("IconGame" + (3 * i + 1), games, 0, 0, -0.5f);
					GameObject lockBoard = Sprite("Lock" + i, games, 0, 0, -1);
					Box(lockBoard, 6, 6);
					Add<Animator>(lockBoard, a => { a.AddState("Locked", 1f, true); a.AddState("UnLock", 1f); });
					// A per-pass copy of i, for the same reason as the index above.
					int index = i;
					// Bear (index 1) gets 5 and Fox (index 2) gets 15.
					Add<UnLockControl>(lockBoard, u => { u.index = index; u.startToUnlock = index == 1 ? 5 : 15; });
				}
			}
			// The boards and characters go in by page order, Rabbit, Bear, Fox, and maxCharacter 3
			// matches both arrays' length.
			Add<Scroll>(slider, s => {
				Set(s, "menuCharacter", boards); Set(s, "character", characters); Set(s, "maxCharacter", 3);
				Set(s, "cameraControl", main); Set(s, "timeScroll", 0.5f); Set(s, "maxOfsetScroll", 3f);
			});
			Add<SaveStar>(Obj("SaveStar"), s => s.slide = slider);
			Add<AudioMenuHome>(Obj("AudioMenuHome"), a => Set(a, "slider", slider));

			// The boards: an always-on camera of depth 3 over y 20, where nothing is while they are closed.
			GameObject boardsRoot = Obj("Boards", null, 0, 20);
			Camera("CameraBoard", 5, 3, false, boardsRoot);
			GameObject setting = Obj("MenuSetting", boardsRoot);
			Add<Animator>(setting, a => { a.AddState("Open", 0.5f); a.AddState("Close", 0.5f); });
			// The board's box of 17 by 10 covers the area behind the settings buttons, which sit
			// at its corners (x ±6, y ±3).
			Box(Sprite("BoardSetting", setting, 0, 0, 0, order: 10), 17, 10);
			GameObject language = MenuTouchable("L_T_Button1", setting, -6, 3, -0.5f);
			GameObject iconLanguage = Sprite("IconLanguage", language, 0, 0, -0.1f, order: 11);
			GameObject music = MenuTouchable("R_T_Button1", setting, 6, 3, -0.5f);
			GameObject soundOff = Sprite("IconSoundOff", music, 0, 0, -0.1f, order: 11);
			GameObject soundOn = Sprite("IconSoundOn", music, 0, 0, -0.1f, order: 11);
			MenuTouchable("L_B_Button1", setting, -6, -3, -0.5f);
			MenuTouchable("R_B_Button1", setting, 6, -3, -0.5f);
			// The exit button has a smaller box, of side 1, in the board's top right corner.
			MenuTouchable("ButtonExitt", setting, 7.5f, 4.2f, -0.5f, 1);
			GameObject noAds = MenuTouchable("NoAds", setting, -1.5f, -3, -0.5f);
			foreach (string part in new[] { "NoAdsIcon", "NoAdsText", "NoAdsShadow" }) Sprite(part, noAds, 0, 0, -0.1f, order: 11);
			Add<ButtonNoAds>(noAds);
			MenuTouchable("RestorePurchase", setting, 1.5f, -3, -0.5f);
			// The coming soon board lies in front of the settings board (z -1, order 12) and
			// starts hidden; ButtonUIMenu gets it below.
			GameObject comingSoon = Sprite("BoardComingSoon", setting, 0, 0, -1, order: 12);
			Box(comingSoon, 12, 8);
			MenuTouchable("ButtonExitBoardComingSoon", comingSoon, 5.5f, 3.5f, -0.5f, 1);
			comingSoon.SetActive(false);
			// The settings board is hidden only after all its children are built, so the children
			// stay active and show as soon as it opens.
			setting.SetActive(false);

			// At z -2 the parents' board is in front of the settings board; BuildParentsBoard puts
			// its camera 10 units behind this z.
			GameObject parents = Obj("BoardForParent", boardsRoot, 0, 0, -2);
			MenuTouchable("ButtonExitForParent", parents, 7.5f, 4.2f, -1.5f, 1);
			parents.SetActive(false);
			// The confirm board is looked up later by the name `BoardConfirm`, and its direct
			// child `ButtonSubmit` is read for the language sprites.
			GameObject confirm = ConfirmBoardObjects(boardsRoot, -5);
			// Its order of 21 draws the text over the confirm board's parts.
			GameObject textConfirm = Sprite("TextConfirm", confirm, 0, 2.2f, -0.1f, order: 21);

			Add<ButtonUIMenu>(Obj("ButtonUIMenu"), b => {
				// The music icons go in as off, then on.
				Set(b, "menuSetting", setting); Set(b, "buttonConstantMusic", new[] { soundOff, soundOn });
				Set(b, "boardConfirm", confirm); Set(b, "boardForParent", parents); Set(b, "boardComingSoon", comingSoon);
			});
			// Each renderer is paired with the sprite art of the same name, which LanguageManager
			// can swap per language; the ribbons are the three page ribbons in page order.
			Add<LanguageManager>(Obj("LanguageManager"), l => {
				Set(l, "m_iconLanguage", iconLanguage.GetComponent<SpriteRenderer>()); Set(l, "m_iconLanguageSprite", UiArt("icon_language"));
				Set(l, "m_gameName", gameName.GetComponent<SpriteRenderer>()); Set(l, "m_gameNameSprite", UiArt("game_name"));
				Set(l, "m_forParent", buttonForParent.GetComponent<SpriteRenderer>()); Set(l, "m_forParentSprite", UiArt("button_for_parent"));
				Set(l, "m_moreGame", buttonMoreGame.GetComponent<SpriteRenderer>()); Set(l, "m_moreGameSprite", UiArt("button_more_game"));
				Set(l, "m_setting", buttonSetting.GetComponent<SpriteRenderer>()); Set(l, "m_settingSprite", UiArt("button_setting"));
				Set(l, "m_ribbon", ribbons); Set(l, "m_ribbonSprite", UiArt("ribbon"));
				Set(l, "m_textConfirm", textConfirm.GetComponent<SpriteRenderer>()); Set(l, "m_textConfirmSprite", UiArt("text_confirm"));
				// Transform.Find searches by name or path under the board and returns null when
				// nothing matches, so GetComponent would then throw.
				Set(l, "m_buttonSubmit", confirm.transform.Find("ButtonSubmit").GetComponent<SpriteRenderer>()); Set(l, "m_buttonSubmitSprite", UiArt("button_submit"));
			});

			// Must follow the confirm board's creation: both builders take `BoardConfirm` with
			// First, which throws when no object has that name.
			BuildParentsBoard(parents);
			BuildAboutBoard(setting);
		}
	}
}
