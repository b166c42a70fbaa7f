/*
 * Shows AdMob interstitial ads through one InterstitialAd that LoadAD creates on first use before
 * requesting an ad. ShowAD displays the ad when it is loaded and otherwise calls onclose at once.
 * isAdLoading is true until an ad has loaded, rewarded ads are never reported as loading, and
 * ShowRewardedAD does nothing.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class NativeAdmobProvider : Singleton<NativeAdmobProvider>, IAdProvider
{
	private InterstitialAd interstitial;
	private string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

	public bool isAdLoading
	{
		get
		{
			return !interstitial.IsLoaded();
		}
	}

	public bool isRewardedAdLoading
	{
		get
		{
			return false;
		}
	}

	public void InitAD()
	{
		interstitial = new InterstitialAd(adUnitId);
	}

	public void LoadAD()
	{
		if (interstitial == null)
		{
			InitAD();
		}
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
	}

	public void ShowAD(Action onclose)
	{
		if (interstitial.IsLoaded())
		{
			Singleton<Dispather>.GetInstance().Analytics.SendView("ShowAd_Admob");
			// onclose runs once, when the viewer closes this ad.
			EventHandler<EventArgs> closed = null;
			closed = (sender, args) => { interstitial.OnAdClosed -= closed; if (onclose != null) onclose(); };
			interstitial.OnAdClosed += closed;
			interstitial.Show();
		}
		else if (onclose != null)
		{
			onclose();
		}
	}

	public void ShowRewardedAD(Action onclose, Action rewardCallback)
	{
	}
}
