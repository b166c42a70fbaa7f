/*
 * Combines the Admob and Unity providers behind one IAdProvider. Init and load go to both
 * providers, interstitials rotate through a fixed five-slot list, and rewarded ads go only to
 * UnityAdProvider. Each show first writes a log line and sends an analytics view through
 * Dispather.
 */
using UnityEngine;
using System;

public class AdMediator : Singleton<AdMediator>, IAdProvider
{
    /// <summary>
    /// Index of the next slot in the rotation, kept between calls. It is incremented before use, so
    /// the first show uses slot 1, not slot 0.
    /// </summary>
    int counter = 0;
    public bool isAdLoading
    {
        get
        {
            // Reports only the Admob provider's state, even though interstitials sometimes go to
            // Unity.
            return NativeAdmobProvider.GetInstance().isAdLoading;
        }
    }

    public bool isRewardedAdLoading
    {
        get
        {
            return UnityAdProvider.GetInstance().isRewardedAdLoading;
        }
    }

    public void InitAD()
    {
        NativeAdmobProvider.GetInstance().InitAD();
        UnityAdProvider.GetInstance().InitAD();
    }

    public void LoadAD()
    {
        NativeAdmobProvider.GetInstance().LoadAD();
        UnityAdProvider.GetInstance().LoadAD();
    }

    public void ShowAD(Action onclose)
    {
        IAdProvider[] providers = new IAdProvider[5] { UnityAdProvider.GetInstance(), NativeAdmobProvider.GetInstance(), NativeAdmobProvider.GetInstance(), NativeAdmobProvider.GetInstance(), UnityAdProvider.GetInstance() };
        Dispather.GetInstance().Logger.WriteLog("ShowAd");
        Dispather.GetInstance().Analytics.SendView("ShowAd");
        counter++;
        // Trace: counter runs 1, 2, 3, 4, then 5 exceeds 4 and resets to 0. The slots cycle 1, 2,
        // 3, 4, 0, which gives Native three times and then Unity twice.
        if (counter > providers.Length - 1)
            counter = 0;
        providers[counter].ShowAD(onclose);
    }

    public void ShowRewardedAD(Action onclose, Action rewardCallback)
    {
        Dispather.GetInstance().Logger.WriteLog("ShowAdRewarded");
        Dispather.GetInstance().Analytics.SendView("ShowAdRewarded");
        UnityAdProvider.GetInstance().ShowRewardedAD(onclose, rewardCallback);
    }
}
