using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using System;

/// <summary>
/// Offers the same ad calls as ADManager, without the loading timer or automatic banners. Its
/// static views and interstitial are separate from ADManager's, so neither class can hide or reload
/// the other's ads.
/// </summary>
public class AdShow : MonoBehaviour
{

    static BannerView Top_LeftbannerView;
    static BannerView Top_RightbannerView;

    static BannerView Bottom_LeftLargebannerView;
    static BannerView Bottom_RightLargebannerView;

    static BannerView Smartbannerview;

    static InterstitialAd interstitial;
    private static bool shown;

    [SerializeField] private string AdmobInterstitialId, AdmobBannerIdTop, AdmobBannerIdBottom, AdmobBannerIdLeft, AdmobBannerIdRight, AdmobSmartBannerId,
          UnityId;



    // Use this for initialization
    void Start()
    {
        //Prevent Ad controller destroying when Load new scene.
        DontDestroyOnLoad(this.gameObject);
        //For unity add
        InitUnityadd(UnityId.Trim());
        // Start the Google ad services
        MobileAds.Initialize("YOUR_ADMOB_APP_ID");
        //Admob Interstitial
        RequestInterstitial();


    }

    // Update is called once per frame
    void Update()
    {

        // Counts ADManager objects, not AdShow ones. While ads are enabled and two or more
        // ADManagers exist, this AdShow destroys its own GameObject.
        if (PlayerPrefs.GetInt("RemoveAD") == 0 && FindObjectsOfType<ADManager>().Length > 1)
        {
            Destroy(this.gameObject);
        }

        // An AdMob interstitial shows only once. After a show, wait until it stops reporting
        // loaded, then request the next one and clear the flag.
        if (shown)
        {
            if (!interstitial.IsLoaded())
            {
                RequestInterstitial();
                shown = false;
            }
        }


    }

