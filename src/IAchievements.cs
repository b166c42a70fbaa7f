/*
 * Contract for achievements from either AchievementListZD1 or AchievementListZD2: load, unlock,
 * increment by an int value, and an AchievementUnlocked string callback.
 */
using System;

public interface IAchievements
{
	void LoadAchievements();
	void UnlockAchievements();
    void UnlockAchievement(AchievementListZD2 achievement);
    void UnlockAchievement(AchievementListZD1 achievement);
    void IncrementAchievement(AchievementListZD2 achievement, int value);
    void IncrementAchievement(AchievementListZD1 achievement, int value);

    Action<string> AchievementUnlocked { get; set; }
}
