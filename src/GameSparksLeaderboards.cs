/*
 * Backs the leaderboard interface with GameSparks requests. LoadLeaderboards fetches up to ten
 * entries around the player from the PlayersTop board and copies names, ranks, scores and user IDs
 * into four parallel lists, one index per entry. The score and rank getters find the player's
 * index by ID in those lists, and GetTop reads from the front of them. PostScore records a score
 * as a log event. Every public method first checks that player services are connected, and
 * otherwise returns at once with nothing, -1 or null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class GameSparksLeaderboards : Singleton<GameSparksLeaderboards>, ILeaderboadrs
{
    /// <summary>
    /// Key under which PostScore sends the score and under which it is read back from each entry's
    /// JSON data.
    /// </summary>
    private readonly string ScoreAttribute = "Score";
    private List<string> LeaderboardNames = new List<string>();
    private List<long> LeaderboadrRanks = new List<long>();
    private List<long> LeaderboardValues = new List<long>();
    private List<string> LeaderboardUserIDs = new List<string>();
    private bool leaderboardsloaded = false;

    public void LoadLeaderboards(Action onLoad, Action onFailed)
    {
        if (!Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow) return;
        // The board short code is always PlayersTop, whatever board the later calls name.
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
            // The lists are cleared only after a successful response, so a failed load keeps the
            // previous data.
            LeaderboardNames.Clear();
            LeaderboadrRanks.Clear();
            LeaderboardValues.Clear();
            LeaderboardUserIDs.Clear();
            foreach (var entry in response.Data)
            {
                LeaderboardNames.Add(entry.UserName);
                LeaderboadrRanks.Add((long) entry.Rank);
                // The score is turned into text and parsed, so a non-numeric Score value makes
                // Convert.ToInt64 throw.
                LeaderboardValues.Add(Convert.ToInt64(entry.JSONData[ScoreAttribute].ToString()));
                LeaderboardUserIDs.Add(entry.UserId);
            }
            // The flag is set before onLoad runs, so onLoad can read the loaded score and rank.
            leaderboardsloaded = true;
            if (onLoad != null)
            {
                onLoad();
            }
        });
    }

    public long GetCurrentPlayerScore(LeaderboardID leaderboardId)
    {
        // Returns -1 when not connected, before the first load or when the player is not among
        // the loaded entries.
        if (!Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow) return -1;
        if (!leaderboardsloaded) return -1;
        // Both getters ignore leaderboardId and match entries on the locally stored player ID.
        int index = LeaderboardUserIDs.FindIndex(query => query == PlayerBinaryDataManager.PlayerData.PlayerID);
        return index < 0 ? -1 : LeaderboardValues[index];
    }

    public long GetCurrentPlayerRank(LeaderboardID leaderboardId)
    {
        if (!Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow) return -1;
        if (!leaderboardsloaded) return -1;
        int index = LeaderboardUserIDs.FindIndex(query => query == PlayerBinaryDataManager.PlayerData.PlayerID);
        return index < 0 ? -1 : LeaderboadrRanks[index];
    }

    public void PostScore(long score, LeaderboardID leaderboardId, Action onPost)
    {
        if (!Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow) return;
        // The event key is the enum member's name and the score travels in the ScoreAttribute
        // field. onPost runs only when the response has no errors.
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
        // This load runs asynchronously, so the loop below reads whatever the lists held when
        // GetTop was called.
        LoadLeaderboards(null, null);    
        List<LeaderboardEntry> Entries = new List<LeaderboardEntry>();
        // Returns at most count entries, and fewer when fewer were loaded.
        for (int i = 0; i < LeaderboardUserIDs.Count && i < count; i++)
        {
            // The loaded entries come in rank order, from the first rank around the player, which
            // need not be 1; the first count of them are returned.
            LeaderboardEntry entry = new LeaderboardEntry();
            entry.Name = LeaderboardNames[i];
            entry.Score = LeaderboardValues[i];
			Entries.Add(entry);
		}
		return Entries.ToArray();
    }
}
