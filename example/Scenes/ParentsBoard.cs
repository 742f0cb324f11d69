// The menu's parents' board (ForParent: a page scrolled between its markers, with facts, texts and
// contact links behind the parents' sum) and the About board of the settings board (AboutBoardControl).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.Kit;

namespace Example {
	public static partial class Scenes {
		static readonly string[] Languages = Enum.GetNames(typeof(LanguageManager.LanguageGame));

		static TextAsset[] TextsPerLanguage(string name) => Languages.Select(l => (TextAsset)Resources.Load(name + "_" + l)).ToArray();

		static GameObject ParentButton(string name, GameObject parent, float x, float y) {
			GameObject go = Sprite(name, parent, x, y);
			Box(go, 2, 1);
			return go;
		}

		/// <summary>The page lies at world y -140 (its `bottom` marker, where its camera looks) and scrolls up to
		/// its `top` marker at -88, past the facts (page at -128.18) and the contacts (-90.5) that ForParent
		/// scrolls to. Its camera draws below the board camera of depth 3, which shows the exit button and the
		/// confirm board over the page.</summary>
		static partial void BuildParentsBoard(GameObject board) {
			float x = board.transform.position.x, z = board.transform.position.z;
			Camera camera = Camera("CameraForParent", depth: 2, main: false, parent: board);
			camera.transform.position = new Vector3(x, -140, z - 10);
			GameObject page = Obj("PageForParent", board);
			page.transform.position = new Vector3(x, -140, z);
			GameObject bottom = Obj("bottom", board), top = Obj("top", board);
			bottom.transform.position = page.transform.position;
			top.transform.position = new Vector3(x, -88, z);

			GameObject title = Sprite("TitleForParent", page, 0, 4);
			GameObject rateUs = Sprite("RateUs", page, 0, 0.5f);
			ParentButton("ButtonStore", page, 4, 0.5f);
			SpriteRenderer[] icons = Enumerable.Range(1, 3).Select(i => Sprite("IconOurGame" + i, page, -3 + 3 * i, -2.5f).GetComponent<SpriteRenderer>()).ToArray();
			GameObject funFact = ParentButton("ButtonFullFact", page, -3, -4.2f);
			GameObject contact = ParentButton("ButtonContact", page, 3, -4.2f);
			GameObject funFactHold = Sprite("FunFactHold", page, 0, -7.5f);
			TextMesh[] facts = Enumerable.Range(1, 4).Select(i => Text(Obj("Fact" + i, page, 0, -7 - 2 * i))).ToArray();
			GameObject contactHold = Sprite("ContactHold", page, 0, -46);
			string[] contacts = { "ContactFacebook", "ContactTwister", "ContactG+", "ContactYoutube" };
			for (int i = 0; i < 4; i++) ParentButton(contacts[i], page, -4.5f + 3 * i, -50);
			ParentButton("GoHome", page, 0, -53);
			TextMesh[] texts = { Text(Obj("TextAbout", page, 0, 2.5f)), Text(Obj("TextRateUs", page, 0, -0.5f)), Text(Obj("TextContact", page, 0, -47.5f)) };

			ForParent parent = Add<ForParent>(page);
			Set(parent, "cameraControl", camera);
			Set(parent, "top", top.transform);
			Set(parent, "bottom", bottom.transform);
			Set(parent, "textFacts", facts);
			Set(parent, "textAsset", TextsPerLanguage("ForParentFact"));
			Set(parent, "m_textAnother", texts);
			Set(parent, "m_textAssetAnother", TextsPerLanguage("ForParentText"));
			Set(parent, "iconGame", icons);
			Set(parent, "iconGameSprite", Enumerable.Range(1, 3).Select(i => Art("icon_our_game_" + i)).ToArray());
			Set(parent, "boardConfirm", Engine.Objects.First(o => o.name == "BoardConfirm"));
			(string field, GameObject shown, string art)[] sprites = {
				("m_forParent", title, "for_parent"), ("m_rateUs", rateUs, "rate_us"), ("m_funFact", funFact, "fun_fact"),
				("m_funFactHold", funFactHold, "fun_fact_hold"), ("m_contact", contact, "contact"), ("m_contactHold", contactHold, "contact_hold") };
			foreach (var s in sprites) {
				Set(parent, s.field, s.shown.GetComponent<SpriteRenderer>());
				Set(parent, s.field + "Sprite", UiArt(s.art));
			}
		}

		static GameObject UiObject(string name, GameObject parent) {
			GameObject go = RectTransform.NewObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		/// <summary>The About board: a scroll view with one page per language, the language's label, and the
		/// Facebook, Twitter, Youtube and Website buttons.</summary>
		static partial void BuildAboutBoard(GameObject settingsBoard) {
			GameObject board = UiObject("AboutBoard", settingsBoard);
			AboutBoardControl about = Add<AboutBoardControl>(board);
			GameObject view = UiObject("ScrollView", board);
			RectTransform[] pages = Languages.Select(l => (RectTransform)UiObject("AboutPage_" + l, view).transform).ToArray();
			foreach (string name in new[] { "ButtonFacebook", "ButtonTwitter", "ButtonYoutube", "ButtonWebsite" })
				Add<Button>(UiObject(name, board)).onClick.AddListener(() => about.OnButtonClick(name));
			Set(about, "_scrollViewRect", Add<ScrollRect>(view));
			Set(about, "_contents", pages);
			Set(about, "_textLable", Add<Image>(UiObject("TextLable", board)));
			Set(about, "_spriteLable", UiArt("about_lable"));
			Set(about, "_boardConfirm", Engine.Objects.First(o => o.name == "BoardConfirm"));
		}
	}
}
