using UnityEngine;

/// <summary>
/// Holds the stage's UI parts: toolbar, text, characters, hint, clear and joint panels, menu, the
/// hint download and the fades.
/// </summary>
public class UIManager : MonoBehaviour
{
    public UI_Toolbar tool;
    public UI_Text text;
    public UI_Character chara;
    public UI_Hint hint;
    public UI_Clear clear;
    public UI_Joint joint;
    public UI_Menu menu;
    public TextDownload text_dl;
    public UI_Fade top_fade;
    public UI_Fade mid_fade;

    /// <summary>
    /// The top fade starts fully black, so the scene appears only when the stage fades it out.
    /// </summary>
    public void SetBlackScreen()
    {
        top_fade.Init(1f);
    }

    /// <summary>
    /// Places and hides the toolbar, sets the menu, and hides the menu, hint, clear and joint panels.
    /// </summary>
    public void InitUI()
    {
        tool.Init();
        menu.Init();
        menu.MenuChange(false);
        hint.obj.SetActive(false);
        clear.obj.SetActive(false);
        joint.obj.SetActive(false);
    }
}
