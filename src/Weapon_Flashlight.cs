/*
 * FlashlightOn lights the lamp and starts Battery. Battery moves collected Ammo into Clip, takes
 * one unit each second while the ammo type is not None, and turns the light off at zero. isFiring
 * stops On and Off from repeating, and OnAmmoCollected keeps the progress bar in step.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Weapon_Flashlight : Weapon

	{
	public Light Flashlight;

	public Image Progressbar;

	public void FlashlightOn()
	{
		if (this.isFiring)
		{
			return;
		}
		this.isFiring = true;
		this.Flashlight.enabled = true;
		// StartCoroutine needs an active object; if it is not active, the light comes on without
		// draining.
		if (this.isActiveAndEnabled)
		{
			StartCoroutine(this.Battery());
		}
	}

	public void FlashlightOff()
	{
		if (!this.isFiring)
		{
			return;
		}
		this.isFiring = false;
		this.Flashlight.enabled = false;
		StopAllCoroutines();
	}

	private IEnumerator Battery()
	{
		if (this.Ammo > 0)
		{
			// The clamp caps Clip at ClipSize: Clip 90 with Ammo 30 becomes 100, and Ammo becomes
			// 0.
			this.Clip = Mathf.Clamp(this.Clip + this.Ammo, 0, this.ClipSize);
			this.Ammo = 0;
		}
		while (this.Clip > 0)
		{
			if (this.Ammo > 0)
			{
				this.Clip = Mathf.Clamp(this.Clip + this.Ammo, 0, this.ClipSize);
				this.Ammo = 0;
			}
			yield return new WaitForSeconds(1f);
			if (this.CollectableClipID != Weapon.AmmoType.None)
			{
				this.Clip--;
			}
			this.OnAmmoCollected();
		}
		this.FlashlightOff();
	}

	protected override void OnAmmoCollected()
	{
		this.Progressbar.transform.parent.gameObject.SetActive(this.Ammo + this.Clip > 0);
		// Example: Clip 50 and Ammo 0 with ClipSize 100 and MaxClips 1 give a fill of 0.5.
		this.Progressbar.fillAmount = (float)(this.Ammo + this.Clip) / (this.ClipSize * this.MaxClips);
	}

	protected override void LoadAmmoIntoClip(int count, int AmmoDecrement)
	{
	}

	protected override void Init()
	{
		this.CollectableClipID = Weapon.AmmoType.Batteries;
		this.ClipSize = 100;
		this.MaxClips = 1;
		this.OnAmmoCollected();
	}

	public override void CalculateWeaponParameters()
	{
	}

	protected override void AnimateStatAmmo()
	{
	}

	protected override void ReloadAnimation()
	{
	}

	protected override void FireNow()
	{
	}

	protected override void ReloadIfEmpty()
	{
	}
}
