/*
 * Runs the example player's text commands through a StringWriter. The tests check which commands
 * are refused in each state, what the state line reports, and that bad input prints the usage
 * while the run goes on. Each command's printed output is returned for matching.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The example's own commands: what it takes when, and what its state line shows.</summary>
public class ExampleTests
{
    /// <summary>
    /// Player.Do is expected to return true even for refused or malformed commands. Only the
    /// printed text tells these cases apart.
    /// </summary>
    static string Do(string command)
    {
        var output = new StringWriter();
        Assert.True(Player.Do(command, output));
        return output.ToString();
    }

    [Fact]
    public void ClearButtonsAreTakenOnlyWhileTheClearPanelOrJointViewShows()
    {
        Play.Stage01();
        // Before a clear there is no clear panel, so retry is refused.
        Assert.Contains("no retry button is shown", Do("retry"));
        Play.Game.StartCoroutine(Play.Game.StageClear());
        Host.Run();
        Assert.Contains("joint view shown", Do("joint"));
        // The next stage press loads Stage02, and Play.Game becomes its Manager02.
        Assert.Contains("scene Stage02", Do("nextstage"));
        Assert.IsType<Manager02>(Play.Game);
    }

    [Fact]
    public void StateLineShowsTheOpenMenuAndHintTab()
    {
        Play.Stage01();
        // The line after "|" names the open menu, and for the hint menu it also names the tab with
        // its first label.
        Assert.Contains("| menu open: stage_num_01", Do("menu"));
        Do("menuclose");
        Do("hint");
        Assert.Contains("| hint tab 1: ステージ01の答え", Do("tab 1"));
    }

    [Fact]
    public void AnUnknownCallOrAMissingNameOrNumberPrintsTheUsageAndTheRunGoesOn()
    {
        Play.Stage01();
        // The list covers unknown call targets, missing arguments, and slot numbers outside 0 to 4
        // or not numeric. Each of these prints the usage.
        foreach (var command in new[] { "call Review.ShowMail", "call SceneMove Retry", "call InputCheck x", "tap", "item 9", "item -1", "item x", "tab x", "wait", "wait x" })
            Assert.StartsWith("  commands:", Do(command));
    }

    [Fact]
    public void TextButtonsAreTakenOnlyWhileTheActionBarShows()
    {
        Play.Stage01();
        Play.Game.TextShow("Stage", 2);
        Host.Run();
        Assert.Contains("no back button is shown", Do("back"));
        Assert.True(Play.Game.ui.tool.bottom.text_frame.activeSelf);
    }

    [Fact]
    public void TapsMeetTheSceneObjectsInTheirStartStates()
    {
        Play.Load("Stage06");
        // Leaving the start view must not stop the water sound.
        Play.Do("back");
        Assert.DoesNotContain("sound stop water_01", Host.log);
        Assert.Contains("St06_Box takes no hit: its collider is off", Do("tap St06_Box"));
        // The crab is picked up by the tap, so a later tap finds it hidden, and it sits in exactly
        // one slot.
        Play.Do("tap St06_Crab", "back", "back");
        Assert.Contains("St06_Crab takes no hit: it is hidden", Do("tap St06_Crab"));
        Assert.Single(Play.Game.item.box_state, "item_crab_01");
    }
}
