/*
 * Drives the text system with events built in the test. Add appends them to stage_text, and
 * TextShow then plays them line by line. The tests check three things. A tap mid-line completes
 * the line, and the last line hands the bar back to the back button. Colour and wait tags become
 * label markup and delay. Speaker tags switch the face and arm objects, and back resets them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DialogueTests
{
    /// <summary>
    /// Builds one line. The speaker defaults to Zouta, and the tags are copied from the params
    /// array into a new list.
    /// </summary>
    static TextParameter Line(string text, SelectCharacter who = SelectCharacter.Zouta, params TextTag[] tags)
    {
        return new TextParameter { character = who, text = text, tags = new List<TextTag>(tags) };
    }

    static void Add(string name, params TextParameter[] lines)
    {
        // Each built event ends with an empty line spoken by SelectCharacter.End after the given
        // lines.
        var all = new List<TextParameter>(lines) { Line(string.Empty, SelectCharacter.End) };
        Play.Game.stage_text.Add(new TextEvent { event_name = name, parameters = all });
    }

    [Fact]
    public void ATapMidLineShowsTheWholeLineAndTheLastHandsOverToBack()
    {
        Play.Stage01();
        var game = Play.Game;
        Add("Two", Line("first line"), Line("second"));
        game.UpscreenShow("TextUp");
        game.TextShow("Two");
        // A single step leaves the first line only partly typed. While text runs, the item slots'
        // colliders are off.
        Host.Step();
        Assert.False(game.ui.text.text_completed);
        Assert.True(Play.Text.Length < "first line".Length);
        Assert.False(game.item.item_sprite[0].GetComponent<Collider>().enabled);

        // The tap completes the line at once. The later run leaves the text as it is and shows the
        // tap button with the blocker.
        game.btn.BottomBtn("tap");
        Assert.Equal("first line", Play.Text);
        Assert.True(game.ui.text.text_completed);
        Host.Run();
        Assert.Equal("first line", Play.Text);
        Assert.True(game.ui.tool.action.btn_tap.activeSelf && game.up_screen.blocker.activeSelf);

        // Moving on to the last line swaps the tap button for back, drops the blocker and gives
        // the items their colliders back.
        Play.Do("next");
        Assert.Equal("second", Play.Text);
        Assert.True(game.ui.tool.action.btn_back.activeSelf);
        Assert.False(game.ui.tool.action.btn_tap.activeSelf || game.up_screen.blocker.activeSelf);
        Assert.True(game.item.item_sprite[0].GetComponent<Collider>().enabled);
    }

    [Fact]
    public void WaitAndColourTags()
    {
        Play.Stage01();
        // The expected text wraps only "red", in colour E34500 rather than the tag's FF0000. The
        // wait tag adds no characters, yet the run takes between 2 and 3 seconds.
        Add("Tags", Line("a red word, slow", SelectCharacter.Zouta,
            new TextTag { target = "red/red word", tag_code = "[FF0000]" }, new TextTag { target = "slow", tag_code = "[w0.5]" }));
        // A device whose decimal separator is a comma reads the wait the same.
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        float start = Time.time;
        Play.Game.TextShow("Tags");
        Host.Run();
        // The culture is restored before any assert, so a failing check cannot leave de-DE in
        // place for later tests.
        System.Globalization.CultureInfo.CurrentCulture = culture;
        Assert.Equal("a [c][E34500]red[-][/c] word, slow", Play.Text);
        Assert.InRange(Time.time - start, 2f, 3f);

        Play.Game.TextShow("Tags");
        // TextChange right after TextShow gives the full line with the same markup.
        Play.Game.TextChange();
        Assert.Equal("a [c][E34500]red[-][/c] word, slow", Play.Text);
    }

    [Fact]
    public void AGimmickFiresOnTheLineATapBringsIn()
    {
        Play.Stage01();
        Host.log.Clear();
        Play.Game.TextShow("Intro", 1);
        // No TextUp view is open here, and this tap is not expected to play open_01.
        Play.Game.btn.BottomBtn("tap");
        Host.Run();
        Assert.DoesNotContain("sound open_01", Host.log);

        Play.Game.UpscreenShow("TextUp");
        Play.Game.TextShow("Intro", 0);
        Host.Run();
        // With TextUp open, the next press brings in "Intro 10", and the gimmick sound of that
        // line fires.
        Play.Do("next");
        Assert.Contains("sound open_01", Host.log);
        Assert.Equal("Intro 10", Play.Text);
    }

    [Fact]
    public void FacesAndArmsChangeBySpeakerAndResetOnBack()
    {
        Play.Stage01();
        var screen = Play.Game.screen;
        // The number in a tag picks the object one below it: "face2" turns on sc08_santa_face[1]
        // and "arm3" turns on sc04_hamu_arm[2]. Every other entry stays off.
        Add("Faces", Line("hello"), Line("ho ho", SelectCharacter.Santa, new TextTag { target = string.Empty, tag_code = "face2" }),
            Line("hi", SelectCharacter.Hamusuke, new TextTag { target = string.Empty, tag_code = "arm3" }));
        Play.Game.UpscreenShow("TextUp");
        Play.Game.TextShow("Faces");
        Host.Run();
        Play.Do("next");
        Assert.Equal("サンタ", Play.Game.ui.chara.name_labels.text);
        Assert.Equal(new[] { false, true, false, false, false }, System.Array.ConvertAll(screen.sc08_santa_face, f => f.activeSelf));
        Play.Do("next");
        Assert.Equal(new[] { false, false, true, false, false }, System.Array.ConvertAll(screen.sc04_hamu_arm, f => f.activeSelf));
        // Back resets both the face and the arm to index 0.
        Play.Do("back");
        Assert.True(screen.sc08_santa_face[0].activeSelf && screen.sc04_hamu_arm[0].activeSelf);
        Assert.False(screen.sc08_santa_face[1].activeSelf || screen.sc04_hamu_arm[2].activeSelf);

        Play.Load("Stage03");
        var stage = (Manager03)Play.Game;
        // Stage03 uses its own arm array. Here "arm2" for Usami turns on st03_usagi_arm[1].
        Add("Arms", Line("hello"), Line("hop", SelectCharacter.Usami, new TextTag { target = string.Empty, tag_code = "arm2" }));
        stage.UpscreenShow("TextUp");
        stage.TextShow("Arms");
        Host.Run();
        Play.Do("next");
        Assert.Equal(new[] { false, true, false, false, false }, System.Array.ConvertAll(stage.st03_usagi_arm, f => f.activeSelf));
    }
}
