/// <summary>
/// Play Games identifier strings held as constants: 15 achievements and two leaderboards. Each
/// achievement name matches a member of AchievementListZD2, though in a different order. The two
/// leaderboard names are also used in GPGIDs, where they hold different values. Because these are
/// const, callers get the values inlined at compile time.
/// </summary>
public static class GPGSIds
{
    public const string achievement_break_it = "CgkIvKyh_dkbEAIQAg";
    /// <summary>
    /// Same name as GPGIDs.leaderboard_top_arena, with a different value.
    /// </summary>
    public const string leaderboard_top_arena = "CgkIvKyh_dkbEAIQBw";
    public const string achievement_arena_legend = "CgkIvKyh_dkbEAIQDw";
    public const string achievement_early_bird = "CgkIvKyh_dkbEAIQCQ";
    public const string achievement_clear_hands = "CgkIvKyh_dkbEAIQBA";
    public const string achievement_arena_hero = "CgkIvKyh_dkbEAIQDg";
    public const string achievement_ironhanded = "CgkIvKyh_dkbEAIQDQ";
    public const string achievement_killer = "CgkIvKyh_dkbEAIQCg";
    public const string achievement_arena_immortal = "CgkIvKyh_dkbEAIQEg";
    public const string achievement_arena_survivor = "CgkIvKyh_dkbEAIQEA";
    public const string leaderboard_top_players = "CgkIvKyh_dkbEAIQFA";
    public const string achievement_stay_away = "CgkIvKyh_dkbEAIQAw";
    public const string achievement_speed_run = "CgkIvKyh_dkbEAIQBQ";
    public const string achievement_assassin = "CgkIvKyh_dkbEAIQDA";
    public const string achievement_headshot = "CgkIvKyh_dkbEAIQAQ";
    public const string achievement_arena_monster = "CgkIvKyh_dkbEAIQBg";
    public const string achievement_arena_dodger = "CgkIvKyh_dkbEAIQEQ";
}
