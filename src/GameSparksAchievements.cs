/*
 * Achievements through GameSparks. Unlocks and increments become PlayerServices events named after
 * the enum member, loading fills achievementsList from a ListAchievementsRequest, and
 * earned-achievement messages are forwarded to AchievementUnlocked. Each of these network
 * operations returns silently while PlayerServices is not connected.
 */
using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using System.Collections.Generic;
using System;

public class GameSparksAchievements : Singleton<GameSparksAchievements>, IAchievements
{
    public List<ListAchievementsResponse._Achievement> achievementsList = new List<ListAchievementsResponse._Achievement>();

    public Action<string> AchievementUnlocked { get; set; }

    private void InitOnAwake()
    {
        // Earned messages reach AchievementUnlocked only after this subscription. Subscribing
        // again with += would run the handler twice for each message.
        AchievementEarnedMessage.Listener += AchievementMessageHandler;
    }

    void AchievementMessageHandler(AchievementEarnedMessage _message)
    {
        // A message is dropped when nothing is subscribed to AchievementUnlocked.
        if (AchievementUnlocked != null)
            AchievementUnlocked(_message.AchievementName);
    }

    public void LoadAchievements()
    {
        if (!Dispather.GetInstance().PlayerServices.ConnectedNow)
            return;
        // The response arrives in a callback. On error, only the error JSON is logged and
        // achievementsList keeps its previous contents.
        new ListAchievementsRequest().Send((response) => {
            if (response.HasErrors)
            {
                Dispather.GetInstance().Logger.WriteLog(response.Errors.JSON);
            }
            else
            {
                Dispather.GetInstance().Logger.WriteLog("Account Details Found...");
                // Clearing before AddRange replaces the list instead of appending, so repeated
                // loads do not duplicate entries.
                achievementsList.Clear();
                achievementsList.AddRange(response.Achievements);
            }
        });
    }

    public void UnlockAchievements()
    {
        // Only logs; no request is sent.
        Dispather.GetInstance().Logger.WriteLog("Try to unlock achievements");
    }

    public void UnlockAchievement(AchievementListZD2 achievement)
    {
        if (!Dispather.GetInstance().PlayerServices.ConnectedNow)
            return;
        Dispather.GetInstance().PlayerServices.Event(achievement.ToString());
    }
    public void UnlockAchievement(AchievementListZD1 achievement)
    {
        if (!Dispather.GetInstance().PlayerServices.ConnectedNow)
            return;
        Dispather.GetInstance().PlayerServices.Event(achievement.ToString());
    }

    public void IncrementAchievement(AchievementListZD2 achievement, int value)
    {
        if (!Dispather.GetInstance().PlayerServices.ConnectedNow)
            return;
        Dictionary<string, object> p = new Dictionary<string, object>();
        // The amount travels as a single "Value" attribute. For example, value 5 sends an event
        // named after the enum member with Value set to 5.
        p.Add("Value", value);
        Dispather.GetInstance().PlayerServices.EventAttributed(achievement.ToString(), p);
    }
    public void IncrementAchievement(AchievementListZD1 achievement, int value)
    {
        if (!Dispather.GetInstance().PlayerServices.ConnectedNow)
            return;
        Dictionary<string, object> p = new Dictionary<string, object>();
        p.Add("Value", value);
        Dispather.GetInstance().PlayerServices.EventAttributed(achievement.ToString(), p);
    }
}
