/*
 * Shows AdMob banner, interstitial and rewarded-video ads, and grants game rewards when a rewarded
 * video pays out. Start initializes the SDK, preloads an interstitial, attaches handlers to the
 * shared rewarded-video instance and requests the first video. Each ShowRewarded method first
 * stores the wanted reward in reWardType, so the handler that fires later knows whether to add a
 * ball, add gems or remove rows. The handlers restart a cooldown timer that Update advances and
 * isCanShowAds compares with adsLimition.timeLimitAds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class AdsManager : Singleton<AdsManager>
{
    private void Start()
    {
        MobileAds.Initialize(androidAppID);
        ResetInterstitial();
        // RewardBasedVideoAd.Instance is one shared object, so these handlers serve every
        // ShowRewarded call; adding them a second time would run each handler twice per event.
        admobVideo = RewardBasedVideoAd.Instance;
        admobVideo.OnAdRewarded+= AdmobRewardHandle;
        // Closing a video also runs AdmobFailedHandle, so a close restarts the cooldown the same
        // way a reward does.
        admobVideo.OnAdClosed+= AdmobFailedHandle;
        RequestRewardedVideo();
        // Keeps the manager and its loaded ads alive across scene loads.
        DontDestroyOnLoad(this);
    }
    private void RequestRewardedVideo()
    {
        // Every platform other than Android, the editor included, gets the iOS unit ID.
        string adUnitId = Application.platform == RuntimePlatform.Android ? RewardIDAndroid : RewardIDIOS;
        AdRequest request = new AdRequest.Builder()
            .Build();
        admobVideo.LoadAd(request, adUnitId);
    }

    [Header("ADMOD SETTING")]
    public string androidAppID;
    [Header("ADMOD SETTING")]
    public string IOSAppID;
    [Header("UNITY ADS SETTING")]
    public string androidGameId;
    [Header("UNITY ADS SETTING")]
    public string iosGameId;

    /// <summary>
    /// Seconds since the last ad handler ran. It grows by Time.deltaTime, so it follows
    /// Time.timeScale.
    /// </summary>
    public float lastTimeUseAds = 0;
    /// <summary>
    /// Starts false and turns true the first time any ad handler runs; while false, isCanShowAds
    /// returns true without checking the timer.
    /// </summary>
    private bool neverUseAdsBefore = false;

    private BannerView bannerView;
    public AdsLimition adsLimition;
    public string InterstitialAndroidAdUnityID = "INSERT_ANDROID_INTERSTITIAL_AD_UNIT_ID_HERE";
    public string BannerAndroidAdUnityID = "INSERT_ANDROID_INTERSTITIAL_AD_UNIT_ID_HERE";
    public string InterstitialIOSAdUnityID = "INSERT_IOS_INTERSTITIAL_AD_UNIT_ID_HERE";
    public string BannerIOSAdUnityID = "INSERT_ANDROID_INTERSTITIAL_AD_UNIT_ID_HERE";
    public string RewardIDAndroid = string.Empty;

    public string RewardIDIOS = string.Empty;

    private InterstitialAd interstitialAd;
    /// <summary>
    /// The reward the next paid-out video grants, written by the ShowRewarded methods before
    /// showing and read by the handlers.
    /// </summary>
    private ReWardType reWardType = ReWardType.BALL;
    private RewardBasedVideoAd admobVideo;

    public void RequestBanner()
    {
        string adUnitId = Application.platform == RuntimePlatform.Android ? BannerAndroidAdUnityID : BannerIOSAdUnityID;

        // Clean up banner ad before creating a new one.
        HideBanner();

        // Create a smart banner at the top of the screen.
        this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        this.bannerView.LoadAd(request);

        ShowBanner();
    }

    public void ShowBanner()
    {
        // Requires an earlier RequestBanner call, since bannerView is null until then.
        bannerView.Show();
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            // The banner is destroyed rather than hidden, so showing one again needs RequestBanner
            // to build a new BannerView.
            bannerView.Destroy();
        }

    }

    public void ResetInterstitial()
    {
        // A loaded interstitial is kept, so repeated calls don't throw away an ad that is ready;
        // otherwise a new one is requested.
        if (interstitialAd != null && interstitialAd.IsLoaded())
        {
            return;
        }
        RequestInterstitial();
    }

    private void RequestInterstitial()
    {
        string adUnitId = Application.platform == RuntimePlatform.Android ? InterstitialAndroidAdUnityID : InterstitialIOSAdUnityID;

        // Release the previous interstitial before creating a new one.
        if (interstitialAd != null)
        {
            interstitialAd.Destroy();
        }
        // Initialize an InterstitialAd.
        interstitialAd = new InterstitialAd(adUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitialAd.LoadAd(request);
    }

    private void Update()
    {
        lastTimeUseAds += Time.deltaTime;
    }

    public void ShowRewardedGemAd()
    {
        Debug.Log("Show Reward video");
        reWardType = ReWardType.GEM;
        // Both branches use the same admobVideo. When no video is loaded, a new load starts and
        // nothing is granted now, though reWardType has already changed.
        if (Application.platform ==RuntimePlatform.Android)
        {
            if (admobVideo.IsLoaded())
            {
                Debug.Log("load video");
                admobVideo.Show();
            }
            else
            {
                RequestRewardedVideo();
                Debug.Log("video not ready");
            }
        }
        else
        {
            if (admobVideo.IsLoaded())
            {
                Debug.Log("load video");
                admobVideo.Show();
            }
            else
            {
                RequestRewardedVideo();
                Debug.Log("video not ready");
            }
        }

    }

    public void ShowRewardedBallAd()
    {
        // Sets the ball reward, then follows the same show-or-reload path as the gem method.
        reWardType = ReWardType.BALL;
        if (Application.platform ==RuntimePlatform.Android)
        {
            if (admobVideo.IsLoaded())
            {
                Debug.Log("load video");
                admobVideo.Show();
            }
            else
            {
                RequestRewardedVideo();
                Debug.Log("video not ready");
            }
        }
        else
        {
            if (admobVideo.IsLoaded())
            {
                Debug.Log("load video");
                admobVideo.Show();
            }
            else
            {
                RequestRewardedVideo();
                Debug.Log("video not ready");
            }
        }

    }

    public void ShowRewardedRemoveRowAd()
    {
        // Sets the row-removal reward, then follows the same show-or-reload path.
        reWardType = ReWardType.KILL_ROW;
        if (Application.platform ==RuntimePlatform.Android)
        {
            if (admobVideo.IsLoaded())
            {
                Debug.Log("load video");
                admobVideo.Show();
            }
            else
            {
                RequestRewardedVideo();
                Debug.Log("video not ready");
            }
        }
        else
        {
            if (admobVideo.IsLoaded())
            {
                Debug.Log("load video");
                admobVideo.Show();
            }
            else
            {
                RequestRewardedVideo();
                Debug.Log("video not ready");
            }
        }
    }

    private void AdmobRewardHandle(object sender, Reward args)
    {
        // Example: ShowRewardedGemAd followed by a paid-out video leaves reWardType at GEM, so 5
        // gems are saved and a GemChangeEvent is queued. BALL adds 1 to the ball count and
        // KILL_ROW removes the last 3 lines.
        if (reWardType == ReWardType.BALL)
        {
            Singleton<BallSpawner>.Instance.AddMoreBall(1);
        }
        if (reWardType == ReWardType.GEM)
        {
            SaveData.AddGem(5);
            Singleton<EventManager>.Instance.QueueEvent(new GemChangeEvent());
        }
        if (reWardType == ReWardType.KILL_ROW)
        {
            Singleton<BlockManager>.Instance.RemoveLastLines(3);
        }
        // Starts the cooldown: with timeLimitAds at 30, isCanShowAds returns false until the timer
        // passes 30.
        neverUseAdsBefore = true;
        lastTimeUseAds = 0;
    }
    private void AdmobFailedHandle(object sender, EventArgs args)
    {
        Debug.Log("fail");
        neverUseAdsBefore = true;
        lastTimeUseAds = 0;
    }

    /// <summary>
    /// Grants the same rewards as AdmobRewardHandle, but only on ShowResult.Finished. Skipped and
    /// failed results still restart the cooldown.
    /// </summary>
    void UnityRewardHandle(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (reWardType == ReWardType.BALL)
                {
                    Singleton<BallSpawner>.Instance.AddMoreBall(1);
                }
                if (reWardType == ReWardType.GEM)
                {
                    SaveData.AddGem(5);
                    Singleton<EventManager>.Instance.QueueEvent(new GemChangeEvent());
                }
                if (reWardType == ReWardType.KILL_ROW)
                {
                    Singleton<BlockManager>.Instance.RemoveLastLines(3);
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
        neverUseAdsBefore = true;
        lastTimeUseAds = 0;
    }

    public void ShowFullAd()
    {
        // Non-Android platforms use Unity Ads with no result callback. On Android an interstitial
        // that is missing or not loaded only starts a new request, so nothing shows on this call.
        if (Application.platform != RuntimePlatform.Android)
        {
            Advertisement.Show();
        }
        else
        {
            if (interstitialAd != null && interstitialAd.IsLoaded())
            {
                interstitialAd.Show();
            }
            else
            {
                RequestInterstitial();
            }
        }
    }

    public bool isCanShowAds()
    {
        if (neverUseAdsBefore)
        {
            // The comparison is strict: with a limit of 30, a timer of exactly 30 still returns
            // false.
            if (lastTimeUseAds > adsLimition.timeLimitAds)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }


    }
}
