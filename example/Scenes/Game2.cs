// The `Koala_game2` scene: the koala on three balloons flying up the tree past its branches, the stars, the
// creeper and the chipmunk with its pine nut, and the house at the top with its swing and bough, on the shared
// in-game boards.
using System.Collections.Generic;
using UnityEngine;
using static Example.Kit;

namespace Example {
	public static partial class Scenes {
		/// <summary>The koala's landing point under the house; the climb is drawn to it from 15 below.</summary>
		const float Game2Destination = 95;

		static partial void BuildKoala_game2() {
			GameUIParts ui = GameUI(1, "Koala_game2", ("walk", 1.5f), ("throw", 0.5f), ("ballBust", 0.5f), ("eatPoint", 0.4f),
				("fallKoala", 1.5f), ("creeper", 1f), ("chipmunk", 1f), ("heyYa", 0.8f));
			GameObject gm = Obj("GM_Koala_2");
			Add<GM_Koala_2>(gm, g => { Set(g, "FailBoard", ui.FailBoard); Set(g, "missiomFail", ui.MissionBoard); });

			GameObject koala = Obj("Koala", null, -3, -3.19f);
			SkeletonAnimation koalaSkeleton = Skeleton(koala, ("Idel", 2f), ("Walk", 1f), ("FLYING_IDLE", 1f), ("Victory", 1.5f), ("pop3", 0.8f));
			Add<MeshRenderer>(koala);
			Add<LineRenderer>(koala);
			Add<Rigidbody2D>(koala, r => r.gravityScale = 0);
			Add<PolygonCollider2D>(koala, c => { c.points = Square(0.6f, 0.7f); c.isTrigger = true; });
			Add<PolygonCollider2D>(koala, c => { c.points = Square(0.7f, 0.5f); c.enabled = false; });
			GameObject shadow = Sprite("Shadow", null, -3, -3.9f, 0.5f);

			SkeletonAnimation balloonBreak = Skeleton(Obj("BalloonBreak"), ("break", 0.4f));
			Transform[] slots = new Transform[3];
			List<GameObject> balloons = new List<GameObject>();
			string[] colours = { "green", "red", "pink" };
			for (int i = 0; i < 3; i++) {
				slots[i] = Obj("ParentBalloon" + (i + 1), koala, -0.6f + 0.6f * i, i == 1 ? 1.9f : 1.6f).transform;
				GameObject balloon = Sprite("Ballon_" + (i + 1), slots[i].gameObject, art: "balloon_" + colours[i]);
				balloon.tag = "balloon1";
				balloon.transform.localScale = Vector3.zero;
				Obj("EndLine", balloon, 0, -0.5f);
				Add<LineRenderer>(balloon);
				Add<CircleCollider2D>(balloon, c => c.isTrigger = true);
				Add<Rigidbody2D>(balloon, r => r.gravityScale = 0);
				Add<ControllerBalloon>(balloon, c => c.skeletonBalloon = balloonBreak);
				balloon.SetActive(false);
				balloons.Add(balloon);
			}

			GameObject chipmunk = Obj("Chipmunk", null, 6.5f, 19f);
			SkeletonAnimation chipmunkSkeleton = Skeleton(chipmunk, ("idle", 2f), ("run_in", 1f), ("run_in2", 0.8f));
			GameObject hand = Obj("HandChipmunk", chipmunk, -0.5f, 0.5f);
			GameObject pineNut = Sprite("pineNut", hand, 0, 0, -2);
			Add<Rigidbody2D>(pineNut, r => r.isKinematic = true);
			Add<CircleCollider2D>(pineNut, c => c.radius = 0.25f);
			pineNut.SetActive(false);
			GameObject creeper = Obj("Creeper", null, 5, 5);
			SkeletonAnimation creeperSkeleton = Skeleton(creeper, ("animation", 1.5f));
			GameObject boxCreeper = Obj("boxCreeper", creeper, -2.2f, -1.5f);
			Add<PolygonCollider2D>(boxCreeper, c => c.points = Square(0.4f, 1.2f));
			Add<EnemyController>(Obj("EnemyController"), e => {
				Set(e, "skeleton_creeper", creeperSkeleton);
				Set(e, "skeleton_chipmunk", chipmunkSkeleton);
				Set(e, "pineNut", pineNut);
				Set(e, "angle", 5f);
				Set(e, "transformPineNutDefault", hand.transform);
				e.vthrow = 4;
				Set(e, "timeWaitThrow", 2f);
			});

			Add<AnimationBalloon>(Obj("BalloonHand", koala, 0, 0.6f), a => {
				a.transformChipMunk = chipmunk.transform;
				a.balloonObjects = balloons;
				Set(a, "rangeMax", 3f);
				Set(a, "rangeMin", 1.5f);
				a.distanceY = 4;
				a.FPush = 0.5f;
				a.transformGMKoala2 = gm.transform;
				Set(a, "balloonParameter", 1f);
			});

			GameObject destination = Obj("Destination", null, 0, Game2Destination);
			GameObject house = Sprite("house", null, 0, Game2Destination + 5);
			Box2D(house, 8, 3);
			GameObject bough = Sprite("bough", house, 5, -7.5f);
			Box2D(bough, 4, 7).enabled = false;
			GameObject swing = Sprite("swing", null, 0, Game2Destination);
			Box2D(swing, 4, 3).enabled = false;

			Add<KoalaController>(koala, k => {
				Set(k, "parameter", 0.3f);
				k.parentBalloon = slots;
				Set(k, "speedFlyUp", 0.02f);
				k.fReBoundy = 0.5f;
				k.fReBound = 1;
				k.swing = swing;
				k.timeScalePopEndGame = 1;
				Set(k, "speedFall", 6f);
				k.speedMove = 2;
				k.Koala = koalaSkeleton;
				Set(k, "camera", ui.MainCamera);
				Set(k, "shadow", shadow);
				Set(k, "speedSkewEditor", 0.5f);
				Set(k, "destination", destination.transform);
				Set(k, "timeWaitStart", 1.5f);
				Set(k, "between", 0.5f);
				k.particleStar = Effect("StarParticle", ui.Prefabs, 0.2f, 0.3f, 0.3f);
			});

			GameObject tree = Obj("Tree");
			foreach (var (x, y) in game2Branches) Branch(tree, x, y);
			GameObject stars = Obj("Stars");
			foreach (var (x, y) in game2Stars) Star(stars, x, y);
		}

