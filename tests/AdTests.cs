using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scripts and the stand-ins keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Joins the scripts as the loading scene does (GameObject, AddComponent, serialized ids,
/// half-second frames) and reads the lines that the stand-ins print.</summary>
public class AdTests : IDisposable
{
    /// <summary>
    /// output collects what Debug.Log writes and errors collects what Debug.LogError writes, once
    /// the constructor redirects the console.
    /// </summary>
    readonly StringWriter output = new(), errors = new();
    /// <summary>
    /// These hold the streams in place before the redirect, so Dispose can restore them for
    /// whatever runs next.
    /// </summary>
    readonly TextWriter console = Console.Out, consoleErrors = Console.Error;

    // Each test starts from a clean scene with ads on.
    public AdTests()
    {
        // Engine.Reset is needed because objects, pending invokes, the clock, PlayerPrefs keys and
        // Unity Ads state are static and would otherwise carry over from the previous test.
        Engine.Reset();
        // Non-public static fields of both scripts would also keep values from an earlier test.
        foreach (var script in new[] { typeof(ADManager), typeof(AdShow) })
            foreach (var field in script.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                field.SetValue(null, null);
        // The expected lines name the placement 'rewardedVideo', and one test sets
        // ADManager.zoneId to "", so each test must set it again.
        ADManager.zoneId = AdShow.zoneId = "rewardedVideo";
        Console.SetOut(output);
        Console.SetError(errors);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Console.SetError(consoleErrors);
    }

    /// <summary>What a script's Start prints first: both ad services start and the interstitial loads.</summary>
    static readonly string[] Started =
    {
        "[0.0s] Unity Ads: initialized, game id '1234567'",
        "[0.0s] AdMob: initialized, app id 'YOUR_ADMOB_APP_ID'",
        "[0.0s] AdMob interstitial 'AdmobInterstitialId': loaded",
    };

    static MonoBehaviour Add(string script, string unityId = "1234567")
    {
        var gameObject = new GameObject(script);
        // AddComponent has already turned unset serialized strings into "" before the ids below
        // overwrite them.
        var behaviour = script == nameof(ADManager) ? (MonoBehaviour)gameObject.AddComponent<ADManager>() : gameObject.AddComponent<AdShow>();
        foreach (var id in new[] { "AdmobInterstitialId", "AdmobBannerIdTop", "AdmobBannerIdBottom", "AdmobBannerIdLeft", "AdmobBannerIdRight", "AdmobSmartBannerId" })
            Engine.SetField(behaviour, id, id);
        Engine.SetField(behaviour, "UnityId", unityId);
        return behaviour;
    }

    /// <summary>
    /// Frame n runs Start and Update at (n-1)*0.5 s at scale 1, so Frames(13) covers 0.0 s through
    /// 6.0 s and leaves the clock at 6.5 s.
    /// </summary>
    static void Frames(int count)
    {
        for (var i = 0; i < count; i++)
            Engine.Frame(0.5f);
    }

    /// <summary>Calls a public method as a UI button does.</summary>
    static void Press(MonoBehaviour behaviour, string method) => behaviour.GetType().GetMethod(method).Invoke(behaviour, null);

    /// <summary>The lines printed since the last call.</summary>
    string[] Take()
    {
        // Dropping empty entries keeps the trailing newline from adding an empty last element.
        var lines = output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        output.GetStringBuilder().Clear();
        return lines;
    }

    [Fact]
    public void LoadingSceneStartsTheAdsShowsBannersAndTheInterstitialThenLoadsScene1()
    {
        // The 13 frames reach 6.0 s, the first time at which scene 1 is expected to load.
        Add(nameof(ADManager));
        Frames(13);
        Assert.Equal(Started.Concat(new[]
        {
            "[0.0s] AdMob banner 'AdmobBannerIdTop' 320x50 at TopLeft: shown",
            "[0.0s] AdMob banner 'AdmobBannerIdBottom' 320x50 at TopRight: shown",
            "[0.0s] AdMob banner 'AdmobBannerIdLeft' 300x250 at BottomLeft: shown",
            "[4.0s] AdMob interstitial 'AdmobInterstitialId': shown",
            "[4.5s] AdMob interstitial 'AdmobInterstitialId': destroyed",
            "[4.5s] AdMob interstitial 'AdmobInterstitialId': loaded",
            "[6.0s] SceneManager: scene 1 loaded, kept: ADManager",
        }), Take());
    }

    [Fact]
    public void WithAdsRemovedStartShowsNoAdAndLoadsScene1After2Seconds()
    {
        // The key is set before the first frame, so Start already sees it: both services still
        // start, but no banner or interstitial appears.
        PlayerPrefs.SetInt("RemoveAD", 1);
        Add(nameof(ADManager));
        Frames(13);
        Assert.Equal(Started.Append("[2.0s] SceneManager: scene 1 loaded, kept: ADManager"), Take());
    }

    [Fact]
    public void InstanceIsTheSceneADManagerAndOutlivesLoadScene()
    {
        var manager = Add(nameof(ADManager));
        new GameObject(nameof(NewOne)).AddComponent<NewOne>();
        // This check runs before any frame, so Instance must resolve without Start having been
        // called.
        Assert.Same(manager, ADManager.Instance);
        Frames(13);
        Assert.Contains("[6.0s] SceneManager: scene 1 loaded, kept: ADManager", Take());
        // FindObjectOfType returns only live behaviours, so the manager survived LoadScene while
        // NewOne's object did not.
        Assert.Same(manager, UnityEngine.Object.FindObjectOfType<ADManager>());
    }

    [Fact]
    public void InterstitialShowsOnceUntilUpdateLoadsTheNextUnlessAdsAreRemoved()
    {
        var manager = Add(nameof(ADManager));
        Frames(1);
        // Discards the lines printed by Start, so the expected list begins with the first press.
        Take();
        ADManager.ShowInterstitial();
        ADManager.ShowInterstitial();
        // This frame still runs at 0.5 s because the clock advances only at the end of a frame.
        // Its Update destroys and reloads the interstitial.
        Frames(1);
        Press(manager, "backpress");
        Frames(1);
        PlayerPrefs.SetInt("RemoveAD", 1);
        // With RemoveAD set, this call prints nothing: the expected list ends with the reload at
        // 1.0 s.
        ADManager.ShowInterstitial();
        Assert.Equal(new[]
        {
            "[0.5s] AdMob interstitial 'AdmobInterstitialId': shown",
            "[0.5s] Ad is not ready to show yet.",
            "[0.5s] AdMob interstitial 'AdmobInterstitialId': destroyed",
            "[0.5s] AdMob interstitial 'AdmobInterstitialId': loaded",
            "[1.0s] AdMob interstitial 'AdmobInterstitialId': shown",
            "[1.0s] AdMob interstitial 'AdmobInterstitialId': destroyed",
            "[1.0s] AdMob interstitial 'AdmobInterstitialId': loaded",
        }, Take());
    }

    [Theory]
    [InlineData(nameof(ADManager), "hidden")]
    [InlineData(nameof(AdShow), "destroyed")]
    public void BannersShowAtTheirPositionAndSizeReplaceTheEarlierViewAndHide(string script, string smallBannersHidden)
    {
        var ads = Add(script);
        // Showing at a position that already has a view destroys that view first. For example, the
        // _AS_Small call on BottomLeft destroys the 300x250 view and shows a 320x50 view with the
        // same id, and the last TopLeft call destroys and reshows the top banner.
        var shows = new[] { "ShowAdmobSmallBannerAtTopLeft", "ShowAdmobSmallBannerAtTopRight", "ShowAdmobLargeBannerAtBottomLeft", "ShowAdmobLargeBannerAtBottomRight", "ShowSmartbanner", "ShowAdmobLargeBannerAtBottomLeft_AS_Small", "ShowAdmobLargeBannerAtBottomRight_AS_Small", "ShowAdmobSmallBannerAtTopLeft" };
        foreach (var method in shows)
            Press(ads, method);
        foreach (var method in new[] { "HideAdmobSmallBannerAtTopLeft", "HideAdmobSmallBannerAtTopRight", "HideAdmobLargeBannerAtBottomLeft", "HideAdmobLargeBannerAtBottmRight", "HideAdmobSmartBanner" })
            Press(ads, method);
        // The two scripts differ only in the first two hide calls: ADManager hides the small
        // banners, while AdShow destroys them.
        Assert.Equal(new[]
        {
            "'AdmobBannerIdTop' 320x50 at TopLeft: shown",
            "'AdmobBannerIdBottom' 320x50 at TopRight: shown",
            "'AdmobBannerIdLeft' 300x250 at BottomLeft: shown",
            "'AdmobBannerIdRight' 300x250 at BottomRight: shown",
            "'AdmobSmartBannerId' screen-wide smart banner at Bottom: shown",
            "'AdmobBannerIdLeft' 300x250 at BottomLeft: destroyed",
            "'AdmobBannerIdLeft' 320x50 at BottomLeft: shown",
            "'AdmobBannerIdRight' 300x250 at BottomRight: destroyed",
            "'AdmobBannerIdRight' 320x50 at BottomRight: shown",
            "'AdmobBannerIdTop' 320x50 at TopLeft: destroyed",
            "'AdmobBannerIdTop' 320x50 at TopLeft: shown",
            $"'AdmobBannerIdTop' 320x50 at TopLeft: {smallBannersHidden}",
            $"'AdmobBannerIdBottom' 320x50 at TopRight: {smallBannersHidden}",
            "'AdmobBannerIdLeft' 320x50 at BottomLeft: destroyed",
            "'AdmobBannerIdRight' 320x50 at BottomRight: destroyed",
            "'AdmobSmartBannerId' screen-wide smart banner at Bottom: destroyed",
        }.Select(line => "[0.0s] AdMob banner " + line), Take());

        PlayerPrefs.SetInt("RemoveAD", 1);
        foreach (var method in shows)
            Press(ads, method);
        // Once RemoveAD is set, no show method prints anything, not even the destruction of an
        // earlier view.
        Assert.Empty(Take());
    }

    [Theory]
    [InlineData(nameof(ADManager), "howExitFailCompletePauseAd", "1234567", "Unity Ads: default video played")]
    [InlineData(nameof(ADManager), "howExitFailCompletePauseAd", "", "AdMob interstitial 'AdmobInterstitialId': shown")]
    [InlineData(nameof(AdShow), "ShowExitFailCompletePauseAd", "1234567", "Unity Ads: default video played")]
    [InlineData(nameof(AdShow), "ShowExitFailCompletePauseAd", "", "AdMob interstitial 'AdmobInterstitialId': shown")]
    public void FailCompletePauseAdIsAUnityVideoWhenReadyElseTheInterstitial(string script, string method, string unityId, string shown)
    {
        // With an empty unityId, Unity Ads stays uninitialized, so the method falls back to the
        // AdMob interstitial.
        var ads = Add(script, unityId);
        Frames(1);
        Take();
        Press(ads, method);
        Assert.Equal(new[] { "[0.5s] " + shown }, Take());
    }

    [Fact]
    public void RewardedVideoPlaysItsPlacementOnceUnityAdsIsReadyAndLogsAFailure()
    {
        var manager = (ADManager)Add(nameof(ADManager), "");
        Frames(1);
        Take();
        // Unity Ads is not initialized yet, so this call prints nothing.
        manager.ShowRewardedVideo();
        manager.InitUnityadd("1234567");
        manager.ShowRewardedVideo();
        ADManager.zoneId = "";
        manager.ShowRewardedVideo();
        Assert.Equal(new[]
        {
            "[0.5s] Unity Ads: initialized, game id '1234567'",
            "[0.5s] Unity Ads: placement 'rewardedVideo' played, result Finished",
            "[0.5s] Unity Ads: placement '' not played, result Failed",
        }, Take());
        // Take never clears errors, so this string is every error logged during the test.
        Assert.Equal("[0.5s] The ad failed to be shown." + Environment.NewLine, errors.ToString());
    }

    [Fact]
    public void AdShowOnItsOwnShowsItsOwnAdsAndLeavesWhenTwoADManagersExist()
    {
        var adShow = Add(nameof(AdShow));
        // One frame runs AdShow's Start, which prints the same start-up lines as ADManager at 0.0
        // s.
        Frames(1);
        Press(adShow, "showinterstial");
        Press(adShow, "ShowRewardedVideo");
        Assert.Equal(Started.Concat(new[]
        {
            "[0.5s] AdMob interstitial 'AdmobInterstitialId': shown",
            "[0.5s] Unity Ads: placement 'rewardedVideo' played, result Finished",
        }), Take());

        Add(nameof(ADManager));
        Frames(1);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AdShow>());
        Add(nameof(ADManager));
        Frames(1);
        // Once a second ADManager is added, the next frame leaves no live AdShow, because either
        // its component or its GameObject has been destroyed.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<AdShow>());
    }

    [Fact]
    public void NewOneLogsTheTimeScaleEachFrame()
    {
        new GameObject(nameof(NewOne)).AddComponent<NewOne>();
        Frames(2);
        // At scale 0 the third frame still logs, at 1.0 s, but it adds 0.5 * 0 seconds, so the
        // clock stops at 1.0 s.
        Time.timeScale = 0;
        Frames(1);
        Assert.Equal(new[] { "[0.0s] 1", "[0.5s] 1", "[1.0s] 0" }, Take());
    }
}
