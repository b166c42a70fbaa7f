/*
 * FireNow only alternates the left and right swing animations, while DealDamage spherecasts and
 * counts a hit. Init fixes ammo at one round in a one-round clip, and the empty reload hooks leave
 * it there.
 */
using UnityEngine;

public class WeaponMelee : Weapon
{
	private bool FireLeft = false;

	

	protected override void LoadAmmoIntoClip(int count, int AmmoDecrement)
	{
	}

	protected override void Init()
	{
		this.CollectableClipID = Weapon.AmmoType.None;
		this.Clip = 1;
		this.Ammo = 1;
		this.ClipSize = 1;
		this.MaxClips = 1;
	}

	public  override void CalculateWeaponParameters()
	{
		this.BaseDamage = 100;
		this.Spread = 0f;
		this.CalculateExtraParameters();
	}

	protected override void AnimateStatAmmo()
	{
	}

	protected override void ReloadAnimation()
	{
	}

	protected override void FireNow()
	{

		if (this.FireLeft)
		{
			this.AnimatorChange("FireLeft");
		}
		else
		{
			this.AnimatorChange("FireRight");
		}
		// The first swing is right-handed, since FireLeft starts false.
		this.FireLeft = !this.FireLeft;
	}

	protected override void ReloadIfEmpty()
	{
	}

	public void DealDamage()
	{
		this.GetLocalDirections();
		if (this.SpherecastShot())
		{
			StatisticsManager.GetInstance().Hits++;

			this.MuzzleFlashShow(null);
			this.MuzzleFlashShow(null);
			this.MuzzleFlashShow(null);

		}
	}
}
