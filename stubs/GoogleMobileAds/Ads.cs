// Stand-in for the mobile ads SDK (GoogleMobileAds.Api): an interstitial and a rewarded video that
// load at once and print when shown; the rewarded one then reports the reward. A load with no ad
// unit id fails with the project's AdFailedToLoadEventArgs.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        protected readonly string adUnitId;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd()
        {
            if (string.IsNullOrEmpty(adUnitId))
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
            else
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Show() => Console.WriteLine("Interstitial ad shown: " + adUnitId);
    }

    public class RewardedAd : InterstitialAd
    {
        public event EventHandler<EventArgs> OnUserEarnedReward;

        public RewardedAd(string adUnitId) : base(adUnitId) { }

        public override void Show()
        {
            Console.WriteLine("Rewarded video shown: " + adUnitId);
            OnUserEarnedReward?.Invoke(this, EventArgs.Empty);
        }
    }
}
