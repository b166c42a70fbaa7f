/*
 * Works as an automatic gun whose damage and spread are derived from Caliber, ProjectileWeight,
 * FireRate and ClipSize. FireNow spends a round through AnimateStatAmmo, then raycasts and counts
 * hits. ReloadIfEmpty starts a reload once the clip is empty, and ReloadDone fills the clip from
 * Ammo through LoadAmmoIntoClip. The Play*Sound methods only pass their assigned clips to
 * PlaySound.
 */
using UnityEngine;

public class WeaponMashineGun : Weapon
{

	public AudioClip ClipOutSound;

	
	public AudioClip ClipInSound;

	public AudioClip SlidePullSound;

	public AudioClip SlideReleaseSound;

	public AudioClip Open;

	public AudioClip Close;


	protected override void Init()
	{
	}

	public override void CalculateWeaponParameters()
	{
		// Example: Caliber plus ProjectileWeight of 21 gives 10.5, which the cast cuts to 10. With
		// FireRate 600 and ClipSize 100, Spread is 10 × 0.6 × 1.25 = 7.5, then 11.25 after the 1.5
		// factor.
		this.BaseDamage = (int)((this.Caliber + this.ProjectileWeight) / 2f);
		this.Spread = this.BaseDamage * (this.FireRate / 1000f) * (this.ClipSize / 80f);
		this.Spread = this.Spread * 1.5f;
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
		if (this.Clip > 0)
		{
			// A partly full clip takes at most the missing rounds, and ammo drops by no more than
			// that.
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
		// With no collectable ammo type the clip refills without touching Ammo. Otherwise a full
		// clip is taken when Ammo allows it, else all that is left.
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

	public void PlayOpenSound()
	{
		this.PlaySound(this.Open);
	}

	public void PlayCloseSound()
	{
		this.PlaySound(this.Close);
	}
}
