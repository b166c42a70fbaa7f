/*
 * Ad provider contract: load and show normal or rewarded ads, with close and reward callbacks.
 */
using System;

public interface IAdProvider
{
    bool isAdLoading { get; }
    bool isRewardedAdLoading { get; }

	void InitAD();
	void LoadAD();
    void ShowAD(Action onclose);
    void ShowRewardedAD(Action onclose, Action rewardCallback);
}
