using UnityEngine;
using System.Collections.Generic;
using System;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class GameSparksLeaderboards : Singleton<GameSparksLeaderboards>, ILeaderboadrs
{
    private readonly string ScoreAttribute = "Score";
    private List<string> LeaderboardNames = new List<string>();
    private List<long> LeaderboadrRanks = new List<long>();
    private List<long> LeaderboardValues = new List<long>();
    private List<string> LeaderboardUserIDs = new List<string>();
    private bool leaderboardsloaded = false;

    public void LoadLeaderboards(Action onLoad, Action onFailed)
    {
        // When not connected, this returns without calling either callback.
        if (!Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow) return;
        // This always queries PlayersTop with 10 entries around the player, whatever board is
        // asked for later.
        new AroundMeLeaderboardRequest().SetLeaderboardShortCode(LeaderboardID.PlayersTop.ToString()).SetEntryCount(10).Send((response) => {
            if (response.HasErrors)
            {
                Singleton<Dispather>.GetInstance().Logger.WriteLog(response.Errors.JSON);
                if (onFailed != null)
                {
                    onFailed();
                }
                return;
            }
            // The four lists are kept in parallel. Index i in each one refers to the same entry,
            // so they are cleared and filled together.
            LeaderboardNames.Clear();
            LeaderboadrRanks.Clear();
            LeaderboardValues.Clear();
            LeaderboardUserIDs.Clear();
            foreach (var entry in response.Data)
            {
                LeaderboardNames.Add(entry.UserName);
                LeaderboadrRanks.Add((long) entry.Rank);
                // Each entry needs a Score attribute in its JSON data, and the value must parse as
                // Int64.
                LeaderboardValues.Add(Convert.ToInt64(entry.JSONData[ScoreAttribute].ToString()));
                LeaderboardUserIDs.Add(entry.UserId);
            }
            if (onLoad != null)
            {
                onLoad();
            }
            // The flag is set only after onLoad has run.
            leaderboardsloaded = true;
        });
    }

    public long GetCurrentPlayerScore(LeaderboardID leaderboardId)
    {
        // Returns -1 when not connected or before the first load.
        if (!Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow) return -1;
        if (!leaderboardsloaded) return -1;
        return LeaderboardValues[LeaderboardUserIDs.FindIndex(query => query == PlayerBinaryDataManager.PlayerData.PlayerID)];
    }

    public long GetCurrentPlayerRank(LeaderboardID leaderboardId)
    {
        if (!Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow) return -1;
        if (!leaderboardsloaded) return -1;
        return LeaderboadrRanks[LeaderboardUserIDs.FindIndex(query => query == PlayerBinaryDataManager.PlayerData.PlayerID)];
    }

    public void PostScore(long score, LeaderboardID leaderboardId, Action onPost)
    {
        if (!Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow) return;
        // The event key is the enum name, and the score is sent under the Score attribute.
        new LogEventRequest().SetEventKey(leaderboardId.ToString()).SetEventAttribute(ScoreAttribute, score).Send((response) => {
			if (response.HasErrors)
			{
				Singleton<Dispather>.GetInstance().Logger.WriteLog(response.Errors.JSON);
                return;
			}
            else
            {
                if (onPost != null)
                {
                    onPost();
                }
            }
		});
    }

    public LeaderboardEntry[] GetTop(LeaderboardID leaderboardId, int count, string timeSpan = null, string group = null)
    {
        if (!Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow) return null;
        // This load is asynchronous, so the lists read below still hold the previous results.
        LoadLeaderboards(null, null);    
        List<LeaderboardEntry> Entries = new List<LeaderboardEntry>();
        for (int i = 0; i < LeaderboardUserIDs.Count; i++)
        {
            // This looks up entries by rank 1, 2, 3 and so on, so it assumes the loaded ranks
            // start at 1 and have no gaps.
            var id = LeaderboadrRanks.FindIndex(query => query == (i + 1));
            LeaderboardEntry entry = new LeaderboardEntry();
            entry.Name = LeaderboardNames[id];
            entry.Score = LeaderboardValues[id];
			Entries.Add(entry);
		}
		return Entries.ToArray();
    }
}
