/*
 * Marks the tutorial named by key as passed by storing 1 under it.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	public string key;

	public void TutorialPassed()
	{
		PlayerPrefs.SetInt(key,1);
	}



}
