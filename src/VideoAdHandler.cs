using UnityEngine;
using GoogleMobileAds.Api;
using System;

/// <summary>
/// Shows a rewarded video; the callback runs only once the player has earned the reward.
/// </summary>
public class VideoAdHandler : MonoBehaviour
{
    public static VideoAdHandler Instance;

    public string AdUnitId;

    void Awake()
    {
        Instance = this;
    }

    public void ShowAdvertisement(Action Rewarded)
    {
        RewardedAd Ad = new RewardedAd(AdUnitId);
        Ad.OnAdLoaded += (sender, args) => Ad.Show();
        Ad.OnAdFailedToLoad += (sender, args) => Debug.Log("Rewarded video failed to load: " + args.Message);
        Ad.OnUserEarnedReward += (sender, args) => Rewarded();
        Ad.LoadAd();
    }
}
