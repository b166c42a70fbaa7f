/// <summary>
/// Play Games identifier strings held as constants: 34 achievements and two leaderboards. Every
/// achievement name matches a member of AchievementListZD1, but the declaration order here differs
/// from the enum values. A lookup must go by name, not by position. C# inlines const values into
/// the code that uses them, so changing one means recompiling every assembly that refers to it.
/// GPGSIds also declares leaderboard_top_arena and leaderboard_top_players, with values that differ
/// from those here. Which class a caller names decides which string it gets.
/// </summary>
public static class GPGIDs
{
	public const string achievement_eagle_eye = "CgkIgamvl8UKEAIQEQ";
	public const string achievement_i_gave_birth_to_you_ill_kill_you = "CgkIgamvl8UKEAIQGQ";
	public const string achievement_survivor = "CgkIgamvl8UKEAIQIg";
	public const string achievement_i_adore_handgun = "CgkIgamvl8UKEAIQBQ";
	public const string achievement_legend = "CgkIgamvl8UKEAIQHg";
	public const string achievement_now_lets_play = "CgkIgamvl8UKEAIQGw";
	public const string achievement_eat_this = "CgkIgamvl8UKEAIQGA";
	public const string achievement_i_love_my_pistol = "CgkIgamvl8UKEAIQBA";
	public const string achievement_i_believe_i_can_fly = "CgkIgamvl8UKEAIQFg";
	public const string achievement_zombie_butcher = "CgkIgamvl8UKEAIQEA";
	public const string achievement_zombie_assassin = "CgkIgamvl8UKEAIQDg";
	public const string achievement_rambo = "CgkIgamvl8UKEAIQCw";
	public const string achievement_serious_guns_for_serious_zombies = "CgkIgamvl8UKEAIQBg";
	public const string achievement_zombie_destroyer = "CgkIgamvl8UKEAIQDw";
	public const string achievement_bloody_mess = "CgkIgamvl8UKEAIQCA";
	public const string achievement_oldschool = "CgkIgamvl8UKEAIQIQ";
	public const string achievement_how = "CgkIgamvl8UKEAIQEw";
	public const string achievement_i_need_more_ammo = "CgkIgamvl8UKEAIQGg";
	public const string achievement_god = "CgkIgamvl8UKEAIQHw";
	public const string achievement_you_shall_not_pass = "CgkIgamvl8UKEAIQBw";
	public const string achievement_immortal = "CgkIgamvl8UKEAIQJA";
	public const string achievement_untouchable = "CgkIgamvl8UKEAIQIw";
	public const string achievement_300 = "CgkIgamvl8UKEAIQFA";
	public const string achievement_sniper = "CgkIgamvl8UKEAIQEg";
	public const string achievement_that_was_easy = "CgkIgamvl8UKEAIQCQ";
	public const string achievement_i_like_pistols = "CgkIgamvl8UKEAIQAw";
	public const string achievement_it_does_not_change_anything = "CgkIgamvl8UKEAIQHA";
	public const string achievement_rifleman = "CgkIgamvl8UKEAIQCg";
	public const string achievement_break_the_system = "CgkIgamvl8UKEAIQIA";
	public const string achievement_sharpshooter = "CgkIgamvl8UKEAIQDA";
	public const string achievement_i_do_not_know_when_i_die = "CgkIgamvl8UKEAIQFQ";
	public const string achievement_zombie_killer = "CgkIgamvl8UKEAIQDQ";
	/// <summary>
	/// One of only two leaderboard entries here; the rest are achievements.
	/// </summary>
	public const string leaderboard_top_arena = "CgkIgamvl8UKEAIQAg";
	public const string achievement_i_can_walk = "CgkIgamvl8UKEAIQFw";
	/// <summary>
	/// Shares its name with GPGSIds.leaderboard_top_players, but the two values differ.
	/// </summary>
	public const string leaderboard_top_players = "CgkIgamvl8UKEAIQAQ";
	public const string achievement_man_of_steel = "CgkIgamvl8UKEAIQHQ";
}
