/*
 * A numeric keypad. Digit presses append to input_text until input_cnt reaches input_max, and the
 * first input_cnt display sprites light up. A check compares input_text with answer_text and
 * raises the clear or faild event set in the Inspector. Codes 100 and 101 mean check and reset
 * rather than digits.
 */
using UnityEngine;

public class St08_Input : MonoBehaviour {
	public GameObject[] tenkey_obj;
	public GameObject[] display_num;
	public string input_text {get; set; }
	public string answer_text;
	public int input_cnt  {get; set; }
	public int input_max;
	public bool autocheck;
	[SerializeField]
	private UnityEngine.Events.UnityEvent clear;
	[SerializeField]
	private UnityEngine.Events.UnityEvent faild;


	public void TenkeyInput(int num){//テンキーを押したときの処理
		if(num == 100){//問題文の解答判別!
			TenkeyCheck();
		}else if(num == 101){//TenkeyReset
			TenkeyReset();
		}else{
			//入力処理
			if(input_cnt < input_max){
				input_cnt++;
				input_text += num;
				NumberDisplay();
			}
			// With autocheck on, the check runs as soon as the last allowed digit is entered; for
			// example, with input_max 4 the fourth digit checks at once.
			if(autocheck == true&& input_cnt == input_max){
				TenkeyCheck();
			}
		}
	}
	public void TenkeyReset(){//リセット処理
		input_cnt = 0;
		input_text = string.Empty;
		for (int i = 0; i < display_num.Length; i++){
			display_num[i].GetComponent<SpriteRenderer>().enabled = false;
		}
	}
	public void TenkeyCheck(){//問題文の解答判別!
		if(input_text == answer_text){//正解
			clear.Invoke();
		}else{//不正解
			if(this.autocheck == true){
				TenkeyReset();
			}
			TenkeyReset();
			faild.Invoke();
		}
	}

	void NumberDisplay(){//入力文字を表示
		if(display_num.Length != 0){
			for (int i = 0; i < display_num.Length; i++){
				display_num[i].GetComponent<SpriteRenderer>().enabled = false;
			}
			for (int i = 0; i < input_cnt; i++){
				int n = int.Parse(input_text.Substring(i, 1));
				display_num[i].GetComponent<SpriteRenderer>().enabled = true;
			}
		}
	}
}
