// Stand-in for the Google Mobile Ads plug-in: an ad loads at once while the network is reachable and fails to
// load otherwise; showing it writes a log line and closes it at once. A rewarded ad pays its reward before it
// closes, unless the network became unreachable since it loaded. No ad service is reached.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class Reward : EventArgs
    {
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public event EventHandler<EventArgs> OnAdClosed;

        public bool IsLoaded() => loaded;

        public void LoadAd(AdRequest request)
        {
            loaded = Application.internetReachability != NetworkReachability.NotReachable;

            if (!loaded)
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No network" });
            }
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }

            loaded = false;
            Debug.Log("Ad shown: " + adUnitId);
            Shown();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Shown()
        {
        }
    }

    public class RewardedAd : InterstitialAd
    {
        public RewardedAd(string adUnitId) : base(adUnitId)
        {
        }

        public event EventHandler<Reward> OnUserEarnedReward;

        protected override void Shown()
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                OnUserEarnedReward?.Invoke(this, new Reward());
            }
        }
    }
}
