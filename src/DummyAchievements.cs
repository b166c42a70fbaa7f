/*
 * Placeholder achievements service that only writes log lines. Each unlock or increment call
 * starts its own thread to write its line, so the caller does not wait. Lines from separate calls
 * may appear in any order. AchievementUnlocked is never invoked here.
 */
using UnityEngine;
using System.Threading;
using System;

public class DummyAchievements : Singleton<DummyAchievements>, IAchievements
{
    public Action<string> AchievementUnlocked { get; set; }


    public void LoadAchievements()
    {
        Dispather.GetInstance().Logger.WriteLog("Achievements Loaded");
    }

    public void UnlockAchievements()
    {
        // The delegate writes a fixed message, and later ones capture achievement and value as
        // they were at call time.
        new Thread(delegate ()
        {
            Dispather.GetInstance().Logger.WriteLog("Check all Achievements");
        }).Start();
    }

    public void UnlockAchievement(AchievementListZD2 achievement)
    {
        new Thread(delegate ()
        {
            Dispather.GetInstance().Logger.WriteLog("Unlock " + achievement.ToString());
        }).Start();
    }
    public void UnlockAchievement(AchievementListZD1 achievement)
    {
        new Thread(delegate ()
        {
            Dispather.GetInstance().Logger.WriteLog("Unlock " + achievement.ToString());
        }).Start();
    }

    public void IncrementAchievement(AchievementListZD2 achievement, int value)
    {
        new Thread(delegate ()
        {
            Dispather.GetInstance().Logger.WriteLog("Increment " + achievement.ToString() + " to " + value.ToString());
        }).Start();
    }
    public void IncrementAchievement(AchievementListZD1 achievement, int value)
    {
        new Thread(delegate ()
        {
            Dispather.GetInstance().Logger.WriteLog("Increment " + achievement.ToString() + " to " + value.ToString());
        }).Start();
    }
}
