/*
 * Checks that the opening scene starts on its first text with its music, and that two back presses
 * stop that music once and switch to Stage01's intro.
 */
using UnityEngine;
using Xunit;

public class OpeningTests
{
    [Fact]
    public void IntroThenOneBackLoadsStage01()
    {
        Play.Load("Opening");
        Assert.Equal("Opening 0", Play.Text);
        Assert.Equal("opening", AudioController.music);

        Play.Game.btn.BottomBtn("back");
        Play.Game.btn.BottomBtn("back");
        // Run drains the pending work, so the scene switch started by the second back is done
        // before the log is read.
        Host.Run();
        Assert.Single(Host.log, "music stop opening");
        Assert.Single(Host.log, line => line.StartsWith("scene Stage01"));
        Assert.IsType<Manager01>(Play.Game);
        Assert.Equal("Intro 0", Play.Text);
    }
}
