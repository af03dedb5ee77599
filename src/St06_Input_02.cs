using UnityEngine;
using UnityEngine.Events;

public class St06_Input_02 : MonoBehaviour {
    public GameObject[] tenkey_obj;
    public GameObject[] display_num;
    public string input_text { get; set; }
    public int input_cnt { get; set; }
    public string answer_text;
    public int input_max;
    public bool autocheck;

    [SerializeField]
    private UnityEvent clear;
    [SerializeField]
    private UnityEvent faild;

    //テンキーで0~9を入力する
    public void TenkeyInput(int num) {
        if (num == 100) {
            TenkeyCheck();
        } else if (num == 101) {
            TenkeyReset();
        } else {
            // Input stops at input_max digits; the count is compared with input_max only when
            // autocheck is set.
            if (input_cnt < input_max) {
                input_cnt++;
                input_text += num;
                NumberDisplay();
            }

            if (autocheck) {
                if (input_cnt == input_max) {
                    TenkeyCheck();
                }
            }
        }
    }

    //数字をリセットする
    public void TenkeyReset() {
        input_cnt = 0;
        input_text = string.Empty;

        for (int i = 0; i < display_num.Length; i++) {
            display_num[i].GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    //パスワードが正しいかを判定
    public void TenkeyCheck() {
        if (input_text == answer_text) {
            clear.Invoke();
        } else {
            // With autocheck the reset runs twice, which changes nothing.
            if (autocheck) {
                TenkeyReset();
            }
            TenkeyReset();
            faild.Invoke();
        }
    }

    //下の黒い画面に数字を表示する
    private void NumberDisplay() {
        if (display_num.Length != 0) {
            for (int i = 0; i < display_num.Length; i++) {
                display_num[i].GetComponent<SpriteRenderer>().enabled = false;
            }

            // Display slots light up one per digit typed, so display_num needs at least
            // input_max entries to keep the index in range.
            for (int i = 0; i < input_cnt; i++) {
                int num = int.Parse(input_text.Substring(i, 1));
                display_num[i].GetComponent<SpriteRenderer>().enabled = true;
            }
        }
    }
}
