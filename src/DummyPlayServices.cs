/*
 * Simulates a player sign-in service. Login and Logout show a loader, wait two seconds in a
 * coroutine, set the connection flag and raise Connected or Disconnected, to which they have added
 * a handler that hides the loader. ConnectedNow and AlreadyConnected both read that flag, and
 * LoginLogout picks the path from it. Player name and ID are fixed strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DummyPlayServices : Singleton<DummyPlayServices>, IPlayerServices
{
	private bool _connectionState;

	public bool ConnectedNow
	{
		get
		{
			return _connectionState;
		}
	}

	#region IPlayerServices impl
	public Action Connected
	{
		get;
		set;

	}
	public Action Disconnected
	{
		get;
		set;
	}

	public bool AlreadyConnected()
	{
		return _connectionState;
	}

	public void Login()
	{
		Singleton<PlayServices>.GetInstance().ShowLoader("Dummy login");
		// The handler is combined with any already set on Connected, so all of them run when the
		// coroutine fires.
		Connected += () => { Singleton<PlayServices>.GetInstance().HideLoader(); };
		StartCoroutine(Connecting());
	}

	IEnumerator Connecting()
	{
		yield return new WaitForSeconds(2);
		// The flag is set before Connected is raised, so handlers already see ConnectedNow as
		// true.
		_connectionState = true;
		if (Connected != null)
		{
            Connected();
		}
	}

	public void Logout()
	{
		Singleton<PlayServices>.GetInstance().ShowLoader("Dummy login");
		Disconnected += () => { Singleton<PlayServices>.GetInstance().HideLoader(); };
		StartCoroutine(Disconnecting());
	}

	IEnumerator Disconnecting()
	{
		yield return new WaitForSeconds(2);
		_connectionState = false;
		if (Disconnected != null)
		{
            Disconnected();
		}
	}

	public void LoginLogout()
	{
		if (_connectionState)
		{
			Logout();
		}
		else
		{
			Login();
		}
	}

	public void ShowAchievements()
	{
		Singleton<Dispather>.GetInstance().Logger.WriteLog("Achievement UI");
	}

	public string GetPlayerName()
	{
		return "CYVERA";
	}
	public string GetPlayerID()
	{
		return "CYVERA_0101001";
	}
	#endregion

	public void Event(string key)
	{
	}

	public void EventAttributed(string key, Dictionary<string, object> attributes)
	{
	}
}
