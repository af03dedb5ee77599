/*
 * Keeps a row of input objects, each holding a value that cycles from 0 to input_max - 1, and
 * shows each value as a sprite, colour, position or rotation, depending on mode. ToggleInput
 * changes one value, and ToggleCheck joins all the values into a string and compares it with
 * answer_text. On a match it fires clear once and then ignores later checks. On a mismatch it
 * fires faild.
 */
using UnityEngine;
using UnityEngine.Events;

public class St01_Input : MonoBehaviour
{
    [SerializeField]
    private Mode mode;

    [SerializeField]
    private GameObject[] input_objs;

    /// <summary>
    /// One value per input object. It is created in Start, so ToggleInput and ToggleCheck need
    /// Start to have run first.
    /// </summary>
    public int[] input_num { get; set; }

    [SerializeField]
    private SpriteController[] change_sprt;

    [SerializeField]
    private Vector3[] change_transform;

    [SerializeField]
    private Color[] change_color;

    public string answer_text;

    /// <summary>
    /// Number of states per element. In every mode except Sprite, the change arrays need at least
    /// this many entries, because each value indexes into them.
    /// </summary>
    public int input_max;

    public bool autocheck;

    /// <summary>
    /// Latched true on the first match, after which ToggleCheck returns without firing any event.
    /// </summary>
    private bool clear_flg;

    [SerializeField]
    private UnityEvent clear;

    [SerializeField]
    private UnityEvent faild;

    public enum Mode
    {
        Sprite,
        Color,
        Position,
        Rotation
    }

    // Start is called before the first frame update
    void Start()
    {
        input_num = new int[input_objs.Length];
    }

    public void ToggleInput(int num)
    {
        // 100 and 101 are reserved codes that run a check or a reset instead of changing an
        // element, so they cannot be used as element indexes.
        if (num == 100)
        {
            ToggleCheck();
        }
        else if (num == 101)
        {
            TenkeyReset();
        }
        else
        {
            // Wraps around: with input_max 3, the values go 0, 1, 2, 0.
            if (input_num[num] == input_max - 1)
            {
                input_num[num] = 0;
            }
            else
            {
                input_num[num]++;
            }
            ToggleElement(num);

            if (autocheck)
            {
                ToggleCheck();
            }
        }
    }

    private void ToggleElement(int num)
    {
        if (mode == Mode.Sprite)
        {
            SpriteController sprt = input_objs[num].GetComponent<SpriteController>();
            sprt.ChangeNum(input_num[num]);
        }
        else if (mode == Mode.Color)
        {
            SpriteRenderer sprite_color = input_objs[num].GetComponent<SpriteRenderer>();
            sprite_color.color = change_color[input_num[num]];
        }
        else if (mode == Mode.Position)
        {
            Transform pos = input_objs[num].transform;
            pos.localPosition = change_transform[input_num[num]];
        }
        else if (mode == Mode.Rotation)
        {
            Transform rota = input_objs[num].transform;
            rota.localEulerAngles = change_transform[input_num[num]];
        }
    }

    public void TenkeyReset()
    {
        for (int i = 0; i < input_num.Length; i++)
        {
            input_num[i] = 0;
        }

        // Puts every element back to the state of value 0. This keeps the display in step with the
        // cleared input_num.
        for (int i = 0; i < input_objs.Length; i++)
        {
            if (mode == Mode.Sprite)
            {
                input_objs[i].GetComponent<SpriteController>().ChangeNum(0);
            }
            else if (mode == Mode.Color)
            {
                input_objs[i].GetComponent<SpriteRenderer>().color = change_color[0];
            }
            else if (mode == Mode.Position)
            {
                input_objs[i].transform.localPosition = change_transform[0];
            }
            else if (mode == Mode.Rotation)
            {
                input_objs[i].transform.localEulerAngles = change_transform[0];
            }
        }
    }

    public void ToggleCheck()
    {
        string num_text = string.Empty;

        if (clear_flg) { return; }

        for(int i = 0; i < input_num.Length; i++)
        {
            // Each value is appended as decimal text, so values {1,0,2} give "102". A value of 10
            // or more adds two characters.
            num_text += input_num[i];
        }

        if(num_text == answer_text)
        {
            for(int i = 0; i < input_objs.Length; i++)
            {
                // Only the colliders that are present are disabled.
                if(input_objs[i].GetComponent<Collider>() != null)
                {
                    input_objs[i].GetComponent<Collider>().enabled = false;
                }
            }
            clear.Invoke();
            clear_flg = true;
        }
        else
        {
            faild.Invoke();
        }
    }
}
