/*
 * Exercises the close-up view, which keeps a single level of history. now_up holds the open view
 * and prev_up the one it covered. Showing a view over another records the covered one,
 * UpscreenChange swaps the view without touching prev_up, and each back steps down one level.
 * Opening and closing toggle the blockers and tool bars and swap the lower banner for its UP
 * variant, unless ads_limiter is set.
 */
using UnityEngine;
using Xunit;

public class CloseUpTests
{
    static AdManager Ads { get { return AdManager.Instance; } }
    /// <summary>
    /// Looks up the close-up object whose name matches the view among up_screen.objects.
    /// </summary>
    static bool Shown(string view) { return Play.Game.up_screen.objects.Find(obj => obj.name == view).activeSelf; }

    [Fact]
    public void ShowChangeBackAndClose()
    {
        Play.Stage01();
        var game = Play.Game;
        var tool = game.ui.tool;

        Host.log.Clear();
        Play.Do("tap Sc00_House");
        Assert.Equal("Sc00_House", game.up_screen.now_up);
        Assert.Equal(string.Empty, game.up_screen.prev_up);
        // A taken tap plays the upscreen sound twice, then hides the plain lower banner and shows
        // the UP one.
        Assert.Equal(new[] { "sound upscreen", "sound upscreen", "banner hide 下段バナー", "banner show 下段バナーUP" }, Host.log);
        Assert.True(game.screen.blocker.activeSelf && tool.action.obj.activeSelf && tool.action.btn_back.activeSelf);
        Assert.False(tool.move.obj.activeSelf || tool.top.location_frame.activeSelf);

        // Showing one view over another records the covered view in prev_up. The change that
        // follows keeps that record and only swaps which object is active.
        game.UpscreenShow("item_key_01", "item");
        Assert.Equal("Sc00_House", game.up_screen.prev_up);
        game.UpscreenChange("item_scoop_01");
        Assert.Equal(("item_scoop_01", "Sc00_House"), (game.up_screen.now_up, game.up_screen.prev_up));
        Assert.False(Shown("item_key_01"));
        Assert.True(Shown("item_scoop_01"));

        Play.Do("back");
        Assert.Equal(("Sc00_House", string.Empty), (game.up_screen.now_up, game.up_screen.prev_up));
        Assert.True(Shown("Sc00_House"));

        Host.log.Clear();
        // The second back has nothing left to return to, so it closes the close-up and restores
        // the bars and banners.
        Play.Do("back");
        Assert.Equal(string.Empty, game.up_screen.now_up);
        Assert.False(Shown("Sc00_House"));
        Assert.Equal(new[] { "banner hide 下段バナーUP", "banner show 下段バナー" }, Host.log);
        Assert.False(game.screen.blocker.activeSelf || tool.action.obj.activeSelf);
        Assert.True(tool.move.obj.activeSelf && tool.top.location_frame.activeSelf);
    }

    [Fact]
    public void ChangeWithNothingOpenShowsAndLimitedAdsStay()
    {
        Play.Stage01();
        var game = Play.Game;
        game.ads_limiter = true;
        Host.log.Clear();
        // With nothing open, UpscreenChange opens the view. Because ads_limiter is set and
        // "soundoff" is passed, nothing is logged and the lower banner stays listed.
        game.UpscreenChange("Sc00_House", "soundoff");
        Assert.Equal("Sc00_House", game.up_screen.now_up);
        Assert.True(game.screen.blocker.activeSelf);
        Assert.Empty(Host.log);
        Assert.Contains("下段バナー", Ads.banners);
    }

    [Fact]
    public void TapsWaitOutTheLimiter()
    {
        Play.Stage01();
        var house = Host.Make("Sc00_House");
        house.AddComponent<Collider>();
        Host.log.Clear();
        // Each taken tap logs the upscreen sound twice. The second tap arrives before Host.Run, so
        // only one of the two taps counts and the total after the run is 2.
        Host.Tap(house);
        Host.Tap(house);
        Host.Run();
        Assert.Equal(2, Host.log.FindAll(line => line == "sound upscreen").Count);
        // This tap comes after the run has cleared the limiter, so it is taken and the count
        // reaches 4.
        Host.Tap(house);
        Host.Run();
        Assert.Equal(4, Host.log.FindAll(line => line == "sound upscreen").Count);
    }
}
