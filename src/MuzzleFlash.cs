/*
 * Shows or hides the flash object and plays pistol sounds. On also takes one round from the Fire
 * component's Ammo and counts a shot in the statistics. ReloadingDone hands over to Fire.Reload.
 */
using UnityEngine;

public class MuzzleFlash : MonoBehaviour {

    public GameObject Flash;
    public Fire Firehandler;
    public void On()
    {
        Flash.SetActive(true);
        SoundManager.PlayCappedSFX("Pistol01Fire", "Pistol01Fire", float.MaxValue, float.MaxValue, new Vector3());
        Firehandler.Ammo -= 1;
        StatisticsManager.Instance.Shots++;
    }

    public void Off()
    {
        Flash.SetActive(false);
    }

    public void ReloadingDone()
    {
        Firehandler.Reload();
    }

    public void ReloadingAudio()
    {
        SoundManager.PlayCappedSFX("Pistol01ReloadEmpty", "Pistol01Fire", float.MaxValue, float.MaxValue, new Vector3());
    }
}
