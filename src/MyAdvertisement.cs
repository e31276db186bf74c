using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Persistent singleton holding one interstitial and one rewarded ad. An ad that closes is loaded
/// again, and one that fails to load is tried again after retryDelay.
/// </summary>
public class MyAdvertisement : MonoBehaviour
{
    public static MyAdvertisement instance = null;

    [SerializeField] private string interstitialId;
    [SerializeField] private string rewardedId;
    [SerializeField] private float retryDelay;

    private InterstitialAd interstitial;
    private RewardedAd rewarded;
    private bool rewardEarned;
    private Action onReward;
    private Action onFailed;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        interstitial = new InterstitialAd(interstitialId);
        interstitial.OnAdFailedToLoad += (sender, args) => Retry(args, "RequestInterstitial");
        interstitial.OnAdClosed += (sender, args) => RequestInterstitial();
        rewarded = new RewardedAd(rewardedId);
        rewarded.OnAdFailedToLoad += (sender, args) => Retry(args, "RequestRewarded");
        rewarded.OnUserEarnedReward += (sender, args) => rewardEarned = true;
        rewarded.OnAdClosed += (sender, args) => RewardedClosed();
        RequestInterstitial();
        RequestRewarded();
    }

    public bool IsReady()
    {
        return rewarded.IsLoaded();
    }

    public void ShowAdUnit()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    /// <summary>
    /// onReward runs once the reward is earned; onFailed when no ad is loaded or it closes without one.
    /// </summary>
    public void ShowReward(Action onReward, Action onFailed)
    {
        if (!rewarded.IsLoaded())
        {
            onFailed();
            return;
        }

        this.onReward = onReward;
        this.onFailed = onFailed;
        rewardEarned = false;
        rewarded.Show();
    }

    private void RewardedClosed()
    {
        RequestRewarded();
        (rewardEarned ? onReward : onFailed)();
    }

    private void Retry(AdFailedToLoadEventArgs args, string request)
    {
        Debug.Log("Ad failed to load: " + args.Message);
        Invoke(request, retryDelay);
    }

    private void RequestInterstitial()
    {
        interstitial.LoadAd(new AdRequest());
    }

    private void RequestRewarded()
    {
        rewarded.LoadAd(new AdRequest());
    }
}
