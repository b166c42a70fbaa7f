/*
 * When enabled, copies the session counters from StatisticsManager into the result texts and saves
 * XP to PlayerPrefs. If Google Play is connected and the network is reachable, it also reports
 * achievements and the XP leaderboard score. In arena mode it computes an arena score, reveals the
 * arena widgets, unlocks kill and time tiers, and keeps and posts the best score. In other modes
 * it saves or resets collectables depending on remaining health.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticLoader : MonoBehaviour
{
	public Text Shots;
	public Text Kills;
	public Text Headshots;
	public Text LegShots;
	public Text ArmShots;
	public Text Bites;
	public Text ArenaTime;
	public Text ArenaScore;
	public GameObject[] ArenaStat;

	private ZDPlayer player;

	void OnEnable()
	{
		// Found again on each enable; its Health.Number gates the no-bite and no-kill achievements
		// below.
		player = FindObjectOfType<ZDPlayer>();

		//Crazy fix to make statistics match
		StatisticsManager.Instance.StopAllCoroutines();

		Shots.text = StatisticsManager.Instance.Shots.ToString();
		Kills.text = StatisticsManager.Instance.Kills.ToString();
		Headshots.text = StatisticsManager.Instance.HeadShots.ToString();
		LegShots.text = StatisticsManager.Instance.LegShots.ToString();
		Shots.text = StatisticsManager.Instance.Shots.ToString();
		ArmShots.text = StatisticsManager.Instance.ArmShots.ToString();
		Bites.text = StatisticsManager.Instance.Bites.ToString();
		// XP is stored before any online call, so it is kept even without a connection.
		PlayerPrefs.SetInt("XP",StatisticsManager.Instance.XP);


		// Needs both a connected Google Play session and some network reachability; otherwise no
		// achievement or leaderboard call is made.
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && Application.internetReachability != NetworkReachability.NotReachable) {
			//Achievements
			PlayServices.Instance.IncrementAchievement(PlayServices.AchievementId.Killer, StatisticsManager.Instance.Kills);
			// Like Killer above, these advance by the whole session kill count, not by one.
			PlayServices.Instance.IncrementAchievement(PlayServices.AchievementId.Assassin, StatisticsManager.Instance.Kills);
			PlayServices.Instance.IncrementAchievement(PlayServices.AchievementId.IronHanded, StatisticsManager.Instance.Kills);

			//OtherAchievements
			if(StatisticsManager.Instance.Bites == 0 && player.Health.Number > 0){
				// Unlocked only for finishing with zero bites and health above zero.
				PlayServices.Instance.UnlockAchievement(PlayServices.AchievementId.ClearHands);	
			}
			
			// For example, Kills 0 and Health.Number 12 unlocks SpeedRun, but Kills 0 with health
			// 0 does not.
			if(StatisticsManager.Instance.Kills == 0 && player.Health.Number > 0){
				PlayServices.Instance.UnlockAchievement(PlayServices.AchievementId.SpeedRun);	
			}

			PlayServices.Instance.PostScore(StatisticsManager.Instance.XP,PlayServices.LeaderboardId.PlayersTop);

		}

		//Arena
		if(Areas_manager.Instance.Arena)
		{
			// Example: 10 kills, 2 headshots, 1 leg shot, 0 arm shots and time 45 give 1000 + 400
			// + 300 + 0 + 450 = 2150.
			int tot = (StatisticsManager.Instance.Kills * 100) 
							+ (StatisticsManager.Instance.HeadShots * 200)
								+ (StatisticsManager.Instance.LegShots * 300)
									+ (StatisticsManager.Instance.ArmShots * 300) 
										+ (StatisticsManager.Instance.time * 10);
			//GetTotal Score
			//Time the main character has lived inside
			//10 point per second
			
			foreach(GameObject o in ArenaStat)
			{
				o.SetActive(true);
			}

			//Arena Achievements
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && Application.internetReachability != NetworkReachability.NotReachable) {
				// Each tier is checked on its own, so 100 kills unlocks all three kill
				// achievements in one pass.
				if(StatisticsManager.Instance.Kills >= 20){
					PlayServices.Instance.UnlockAchievement(PlayServices.AchievementId.ArenaMonster);	
				}
				if(StatisticsManager.Instance.Kills >= 50){
					PlayServices.Instance.UnlockAchievement(PlayServices.AchievementId.ArenaHero);	
				}
				if(StatisticsManager.Instance.Kills >= 100){
					PlayServices.Instance.UnlockAchievement(PlayServices.AchievementId.ArenaLegend);	
				}
				// time is in seconds, so 60, 300 and 600 are 1, 5 and 10 minutes.
				if(StatisticsManager.Instance.time >= 60){
					PlayServices.Instance.UnlockAchievement(PlayServices.AchievementId.ArenaSurvivor);	
				}
				if(StatisticsManager.Instance.time >= 300){
					PlayServices.Instance.UnlockAchievement(PlayServices.AchievementId.ArenaDodger);	
				}
				if(StatisticsManager.Instance.time >= 600){
					PlayServices.Instance.UnlockAchievement(PlayServices.AchievementId.ArenaImmortal);	
				}
			}

			// GetInt yields 0 for a missing key, so the first arena run stores tot, and later runs
			// store only a higher score.
			PlayerPrefs.SetInt("Arena",Mathf.Max(tot,PlayerPrefs.GetInt("Arena")));
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && Application.internetReachability != NetworkReachability.NotReachable) {
				PlayServices.Instance.PostScore(tot,PlayServices.LeaderboardId.ArenaTop);
			}

			// Integer division splits the seconds, for example 125 becomes "2m 5s".
			ArenaTime.text = (StatisticsManager.Instance.time/60).ToString() + "m" + " "+ (StatisticsManager.Instance.time % 60).ToString() + "s";
			ArenaScore.text = tot.ToString();
		}
		else{
			// Outside the arena, collectables are written only if the player survived; otherwise
			// they are reset.
			if(ProgressManager.Instance.Health > 0){ 
				ProgressManager.Instance.WriteCollectables();
			}
			else {
				ProgressManager.Instance.ResetCollectables();
			}
		}
		
	}
	
}
