/*
 * Wraps Google Play Games sign-in and server auth codes. InitializeGPG configures and activates
 * the platform with default settings. GetAuthToken initializes the platform when no instance
 * exists and signs in first if needed. On a successful auth-code reply it stores the code in
 * Token, sets code to Success and passes the token to the callback.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GPGHelper : Singleton<GPGHelper>
{
	public string Token;
	public CommonStatusCodes code = CommonStatusCodes.Canceled;
	
	public bool IsConnected()
	{
		if (PlayGamesPlatform.Instance == null)
		{
			return false;
		}
		return PlayGamesPlatform.Instance.IsAuthenticated();
	}

	public void InitializeGPG()
	{
		PlayGamesClientConfiguration c = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(c);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();	
	}

	public void Login(Action<bool> onConnected)
	{
		PlayGamesPlatform.Instance.Authenticate(onConnected);
	}

	public void Logout()
	{
		PlayGamesPlatform.Instance.SignOut();
	}

	public void GetAuthToken (Action<string> onTokenReceived)
	{
		if (PlayGamesPlatform.Instance == null)
		{
			InitializeGPG();
		}
		if (!PlayGamesPlatform.Instance.IsAuthenticated())
		{
			// Authenticate runs asynchronously, so the auth code is asked for once sign-in has
			// succeeded.
			Login((success) => { if (success) GetAuthToken(onTokenReceived); });
			return;
		}
        // Only a Success status updates Token and code and calls onTokenReceived. Any other status
        // leaves them unchanged and calls nothing.
        PlayGamesPlatform.Instance.GetServerAuthCode((status, authCode) => { if (status == CommonStatusCodes.Success) {code = CommonStatusCodes.Success; Token = authCode; if (onTokenReceived != null) { onTokenReceived(Token);}}});
	}
}
