// The `Koala_game1` scene: leaves fall one by one and are fed to the koala in the order they fell.
using UnityEngine;
using static Example.Kit;

namespace Example {
	public static partial class Scenes {
		static partial void BuildKoala_game1() {
			// Index 0 makes GameUI add EndGame9_1 to MenuComplete and build buttonSkip and
			// BarTime, which the manager is given below.
			GameUIParts ui = GameUI(0, "Koala_game1", ("falling", 0.6f), ("pullLeaf", 0.3f), ("eatRight", 0.5f), ("eat", 1f),
				("eatFall", 0.5f), ("koalaEatFall", 0.6f), ("koalaEatFall2", 0.6f), ("leafFall", 1f), ("minusPoint", 0.5f));
			Sprite("Background", null, 0, 0, 5);

			GameObject koala = Obj("Koala", null, 0, -2.5f);
			Box(koala, 3, 3);
			SkeletonAnimation koalaSkeleton = Skeleton(koala, ("Sleep", 2f), ("eating", 1f), ("sleep_touch", 1.5f), ("eating_fail", 1.2f));
			koalaSkeleton.loop = true;
			GameObject mouth = Obj("Mouth", koala, 0, 1, -0.5f);
			// OutLeaf sits at y -20, outside the size-5 camera's view around y 0.
			GameObject outLeaf = Obj("OutLeaf", null, 0, -20);

			GameObject[] leaves = new GameObject[3];
			Transform[] rests = new Transform[3];
			SkeletonAnimation[] leafSkeletons = new SkeletonAnimation[3];
			for (int i = 0; i < 3; i++) {
				rests[i] = Obj("LeafDefault" + i, null, -4 + 4 * i, 1.5f, -1).transform;
				// For i 0, 1, 2 the leaves stand at x -4, 0, 4, each on the same spot as its
				// LeafDefault marker; the leaf is named by its index and its skeleton lives on a
				// child, so the collider and the animation are on different objects.
				leaves[i] = Obj(i.ToString(), null, -4 + 4 * i, 1.5f, -1);
				leaves[i].tag = "leaf";
				Box(leaves[i], 1.4f, 1.4f);
				leafSkeletons[i] = Skeleton(Obj("leaf" + i, leaves[i]), ("leaf_in", 0.6f), ("leaf_idle", 1f), ("leaf_out", 1f), ("leaf_out2", 1f));
			}
			GameObject[] markers = new GameObject[3];
			// The markers are templates under the inactive Prefabs holder.
			for (int i = 0; i < 3; i++) markers[i] = Sprite("Index" + (i + 1), ui.Prefabs, 0, 0, -1.5f, order: 8);

			GameObject tutorial = Obj("Tutorial", null, 0, 0, -2);
			GameObject hand = Sprite("Hand", tutorial, 0, 0, 0, order: 9);
			tutorial.SetActive(false);

			AppearLeaf appear = Add<AppearLeaf>(Obj("AppearLeaf"), a => {
				a.enabled = false;
				a.skeleton_Leaf = leafSkeletons;
				a.timeRepeat = 0.8f;
				a.indexTutorial = markers;
			});
			// AppearLeaf and the manager get the same rests array, so both see the same rest
			// points.
			Set(appear, "leafTransformsDefault", rests);

			GameManagerKoalaGame1 manager = Add<GameManagerKoalaGame1>(Obj("GameManagerKoalaGame1", null, 0, 2.5f, -1.5f), m => {
				m.ButtonPause = ui.ButtonPause;
				m.ButtonSkip = ui.ButtonSkip;
			});
			// Each name is set by reflection through Kit.Set, which throws ArgumentException for a
			// name the manager lacks, so these strings must match its fields exactly, including
			// spellings such as scripAppearLeaf.
			foreach (var (field, value) in new (string, object)[] {
				("MenuComplete", ui.MenuComplete), ("scripAppearLeaf", appear), ("targetTransforms", mouth.transform),
				("OutLeaf", outLeaf.transform), ("leafTransformsDefault", rests), ("mouthWidth", 1f), ("mouthLength", 1f),
				("barTime", ui.BarTime), ("missionBoard", ui.MissionBoard), ("MinusPlus", ui.ScorePop), ("timePlay", 45),
				("skeleton_Koala", koalaSkeleton), ("timeFall", 1.2f), ("timeMinusScore", 0.5f), ("tutorial", tutorial),
				("handTutorial", hand), ("speedMoveMounthKoala", 10f), ("leafIndex", leaves) })
				Set(manager, field, value);
		}
	}
}
