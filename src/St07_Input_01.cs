/*
 * A combination lock made of several inputs, each cycling through input_max values. ToggleInput
 * advances one input and redraws it the way mode selects (sprite number, colour, position or
 * rotation), and it checks at once when autocheck is set. ToggleCheck joins the values into a
 * string and compares it with answer_text, then fires clear or faild. Start must run before any
 * input, since it creates input_num with one slot per input object.
 */
using UnityEngine;
using UnityEngine.Events;

public class St07_Input_01 : MonoBehaviour
{
	[SerializeField] private Mode mode;

	/// <summary>
	/// One object per input, and the index matches input_num.
	/// </summary>
	[SerializeField] private GameObject[] input_objs;

	[SerializeField] private SpriteController[] change_sprt;
	/// <summary>
	/// For each mode these are indexed by an input's current value, so they need input_max entries.
	/// </summary>
	[SerializeField] private Vector3[] change_transform;
	[SerializeField] private Color[] change_color;

	public int[] input_num {
		get;
		set;
	}

	public string answer_text;

	/// <summary>
	/// Values run from 0 to input_max - 1 and then wrap. With input_max 4, a value of 3 goes to 0.
	/// </summary>
	public int input_max;

	public bool autocheck;

    //突破によるcallBack　外から処理を呼び出せるように
    [SerializeField]
    private UnityEvent clear;

	[SerializeField]
	private UnityEvent faild;


	//初期化
	void Start()
	{
		input_num = new int[input_objs.Length];

	}

	//クリック動作
	public void ToggleInput( int num )
	{
        //クリックタイプによって処理を分ける
        // 100 → check
        // 101 →リセット

        if( num == 100 )
        {
            ToggleCheck();
		} else if ( num == 101 )
        {
            TenkeyReset();
        } else {
            //数字が最大値の時は0をセットする
            if (input_num[num] == input_max - 1) {
                input_num[num] = 0;
            } else {
                //数字を足す
                input_num[num]++;
            }

            //数字を判定して動作をさせる
            ToggleElement(num);

            //自動チェック機能
            if( autocheck == true )
            {
                ToggleCheck();
            }
        }
	}

	//動作順
	private void ToggleElement(int num)
	{
        switch (mode) {
            //スプライト
        case Mode.Sprite:
                SpriteController obj = input_objs[num].GetComponent<SpriteController>();
                obj.ChangeNum (input_num [num]);
                break;
    
            //色
            case Mode.Color:
                SpriteRenderer obj_color = input_objs[num].GetComponent<SpriteRenderer>();
                obj_color.color = change_color[input_num[num]];

                break;

            //位置
            case Mode.Position:
                Transform obj_pos = input_objs[num].transform;
                obj_pos.localPosition = change_transform[input_num[num]];

                break;

            //角度
            case Mode.Rotation:
                Transform obj_rot = input_objs[num].transform;
                obj_rot.localEulerAngles = change_transform[input_num[num]];

                break;

			default:
				break;
        }
	}

	//動作順
	public void TenkeyReset()
	{
		// Returns every input to value 0 and to entry 0 of its mode's table.
		for (int i = 0; i < input_num.Length; i++) {
			
			input_num [i] = 0;

			if (mode == Mode.Sprite) {
                input_objs[i].GetComponent<SpriteController>().ChangeNum(0);
			} else if (mode == Mode.Color) {
                input_objs[i].GetComponent<SpriteRenderer>().color = change_color [0];
            } else if (mode == Mode.Position) {
                input_objs[i].transform.localPosition = change_transform [0];
            } else if (mode == Mode.Rotation) {
                input_objs[i].transform.localEulerAngles = change_transform [0];
            }
		}
	}

	//動作のチェック
	public void ToggleCheck()
	{
		string inputs = string.Empty;

		// Values are joined without separators, so {0, 3, 7} gives "037", and leading zeros count.
		for (int i = 0; i < input_num.Length; i++) {
			inputs = inputs + input_num [i];
		}

		if (inputs == answer_text) {
            //突破によるcallBack　場合によって各シーンに飛ばす処理が違うので
            clear.Invoke();

		} else {
			//faildもUnityEventに書くように変更
			faild.Invoke();
		}
	}


    //____________

    public enum Mode
    {
        Sprite,
        Color,
        Position,
        Rotation,
    }

}
