/*
 * Damage is a quarter of Caliber plus ProjectileWeight, and spread grows with that damage,
 * FireRate and ClipSize. Each FireNow spends one round in AnimateStatAmmo before it raycasts, so
 * the round and the Shots count are used even on a miss. An empty clip starts Reload only when
 * Reloading is not already set, and ReloadDone refills the clip through LoadAmmoIntoClip.
 */
using UnityEngine;

public class WeaponPistol : Weapon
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
		// Example: Caliber plus ProjectileWeight of 40 gives BaseDamage 10. FireRate 300 and
		// ClipSize 12 then give 10 × 0.3 × 0.3 = 0.9, doubled to 1.8.
		this.BaseDamage = (int)((this.Caliber + this.ProjectileWeight) / 4f);
		this.Spread = this.BaseDamage * (this.FireRate / 1000f) * (this.ClipSize / 40f);
		this.Spread = this.Spread * 2f;
		this.CalculateExtraParameters();
	}

	protected override void ReloadAnimation()
	{
		this.AnimatorChange("ReloadEmpty");
	}

	protected override void FireNow()
	{
		CharacterMoveAndLook.GetInstance().deltaFire += 10;
		this.AnimateStatAmmo();
		this.GetLocalDirections();
		if (this.RaycastShot())
		{
			StatisticsManager.GetInstance().Hits++;
		}
	}

	protected override void LoadAmmoIntoClip(int count, int AmmoDecrement)
	{
		// When rounds remain, no more than the gap to ClipSize is filled, and the decrement is
		// capped by what was loaded.
		if (this.Clip > 0)
		{
			count = Mathf.Min(this.ClipSize - this.Clip, count);
			AmmoDecrement = Mathf.Min(count, AmmoDecrement);
		}
		// Example: with ClipSize 12, Clip 4 and Ammo 30, ReloadDone passes (12, 12), which is
		// trimmed to 8, leaving Clip 12 and Ammo 22.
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
