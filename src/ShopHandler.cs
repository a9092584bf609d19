/*
 * Grants rewards for in-app purchases and rewarded videos. Each Bought method adds a fixed number
 * of coins through CookingHandler, spawns 10 to 14 coin particles at the coin shop menu aimed at
 * the coin counter, plays the purchase sound and logs a Firebase "Shop" event. The no-ads purchase
 * and the first special offer also store the NoAdsUnlocked flag in PlayerPrefs. Video rewards pass
 * a completion method to VideoAdHandler, and the coins are granted inside that callback, so they
 * depend on VideoAdHandler invoking it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Purchasing;
using GoogleMobileAds.Api;
using System;
using Firebase.Analytics;

public class ShopHandler : MonoBehaviour
{
    /// <summary>
    /// Static access point assigned in Awake; if several ShopHandlers exist, the last one to wake
    /// is the one kept.
    /// </summary>
    public static ShopHandler Instance;

    void Awake()
    {
        Instance = this;
    }

    public void BoughtSpecialOffer_1()
    {
        CookingHandler.Instance.AddCoins(2000);

        // Random.Range with ints excludes the upper bound, so 10 to 14 particles start at the coin
        // shop menu's position with the coin text as their target.
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, UnityEngine.Random.Range(10, 15),
            UIHandler.Instance.Menu_CoinShop.GetComponent<RectTransform>().position, UIHandler.Instance.UI_Coins.transform);

        AudioHandler.Instance.PlaySound(AudioHandler.Instance.Audio_BuyIAP);

        //no ads
        PlayerPrefs.SetInt("NoAdsUnlocked", 1);

        FirebaseAnalytics.LogEvent("Shop",
                new Firebase.Analytics.Parameter("IAP", "specialoffer 1, 2000 gold"));
    }

    public void BoughtGoldPack_1()
    {
        CookingHandler.Instance.AddCoins(100);

        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, UnityEngine.Random.Range(10, 15),
            UIHandler.Instance.Menu_CoinShop.GetComponent<RectTransform>().position, UIHandler.Instance.UI_Coins.transform);

        AudioHandler.Instance.PlaySound(AudioHandler.Instance.Audio_BuyIAP);

        FirebaseAnalytics.LogEvent("Shop",
                new Firebase.Analytics.Parameter("IAP", "goldpack 1, 100 gold"));
    }
    public void BoughtGoldPack_2()
    {
        CookingHandler.Instance.AddCoins(250);

        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, UnityEngine.Random.Range(10, 15),
            UIHandler.Instance.Menu_CoinShop.GetComponent<RectTransform>().position, UIHandler.Instance.UI_Coins.transform);

        AudioHandler.Instance.PlaySound(AudioHandler.Instance.Audio_BuyIAP);

        FirebaseAnalytics.LogEvent("Shop",
            new Firebase.Analytics.Parameter("IAP", "goldpack 2, 250 gold"));
    }
    public void BoughtGoldPack_3()
    {
        CookingHandler.Instance.AddCoins(500);

        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, UnityEngine.Random.Range(10, 15),
            UIHandler.Instance.Menu_CoinShop.GetComponent<RectTransform>().position, UIHandler.Instance.UI_Coins.transform);

        AudioHandler.Instance.PlaySound(AudioHandler.Instance.Audio_BuyIAP);

        FirebaseAnalytics.LogEvent("Shop",
            new Firebase.Analytics.Parameter("IAP", "goldpack 3, 500 gold"));
    }

    /// <summary>
    /// Adds no coins but still plays the coin particles and sound; its lasting effect is the
    /// NoAdsUnlocked flag set at the end.
    /// </summary>
    public void BoughtNoAds()
    {
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, UnityEngine.Random.Range(10, 15),
            UIHandler.Instance.Menu_CoinShop.GetComponent<RectTransform>().position, UIHandler.Instance.UI_Coins.transform);

        AudioHandler.Instance.PlaySound(AudioHandler.Instance.Audio_BuyIAP);

        FirebaseAnalytics.LogEvent("Shop",
            new Firebase.Analytics.Parameter("IAP", "no ads"));

        PlayerPrefs.SetInt("NoAdsUnlocked", 1);
    }

    /// <summary>
    /// Passes a method group as the callback, so the 10-coin reward is granted only when
    /// VideoAdHandler calls it back.
    /// </summary>
    public void WatchVideoForGold()
    {
        VideoAdHandler.Instance.ShowAdvertisement(WatchVideoForGoldCompleted);
    }

    public void WatchVideoForExtraGold()
    {
        VideoAdHandler.Instance.ShowAdvertisement(WatchVideoForExtraGoldCompleted);
    }

    /// <summary>
    /// Public, so calling it directly grants the 10 coins without any video being shown.
    /// </summary>
    public void WatchVideoForGoldCompleted()
    {
        CookingHandler.Instance.AddCoins(10);

        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, UnityEngine.Random.Range(10, 15),
            UIHandler.Instance.Menu_CoinShop.GetComponent<RectTransform>().position, UIHandler.Instance.UI_Coins.transform);

        FirebaseAnalytics.LogEvent("Ads",
            new Firebase.Analytics.Parameter("Reward_video", "10 free gold"));
        AudioHandler.Instance.PlaySound(AudioHandler.Instance.Audio_BuyIAP);
    }

    /// <summary>
    /// Same flow as the 10-coin reward, but with 15 coins and its own analytics label.
    /// </summary>
    public void WatchVideoForExtraGoldCompleted()
    {
        CookingHandler.Instance.AddCoins(15);

        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, UnityEngine.Random.Range(10, 15),
            UIHandler.Instance.Menu_CoinShop.GetComponent<RectTransform>().position, UIHandler.Instance.UI_Coins.transform);

        FirebaseAnalytics.LogEvent("Ads",
            new Firebase.Analytics.Parameter("Reward_video", "15 free gold"));
        AudioHandler.Instance.PlaySound(AudioHandler.Instance.Audio_BuyIAP);
    }
}
