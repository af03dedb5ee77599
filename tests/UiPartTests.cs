/*
 * Checks small UI parts on a loaded scene: toolbar anchor offsets per the use_terminal pref, the
 * menu's stage number sprite, and a colour component's change and return coroutines. Anchors
 * returns the top bar's top and bottom absolute anchors, then the bottom bar's.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UiPartTests
{
    static (int, int, int, int) Anchors(UI_Toolbar tool)
    {
        var top = tool.top.obj.GetComponent<UI2DSprite>();
        var bottom = tool.bottom.obj.GetComponent<UI2DSprite>();
        return (top.topAnchor.absolute, top.bottomAnchor.absolute, bottom.topAnchor.absolute, bottom.bottomAnchor.absolute);
    }

    [Fact]
    public void ToolbarPlacementPerTerminal()
    {
        Play.Load("Stage01");
        var tool = Play.Game.ui.tool;
        // Load clears the prefs, so the default offsets apply. With ios_tablet only the bottom bar
        // moves, by 40 at both anchors.
        Assert.Equal((-40, -232, 340, 20), Anchors(tool));
        PlayerPrefs.SetString("use_terminal", "ios_tablet");
        tool.ToolderSetting();
        Assert.Equal((-40, -232, 380, 60), Anchors(tool));
        PlayerPrefs.SetString("use_terminal", "pc");
        // For pc, RePosition runs before ToolderSetting. The pc offsets differ by scene: 256 and
        // -256 here, against 320 and -192 in Opening.
        tool.RePosition();
        tool.ToolderSetting();
        Assert.Equal((0, -256, 256, 0), Anchors(tool));

        Play.Load("Opening");
        PlayerPrefs.SetString("use_terminal", "pc");
        Play.Game.ui.tool.ToolderSetting();
        Assert.Equal((0, -192, 320, 0), Anchors(Play.Game.ui.tool));
    }

    [Fact]
    public void MenuShowsTheStageNumber()
    {
        Play.Load("Stage01");
        Assert.Equal("stage_num_01", Play.Game.ui.menu.st_num_01.spriteName);
    }

    [Fact]
    public void ColorChangesAndReturnsWhileItsColliderIsOn()
    {
        Play.Load("Stage01");
        var ui_color = Host.Make("button").AddComponent<UI_Color>();
        ui_color.change_color = new Color(0.5f, 0.5f, 0.5f);
        ui_color.Init();
        var sprite = ui_color.obj.GetComponent<UI2DSprite>();
        ui_color.StartCoroutine(ui_color.ColorChange(0.5f));
        Host.Step();
        // The collider stays on while the change runs and is off once it finishes, and the sprite
        // ends exactly at change_color.
        Assert.True(ui_color.col2d.enabled);
        Host.Run();
        Assert.False(ui_color.col2d.enabled);
        Assert.Equal(ui_color.change_color, sprite.color);

        // ColorReturn takes the sprite back to white over the same half second.
        ui_color.StartCoroutine(ui_color.ColorReturn(0.5f));
        Host.Run();
        Assert.Equal(Color.white, sprite.color);
    }
}
