// Stand-in for Google Mobile Ads (GoogleMobileAds, GoogleMobileAds.Api) and the
// GoogleMobileAdsDemoScript component on the scene's "Admob" object: no network, each action logged.
using UnityEngine;

namespace GoogleMobileAds.Api
{
}

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	private bool interstitialLoaded;

	public void RequestInterstitial()
	{
		interstitialLoaded = true;
		Debug.Log("AdMob: interstitial loaded");
	}

	public void ShowInterstitial()
	{
		Debug.Log(interstitialLoaded ? "AdMob: interstitial shown" : "AdMob: no interstitial loaded");
		interstitialLoaded = false;
	}

	public void RequestBanner()
	{
		Debug.Log("AdMob: banner shown");
	}
}
