// The parents' confirm board, shared by the scenes that ask for the parents' sum (menu reset, parents'
// board, about board, more games).
using UnityEngine;
using static Example.Kit;

namespace Example {
	public static partial class Scenes {
		/// <summary>`BoardConfirm` (inactive until a caller opens it) with the sum `SumQuestion`, `ButtonSubmit`
		/// and `ButtonExitBoardConfirm`.</summary>
		public static GameObject ConfirmBoardObjects(GameObject parent = null, float z = -2) {
			GameObject board = Sprite("BoardConfirm", parent, 0, 0, z, order: 20);
			Box(board, 12, 8);
			GameObject label = Sprite("LableBoard", board, 0, 3.2f, -0.1f, order: 21);
			GameObject sum = Obj("SumQuestion", board, 0, 1, -0.1f);
			Box(sum, 5, 1.2f);
			TextMesh[] texts = new TextMesh[5];
			string[] names = { "TextCancle", "ShadowCancle", "TextOK", "ShadowOK", "TextNotice" };
			for (int i = 0; i < 5; i++) texts[i] = Text(Obj(names[i], board, 0, -1 - 0.3f * i, -0.1f));
			Box(Sprite("ButtonSubmit", board, 2, -2.5f, -0.2f, order: 22), 2, 1);
			Box(Sprite("ButtonExitBoardConfirm", board, 5, 3.5f, -0.2f, order: 22), 1, 1);
			Add<ResetGame>(sum, r => {
				r.textMath = Text(sum);
				r.textCancle = texts[0]; r.shadowCancle = texts[1]; r.textOK = texts[2]; r.shadowOK = texts[3]; r.textNotice = texts[4];
				r.lableBoard = label;
				r.spriteLableBoard = new[] { Art("lable_board_closed"), Art("lable_board_open") };
			});
			Add<ConfirmBoard>(board);
			board.SetActive(false);
			return board;
		}
	}
}
