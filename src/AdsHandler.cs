using UnityEngine;
using GoogleMobileAds.Api;
using System;

/// <summary>
/// Loads an interstitial and shows it as soon as it has loaded.
/// </summary>
public class AdsHandler : MonoBehaviour
{
    public static AdsHandler Instance;

    public string AdUnitId;

    void Awake()
    {
        Instance = this;
    }

    public void LoadAd()
    {
        InterstitialAd Ad = new InterstitialAd(AdUnitId);
        Ad.OnAdLoaded += (sender, args) => Ad.Show();
        Ad.OnAdFailedToLoad += HandleAdFailedToLoad;
        Ad.LoadAd();
    }

    void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Interstitial failed to load: " + args.Message);
    }
}
