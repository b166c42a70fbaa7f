using UnityEngine;

/// <summary>
/// Thrown weapon: FireNow only starts the animation; ThrowProjectile spawns the object and spends
/// ammo.
/// </summary>
public class WeaponProjectile : Weapon
{
	public PhysicMaterial Projectile;

	public Transform Emitter;

	

	public AudioClip AmmoInSound;

	public AudioClip PullSound;


	/// <summary>
	/// Tops up a partly full clip to ClipSize and takes from Ammo no more than was loaded.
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

	protected override void Init()
	{
	}

	public override void CalculateWeaponParameters()
	{
		this.BaseDamage = 10;
		this.Spread = 0f;
		this.CalculateExtraParameters();
	}

	protected override void AnimateStatAmmo()
	{
		this.AnimatorChange("Fire");


	}

	protected override void ReloadAnimation()
	{
		this.AnimatorChange("ReloadEmpty");
	}

	/// <summary>
	/// No raycast or hit count; hits from the thrown object are not counted here.
	/// </summary>
	protected override void FireNow()
	{
		this.AnimateStatAmmo();
	}

	protected override void ReloadIfEmpty()
	{
		if (this.Clip == 0 && !this.Reloading)
		{
			this.Reload();
		}
	}

	/// <summary>
	/// Meant for an animation event; spawns one unit in front of the pivot along the camera's
	/// forward.
	/// </summary>
	public void ThrowProjectile()
	{
		
		EffectManager.GetInstance().InstantiateEffect(this.Projectile, this.Pivot.position + Camera.main.transform.forward, transform.forward, (Transform)null, 10f);
		this.PlayRandomShotSound();
		this.Clip--;
		StatisticsManager.GetInstance().Shots++;
		// Starts a reload straight after the last throw.
		this.ReloadIfEmpty();
		
	}

	


	/// <summary>
	/// Refills for free without a collectable type; otherwise takes a full clip or the remaining
	/// Ammo.
	/// </summary>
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

	public void PlayAmmoInSound()
	{
		this.PlaySound(this.AmmoInSound);
	}
	
	public void PlayPullSound()
	{
		this.PlaySound(this.PullSound);
	}

}