		/// <summary>Branches by their tip: the sign of x is the trunk's side, |x| how far in they reach.</summary>
		static readonly (float x, float y)[] game2Branches = {
			(2.5f, 5), (-2.4f, 10), (2.6f, 15), (2.4f, 20), (-2.5f, 25), (2.6f, 30), (-2.4f, 35), (-2.6f, 40), (2.4f, 45),
			(-2.5f, 50), (2.5f, 55), (-2.6f, 62), (2.4f, 65), (-2.5f, 68), (2.6f, 73), (-2.5f, 78), (2.7f, 83),
		};

		/// <summary>Stars on the way up, and out to the sides between the branches.</summary>
		static readonly (float x, float y)[] game2Stars = {
			(0, 4), (0, 7), (-0.5f, 12), (0.5f, 16), (0, 22), (-0.5f, 27), (0.5f, 32), (0, 37), (-0.5f, 42), (0.5f, 47),
			(0, 52), (-0.5f, 57), (0.5f, 60), (0, 66), (-0.5f, 71), (0.5f, 76), (0, 81), (0, 86), (0, 89),
			(-3.3f, 17), (3.3f, 25), (-3.3f, 30), (3.3f, 38), (-3.3f, 45), (3.3f, 50), (-3.3f, 56), (3.3f, 69),
		};

		/// <summary>A branch from the trunk at x ±9 reaching in to tipX, tagged branch, its centre on the object.</summary>
		static void Branch(GameObject tree, float tipX, float y) {
			GameObject branch = Sprite("Branch", tree, (tipX + 9 * Mathf.Sign(tipX)) / 2, y);
			branch.tag = "branch";
			Box2D(branch, 9 - Mathf.Abs(tipX), 0.6f);
		}

		/// <summary>A star: the picture with its touchable child `star` (tag star), removed whole when taken.</summary>
		static void Star(GameObject stars, float x, float y) {
			GameObject star = Sprite("Star", stars, x, y);
			GameObject inner = Obj("star", star);
			inner.tag = "star";
			Box2D(inner, 0.6f, 0.6f);
		}

		static Vector2[] Square(float halfWidth, float halfHeight) => new[] {
			new Vector2(-halfWidth, -halfHeight), new Vector2(halfWidth, -halfHeight), new Vector2(halfWidth, halfHeight), new Vector2(-halfWidth, halfHeight),
		};
	}
}
