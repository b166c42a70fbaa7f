/// <summary>
/// Enum of 15 achievement keys with values 0 to 14. Each member name also names a constant in
/// GPGSIds, which lists them in a different order.
/// </summary>
public enum AchievementListZD2
{
    achievement_headshot = 0,
    achievement_break_it = 1,
    achievement_stay_away = 2,
    achievement_clear_hands = 3,
    achievement_speed_run = 4,
    achievement_early_bird = 5,
    achievement_killer = 6,
    achievement_assassin = 7,
    achievement_ironhanded = 8,
    achievement_arena_monster = 9,
    achievement_arena_hero = 10,
    achievement_arena_legend = 11,
    achievement_arena_survivor = 12,
    achievement_arena_dodger = 13,
    achievement_arena_immortal = 14
}
