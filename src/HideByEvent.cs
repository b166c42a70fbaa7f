/*
 * Deactivates every object listed in ToHide when HideNow is called.
 */
using UnityEngine;

public class HideByEvent : MonoBehaviour {

	public GameObject[] ToHide;

	public void HideNow()
	{
		foreach (GameObject g in ToHide) {
			g.SetActive (false);		
				}
	}
}
