// Stand-in for the ad kit (AdManager, AdExtension.Singleton, AdInterstitial, AdUtility). No ad is
// shown: it keeps and logs which banners and rectangles are showing and each interstitial asked for.
using System.Collections.Generic;
using UnityEngine;

public class AdManager
{
    public static AdManager Instance { get { return AdExtension.Singleton<AdManager>.Instance; } }
    public readonly HashSet<string> banners = new HashSet<string>();
    public readonly HashSet<string> rectangles = new HashSet<string>();

    public void Init() { Host.Log("ads init"); }

    public void BannerShow(string[] names)
    {
        foreach (var name in names) if (banners.Add(name)) Host.Log("banner show " + name);
    }

    public void BannerHide(string[] names)
    {
        foreach (var name in names) if (banners.Remove(name)) Host.Log("banner hide " + name);
    }

    public void RectanShow(string name)
    {
        if (rectangles.Add(name)) Host.Log("rectangle show " + name);
    }

    public void RectangleHide(string name)
    {
        if (rectangles.Remove(name)) Host.Log("rectangle hide " + name);
    }
}

public class AdInterstitial
{
    public static AdInterstitial Instance { get; } = new AdInterstitial();
    /// <summary>Kept as the scripts set it.</summary>
    public static bool IsExclusion;

    public void InterstitialShow() { Host.Log("interstitial"); }
}

public static class AdUtility
{
    /// <summary>Ads are on in this build.</summary>
    public static bool IsAd = true;
}

namespace AdExtension
{
    public static class Singleton<T> where T : new()
    {
        public static T Instance { get; } = new T();
    }
}
