/*
 * Declares LeaderboardID and a leaderboard contract. It loads boards, reads the player's score and
 * rank, posts a score, and returns top entries with optional time span and group strings that
 * default to null.
 */
using System;

public enum LeaderboardID
{
    ArenaTop,
    PlayersTop
}

public interface ILeaderboadrs
{
	void LoadLeaderboards(Action onLoad, Action onFailed);
    long GetCurrentPlayerScore(LeaderboardID leaderboardId);
    long GetCurrentPlayerRank(LeaderboardID leaderboardId);
    void PostScore(long score, LeaderboardID leaderboardId, Action onPost);
	LeaderboardEntry[] GetTop (LeaderboardID leaderboardId, int count, string timeSpan = null, string group = null);
}
