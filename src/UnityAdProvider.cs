/*
 * Shows Unity Ads, using the video placement for plain ads and rewardedVideo for rewarded ones.
 * Each loading property returns the opposite of its IsReady check. ShowRewardedAD stores the
 * callbacks, shows a loader and sets the time scale to 0. HandleShowResult undoes both when the ad
 * ends and grants the reward only on Finished. InitAD and LoadAD only log that they are not
 * implemented.
 */
using System;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;
public class UnityAdProvider : Singleton<UnityAdProvider>, IAdProvider
{
	public bool isAdLoading
	{
		get
		{
			// Checks the default placement, while ShowAD checks the video placement.
			if (!Advertisement.IsReady())
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
	public bool isRewardedAdLoading 
	{
		get
		{
			if (!Advertisement.IsReady("rewardedVideo"))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Set by ShowRewardedAD and read by HandleShowResult; a second rewarded show replaces both.
	/// </summary>
	private Action rewardCallback;
	private Action closeCallback;

	public void InitAD()
	{
			Singleton<Dispather>.GetInstance().Logger.WriteLog("Not implemented in UnityAdProvider");
	}

	public void LoadAD()
	{
		Singleton<Dispather>.GetInstance().Logger.WriteLog("Not implemented in UnityAdProvider");
	}

	public void ShowAD(Action onclose)
	{
		if (Advertisement.IsReady("video"))
		{
			Singleton<Dispather>.GetInstance().Analytics.SendView("ShowAd_Unity");
			// The loader is hidden straight after Show returns; onclose runs when the ad ends.
			Singleton<PlayServices>.GetInstance().ShowLoader("Show AD");
			Advertisement.Show ("video", new UnityEngine.Advertisements.ShowOptions { resultCallback = (result) => { if (onclose != null) onclose(); } });
			Singleton<PlayServices>.GetInstance().HideLoader ();
		}
		else if (onclose != null)
		{
			onclose();
		}

	}

	public void ShowRewardedAD(Action onclose, Action callback)
	{
		// When the rewarded placement is not ready, neither callback is called.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var _options = new UnityEngine.Advertisements.ShowOptions { resultCallback = HandleShowResult };
			rewardCallback = callback;
			closeCallback = onclose;
			Singleton<Dispather>.GetInstance().Analytics.SendView("ShowAdRewarded_Unity");
			Singleton<PlayServices>.GetInstance().ShowLoader("Show Rewarded AD");
			Singleton<TimeController>.GetInstance().SetTimeScale(0, true);
			Advertisement.Show("rewardedVideo", _options);
		}
	}

	private void HandleShowResult(ShowResult result)
	{
		// closeCallback runs before the result is checked, so it runs for every result, including
		// Skipped and Failed.
		if (closeCallback != null)
		{
			closeCallback();
		}
		Singleton<PlayServices>.GetInstance().HideLoader();
		Singleton<TimeController>.GetInstance().SetTimeScale(1, true);

		switch (result)
		{
			case ShowResult.Finished:
				Singleton<Dispather>.GetInstance().Logger.WriteLog("The ad was successfully shown.");
				if (rewardCallback != null)
				{
					rewardCallback();
				}
				break;
			case ShowResult.Skipped:
				Singleton<Dispather>.GetInstance().Logger.WriteLog("The ad was skipped before reaching the end.");
				break;
			case ShowResult.Failed:
				Singleton<Dispather>.GetInstance().Logger.WriteLog("The ad failed to be shown.");
				break;
		}
	}
}
