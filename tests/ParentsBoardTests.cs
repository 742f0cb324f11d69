/*
 * Tests the parents' board opened from MainMenu and the About board in the settings. Each test
 * starts the menu and can first switch language through the settings with NextLanguage. The tests
 * check wrapped texts and sprites, page positions after drags, flicks and button jumps, and that
 * each link opens only after the correct sum is submitted.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>The menu's parents' board (ForParent) and the settings' About board (AboutBoardControl).</summary>
	public class ParentsBoardTests : GameTest {
		/// <summary>
		/// A pipe-separated list of steps that Open and the About test split into Run commands;
		/// from the starting language it lands on VietNamese.
		/// </summary>
		const string NextLanguage = "click ButtonSetting|wait 1|click L_T_Button1|click ButtonExitt|wait 1";

		void Open(string before = "wait 1") {
			Start("MainMenu");
			Run(before.Split('|'));
			Run("click ButtonForParent", "wait 0.5");
		}

		static float PageY => GameObject.Find("PageForParent").transform.position.y;
		static string Text(string name) => GameObject.Find(name).GetComponent<TextMesh>().text;

		void Submit(int wrongBy = 0) {
			int sum = Text("SumQuestion").Split('=')[0].Split('+').Sum(p => int.Parse(p.Trim()));
			// wrongBy is added to the correct sum, so any non-zero value submits a wrong answer.
			Run("click SumQuestion", "type " + (sum + wrongBy), "click ButtonSubmit", "wait 0.5");
		}

		/// <summary>
		/// The wrapped text must end with "\n", so the last split part is empty. Every other line
		/// starts with a space and is shorter than limit, and stripping those spaces and joining
		/// with single spaces gives back the source line: " a b\n c\n" rejoins to "a b c".
		/// </summary>
		static void AssertWrapped(string wrapped, string line, int limit) {
			string[] lines = wrapped.Split('\n');
			Assert.Equal("", lines.Last());
			Assert.All(lines.SkipLast(1), l => { Assert.StartsWith(" ", l); Assert.True(l.Length < limit, l); });
			Assert.Equal(line, string.Join(" ", lines.SkipLast(1).Select(l => l.Substring(1))));
		}

		[Fact]
		public void TextsAndSpritesOfTheLanguageFillTheBoardWrapped() {
			Open(NextLanguage);
			string dir = Path.Combine(System.AppContext.BaseDirectory, "Resources");
			string[] facts = File.ReadAllLines(Path.Combine(dir, "ForParentFact_VietNamese.txt"));
			string[] texts = File.ReadAllLines(Path.Combine(dir, "ForParentText_VietNamese.txt"));
			Assert.Equal(" Gấu koala ngủ đến 20 giờ mỗi ngày, vì lá\n bạch đàn cho chúng rất ít năng lượng.\n", Text("Fact1"));
			// Facts wrap below 44 characters and the other texts below 68.
			for (int i = 0; i < 4; i++) AssertWrapped(Text("Fact" + (i + 1)), facts[i], 44);
			string[] textNames = { "TextAbout", "TextRateUs", "TextContact" };
			for (int i = 0; i < 3; i++) AssertWrapped(Text(textNames[i]), texts[i], 68);
			Assert.Equal("for_parent_vi", GameObject.Find("TitleForParent").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal("contact_hold_vi", GameObject.Find("ContactHold").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal("icon_our_game_3", GameObject.Find("IconOurGame3").GetComponent<SpriteRenderer>().sprite.name);
			NoException();
		}

		[Fact]
		public void ALinkLongerThanALineGetsALineOfItsOwn() {
			Start("MainMenu");
			// The link is 92 characters, longer than the 68 limit, so it cannot be wrapped inside
			// a line.
			string link = "https://koala.example/" + new string('k', 70);
			// Replaces the board's private text asset before the board opens, so its third line
			// becomes the contact text.
			Kit.Set(Engine.Objects.First(o => o.name == "PageForParent").GetComponent<ForParent>(), "m_textAssetAnother",
				new[] { new TextAsset("About\nRate us\nWrite to us at " + link + " any time") });
			// Runs the steps with a 10 s limit, so the test fails rather than hanging if the
			// wrapping does not finish.
			Assert.True(System.Threading.Tasks.Task.Run(() => Run("wait 1", "click ButtonForParent", "wait 0.5")).Wait(10000));
			Assert.Equal(" Write to us at\n " + link + "\n any time\n", Text("TextContact"));
		}

		[Fact]
		public void DragAndButtonsScrollThePageBetweenItsMarkers() {
			Open();
			Run("drag TitleForParent ButtonFullFact");
			// -140 is where the page rests again after GoHome.
			Assert.Equal(-140, PageY, 2);
			Run("drag ButtonFullFact TitleForParent");
			Assert.Equal(-131.8f, PageY, 1);
			Run("click ButtonContact", "wait 2");
			Assert.Equal(-90.5f, PageY, 2);
			Run("click GoHome", "wait 2");
			Assert.Equal(-140, PageY, 2);
			Run("click ButtonFullFact", "wait 1");
			Assert.Equal(-128.18f, PageY, 2);
			NoException();
		}

		[Fact]
		public void FlickCarriesThePageOnUntilTheTopMarker() {
			Open();
			Run("swipe 0 2000");
			float lifted = PageY;
			Run("wait 1");
			// The page keeps rising after the flick ends.
			Assert.True(PageY > lifted + 1);
			Run("wait 10");
			Assert.Equal(-88, PageY, 2);
			// Once the page reaches -88 it stops, and no tween is left running on it.
			Assert.Equal(0, iTween.Count(GameObject.Find("PageForParent")));
		}

		[Fact]
		public void ContactLinkOpensOnlyAfterTheRightSum() {
			Open();
			Run("click ButtonContact", "wait 2", "click ContactFacebook");
			// A wrong answer opens nothing and leaves the confirm board showing for the next try.
			Submit(1);
			Assert.DoesNotContain(Lines, l => l.StartsWith("url"));
			Assert.True(GameObject.Find("BoardConfirm").activeSelf);
			Submit();
			Assert.Equal(1, Count("url https://www.facebook.com/examplestudio/"));
			// ButtonStore opens whatever store link LoadDataFromServer holds, so it is set here
			// before the tap.
			LoadDataFromServer.AppURL = "https://store.example/koala";
			Run("click GoHome", "wait 2", "click ButtonStore");
			Submit();
			Assert.True(Printed("url https://store.example/koala"));
			NoException();
		}

		[Fact]
		public void AboutBoardFollowsTheLanguageAndKeepsItsFirstLink() {
			Start("MainMenu");
			Run((NextLanguage + "|click ButtonSetting|wait 1").Split('|'));
			// Only the About page of the current language exists.
			Assert.Equal(new[] { false, false, true }, new[] { "English", "French", "VietNamese" }.Select(l => GameObject.Find("AboutPage_" + l) != null));
			Assert.Equal("about_lable_vi", GameObject.Find("TextLable").GetComponent<UnityEngine.UI.Image>().sprite.name);
			Run("click ButtonFacebook", "click ButtonTwitter");
			Submit();
			Assert.True(Printed("url https://www.facebook.com/sampleplaychannel/"));
			// Twitter was tapped after Facebook, yet only one link opens, and it is Facebook's.
			Assert.Single(Lines, l => l.StartsWith("url"));
			NoException();
		}
	}
}
