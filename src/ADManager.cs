using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the ad flow of the loading scene. It starts Unity Ads and AdMob, shows banners and an
/// interstitial unless ads are removed, then loads scene 1. Banner views and the interstitial are
/// static, so every ADManager instance shares them.
/// </summary>
public class ADManager : MonoBehaviour
{
    private static ADManager _instance;
    static BannerView Top_LeftbannerView;
    static BannerView Top_RightbannerView;

    static BannerView Bottom_LeftLargebannerView;
    static BannerView Bottom_RightLargebannerView;

    static BannerView Smartbannerview;

    static InterstitialAd interstitial;
    private static bool shown;

    [SerializeField] private string AdmobInterstitialId, AdmobBannerIdTop, AdmobBannerIdBottom, AdmobBannerIdLeft, AdmobBannerIdRight, AdmobSmartBannerId,
          UnityId;

    [SerializeField] private float loadingtime = 6;
    public static ADManager Instance
    {
        get
        {
            // Requires an ADManager in a loaded scene. FindObjectOfType returns null otherwise,
            // and the next line then throws.
            if (_instance == null)
            {
                _instance = FindObjectOfType<ADManager>();
                //Tell unity not to destroy this object when loading a new scene!
                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }
    // Use this for initialization
    void Start()
    {

        //Set Timeescale to 1.(Only in case it is paused)
        Time.timeScale = 1;
        //Prevent Ad controller destroying when Load new scene.
        DontDestroyOnLoad(this.gameObject);
        //For unity add
        InitUnityadd(UnityId.Trim());
        // Start the Google ad services
        MobileAds.Initialize("YOUR_ADMOB_APP_ID");
        //Admob Interstitial
        RequestInterstitial();

        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
            //show smallbanner at TopLeft
            ShowAdmobSmallBannerAtTopLeft();
            //Show smallbanner at TopRight
            ShowAdmobSmallBannerAtTopRight();
            //Show Largebanner at BottomLeft
            ShowAdmobLargeBannerAtBottomLeft();


            // Schedules the loading interstitial two seconds before the scene change: 6 - 2 = 4
            // seconds with the default. The interstitial requested above must have loaded by then,
            // or nothing is shown.
            Invoke("ShowGameLoading", loadingtime - 2);

        }
        else
        {
            loadingtime = 2;
        }

        // Invoke finds the method by name, so renaming ShowNextLevel stops the scene change
        // without a compile error. Scheduled after the branch above, so it uses the loading time
        // decided there: scene 1 loads after 6 seconds with ads, 2 with ads removed. Invoke counts
        // scaled time, which is why timeScale is set to 1 above; at 0 neither scheduled call
        // would fire.
        Invoke("ShowNextLevel", loadingtime);
    }

    // Update is called once per frame
    void Update()
    {

        if (PlayerPrefs.GetInt("RemoveAD") == 0 && FindObjectsOfType<ADManager>().Length > 1)
        {

        }

        // An AdMob interstitial shows only once. After a Show sets shown, this polls each frame
        // until the ad no longer reports loaded, then requests a replacement and clears the flag.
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
        // Advertisement is static, so an earlier manager may already have started it.
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(_unityid);
        }
    }

    private void RequestInterstitial()
    {
        // Initialize an InterstitialAd.
        // Replaces the shared interstitial, destroying the old native ad first. Every show path
        // dereferences this field, so this must run before any of them; Start calls it.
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

        // PlayerPrefs.GetInt returns 0 for a missing key, so ads show by default.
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

            // Destroy the previous native view first. Reassigning the static field alone would
            // leave the old banner on screen with nothing left to remove it.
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

            // MediumRectangle is 300x250, far larger than the 320x50 top banners.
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

            // Shares the Bottom_LeftLargebannerView slot with the medium rectangle. Calling either
            // method replaces the other, and HideAdmobLargeBannerAtBottomLeft removes whichever is
            // current.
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

            // SmartBanner sizes itself to the screen width.
            Smartbannerview = new BannerView(AdmobSmartBannerId, AdSize.SmartBanner, AdPosition.Bottom);
            AdRequest request = new AdRequest.Builder().Build();

            // Load the banner with the request.
            Smartbannerview.LoadAd(request);
        }
    }

    public void HideAdmobSmallBannerAtTopLeft()
    {
        // Hide keeps the view alive, and the next ShowAdmobSmallBannerAtTopLeft call destroys and
        // rebuilds it. The view must already exist from a Show call.
        Top_LeftbannerView.Hide();
    }
    public void HideAdmobSmallBannerAtTopRight()
    {
        Top_RightbannerView.Hide();
    }


    public void HideAdmobLargeBannerAtBottomLeft()
    {
        // Destroys the view rather than hiding it. The matching Show method builds a new one.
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


    //Fail Complete Pause Ad display
    public void howExitFailCompletePauseAd()
    {
        // Unity Ads takes priority. Only the AdMob branch sets shown, because only that
        // interstitial is reloaded in Update.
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

    //Showing ad while the game is loading.
    void ShowGameLoading()
    {
        // Checks no ads-removed preference itself: Start schedules it only when RemoveAD is 0.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            shown = true;
        }


    }

    public void ShowInterstial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            shown = true;

        }
    }


    //open for backpress
    public void backpress()
    {
        // Shows regardless of the RemoveAD preference.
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

    //Next Scene loading
    void ShowNextLevel()
    {
        // Loads build index 1, so the scene order in the build settings decides what opens next.
        SceneManager.LoadScene(1);
    }
}
