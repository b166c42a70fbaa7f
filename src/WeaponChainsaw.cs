/*
 * Keeps its smoke, chain, animator and idle sound running from Init and raycasts for a hit each
 * time FireNow runs. Ammo is fixed at one round in a one-round clip with no collectable type, and
 * nothing here spends it, so a reload does no work. The animated flag links FireNow to
 * AnimationDone: a new swing animation and shot sound start only after the previous swing has been
 * reported finished.
 */
using UnityEngine;

public class WeaponChainsaw : Weapon
{

	
	public AudioSource idlesound;

	
	

	public ParticleSystem smoke;

	public ParticleSystem chain;

	public Transform Muzzle02;

	public Transform Muzzle03;

	private bool animated = false;

	protected override void LoadAmmoIntoClip(int count, int AmmoDecrement)
	{
	}

	protected override void Init()
	{
		this.smoke.Play();
		this.chain.Play();
		this.animator.Play();
		this.idlesound.Play();
		this.CollectableClipID = Weapon.AmmoType.None;
		this.Clip = 1;
		this.Ammo = 1;
		this.ClipSize = 1;
		this.MaxClips = 1;
	}

	public  override void CalculateWeaponParameters()
	{
		this.BaseDamage = 10;
		this.Spread = 0f;
		this.CalculateExtraParameters();
	}

	protected override void AnimateStatAmmo()
	{
	}

	protected override void ReloadAnimation()
	{
		this.ReloadEnd();
		this.ReloadDone();
	}

	protected override void FireNow()
	{
		// Without this gate every FireNow would restart the swing animation and sound, but the
		// raycast below still runs on each call.
		if (!this.animated)
		{
			this.animated = true;
			this.PlayRandomShotSound();
			switch (Utils.RandomRange(1, 3))
			{
			case 1:
				this.AnimatorChange("Fire01");
				break;
			case 2:
				this.AnimatorChange("Fire02");
				break;
			case 3:
				this.AnimatorChange("Fire03");
				break;
			}
		}
		this.GetLocalDirections();
		if (this.RaycastShot())
		{
			StatisticsManager.GetInstance().Hits++;

			// A hit shows three flashes: the default one and one at each extra muzzle.
			this.MuzzleFlashShow(null);
			this.MuzzleFlashShow(this.Muzzle02);
			this.MuzzleFlashShow(this.Muzzle03);
		}
	}

	protected override void ReloadIfEmpty()
	{
		if (this.Clip == 0 && !this.Reloading)
		{
			this.Reload();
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

	public void AnimationDone()
	{
		// Clearing the flag lets the next FireNow pick a new swing.
		this.AnimatorChange("IdleLoop");
		this.animated = false;
	}
}
