/*
 * Logs the level for 0 XP every frame.
 */
using UnityEngine;

public class GPSDebug : MonoBehaviour {

	void Update () {

		Debug.Log(StatisticsManager.Instance.GetLevelByXP(0));	

	}	
}
