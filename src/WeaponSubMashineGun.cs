/*
 * Fires one gun or two: with TwoHands set, each FireNow raycasts twice, shows a second flash at
 * SecondaryMuzzle and spends up to two rounds. Damage is a quarter of Caliber plus
 * ProjectileWeight, and spread does not use FireRate. ReloadIfEmpty starts a reload on an empty
 * clip, and ReloadDone decides how many rounds LoadAmmoIntoClip takes from Ammo.
 */
using UnityEngine;

public class WeaponSubMashineGun : Weapon
{
	public AudioClip ClipOutSound;

	public AudioClip ClipInSound;

	public AudioClip SlidePullSound;

	public AudioClip SlideReleaseSound;

	[Space(10f)]
	public bool TwoHands;

	public Transform SecondaryMuzzle;

	protected override void Init()
	{
	}

	public override void CalculateWeaponParameters()
	{
		this.BaseDamage = (int)((this.Caliber + this.ProjectileWeight) / 4f);
		// Example: a sum of 20 gives BaseDamage 5. ClipSize 30 then gives 5 × 2 × 0.75 = 7.5,
		// halved to 3.75.
		this.Spread = this.BaseDamage * 2f * (this.ClipSize / 40f);
		this.Spread = this.Spread * 0.5f;
		this.CalculateExtraParameters();
	}

	protected override void ReloadAnimation()
	{
		this.AnimatorChange("ReloadEmpty");
	}

	protected override void FireNow()
	{
		CharacterMoveAndLook.GetInstance().deltaFire += 3;
		this.AnimateStatAmmo();
		this.GetLocalDirections();
		if (this.RaycastShot())
		{
			StatisticsManager.GetInstance().Hits += 1;
		}
		// The && skips the second raycast unless TwoHands is set. Both hits count, so Hits can
		// rise by two for one counted shot.
		if (this.TwoHands && this.RaycastShot())
		{
			StatisticsManager.GetInstance().Hits += 1;
		}
	}

	/// <summary>
	/// Loads a partly full clip with no more than it lacks and takes from Ammo at most the rounds loaded.
	/// </summary>
	protected override void LoadAmmoIntoClip(int count, int AmmoDecrement)
	{
		if (this.Clip > 0)
		{
			// Example: with ClipSize 40, Clip 1 and Ammo 100, the call passes (40, 40), which is
			// trimmed to 39, leaving Clip 40 and Ammo 61.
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
		if (this.TwoHands)
		{
			this.MuzzleFlashShow(this.SecondaryMuzzle);
		}
		this.AnimatorChange("Fire");
		this.Clip--;
		// Two guns use two rounds per shot but still count as one shot; the last odd round is
		// fired alone, so Clip stops at zero.
		if (this.TwoHands && this.Clip > 0)
		{
			this.Clip--;
		}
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
