/*
 * Damage is ten times Caliber plus ProjectileWeight, and spread depends only on FireRate. Each
 * FireNow adds 20 to deltaFire, spends a round and counts the shot before it raycasts. After a
 * shot, ZoomControl zooms out unless this weapon's GoogleIAPKey is weapon_sr_sr25. Reloads follow
 * the same ReloadIfEmpty, ReloadDone and LoadAmmoIntoClip steps as the other magazine weapons.
 */
using UnityEngine;

public class WeaponSniperRifle : Weapon
{
	public AudioClip ClipOutSound;

	public AudioClip ClipInSound;

	public AudioClip SlidePullSound;

	public AudioClip SlideReleaseSound;

	protected override void Init()
	{
	}

	public override void CalculateWeaponParameters()
	{
		// Example: a sum of 9 gives BaseDamage 90, and FireRate 60 gives Spread 0.05 × 2 = 0.1.
		this.BaseDamage = (int)((this.Caliber + this.ProjectileWeight) * 10f);
		this.Spread = 0.05f * (this.FireRate / 30f);
		this.CalculateExtraParameters();
	}

	protected override void ReloadAnimation()
	{
		this.AnimatorChange("ReloadEmpty");
	}

	protected override void FireNow()
	{
		CharacterMoveAndLook.GetInstance().deltaFire += 20;
		this.AnimateStatAmmo();
		this.GetLocalDirections();
		if (this.RaycastShot())
		{
			StatisticsManager.GetInstance().Hits++;
		}
	}

	/// <summary>
	/// Loads a partly full clip with no more than it lacks and takes from Ammo at most the rounds loaded.
	/// </summary>
	protected override void LoadAmmoIntoClip(int count, int AmmoDecrement)
	{
		if (this.Clip > 0)
		{
			count = Mathf.Min(this.ClipSize - this.Clip, count);
			AmmoDecrement = Mathf.Min(count, AmmoDecrement);
		}
		this.Clip += count;
		this.Ammo -= AmmoDecrement;
		this.ReloadEnd();
	}

	protected override void ReloadIfEmpty()
	{
		if (this.Clip == 0 && !this.Reloading)
		{
			this.Reload();
		}
	}

	protected override void AnimateStatAmmo()
	{
		this.PlayRandomShotSound();
		this.MuzzleFlashShow(null);
		this.AnimatorChange("Fire");
		this.Clip--;
		StatisticsManager.GetInstance().Shots++;

		// The test reads this instance's GoogleIAPKey, so whether the zoom is kept is decided per
		// weapon.
		if (this.GoogleIAPKey != IAPid.weapon_sr_sr25)
		{
			ZoomControl.GetInstance().ZoomOut();
		}
	}

	public void ReloadDone()
	{
		if (this.CollectableClipID == Weapon.AmmoType.None)
		{
			this.LoadAmmoIntoClip(this.ClipSize, 0);
		}
		else if (this.Ammo >= this.ClipSize)
		{
			this.LoadAmmoIntoClip(this.ClipSize, this.ClipSize);
		}
		else if (this.Ammo < this.ClipSize)
		{
			this.LoadAmmoIntoClip(this.Ammo, this.Ammo);
		}
	}

	public void PlayClipInSound()
	{
		this.PlaySound(this.ClipInSound);
	}

	public void PlayClipOutSound()
	{
		this.PlaySound(this.ClipOutSound);
	}

	public void PlaySlidePullSound()
	{
		this.PlaySound(this.SlidePullSound);
	}

	public void PlaySlideReleaseSound()
	{
		this.PlaySound(this.SlideReleaseSound);
	}
}
