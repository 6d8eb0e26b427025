/*
 * Initializes AppLovin, shows its interstitial, then starts loading an AdMob interstitial.
 */
using UnityEngine;
using MiniJSON;
public class MyCurAdNetworks : MonoBehaviour 
{	
	// Use this for initialization
	void Start () 
	{
		AppLovin.SetSdkKey ("YOUR_APPLOVIN_SDK_KEY");
		AppLovin.InitializeSdk ();
		AppLovin.ShowInterstitial(); 
		
		AdmobAd.Instance ().LoadInterstitialAd ();
	}
}
