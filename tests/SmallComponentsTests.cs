/*
 * Tests screen fitting at 4:3 against 16:9, removal of the star effect, the menu koala's return to
 * idle, and two components that no scene holds, which are built in bare scenes with Engine.Build.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>Screen fitting, the effect helpers, the menu animals, and the two components no scene holds.</summary>
	public class SmallComponentsTests : GameTest {
		/// <summary>
		/// Camera names must be unique, because ToDictionary throws on a repeated key.
		/// </summary>
		static Dictionary<string, float> CameraSizes() => Engine.Components<Camera>().ToDictionary(c => c.name, c => c.orthographicSize);
		static Transform[] Bars() => Camera.main.transform.Cast<Transform>().Where(t => t.name == "BlackBar(Clone)").ToArray();

		[Fact]
		public void GameCamerasLetterboxOnlyOffSixteenByNine() {
			// The finally block restores 1280x720, so later tests see 16:9 again.
			try {
				Start("Koala_game1");
				Dictionary<string, float> wide = CameraSizes();
				Assert.Empty(Bars());
				Host.SetScreen(1024, 768);
				Start("Koala_game1");
				// At 4:3 each size is the 16:9 size divided by 0.75, so 5 becomes 6.667.
				Assert.All(CameraSizes(), c => Assert.Equal(wide[c.Key] / 0.75f, c.Value, 3));
				Transform[] bars = Bars();
				Assert.Equal(2, bars.Length);
				// One bar sits above and one below, each 1.2 beyond the 16:9 size from the camera
				// centre.
				Assert.All(bars, b => Assert.Equal(wide["Main Camera"] + 1.2f, Mathf.Abs(b.localPosition.y), 3));
				Assert.All(bars, b => Assert.Equal(10, b.GetComponent<SpriteRenderer>().sortingOrder));
				NoException();
			} finally { Host.SetScreen(1280, 720); }
		}

		[Fact]
		public void StarEffectIsRemovedOnceItsParticlesAreGone() {
			Start("Koala_game2");
			Run("click Button_Play");
			GameObject effect = Object.Instantiate(Engine.Objects.First(o => o.name == "StarParticle"));
			Run("wait 0.4");
			// Unity's bool conversion is true while the copy exists and false once it is
			// destroyed, by 1.1 s here.
			Assert.True(effect);
			Run("wait 0.7");
			Assert.False(effect);
			NoException();
		}

		[Fact]
		public void MenuAnimalGoesBackToIdleAndANewTouchRestartsTheWait() {
			Start("MainMenu");
			SkeletonAnimation koala = GameObject.Find("Koala").GetComponent<SkeletonAnimation>();
			Run("wait 1", "click Koala");
			Assert.Equal("touch", koala.AnimationName);
			Run("wait 1", "click Koala", "wait 1");
			// Still "touch" 2 s after the first tap shows that the second tap restarted the wait;
			// "idle" follows 1.5 s after the last tap.
			Assert.Equal("touch", koala.AnimationName);
			Run("wait 0.5");
			Assert.Equal("idle", koala.AnimationName);
			NoException();
		}

		[Fact]
		public void MultiTouchMovesOnlyItsTaggedObjectUnderTheFingerKeepingZ() {
			GameObject piece = null, other = null;
			Host.Setup();
			Engine.Build(() => {
				Kit.Camera("Main Camera");
				piece = Kit.Obj("Piece", null, 2, 1, 3);
				piece.tag = "Touch";
				Kit.Box(piece);
				other = Kit.Obj("Other", null, 3, -3);
				Kit.Box(other);
				Kit.Obj("Target", null, -3, -2);
				Kit.Add<MultiTouchMoveGameObject>(Kit.Obj("MultiTouch"), m => m.touchTag = "Touch");
			});
			Run("drag Other Target", "drag Piece Target");
			// Other has no "Touch" tag, so dragging it leaves it where it was.
			Assert.Equal(new Vector3(3, -3, 0), other.transform.position);
			// The tagged piece follows the finger to Target but keeps its z of 3.
			Assert.True(Vector3.Distance(new Vector3(-3, -2, 3), piece.transform.position) < 0.01f);
		}

		[Fact]
		public void DemoCameraTurnsRoundItsCentreOnlyWhileRotating() {
			Transform cam = null;
			Host.Setup();
			Engine.Build(() => {
				cam = Kit.Camera("Main Camera").transform;
				Kit.Add<CFX_Demo_RotateCamera>(cam.gameObject, r => { r.rotationCenter = Kit.Obj("Centre").transform; r.speed = 90; });
			});
			Run("wait 1");
			// At 90 per second, one second turns the camera a quarter turn round the centre.
			Assert.True(Vector3.Distance(new Vector3(-10, 0, 0), cam.position) < 0.01f);
			Assert.Equal(90, cam.eulerAngles.y, 1);
			// The flag is static, so it stops every instance at once.
			CFX_Demo_RotateCamera.rotating = false;
			Run("wait 1");
			Assert.True(Vector3.Distance(new Vector3(-10, 0, 0), cam.position) < 0.01f);
		}
	}
}
