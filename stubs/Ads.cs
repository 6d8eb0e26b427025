// Plain stand-ins for the AppLovin and AdMob ad services: no network and no ad. Each records and prints
// what it was asked. And the MiniJSON namespace, which MyCurAdNetworks imports and uses nothing of.
using System;
using System.Collections.Generic;

public static class AppLovin
{
    public static readonly List<string> asked = new List<string>();

    static void Ask(string request)
    {
        asked.Add(request);
        Console.WriteLine("AppLovin stand-in: " + request);
    }

    public static void SetSdkKey(string key) => Ask("SDK key " + key);
    public static void InitializeSdk() => Ask("initialize SDK");
    public static void ShowInterstitial() => Ask("show interstitial: no ad is shown");
}

public class AdmobAd
{
    static readonly AdmobAd instance = new AdmobAd();
    public static readonly List<string> asked = new List<string>();

    public static AdmobAd Instance() => instance;

    public void LoadInterstitialAd()
    {
        asked.Add("load interstitial");
        Console.WriteLine("AdMob stand-in: load interstitial: no ad is loaded");
    }
}

namespace MiniJSON { }
