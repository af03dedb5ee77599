/*
 * Holds one cycling value per input object and checks their concatenation against a fixed answer
 * string. ToggleInput checks on 100, resets on 101, or else advances one slot and redraws it
 * according to mode. ToggleCheck then invokes either the clear or the faild UnityEvent. input_num
 * is only allocated in Start, so no input can be handled before then.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class St02_Input : MonoBehaviour {
	public enum Mode {
		Sprite,
		Color,
		Position,
		Rotation,
	}

	[SerializeField]
	private Mode mode;
	[SerializeField]
	private GameObject[] input_objs;
	[SerializeField]
	private SpriteController[] change_sprt;
	/// <summary>
	/// In Position and Rotation modes this is indexed by a slot's current value, and element 0 is
	/// the reset value. It needs at least input_max entries, as change_color does in Color mode.
	/// </summary>
	[SerializeField]
	private Vector3[] change_transform;
	[SerializeField]
	private Color[] change_color;
	public string answer_text;
	/// <summary>
	/// Values cycle from 0 to input_max - 1; with input_max 4, successive presses give 1, 2, 3, 0.
	/// </summary>
	public int input_max;
	/// <summary>
	/// When true, every value change runs ToggleCheck, so each intermediate state that doesn't
	/// match invokes faild.
	/// </summary>
	public bool autocheck;

	[SerializeField]
	private UnityEvent clear;
	[SerializeField]
	private UnityEvent faild;


	//	入力中の数字
	//--------------------------------------------------
	public int[]	input_num { get; set; }


	// Use this for initialization
	void Start () {
		// 0で初期化
		input_num = new int[input_objs.Length];
	}

	//	画像変更タイプ
	//------------------------------------------------------------
	public void ToggleInput (int num) {
		if (num == 100) {
			ToggleCheck();
		}

		else if (num == 101) {
			TenkeyReset();
		}

		else {
			// 最大数超えたら0に戻す
			//--------------------------------------------------
			if (input_num[num] == input_max - 1) {
				input_num[num] = 0;
			}

			else {
				input_num[num]++;
			}

			ToggleElement(num);

			// 自動チェックするなら
			//--------------------------------------------------
			if (autocheck) {
				ToggleCheck();
			}
		}
	}


	//	タイプ別表示切り替え
	//------------------------------------------------------------
	void ToggleElement (int num) {
		// スプライト変更
		//------------------------------------------
		if (mode == Mode.Sprite) {
			SpriteController sprt = input_objs[num].GetComponent<SpriteController>();
			sprt.ChangeNum(input_num[num]);
		}

		// カラー変更
		//------------------------------------------
		else if (mode == Mode.Color) {
			SpriteRenderer sprite_color = input_objs[num].GetComponent<SpriteRenderer>();
			sprite_color.color = change_color[input_num[num]];
		}

		// 座標変更
		//------------------------------------------
		else if (mode == Mode.Position) {
			Transform tf_pos = input_objs[num].transform;
			tf_pos.localPosition = change_transform[input_num[num]];
		}

		// 角度変更
		//------------------------------------------
		else if (mode == Mode.Rotation) {
			Transform tf_rota = input_objs[num].transform;
			tf_rota.localEulerAngles = change_transform[input_num[num]];
		}
	}

	//	入力中の数字をリセット
	//------------------------------------------------------------
	public void TenkeyReset () {
		// 入力数初期化
		//--------------------------------------------------
		for (int i = 0; i < input_num.Length; i++) {
			input_num[i] = 0;
		}

		for (int i = 0; i < input_objs.Length; i++) {
			// Sprite mode resets only the values and leaves the displayed sprites unchanged until
			// the next press redraws that slot.
			if (mode == Mode.Sprite) {
				//　今回は処理無し
			}

			// カラー変更
			//------------------------------------------
			else if (mode == Mode.Color) {
				input_objs[i].GetComponent<SpriteRenderer>().color = change_color[0];
			}

			// 座標変更
			//------------------------------------------
			else if (mode == Mode.Position) {
				input_objs[i].transform.localPosition = change_transform[0];
			}

			// 角度変更
			//------------------------------------------
			else if (mode == Mode.Rotation) {
				input_objs[i].transform.localEulerAngles = change_transform[0];
			}
		}
	}


	//	答えあってるか確認する
	//------------------------------------------------------------
	public void ToggleCheck () {
		string current_text = string.Empty;

		// 現在の入力状態を格納
		//--------------------------------------------------
		for (int i = 0; i < input_num.Length; i++) {
			// Each value is appended as decimal text with no separator: values 2, 0, 3 give "203",
			// which is compared exactly with answer_text.
			current_text += input_num[i];
		}

		// 答えと一致してたらクリアか失敗か
		//--------------------------------------------------
		if (current_text == answer_text) {
			clear.Invoke();
		}

		else {
			faild.Invoke();
		}
	}
}
