/*
 * Damage is half of Caliber plus ProjectileWeight, and spread scales with that damage, FireRate
 * and ClipSize with no extra factor. FireNow adds 5 to deltaFire, spends a round through
 * AnimateStatAmmo, then raycasts and adds to Hits on contact. ReloadIfEmpty starts a reload only
 * for an empty clip that is not already reloading, and ReloadDone chooses how much to load.
 */
using UnityEngine;

public class WeaponRifle : Weapon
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
		// Example: a sum of 20 gives BaseDamage 10. FireRate 600 and ClipSize 30 then give 10 ×
		// 0.6 × 0.75 = 4.5.
		this.BaseDamage = (int)((this.Caliber + this.ProjectileWeight) / 2f);
		this.Spread = this.BaseDamage * (this.FireRate / 1000f) * (this.ClipSize / 40f);
		this.CalculateExtraParameters();
	}

	protected override void ReloadAnimation()
	{
		this.AnimatorChange("ReloadEmpty");
	}

	protected override void FireNow()
	{
		CharacterMoveAndLook.GetInstance().deltaFire += 5;
		this.AnimateStatAmmo();
		this.GetLocalDirections();
		if (this.RaycastShot())
		{
			StatisticsManager.GetInstance().Hits++;
		}

	}

	/// <summary>
	/// Top-up only: with rounds left, count is at most ClipSize − Clip and Ammo drops by at most that.
	/// </summary>
	protected override void LoadAmmoIntoClip(int count, int AmmoDecrement)
	{
		if (this.Clip > 0)
		{
			// Example: with ClipSize 30, Clip 25 and Ammo 7, ReloadDone passes (7, 7), which is
			// trimmed to 5, leaving Clip 30 and Ammo 2.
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
