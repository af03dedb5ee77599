/*
 * Drives the review handlers on the ending scene and checks, in call order, the address each one
 * logs as an open line.
 */
using UnityEngine;
using Xunit;

public class ReviewTests
{
    [Fact]
    public void HandlersOpenTheirAddresses()
    {
        Play.Load("Ending");
        // These flags are static and survive between tests, so they are set here first.
        AdInterstitial.IsExclusion = false;
        AdUtility.IsAd = false;
        // With ads off, the Twitter handler leaves the exclusion flag unset.
        Play.Do("call Review.PreTwitter");
        Assert.False(AdInterstitial.IsExclusion);
        // Ads are on for the remaining three handlers, after which the exclusion flag is set and
        // ReviewFin is saved as 1.
        AdUtility.IsAd = true;

        Play.Do("call Review.PreReview", "call Review.PreAsobi", "call Review.PreReport");
        Assert.True(AdInterstitial.IsExclusion);
        Assert.Equal(1, PlayerPrefs.GetInt("ReviewFin"));
        Assert.Equal(new[]
        {
            "open https://twitter.com/SampleStudio?lang=ja",
            "open https://apps.example/review",
            "open https://apps.example/",
            "open mailto:support@studio.example?subject=%E3%82%86%E3%82%81%E3%81%AE%E5%B3%B6%EF%BC%9A%E4%B8%8D%E5%85%B7%E5%90%88%E5%A0%B1%E5%91%8Averandroid_101",
        }, Host.log.FindAll(line => line.StartsWith("open")));
    }
}
