/*
 * Holds one counter per input object and cycles each counter through input_max values when
 * ToggleInput is given its index, updating that object's sprite, color, position or rotation to
 * match. ToggleCheck joins the counters into a digit string and fires clear or faild depending on
 * whether it equals answer_text. The codes 100 and 101 trigger the check and the reset.
 */
using UnityEngine;
using UnityEngine.Events;

public class St06_Input_01 : MonoBehaviour {
    public int[] input_num { get; set; }
    [SerializeField]
    private Mode mode;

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
    public bool autocheck;

    [SerializeField]
    private UnityEvent clear;
    [SerializeField]
    private UnityEvent faild;

    public enum Mode {
        Sprite,
        Color,
        Position,
        Rotation,
    }

    private void Start() {
        // Counters are created here, one per input object and starting at 0, so ToggleInput and
        // ToggleCheck must not run before Start.
        input_num = new int[input_objs.Length];
    }

    public void ToggleInput(int num) {
        if (num == 100) {
            ToggleCheck();
        } else if (num == 101) {
            TenkeyReset();
        } else {
            // Each press steps the counter and wraps: with input_max 4, the values go 0, 1, 2, 3,
            // 0.
            if (input_num[num] == input_max - 1) {
                input_num[num] = 0;
            } else {
                input_num[num]++;
            }
            ToggleElement(num);

            if (autocheck) {
                ToggleCheck();
            }
        }
    }

    private void ToggleElement(int num) {
        if (mode == Mode.Sprite) {
            SpriteController spr = input_objs[num].GetComponent<SpriteController>();
            spr.ChangeNum(input_num[num]);
        } else if (mode == Mode.Color) {
            SpriteRenderer sprite_color = input_objs[num].GetComponent<SpriteRenderer>();
            // The Color, Position and Rotation modes index change_color or change_transform by the
            // counter, so those arrays need input_max entries.
            sprite_color.color = change_color[input_num[num]];
        } else if (mode == Mode.Position) {
            Transform tran = input_objs[num].transform;
            tran.localPosition = change_transform[input_num[num]];
        } else if (mode == Mode.Rotation) {
            Transform tran = input_objs[num].transform;
            tran.localEulerAngles = change_transform[input_num[num]];
        }
    }

    //数字をリセットする
    public void TenkeyReset() {
        for (int i = 0; i < input_num.Length; i++) {
            input_num[i] = 0;
        }

        for (int i = 0; i < input_objs.Length; i++) {
            if (mode == Mode.Sprite) {
                // Reset shows entry 0 for the active mode, matching the counters that were just
                // set back to 0.
                input_objs[i].GetComponent<SpriteController>().ChangeNum(0);
            }
            if (mode == Mode.Color) {
                input_objs[i].GetComponent<SpriteRenderer>().color = change_color[0];
            } else if (mode == Mode.Position) {
                input_objs[i].transform.localPosition = change_transform[0];
            } else if (mode == Mode.Rotation) {
                input_objs[i].transform.localEulerAngles = change_transform[0];
            }
        }
    }

    //パスワードが正しいかを判定
    public void ToggleCheck() {
        string inputs = string.Empty;
        for (int i = 0; i < input_num.Length; i++) {
            // Counters are joined as decimal text before comparison: {1,0,3} gives "103".
            inputs += input_num[i];
        }

        if (inputs == answer_text) {
            clear.Invoke();
        }else{
            faild.Invoke();
        }
    }
}
