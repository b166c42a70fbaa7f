/// <summary>
/// Enum of 34 achievement keys with contiguous values 0 to 33. IAchievements.UnlockAchievement and
/// IncrementAchievement take it. Every member name also appears as a constant name in GPGIDs, but
/// the order there differs. So match by name, never by position or numeric value.
/// </summary>
public enum AchievementListZD1
{
    /// <summary>
    /// Values run without gaps from 0, so a new member should take 34 to keep the range contiguous.
    /// </summary>
    achievement_i_like_pistols = 0,
    achievement_i_love_my_pistol = 1,
    achievement_i_adore_handgun = 2,
    achievement_serious_guns_for_serious_zombies = 3,
    achievement_you_shall_not_pass = 4,    
    achievement_bloody_mess = 5,
    achievement_that_was_easy = 6,
    achievement_rifleman = 7,
    achievement_rambo = 8,
    achievement_sharpshooter = 9,    
    achievement_zombie_killer = 10,
    achievement_zombie_assassin = 11,
    achievement_zombie_destroyer = 12,
    achievement_zombie_butcher = 13,
    achievement_eagle_eye = 14,
    achievement_sniper = 15,
    achievement_how = 16,
    achievement_300 = 17,
    achievement_i_do_not_know_when_i_die = 18,
    achievement_i_believe_i_can_fly = 19,
    achievement_i_can_walk = 20,
    achievement_eat_this = 21,
    achievement_i_gave_birth_to_you_ill_kill_you = 22,
    achievement_i_need_more_ammo = 23,
    achievement_now_lets_play = 24,
    achievement_it_does_not_change_anything = 25,
    achievement_man_of_steel = 26,
    achievement_legend = 27,
    achievement_god = 28,
    achievement_break_the_system = 29,
    achievement_oldschool = 30,
    achievement_survivor = 31,
    achievement_untouchable = 32,
    achievement_immortal = 33
}
