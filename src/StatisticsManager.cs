using UnityEngine;

public class StatisticsManager : Singleton<StatisticsManager>
{
    // Counters of the level being played; Levels_Manager resets them when a level starts.
    public int Shots;
    public int Hits;
    public int Kills;
    public int HeadShots;
    public int LegShots;
    public int ArmShots;
    public int Bites;
    public float time;

    /// <summary>
    /// XP needed for each player level: level 1 at 0 XP up to level 15.
    /// </summary>
    static readonly int[] LevelXP = { 0, 100, 300, 600, 1000, 1500, 2100, 2800, 3600, 4500, 5500, 6600, 7800, 9100, 10500 };

    /// <summary>
    /// Colours of the level ranks: levels 1-5, 6-10 and 11-15.
    /// </summary>
    static readonly Color[] RankColors = { new Color(205f / 255f, 127f / 255f, 50f / 255f), new Color(192f / 255f, 192f / 255f, 192f / 255f), new Color(250f / 255f, 220f / 255f, 20f / 255f) };

    /// <summary>
    /// The player's XP, kept in the save data.
    /// </summary>
    public int XP
    {
        get { return PlayerBinaryDataManager.PlayerData.XP; }
        set { PlayerBinaryDataManager.PlayerData.XP = value; }
    }

    public void ResetLevelStats()
    {
        Shots = 0;
        Hits = 0;
        Kills = 0;
        HeadShots = 0;
        LegShots = 0;
        ArmShots = 0;
        Bites = 0;
        time = 0;
    }

    void Update()
    {
        time += Time.deltaTime;
    }

    public int GetLevelByXP(int xp)
    {
        int level = 0;
        while (level < LevelXP.Length && xp >= LevelXP[level])
        {
            level++;
        }
        return level;
    }

    /// <summary>
    /// White for a level outside 1-15.
    /// </summary>
    public Color GetLevelColor(int level)
    {
        if (level < 1 || level > LevelXP.Length)
        {
            return Color.white;
        }
        return RankColors[(level - 1) / 5];
    }
}
