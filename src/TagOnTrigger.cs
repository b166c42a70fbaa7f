/*
 * On player contact, plays a computer sound, retags the object "On" and hides it through
 * HideByEvent.
 */
using UnityEngine;

public class TagOnTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			SoundManager.PlayCappedSFX (SoundManager.LoadFromGroup("Computer"),transform.position);
			tag = "On";
			HideByEvent h = GetComponent<HideByEvent>();
			h.HideNow();
		}
	}
}