    public void InitUnityadd(string _unityid)
    {
        // Advertisement is static, so an ADManager may already have initialised it.
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(_unityid);
        }
    }

    private void RequestInterstitial()
    {
        // Initialize an InterstitialAd.
        // Every show path reads this field without a null check, so Start must have run before any
        // of them. The old native ad is destroyed before the reference is replaced.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(AdmobInterstitialId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    public static void ShowInterstitial()
    {

        // A missing RemoveAD key reads as 0, so ads are on by default.
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
            if (interstitial.IsLoaded())
            {
                interstitial.Show();

                shown = true;

            }
            else
            {
                print("Ad is not ready to show yet.");

            }
        }

    }

    #region ADMOB

    public void ShowAdmobSmallBannerAtTopLeft()
    {

        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {

            // Destroy the old native view before replacing the reference, or it stays on screen
            // with no way to remove it.
            if (Top_LeftbannerView != null)
            {
                Top_LeftbannerView.Destroy();

            }

            // Create a new BannerView (sample).
            Top_LeftbannerView = new BannerView(AdmobBannerIdTop, AdSize.Banner, AdPosition.TopLeft);

            // Create an empty ad request.
            AdRequest request = new AdRequest.Builder().Build();

            // Load the banner with the request.
            Top_LeftbannerView.LoadAd(request);
        }

    }

    public void ShowAdmobSmallBannerAtTopRight()
    {
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
            if (Top_RightbannerView != null)
            {
                Top_RightbannerView.Destroy();
            }

            // Create a 320x50 banner at the top of the screen.
            Top_RightbannerView = new BannerView(AdmobBannerIdBottom, AdSize.Banner, AdPosition.TopRight);

            // Create an empty ad request.
            AdRequest request = new AdRequest.Builder().Build();

            // Load the banner with the request.
            Top_RightbannerView.LoadAd(request);
        }
    }

    public void ShowAdmobLargeBannerAtBottomLeft()
    {
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
            if (Bottom_LeftLargebannerView != null)
            {
                Bottom_LeftLargebannerView.Destroy();
            }

            Bottom_LeftLargebannerView = new BannerView(AdmobBannerIdLeft, AdSize.MediumRectangle, AdPosition.BottomLeft);

            // Create an empty ad request.
            AdRequest request = new AdRequest.Builder().Build();

            // Load the banner with the request.
            Bottom_LeftLargebannerView.LoadAd(request);
        }
    }

    public void ShowAdmobLargeBannerAtBottomRight()
    {
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
            if (Bottom_RightLargebannerView != null)
            {
                Bottom_RightLargebannerView.Destroy();
            }

            // MediumRectangle is 300x250.
            Bottom_RightLargebannerView = new BannerView(AdmobBannerIdRight, AdSize.MediumRectangle, AdPosition.BottomRight);

            // Create an empty ad request.
            AdRequest request = new AdRequest.Builder().Build();

            // Load the banner with the request.
            Bottom_RightLargebannerView.LoadAd(request);
        }

    }

    public void ShowAdmobLargeBannerAtBottomLeft_AS_Small()
    {
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {

            // Reuses the medium-rectangle slot. This replaces it, and
            // HideAdmobLargeBannerAtBottomLeft removes either size.
            if (Bottom_LeftLargebannerView != null)
            {
                Bottom_LeftLargebannerView.Destroy();

            }

            // Create a 320x50 banner at the bottom of the screen.
            Bottom_LeftLargebannerView = new BannerView(AdmobBannerIdLeft, AdSize.Banner, AdPosition.BottomLeft);

            // Create an empty ad request.
            AdRequest request = new AdRequest.Builder().Build();

            // Load the banner with the request.
            Bottom_LeftLargebannerView.LoadAd(request);
        }

    }

    public void ShowAdmobLargeBannerAtBottomRight_AS_Small()
    {

        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
            if (Bottom_RightLargebannerView != null)
            {

                Bottom_RightLargebannerView.Destroy();

            }

            // Create a 320x50 banner at the bottom of the screen.
            Bottom_RightLargebannerView = new BannerView(AdmobBannerIdRight, AdSize.Banner, AdPosition.BottomRight);

            // Create an empty ad request.
            AdRequest request = new AdRequest.Builder().Build();

            // Load the banner with the request.
            Bottom_RightLargebannerView.LoadAd(request);
        }

    }

    public void ShowSmartbanner()
    {
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
            if (Smartbannerview != null)
            {
                Smartbannerview.Destroy();
            }

            // SmartBanner spans the screen width.
            Smartbannerview = new BannerView(AdmobSmartBannerId, AdSize.SmartBanner, AdPosition.Bottom);
            AdRequest request = new AdRequest.Builder().Build();

            // Load the banner with the request.
            Smartbannerview.LoadAd(request);
        }
    }

    public void HideAdmobSmallBannerAtTopLeft()
    {
        // ADManager hides this banner, but this class destroys it. A later
        // ShowAdmobSmallBannerAtTopLeft call builds a new view, and a prior Show call is required.
        Top_LeftbannerView.Destroy();
    }
    public void HideAdmobSmallBannerAtTopRight()
    {
        Top_RightbannerView.Destroy();
    }


    public void HideAdmobLargeBannerAtBottomLeft()
    {
        Bottom_LeftLargebannerView.Destroy();
    }
    public void HideAdmobLargeBannerAtBottmRight()
    {
        Bottom_RightLargebannerView.Destroy();
    }

    public void HideAdmobSmartBanner()
    {
        Smartbannerview.Destroy();
    }
    #endregion



    // Fail,Complete,Pause Ad display
    public void ShowExitFailCompletePauseAd()
    {
        // Unity Ads first. Only the AdMob fallback sets shown, since only that interstitial is
        // reloaded in Update.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();

        }

        else if (interstitial.IsLoaded())
        {
            interstitial.Show();
            shown = true;
        }
    }





    // open for backpress
    public void backpress()
    {
        // Shows regardless of the RemoveAD preference.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            shown = true;

        }
    }

    public void showinterstial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            shown = true;

        }
    }

    //reward video and unity rewarded videos
    public static string zoneId = "rewardedVideo";
    public void ShowRewardedVideo()
    {
        // When no Unity ad is ready, nothing is shown and HandleShowResult is never called.
        if (Advertisement.IsReady())
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show(zoneId, options);

        }
        else
        {

        }
    }

    /// <summary>
    /// Unity Ads calls this once the rewarded video closes.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:


                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");

                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");

                break;
        }
    }


}
