using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class OpeningTests
{
    [Fact]
    public void BackStopsTheMusicAndLoadsStage01Once()
    {
        Assert.True(Player.Load("Opening", TextWriter.Null));
        Assert.Equal("Opening 0", GameManager.Instance.ui.text.text_labels.text);
        Player.Do("back", TextWriter.Null);
        Assert.Contains("music stop opening", Host.log);
        Assert.IsType<Manager01>(GameManager.Instance);
    }
}
