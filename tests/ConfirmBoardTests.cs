/*
 * Runs the parents' gate board on its own in a built scene, with ConfirmBoard.Confirm replaced by
 * a counter, so each test can see whether the action ran and whether the board closed.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>The parents' gate: ConfirmBoard runs its action only after the sum on its board is answered.</summary>
	public class ConfirmBoardTests : GameTest {
		GameObject board;
		int confirmed;

		void Gate() {
			Host.Setup();
			Engine.Build(() => {
				Kit.Camera("Main Camera");
				Kit.Sounds();
				board = Scenes.ConfirmBoardObjects();
				board.SetActive(true);
			});
			// Assigned after the scene is built, so the counter is what the board calls on a right
			// answer.
			ConfirmBoard.Confirm = () => confirmed++;
			Host.Wait(0.5f);
		}

		int Answer() {
			string question = GameObject.Find("SumQuestion").GetComponent<TextMesh>().text;
			int sum = 0;
			// Sums the numbers before the '=' of the question, so "3 + 4 =" gives 7.
			foreach (string part in question.Split('=')[0].Split('+')) sum += int.Parse(part.Trim());
			return sum;
		}

		[Fact]
		public void WrongSumKeepsTheBoardAndRunsNothing() {
			Gate();
			// One more than the right sum is always a wrong answer.
			Run("click SumQuestion", "type " + (Answer() + 1), "click ButtonSubmit");
			Assert.Equal(0, confirmed);
			Assert.True(board.activeSelf);
		}

		[Fact]
		public void RightSumRunsConfirmOnceAndCloses() {
			Gate();
			Run("click SumQuestion", "type " + Answer(), "click ButtonSubmit", "wait 0.5");
			Assert.Equal(1, confirmed);
			Assert.False(board.activeSelf);
			NoException();
		}

		[Fact]
		public void ExitClosesWithoutConfirm() {
			Gate();
			Run("click ButtonExitBoardConfirm", "wait 0.5");
			Assert.Equal(0, confirmed);
			Assert.False(board.activeSelf);
		}
	}
}
