/*
 * Tests the studio's list of other apps from end to end. Serve writes a notifications JSON and PNG
 * headers into a temporary folder, launches NotificationServer on it, and sends the game's WWW
 * requests through it as a proxy. The tests then check what LoadDataFromServer parsed and cached.
 * Other tests skip the server: MoreGame fills LoadDataFromServer.infomationApp directly and loads
 * the MoreGame scene to check board layout, scrolling and the confirm gate. The constructor points
 * Application.streamingAssetsPath at a fresh cache folder, and Dispose undoes this, the proxy and
 * the server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>The studio's other apps: LoadDataFromServer against the server stand-in (started here on a free loopback
	/// port, on data written here), its image cache, and the MoreGame boards with the parents' gate.</summary>
	public class MoreGameTests : GameTest, IDisposable {
		/// <summary>
		/// A unique folder per test; its "cache" subfolder becomes streamingAssetsPath, and Serve
		/// writes the images and notifications.json here as the server's data root.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "moregame-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Read before the constructor replaces it, so Dispose can restore it.
		/// </summary>
		readonly string assets = Application.streamingAssetsPath;
		/// <summary>
		/// Holds the server's stdout lines, which arrive on the output event's thread, so every
		/// access locks the list.
		/// </summary>
		readonly List<string> served = new List<string>();
		Process server;

		/// <summary>
		/// Images are cached under streamingAssetsPath, so an empty folder per test lets the first
		/// test count exactly the files cached.
		/// </summary>
		public MoreGameTests() { Application.streamingAssetsPath = Directory.CreateDirectory(Path.Combine(dir, "cache")).FullName; }

		/// <summary>
		/// Because the class lists IDisposable itself, the interface maps to this hiding method,
		/// which calls base.Dispose last.
		/// </summary>
		public new void Dispose() {
			// Kill(true) ends the whole process tree, and WaitForExit lets it finish before its
			// data folder is deleted.
			if (server != null) { server.Kill(true); server.WaitForExit(); server.Dispose(); }
			// Clearing the proxy keeps later tests from sending requests to a port that no longer
			// answers.
			WWW.UseProxy(null);
			Application.streamingAssetsPath = assets;
			Directory.Delete(dir, true);
			base.Dispose();
		}

		/// <summary>The header of a PNG of that size, all that the texture stand-in reads.</summary>
		public static byte[] Png(int width, int height) {
			byte[] d = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 0, 0, 0, 0, 0 };
			// Width and height go in as 16-bit big-endian values: 1000 is 3*256+232, giving
			// d[18]=3 and d[19]=232. The byte casts keep only the low bits, so sizes must fit in
			// 16 bits.
			d[18] = (byte)(width >> 8); d[19] = (byte)width; d[22] = (byte)(height >> 8); d[23] = (byte)height;
			return d;
		}

		/// <summary>Writes the list of these apps with their three images (a name led by '-' has no rectangle image)
		/// and starts the server on it, as the game's proxy.</summary>
		void Serve(params string[] apps) {
			string images = Path.Combine(dir, "images");
			// TrimStart drops the '-' marker, so "-two" is still listed with an AdRectangle path
			// even though no rect.png is written for it.
			string notes = string.Join(",", apps.Select(a => a.TrimStart('-')).Select(a => $"{{\"AppId\":\"com.test.{a}\",\"Title\":\"Game {a}\","
				+ $"\"Description\":\"\",\"URL\":\"https://store.test/{a}\",\"AdFullscreen\":\"{a}/full.png\",\"AdImage\":\"{a}/icon.png\",\"AdRectangle\":\"{a}/rect.png\"}}"));
			foreach (string a in apps) {
				string app = Directory.CreateDirectory(Path.Combine(images, a.TrimStart('-'))).FullName;
				File.WriteAllBytes(Path.Combine(app, "full.png"), Png(720, 1280));
				File.WriteAllBytes(Path.Combine(app, "icon.png"), Png(256, 256));
				// Names must be non-empty, because a[0] is read.
				if (a[0] != '-') File.WriteAllBytes(Path.Combine(app, "rect.png"), Png(1000, 600));
			}
			File.WriteAllText(Path.Combine(dir, "notifications.json"), "{\"config\":{\"appstoreurl\":\"https://store.test/studio\"},\"notifications\":[" + notes + "]}");
			string dll = Path.Combine(AppContext.BaseDirectory, "NotificationServer.dll");
			// Port 0 lets the OS choose a free port; stdout is redirected so that port and each
			// request can be read from the server's log lines.
			server = Process.Start(new ProcessStartInfo("dotnet") { ArgumentList = { dll, "--port", "0", "--data", dir }, RedirectStandardOutput = true });
			server.OutputDataReceived += (s, e) => { if (e.Data != null) lock (served) served.Add(e.Data); };
			server.BeginOutputReadLine();
			// Fails the test unless exactly one "listening" line appears within 10 s.
			Assert.True(SpinWait.SpinUntil(() => Served("listening") == 1, 10000));
			// The port is the last space-separated word of the first output line, so that line
			// must be the listening line.
			lock (served) WWW.UseProxy("http://127.0.0.1:" + served[0].Split(' ').Last());
		}

		int Served(string part) { lock (served) return served.Count(l => l.Contains(part)); }

		/// <summary>Taps the first app's button, answers the sum and submits.</summary>
		void Confirm(string app = "Lable(Clone)") {
			Run("click " + app);
			// "3+4=" splits to "3+4", and the terms are summed into the answer 7.
			string sum = GameObject.Find("SumQuestion").GetComponent<TextMesh>().text.Split('=')[0];
			Run("click SumQuestion", "type " + sum.Split('+').Sum(int.Parse), "click ButtonSubmit");
		}

		/// <summary>MoreGame with these apps loaded already, both images in.</summary>
		void MoreGame(int apps) {
			Host.Setup();
			LoadDataFromServer.infomationApp = Enumerable.Range(0, apps).Select(i => new LoadDataFromServer.InfomationApp {
				AppId = "com.test.app" + i, URL = "https://store.test/app" + i, Title = "App " + i,
				AdImage = new Texture2D(256, 256), AdRectangle = new Texture2D(1000, 600) }).ToArray();
			Engine.LoadSceneNow("MoreGame");
			Host.Wait(0.5f);
		}

		/// <summary>
		/// Two apps with three images each give six cached files; a second Start fetches the list
		/// again but no images.
		/// </summary>
		[Fact]
		public void ListIsParsedImagesCachedAndASecondStartTakesThemFromTheCache() {
			Start();
			// The game is already running with no server before Serve starts one.
			Run("wait 1");
			Serve("one", "two");
			Run("wait 3");
			Assert.Equal("https://store.test/studio", LoadDataFromServer.AppURL);
			Assert.Equal(new[] { "com.test.one", "com.test.two" }, LoadDataFromServer.infomationApp.Select(a => a.AppId));
			Assert.True(LoadDataFromServer.isDone);
			Assert.Equal(6, Directory.GetFiles(Application.streamingAssetsPath).Length);
			Start();
			Run("wait 3");
			// Gives the server's last log lines time to reach the output handler before they are
			// counted.
			Thread.Sleep(300);
			Assert.True(LoadDataFromServer.isDone);
			Assert.Equal(600, LoadDataFromServer.infomationApp[1].AdRectangle.height);
			Assert.Equal(2, Served("get_notifications.php"));
			// Still six image requests after two starts, so the second start read its images from
			// the cache.
			Assert.Equal(6, Served("/images/"));
		}

		[Fact]
		public void MoreGameShowsTheAppsWithBothImagesAndAConfirmedTapOpensThePage() {
			Serve("one", "-two", "three");
			Start();
			Run("wait 8", "click ButtonMoreGame", "wait 1");
			LableConstruction[] boards = Engine.Components<LableConstruction>().Where(l => l.name == "Lable(Clone)").ToArray();
			// "-two" has no rectangle image and gets no board, so only apps one and three appear.
			Assert.Equal(new[] { "Game one", "Game three" }, boards.Select(b => b.nameGame.text));
			// Boards are placed 12 units apart going down, and Bottom sits at -17 below the last
			// one.
			Assert.Equal(new[] { 0f, -12f }, boards.Select(b => b.transform.position.y));
			// The 1000x600 rectangle image becomes a 10 by 6 board.
			Assert.Equal(new Vector3(10, 6, 0.01f), boards[1].board.transform.localScale);
			Assert.Equal(("https://store.test/three", "ButtonCallApp"), (boards[1].buttonURL.name, boards[1].buttonURL.tag));
			Assert.Equal(-17f, GameObject.Find("Bottom").transform.position.y);
			Assert.Null(GameObject.Find("Loading"));
			// Confirm taps the first board, so app one's store URL opens.
			Confirm();
			Assert.True(Printed("url https://store.test/one"));
			NoException();
		}

		[Fact]
		public void AnInstalledAppOpensItselfAndExitOpensNothing() {
			MoreGame(2);
			// The first tap after scrolling only ends the scroll.
			Run("install com.test.app1", "swipe 0 -1500", "click https://store.test/app1", "click https://store.test/app1");
			// An installed app still goes through the parents' gate first.
			Assert.True(GameObject.Find("BoardConfirm").activeSelf);
			Run("click ButtonExitBoardConfirm", "wait 0.5");
			Assert.Null(GameObject.Find("BoardConfirm"));
			Confirm("https://store.test/app1");
			// The installed app is launched once, and no store page opens.
			Assert.Equal(1, Count("app com.test.app1"));
			Assert.DoesNotContain(Lines, l => l.StartsWith("url"));
		}

		[Fact]
		public void DraggingScrollsBetweenTheTopAndTheBottomAndHomeLeaves() {
			MoreGame(2);
			Transform camera = GameObject.Find("CameraMove").transform;
			Run("swipe 0 -300");
			float lift = camera.position.y;
			Run("wait 1");
			// After the swipe the camera keeps moving down on its own but stops at -12, the lowest
			// point for two apps.
			Assert.InRange(camera.position.y, -12f, lift - 1);
			Run("swipe 0 -1500");
			Assert.Equal(-12f, camera.position.y);
			Run("swipe 0 1500");
			Assert.Equal(0f, camera.position.y);
			Run("click ButtonHome", "wait 0.1");
			Assert.True(Printed("scene LoadingScreen"));
		}

		[Fact]
		public void WithoutAppsItSaysLoading() {
			// With no apps, only the Loading text is shown.
			MoreGame(0);
			Assert.Equal("Loading...", GameObject.Find("Loading").GetComponent<TextMesh>().text);
			Assert.Null(GameObject.Find("Lable(Clone)"));
		}
	}
}
