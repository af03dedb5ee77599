/*
 * A code lock made of input slots. Each slot's counter cycles from 0 to input_max - 1 and is shown
 * by changing a sprite, a colour, a position or a rotation, depending on mode. ToggleCheck joins
 * the counters into a string, compares it with answer_text, and invokes either the clear or the
 * faild UnityEvent. Manager03 calls ToggleInput for each press and ToggleCheck after a delay.
 */
using UnityEngine;
using UnityEngine.Events;

public class St03_Input_02:MonoBehaviour {
    [SerializeField]
    private Mode mode = Mode.Sprite;
    [SerializeField]
    private GameObject[] input_objs;
    [SerializeField]
    private SpriteController[] change_sprt;
    [SerializeField]
    private Vector3[] change_transform;
    [SerializeField]
    private Color[] change_color;
    public string answer_text;
    public int input_max;
    public bool autocheck = false;
    [SerializeField]
    private UnityEvent clear;
    [SerializeField]
    private UnityEvent faild;

    /// <summary>
    /// One counter per slot, sized in Start to match input_objs.
    /// </summary>
    public int[] input_num { get; set; }

    public enum Mode {
        Sprite, Color, Position, Rotation
    }

    private void Start() {
        input_num = new int[input_objs.Length];
    }

    // 入力値の変更
    public void ToggleInput(int num) {
        // 判定ボタン
        if(num == 100) {
            ToggleCheck();
        } else if (num == 101) {
            TenkeyReset();
        } else {
            // Wraps around: with input_max 4, a counter at 3 goes back to 0.
            if (input_num[num] == input_max - 1) {
                input_num[num] = 0;
            } else {
                input_num[num] += 1;
            }

            ToggleElement(num);

            if (autocheck) {
                ToggleCheck();
            }
        }
    }

    // 入力演出
    private void ToggleElement(int num) {
        if(mode == Mode.Sprite) {
            SpriteController sprite = input_objs[num].GetComponent<SpriteController>();
            sprite.ChangeNum(input_num[num]);
        } else if (mode == Mode.Color) {
            SpriteRenderer sprite_color = input_objs[num].GetComponent<SpriteRenderer>();
            // The colour and transform arrays are indexed by the counter, so they need at least
            // input_max entries.
            sprite_color.color = change_color[input_num[num]];
        } else if (mode == Mode.Position) {
            Transform tf_pos = input_objs[num].transform;
            tf_pos.localPosition = change_transform[input_num[num]];
        } else if (mode == Mode.Rotation) {
            Transform tf_rota = input_objs[num].transform;
            tf_rota.localEulerAngles = change_transform[input_num[num]];
        }
    }

    // 入力リセット
    public void TenkeyReset() {
        // Sets every counter back to 0 and shows entry 0 of the current mode on every slot.
        for(int a = 0; a < input_num.Length; a++) {
            input_num[a] = 0;
        }

        for (int a = 0; a < input_objs.Length; a++) {
            if (mode == Mode.Sprite) {
                input_objs[a].GetComponent<SpriteController>().ChangeNum(0);
            } else if (mode == Mode.Color) {
                input_objs[a].GetComponent<SpriteRenderer>().color = change_color[0];
            } else if (mode == Mode.Position) {
                input_objs[a].transform.localPosition = change_transform[0];
            } else if (mode == Mode.Rotation) {
                input_objs[a].transform.localEulerAngles = change_transform[0];
            }
        }
    }

    // 暗号判定
    public void ToggleCheck() {
        // The digits are joined with no separator, so {1,0,3} becomes "103"; a counter of 10 or
        // more adds two characters.
        string check_string = string.Empty;
        for (int a = 0; a < input_num.Length; a++) {
            check_string += input_num[a];
        }

        if(check_string == answer_text) {
            clear.Invoke();
        } else {
            faild.Invoke();
        }
    }
}
