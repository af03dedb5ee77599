/*
 * Sets a stage-digit sprite and toggles the menu object.
 */
using UnityEngine;

public class UI_Menu : MonoBehaviour
{
    public GameObject obj = null;
    public GameObject close = null;
    public UISprite st_num_01 = null;

    public void Init()
    {
        // Only the ones digit is kept, e.g. stage 12 gives sprite stage_num_02.
        int stage_digit = SingletonMonoBehaviour<GameManager>.Instance.stage_num % 10;
        st_num_01.spriteName = "stage_num_0" + stage_digit;
    }

    public void MenuChange(bool enable)
    {
        obj.SetActive(enable);
    }
}
