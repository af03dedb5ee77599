/*
 * Checks the menu and hint panels. Opening one hides the banners and shows a rectangle ad, and
 * closing it reverses the swap. The blockers stay on while a close-up is open. ads_limiter
 * suppresses the ad calls, and each button limiter blocks only its own buttons.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuSwapsBannersForTheRectangleAndKeepsAnOpenCloseUpBlocked()
    {
        Play.Stage01();
        Host.log.Clear();
        var game = Play.Game;
        Play.Do("tap Sc00_House");
        Host.log.Clear();
        Play.Do("menu");
        // With a close-up open, the menu hides the UP lower banner and turns on both blockers.
        Assert.Equal(new[] { "banner hide 上段バナー", "banner hide 下段バナーUP", "rectangle show レクタングル" }, Host.log);
        Assert.True(game.ui.menu.obj.activeSelf && game.screen.blocker.activeSelf && game.up_screen.blocker.activeSelf);

        Host.log.Clear();
        Play.Do("menuclose");
        // Closing shows the plain lower banner, not the UP one. The screen blocker stays on
        // because the close-up is still open.
        Assert.Equal(new[] { "banner show 上段バナー", "banner show 下段バナー", "rectangle hide レクタングル" }, Host.log);
        Assert.False(game.ui.menu.obj.activeSelf || game.up_screen.blocker.activeSelf);
        Assert.True(game.screen.blocker.activeSelf);

        Play.Do("back", "menu", "menuclose");
        Assert.False(game.screen.blocker.activeSelf);
    }

    [Fact]
    public void HintMenuShowsTheStageFilesByTab()
    {
        Play.Stage01();
        Host.log.Clear();
        var hint = Play.Game.ui.hint;
        // [..3] takes the first three labels of each array.
        Assert.Equal(new[] { "ステージ01のヒント1", "ステージ01の答え", "ステージ01のヒント2" }, System.Array.ConvertAll(hint.hint_labels, l => l.text)[..3]);
        // The verbatim string holds a literal backslash-n. Opening the hint turns it into a real
        // line break once and marks OnceMolding[0].
        hint.hint_labels[0].text = @"one\ntwo";
        Play.Do("hint");
        Assert.Equal(new[] { "banner hide 上段バナー", "banner hide 下段バナー", "rectangle show 上段レクタングル" }, Host.log);
        Assert.True(hint.obj.activeSelf && hint.OnceMolding[0]);
        Assert.Equal("one\ntwo", hint.hint_labels[0].text);

        Play.Do("tab 1");
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(hint.tabs, t => t.activeSelf)[..3]);
        Play.Do("hintclose");
        Assert.False(hint.obj.activeSelf || Play.Game.screen.blocker.activeSelf);
        Assert.Contains("rectangle hide 上段レクタングル", Host.log);
    }

    [Fact]
    public void AdsLimiterKeepsTheBannersAndLimitersBlockTheirButtons()
    {
        Play.Stage01();
        Host.log.Clear();
        var game = Play.Game;
        // With ads_limiter on, opening and closing the menu leaves no ad calls in the log.
        game.ads_limiter = true;
        Play.Do("menu", "menuclose");
        Assert.Empty(Host.log);

        // top_limiter blocks the menu button, and system_limiter blocks hint close.
        game.btn.top_limiter = true;
        Play.Do("menu");
        Assert.False(game.ui.menu.obj.activeSelf);
        game.btn.top_limiter = false;
        Play.Do("hint");
        game.btn.system_limiter = true;
        Play.Do("hintclose");
        Assert.True(game.ui.hint.obj.activeSelf);
        game.btn.AllBtnLimiter(false);
        // bottom_limiter lets hint close through but blocks the item button, so no item sound
        // plays.
        game.btn.bottom_limiter = true;
        Play.Do("hintclose", "item 0");
        Assert.False(game.ui.hint.obj.activeSelf);
        Assert.DoesNotContain("sound btn_item", Host.log);
    }
}
