/*
 * One leaderboard row, holding a player name and a numeric score.
 */
using UnityEngine;

public class LeaderboardEntry
{
    public string Name;
    public long Score;
}
