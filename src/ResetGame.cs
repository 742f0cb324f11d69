using UnityEngine;
using System.Collections;

/// <summary>
/// Reset confirmation. The player must type the sum shown before isChecked is set.
/// </summary>
public class ResetGame : MonoBehaviour 
{
	// Biến xử lý kết quả
	private int ketQua;
	public TextMesh textMath;
    public TextMesh textCancle;
    public TextMesh shadowCancle;
    public TextMesh textOK;
    public TextMesh shadowOK;
    public TextMesh textNotice;

    public GameObject lableBoard;
    public Sprite[] spriteLableBoard;
	// Biến kiểm tra xem thành công
	public static bool isChecked = false;
	// Hàm chạm cho hiện bàn phím ảo trên ipad hay tablet
	void OnMouseDown()
	{
		// Every tap opens a new keyboard and a new coroutine.
		StartCoroutine(InputFromKeyBoard());
	}
	// Hàm nhập đáp án để xác nhận reset trò chơi
	IEnumerator InputFromKeyBoard()
	{
		// Khởi tạo bàn phím ảo
		TouchScreenKeyboard keyboard = TouchScreenKeyboard.Open("",TouchScreenKeyboardType.NumberPad);
		// done = true khi kết thúc update của keyboard
		while (!keyboard.done) {
			yield return null;
		}
		// Tạo biến để gán giá trị text của keyboard thông qua hàm Int
		int dapAn;
		// Nếu keyboard trả về bằng kết quả thì hiện kết quả đúng
		if(int.TryParse(keyboard.text,out dapAn) && dapAn == ketQua)
		{
			// Drops the trailing "?" written in OnEnable and shows the answer in its place.
			textMath.text = textMath.text.Remove(textMath.text.Length - 1);
			textMath.text = textMath.text + "" + ketQua;
			// isCheck bằng true là qua
			isChecked = true;
		}
	}
    // Hàm update ngôn ngữ
    void SetText()
    {
        if (ButtonUIMenu.engLish)
        {
            textNotice.text = "Confirm to reset the game";
            textCancle.text = "CANCLE";
            textOK.text = "OK";
            shadowCancle.text = "CANCLE";
            shadowOK.text = "OK";
        }
        else
        {
            textNotice.text = "Xác nhận để khôi phục lại trò chơi";
            textCancle.text = "HỦY BỎ";
            textOK.text = "ĐỒNG Ý";
            shadowCancle.text = "HỦY BỎ";
            shadowOK.text = "ĐỒNG Ý";
        }
    }
	// Hàm chuẩn bị tắt
	void OnDisable()
	{
		// reset lại cho ChecKed là False
		isChecked = false;
        // The board label goes back to sprite 0 when hidden; it shows sprite 1 while open.
        lableBoard.GetComponent<SpriteRenderer>().sprite = spriteLableBoard[0];
	}

	// Hàm hiển thị frame
	void OnEnable () 
	{
        SetText();
        lableBoard.GetComponent<SpriteRenderer>().sprite = spriteLableBoard[1];
		// The integer Random.Range excludes its upper bound. The operands are 10–48 and 10–49, so
		// the answer is 20–97.
		int soTrenLan1 = Random.Range(10,49);
		int soTrenLan2 = Random.Range(10,50);
		ketQua = soTrenLan1 + soTrenLan2;
		textMath.text = ""+ soTrenLan1+ " + "+ soTrenLan2+ " =  ?";
	}
}
