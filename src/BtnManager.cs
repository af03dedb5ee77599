using UnityEngine;

/// <summary>
/// The UI buttons' handlers, one a button group. Each returns at once while its group's limiter is
/// set: top (menu, hint), bottom (moves, text tap, back, item slots) and system (menu and hint
/// panels, clear panel, joint panel).
/// </summary>
public class BtnManager : MonoBehaviour
{
    public bool top_limiter { get; set; }
    public bool bottom_limiter { get; set; }
    public bool system_limiter { get; set; }

    public void AllBtnLimiter(bool limit)
    {
        top_limiter = limit;
        bottom_limiter = limit;
        system_limiter = limit;
    }

    public void TopBtn(string btn_name)
    {
        if (top_limiter == true)
        {
            return;
        }
        var game = GameManager.Instance;
        switch (btn_name)
        {
            case "menu": game.MenuShow(); break;
            case "hint": game.HintMenuShow(); break;
        }
    }

    public void BottomBtn(string btn_name, int num = 0)
    {
        if (bottom_limiter == true)
        {
            return;
        }
        var game = GameManager.Instance;
        switch (btn_name)
        {
            case "left":
            case "right":
            case "center":
                game.LocationMove(btn_name);
                break;
            case "tap":
                // The next line starts scrolling first, so TapBtnAction reads the gimmick tag it brings in.
                game.TextChange();
                game.TapBtnAction();
                break;
            case "back":
                // Back ends the text shown; with no text, it also leaves the close-up.
                bool text_open = game.ui.tool.bottom.text_frame.activeSelf;
                game.BackBtnAction();
                if (text_open == false)
                {
                    game.UpscreenBack();
                }
                break;
            case "item":
                game.ItemSelect(num);
                break;
        }
    }

    public void SystemBtn(string btn_name, int num = 0)
    {
        if (system_limiter == true)
        {
            return;
        }
        var game = GameManager.Instance;
        switch (btn_name)
        {
            case "menuclose": game.MenuClose(); break;
            case "hintclose": game.HintMenuClose(); break;
            case "tab": game.HintTabChange(num); break;
            case "joint": game.StartCoroutine(game.ShowJoint()); break;
            case "Title":
            case "Select":
            case "Next":
            case "Retry":
                game.StartCoroutine(game.SceneMove(btn_name, game.ui.top_fade.FadeIn()));
                break;
        }
    }
}
