using UnityEngine;
using System;

public class DummyAdProvider : Singleton<DummyAdProvider>, IAdProvider
{
    public bool isAdLoading
    {
        get
        {
            return false;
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
        Dispather.GetInstance().Logger.WriteLog("AD Inited");
    }

    public void LoadAD()
    {
        Dispather.GetInstance().Logger.WriteLog("Load AD");
    }

    public void ShowAD(Action onclose)
    {
        // Nothing is shown, so onclose runs at once and callers waiting on it continue.
        Dispather.GetInstance().Logger.WriteLog("ShowAD");
        if (onclose != null)
            onclose();
    }

    public void ShowRewardedAD(Action onclose, Action rewardCallback)
    {
        Dispather.GetInstance().Logger.WriteLog("ShowRewardedAD");
        // The reward is granted immediately. Unlike ShowAD, this path never calls onclose.
        if(rewardCallback!=null)
            rewardCallback();
    }
}
