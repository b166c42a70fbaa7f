/*
 * Shows a message when the player enters the trigger or FireMessage is called, only the first time
 * if FireOnce is set. A level-complete trigger marks CurrentLevel as last played on Start, then on
 * firing completes the level, unlocks the listed levels and sets LastPlayed to NextLevel.
 */
using UnityEngine;

public class TriggerMessage : MonoBehaviour
{
	public string Title;
	public string Description;
	public bool FireOnce;
	public bool LevelComplete;
	public string[] LevelToUnlock;
	public string NextLevel;
	public string CurrentLevel;

	bool fired =false;

	private ZDPlayer player;

	void Start()
	{
		player = FindObjectOfType<ZDPlayer>();
		
		if(LevelComplete)
		{
			PlayerPrefs.SetString("LastPlayed",CurrentLevel);
		}
	}

	public void FireMessage()
	{
	
		// Equivalent to !FireOnce || !fired.
		if((FireOnce && !fired)||(!FireOnce)){		
			Messages.Instance.ShowMessage(Title+"|"+Description);
			if(LevelComplete)
			{
				player.LevelComplete();
				foreach (string S in LevelToUnlock) {
					PlayerPrefs.SetInt(S,1);
				}
				PlayerPrefs.SetString("LastPlayed",NextLevel);
			}
			fired = true;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			FireMessage();
		}
	}
}
