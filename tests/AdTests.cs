using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scripts and the stand-ins keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Joins the scripts as the loading scene does (GameObject, AddComponent, serialized ids,
/// half-second frames) and reads the lines that the stand-ins print.</summary>
public class AdTests : IDisposable
{
    readonly StringWriter output = new(), errors = new();
    readonly TextWriter console = Console.Out, consoleErrors = Console.Error;

    // Each test starts from a clean scene with ads on.
    public AdTests()
    {
        Engine.Reset();
        foreach (var script in new[] { typeof(ADManager), typeof(AdShow) })
            foreach (var field in script.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                field.SetValue(null, null);
        Console.SetOut(output);
        Console.SetError(errors);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Console.SetError(consoleErrors);
    }

    static MonoBehaviour Add(string script, string unityId = "1234567")
    {
        var gameObject = new GameObject(script);
        var behaviour = script == nameof(ADManager) ? (MonoBehaviour)gameObject.AddComponent<ADManager>() : gameObject.AddComponent<AdShow>();
        foreach (var id in new[] { "AdmobInterstitialId", "AdmobBannerIdTop", "AdmobBannerIdBottom", "AdmobBannerIdLeft", "AdmobBannerIdRight", "AdmobSmartBannerId" })
            Engine.SetField(behaviour, id, id);
        Engine.SetField(behaviour, "UnityId", unityId);
        return behaviour;
    }

    static void Frames(int count)
    {
        for (var i = 0; i < count; i++)
            Engine.Frame(0.5f);
    }

    /// <summary>The lines printed since the last call.</summary>
    string[] Take()
    {
        var lines = output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        output.GetStringBuilder().Clear();
        return lines;
    }

    [Fact]
    public void LoadingSceneStartsTheAdsShowsBannersAndTheInterstitialThenLoadsScene1()
    {
        Add(nameof(ADManager));
        Frames(13);
        Assert.Equal(new[]
        {
            "[0.0s] Unity Ads: initialized, game id '1234567'",
            "[0.0s] AdMob: initialized, app id 'YOUR_ADMOB_APP_ID'",
            "[0.0s] AdMob interstitial 'AdmobInterstitialId': loaded",
            "[0.0s] AdMob banner 'AdmobBannerIdTop' 320x50 at TopLeft: shown",
            "[0.0s] AdMob banner 'AdmobBannerIdBottom' 320x50 at TopRight: shown",
            "[0.0s] AdMob banner 'AdmobBannerIdLeft' 300x250 at BottomLeft: shown",
            "[4.0s] AdMob interstitial 'AdmobInterstitialId': shown",
            "[4.5s] AdMob interstitial 'AdmobInterstitialId': loaded",
            "[6.0s] SceneManager: scene 1 loaded, kept: ADManager",
        }, Take());
    }

    [Fact]
    public void WithAdsRemovedStartShowsNoAdAndLoadsScene1After2Seconds()
    {
        PlayerPrefs.SetInt("RemoveAD", 1);
        Add(nameof(ADManager));
        Frames(13);
        Assert.Equal(new[]
        {
            "[0.0s] Unity Ads: initialized, game id '1234567'",
            "[0.0s] AdMob: initialized, app id 'YOUR_ADMOB_APP_ID'",
            "[0.0s] AdMob interstitial 'AdmobInterstitialId': loaded",
            "[2.0s] SceneManager: scene 1 loaded, kept: ADManager",
        }, Take());
    }
}
