// The `Koala_game3` scene: eight leaves to pull off the branch, the blender and its button, the cups, the
// fill bar, the timer bar and the tutorial hands, on the shared in-game boards.
using UnityEngine;
using UnityEngine.UI;
using static Example.Kit;

namespace Example {
	public static partial class Scenes {
		static partial void BuildKoala_game3() {
			GameUIParts ui = GameUI(2, "Koala_game3", ("pullLeaf", 0.5f), ("pressButton", 0.3f), ("blenderRun", 1.5f), ("eatPoint", 1f),
				("minusPoint", 1f), ("Water", 1f), ("cup", 0.5f));

			// The background starts at y -9; the branch's local y 12 puts it at world y 3, and
			// every leaf and rest point is its child, so they move with it.
			GameObject background = Sprite("Background", null, 0, -9);
			GameObject branch = Obj("Branch", background, 0, 12);
			SkeletonAnimation leafSkeleton = Skeleton(branch, ("leaf_in", 1f), ("leaf_idle", 2f));
			// timeScale 0 holds the leaf skeleton still until something changes it.
			leafSkeleton.timeScale = 0;
			GameObject[] leafs = new GameObject[8], rests = new GameObject[8];
			for (int i = 0; i < 8; i++) {
				// x runs from -5.25 to 5.25 in steps of 1.5; odd i sit 0.8 higher, so y alternates
				// 10.5 and 11.3.
				float x = -5.25f + 1.5f * i, y = 10.5f + (i % 2) * 0.8f;
				leafs[i] = Sprite("Leaf" + (i + 1), background, x, y, 0, "leaf");
				leafs[i].tag = "leaf";
				Box(leafs[i]);
				// Each leaf gets a default 1×1 box and a kinematic Rigidbody; LeafRest i shares
				// its position, and leafs and leafTranforms line up by index.
				Add<Rigidbody>(leafs[i], r => r.isKinematic = true);
				rests[i] = Obj("LeafRest" + (i + 1), background, x, y);
			}
			Add<LeafControl>(Obj("LeafControl"), l => {
				Set(l, "leafTranforms", rests);
				Set(l, "leafs", leafs);
				Set(l, "speedBounceDefault", 3f);
				Set(l, "speedRotateDefault", 90f);
				Set(l, "timeBounce", 0.3f);
				Set(l, "timeWaitTutorial", 4f);
			});

			SkeletonAnimation blender = Skeleton(Obj("Blender", background, 0, 0.5f),
				("wait_cover_in", 0.5f), ("cover_in", 0.5f), ("run", 1.5f), ("cover_out", 0.5f), ("water_down", 0.8f));
			SkeletonAnimation[] cups = new SkeletonAnimation[2];
			for (int i = 0; i < 2; i++)
				cups[i] = Skeleton(Obj("Cup" + (i + 1), background, i == 0 ? -4 : 4, -2), ("cup_in", 0.4f), ("do nuoc", 1f), ("cup_out", 0.4f));
			GameObject uiFull = Sprite("UIFull", background, 6, 0.5f, -1);
			GameObject fill = Obj("ImageUITime", uiFull);
			Image image = Add<Image>(fill, f => { f.sprite = Art("bar_fill"); f.fillAmount = 0; });
			// The fill bar is given fillAmount 0 and its holder UIFull starts hidden.
			uiFull.SetActive(false);
			GameObject button = Sprite("button", background, 0, -3.5f, -1);
			Box(button, 2, 1);
			Sprite("ButtonShadow", button, 0, -0.1f);
			Sprite("ButtonTop", button);
			Sprite("ButtonLight", button).SetActive(false);
			Add<BlenderControll>(button, b => {
				b.blender = blender;
				b.skeleton_Cup = cups;
				Set(b, "MinusPlus", ui.ScorePop);
				Set(b, "UIFull", uiFull);
				Set(b, "ImageUITime", image);
				// The success effect is a template under Prefabs: a 0.3 s burst, particles living
				// 0.5 s, the sparkle stopped after 1 s.
				Set(b, "particleEffect", Effect("CFX_Success", ui.Prefabs, 0.3f, 0.5f, 1f));
				Set(b, "speedUp", 0.015f);
				Set(b, "timeFix", 1f);
			});

			GameObject tutorial = Obj("Tutorial", null, 0, 0, -2);
			Hand(tutorial);
			tutorial.SetActive(false);
			GameObject waitTime = Obj("TutorialWaitTime", null, 0, -3, -2);
			waitTime.SetActive(false);

			Add<GM_Koala_3>(Obj("GM_Koala_3"), g => {
				Set(g, "missiomFail", ui.MissionBoard);
				Set(g, "barTime", ui.BarTime);
				Set(g, "MenuComplete", ui.MenuComplete);
				Set(g, "timePlay", 60);
				Set(g, "background", background.transform);
				Set(g, "speedFall", 10f);
				// The first stop, y -9, is the background's starting height; the second is y 0.
				Set(g, "pointStop", new[] { Obj("PointStop0", null, 0, -9).transform, Obj("PointStop1", null, 0, 0).transform });
				Set(g, "timeDelayDown", 0.3f);
				Set(g, "timeDelayUp", 0.3f);
				Set(g, "skeleton_Leaf", leafSkeleton);
				Set(g, "ButtonPause", ui.ButtonPause);
				Set(g, "ButtonSkip", ui.ButtonSkip);
				g.tutorial = tutorial;
				g.tutorialWaitTime = waitTime;
			});
		}

		/// <summary>The tutorial hand: its Animator goes from Idle to ClawLeaf or Press when their bools are set.</summary>
		static void Hand(GameObject parent) {
			Animator hand = Add<Animator>(Sprite("Hand", parent, 0, 1));
			hand.AddState("Idle", 1, true);
			hand.AddState("ClawLeaf", 1, true);
			hand.AddState("Press", 1, true);
			hand.AddTransition("Idle", "isClawLeaf", "ClawLeaf");
			// Both transitions leave Idle only; nothing built here returns from ClawLeaf or Press.
			hand.AddTransition("Idle", "isPress", "Press");
		}
	}
}
