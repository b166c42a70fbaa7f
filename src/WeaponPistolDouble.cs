/*
 * Two pistols fire in turn: the FireLeft flag flips after every shot and picks which muzzle
 * flashes and which fire animation plays. Damage uses the single pistol's formula, but spread is
 * multiplied by 4, and each shot adds only 5 to deltaFire. Reloads start on an empty clip in
 * ReloadIfEmpty, and ReloadDone refills from Ammo.
 */
using UnityEngine;

public class WeaponPistolDouble : Weapon
{
	private bool FireLeft;

	public Transform SecondaryMuzzle;

	public AudioClip ClipOutSound;

	public AudioClip ClipInSound;

	public AudioClip SlidePullSound;

	public AudioClip SlideReleaseSound;

	protected override void Init()
	{
	}

	public override void CalculateWeaponParameters()
	{
		this.BaseDamage = (int)((this.Caliber + this.ProjectileWeight) / 4f);
		// Example: BaseDamage 10, FireRate 300 and ClipSize 24 give 10 × 0.3 × 0.6 = 1.8, then
		// 7.2.
		this.Spread = this.BaseDamage * (this.FireRate / 1000f) * (this.ClipSize / 40f);
		this.Spread = this.Spread * 4f;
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
		// False uses the default muzzle with FireRight, and true uses SecondaryMuzzle with
		// FireLeft. The flag starts false, so the first shot is on the right.
		if (!this.FireLeft)
		{
			this.MuzzleFlashShow(null);
		}
		else
		{
			this.MuzzleFlashShow(this.SecondaryMuzzle);
		}
		if (this.FireLeft)
		{
			this.AnimatorChange("FireLeft");
		}
		else
		{
			this.AnimatorChange("FireRight");
		}
		this.Clip--;
		StatisticsManager.GetInstance().Shots++;
		this.FireLeft = !this.FireLeft;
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
			// Example: Clip 0, Ammo 7 and ClipSize 24 load all 7 rounds and leave Ammo 0.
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
