/*
 * Imitates a leaderboard service offline. Load, post and top-score requests each wait two seconds
 * in a coroutine and then call their success callback, while score, rank and ID queries return
 * fixed values. GetTop builds a made-up table whose first row is the current player, taken from
 * the dispatcher's player services.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class DummyLeaderboards : Singleton<DummyLeaderboards>, ILeaderboadrs
{

	public void LoadLeaderboards(Action onLoad, Action OnFailed)
	{
		// OnFailed is not passed on and is never called; only onLoad runs.
		StartCoroutine(LoadingLeaderboards(onLoad));
	}

	private IEnumerator LoadingLeaderboards(Action onLoad)
	{
		yield return new WaitForSeconds(2f);
		if (onLoad != null)
		{
			onLoad();
		}
	}

	public long GetCurrentPlayerScore(LeaderboardID LeaderboardID)
	{
		return 100500;
	}

	public void PostScore(long score, LeaderboardID LeaderboardID, Action OnPost)
	{
		StartCoroutine(PostingScore(OnPost));
	}

	private IEnumerator PostingScore(Action onPost)
	{
		yield return new WaitForSeconds(2f);
		if (onPost != null)
		{
			onPost();
		}
	}

	public void LoadTopScores(LeaderboardID LeaderboardID, int count, Action OnLoad, string TimeSpan = null, string Group = null)
	{
		StartCoroutine(LoadingTopLeaderboards(OnLoad));
	}

	private IEnumerator LoadingTopLeaderboards(Action onLoad)
	{
		yield return new WaitForSeconds(2f);
		if (onLoad != null)
		{
			onLoad();
		}
	}


	public long GetCurrentPlayerRank(LeaderboardID LeaderboardID)
	{
		return 1;
	}

	public LeaderboardEntry[] GetTop(LeaderboardID LeaderboardID, int count, string TimeSpan = null, string Group = null)
	{
		List<LeaderboardEntry> Entriess = new List<LeaderboardEntry>();
		// A count of zero or less gives an empty array.
		for (int i = 0; i < count; i++)
		{
			LeaderboardEntry entry = new LeaderboardEntry();
			if (i == 0)
			{
				entry.Name = Singleton<Dispather>.GetInstance().PlayerServices.GetPlayerName();
				entry.Score = GetCurrentPlayerScore(LeaderboardID);
			}
			else
			{
				entry.Name = "DraveTec";
				// Later rows drop by 10000 per place. With count 3, rows 1 and 2 score 20000 and
				// 10000.
				entry.Score = 10000 * (count - i);
			}
			Entriess.Add(entry);
		}
		return Entriess.ToArray();
	}

	public string GetLeaderboardId(LeaderboardID id)
	{
		return "Leadeboard";
	}
}
