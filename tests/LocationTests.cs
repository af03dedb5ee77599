/*
 * Checks moves between screens. A fade move changes now_screen only once the fade has run, and it
 * leaves the bars hidden until then. A direct move in Stage06 fires that stage's location event
 * only on the first arrival. It also stops at the last screen.
 */
using UnityEngine;
using Xunit;

public class LocationTests
{
    [Fact]
    public void AFadeMoveSwitchesTheScreenOnlyUnderTheFade()
    {
        Play.Stage01();
        var game = Play.Game;
        var tool = game.ui.tool;
        game.LocationMove("1");
        Assert.Equal("Sc01", tool.top.location_label.text);
        Assert.True(tool.move.btn_right.activeSelf);

        Play.Game.btn.BottomBtn("right");
        // Twenty steps fall inside the fade: the screen is still 1 and both bars are hidden.
        for (int i = 0; i < 20; i++) Host.Step();
        Assert.Equal(1, game.screen.now_screen);
        Assert.False(tool.top.obj.activeSelf || tool.bottom.obj.activeSelf);
        Host.Run();
        // From screen 1, right lands on 3. That is the last screen here, so only the left arrow
        // shows and the fade ends fully transparent.
        Assert.Equal(3, game.screen.now_screen);
        Assert.Equal("Sc03", tool.top.location_label.text);
        Assert.True(tool.top.obj.activeSelf && tool.move.btn_left.activeSelf);
        Assert.False(tool.move.btn_right.activeSelf);
        Assert.Equal(0f, game.ui.top_fade.GetComponent<UIWidget>().alpha);
    }

    [Fact]
    public void DirectMovesFireTheStageLocationEvent()
    {
        Play.Load("Stage06");
        Play.Do("back");
        Assert.Equal("Sc08", Play.Game.ui.tool.top.location_label.text);
        Play.Do("right");
        Assert.Equal("Sc09", Play.Game.ui.tool.top.location_label.text);
        Assert.Equal("Event_01 0", Play.Text);
        // On a second arrival at Sc09 the event text does not show again. The extra right then
        // leaves the screen at 9.
        Play.Do("back", "left", "right");
        Assert.Equal(9, Play.Game.screen.now_screen);
        Assert.False(Play.Game.ui.tool.bottom.text_frame.activeSelf);
        Play.Do("right");
        Assert.Equal(9, Play.Game.screen.now_screen);
    }
}
