/*
 * Covers what happens when a stage is cleared. StageClear posts the stage name to a local HTTP
 * listener, stores the clear, stops the music, closes any close-up, drops the banners, resets
 * ads_limiter and shows the clear panel. The joint button hides that panel only in clear mode 0.
 * Next and Retry lock all buttons and load their scene after the fade. Pause and resume play an
 * interstitial only while ads are on and the stage is not the opening.
 */
using System.IO;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class ClearTests
{
    [Fact]
    public async Task StageClearSendsSavesAndShowsThePanel()
    {
        Play.Stage01();
        var game = Play.Game;
        // This is set on so the test can check that StageClear turns it back off.
        game.ads_limiter = true;
        Play.Do("tap Sc00_House");
        using (var listener = new HttpListener())
        {
            // The clear request is expected to reach this prefix with the path /clear, as the log
            // check after the block shows.
            listener.Prefixes.Add("http://localhost:8765/");
            listener.Start();
            // GetContext blocks until a request arrives, so it runs on a worker task. Closing the
            // response lets the sender finish.
            var body = Task.Run(() =>
            {
                var context = listener.GetContext();
                string text = new StreamReader(context.Request.InputStream).ReadToEnd();
                context.Response.Close();
                return text;
            });
            game.StartCoroutine(game.StageClear());
            // The body is awaited only after Host.Run, so the post has to be sent during that run.
            Host.Run();
            Assert.Equal("stage=Stage01", await body);
        }
        Assert.Contains("post http://localhost:8765/clear", Host.log);
        Assert.Equal(string.Empty, AudioController.music);
        Assert.Equal(string.Empty, game.up_screen.now_up);
        Assert.Empty(AdManager.Instance.banners);
        Assert.False(game.ads_limiter);
        // The int stored under the stage's own name is expected to become 1 once the stage is
        // cleared.
        Assert.Equal(1, PlayerPrefs.GetInt("Stage01"));
        Assert.True(game.ui.clear.obj.activeSelf);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void JointHidesTheClearPanelOnlyInClearMode0(int clear_mode, bool panel_stays)
    {
        Play.Stage01();
        var game = Play.Game;
        game.StartCoroutine(game.StageClear());
        Host.Run();
        PlayerPrefs.SetInt("clear_mode", clear_mode);
        // While system_limiter is on, the joint press is ignored and the joint view stays hidden.
        game.btn.system_limiter = true;
        game.btn.SystemBtn("joint");
        Assert.False(game.ui.joint.obj.activeSelf);
        game.btn.system_limiter = false;
        game.btn.SystemBtn("joint");
        Host.Run();
        Assert.Equal(panel_stays, game.ui.clear.obj.activeSelf);
        Assert.True(game.ui.joint.obj.activeSelf);
        Assert.Contains("レクタングル", AdManager.Instance.rectangles);
    }

    [Theory]
    [InlineData("Stage01", "Retry", "scene Stage01")]
    [InlineData("Stage01", "Next", "scene Stage02")]
    [InlineData("Stage08", "Next", "scene Result has no script here: the run ends")]
    public void NextAndRetryLoadTheirScenesAfterTheFade(string scene, string button, string loaded)
    {
        Play.Load(scene);
        var game = Play.Game;
        game.btn.SystemBtn(button);
        // All three limiters are set at the moment of the press, before any fade runs.
        Assert.True(game.btn.top_limiter && game.btn.bottom_limiter && game.btn.system_limiter);
        // The log is cleared here so that Find returns the scene line from this press, not one
        // from the earlier load.
        Host.log.Clear();
        Host.Run();
        Assert.Equal(loaded, Host.log.Find(line => line.StartsWith("scene")));
    }

    [Fact]
    public void PauseAndResumeWithAdsOn()
    {
        Play.Stage01();
        Host.log.Clear();
        // With ads on, a pause then a resume logs the two audio calls and then one interstitial.
        Play.Do("pause", "resume");
        Assert.Equal(new[] { "audio pause", "audio resume", "interstitial" }, Host.log);
        Play.Game.ads_limiter = true;
        AdUtility.IsAd = false;
        Host.log.Clear();
        // With ads_limiter on and IsAd off, neither pause nor resume leaves any log line.
        Play.Do("pause", "resume");
        Assert.Empty(Host.log);
        AdUtility.IsAd = true;
        Play.Do("resume");
        Assert.Equal(new[] { "audio resume" }, Host.log);

        Play.Load("Opening");
        Host.log.Clear();
        // The opening scene pauses and resumes audio but shows no interstitial.
        Play.Do("pause", "resume");
        Assert.Equal(new[] { "audio pause", "audio resume" }, Host.log);
    }
}
