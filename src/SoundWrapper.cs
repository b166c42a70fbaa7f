/*
 * Plays zombie sounds from the named SoundManager groups at the object's position. The die sound
 * is skipped when the Damager on this object reports headoff.
 */
using UnityEngine;

public class SoundWrapper : MonoBehaviour {
    Damager damager;
	// Use this for initialization
	void Start () {
        // The Damager must be on this same object, because PLayDieSound reads it.
        damager = GetComponent<Damager>();
	}

    public void PlayIdleSound()
    {
        SoundManager.PlayCappedSFX(SoundManager.LoadFromGroup("ZombiesIdle"), transform.position);
    }

    public void PlayActionSound()
    {
        SoundManager.PlayCappedSFX(SoundManager.LoadFromGroup("ZombiesAction"), transform.position);
    }

    public void PLayDieSound()
    {
        if (!damager.headoff)
        {
            SoundManager.PlayCappedSFX(SoundManager.LoadFromGroup("ZombiesDie"), transform.position);
        }
    }
}
