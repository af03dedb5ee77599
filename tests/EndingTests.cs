/*
 * Walks the ending scene. Each back moves the text on by one part and starts the ending music. A
 * press made while a transition runs is dropped. The last back stores CheckEnding and shows the
 * result, review and share panels, which the two close calls then hide along with the logo.
 */
using UnityEngine;
using Xunit;

public class EndingTests
{
    [Fact]
    public void BacksMoveThePartsOnToTheResult()
    {
        Play.Load("Ending");
        var ending = (EndingManager)Play.Game;
        Assert.Equal("Ending 0", Play.Text);
        Play.Do("back");
        Assert.Equal("Ending 10", Play.Text);
        Assert.Equal("ending", AudioController.music);
        // A second press while the next part's transition runs is not taken.
        ending.btn.BottomBtn("back");
        Host.Step();
        ending.btn.BottomBtn("back");
        Host.Run();
        Assert.Equal("Ending 20", Play.Text);
        // The blank scene starts with every object shown.
        foreach (var obj in new[] { ending.result_obj, ending.ending_logo, ending.result_review, ending.result_sns }) obj.SetActive(false);
        Play.Do("back");
        // The final back stores the string "true" under CheckEnding and shows the result, review
        // and share panels again.
        Assert.Equal("true", PlayerPrefs.GetString("CheckEnding"));
        Assert.True(ending.result_obj.activeSelf && ending.result_review.activeSelf && ending.result_sns.activeSelf);

        // Closing both the result and the review hides all four objects, the logo included.
        Play.Do("call ResultClose", "call ReviewClose");
        Assert.False(ending.result_obj.activeSelf || ending.ending_logo.activeSelf || ending.result_review.activeSelf || ending.result_sns.activeSelf);
    }
}
