using System.Collections;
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
	/// A thrown grenade explodes after Fuse seconds and blows up the zombies within BlastRadius.
	/// </summary>
	public float Fuse = 1f;

	public float BlastRadius = 3f;


	/// <summary>
	/// Loads a partly full clip with no more than it lacks and takes from Ammo no more than was loaded.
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
		
		GameObject thrown = EffectManager.GetInstance().InstantiateEffect(this.Projectile, this.Pivot.position + Camera.main.transform.forward, transform.forward, null, 10f);
		// The hand is put away after the throw: the effect manager keeps the fuse burning.
		if (thrown != null && this.CollectableClipID == Weapon.AmmoType.Grenades)
		{
			EffectManager.GetInstance().StartCoroutine(this.Explode(thrown.transform));
		}
		this.PlayRandomShotSound();
		this.Clip--;
		StatisticsManager.GetInstance().Shots++;
		// Starts a reload straight after the last throw.
		this.ReloadIfEmpty();
		
	}

	

	private IEnumerator Explode(Transform grenade)
	{
		yield return new WaitForSeconds(this.Fuse);
		Vector3 position = grenade.position;
		foreach (Zombie_Damager part in FindObjectsOfType<Zombie_Damager>())
		{
			if ((part.transform.position - position).magnitude < this.BlastRadius)
			{
				part.SendMessage("Explosion", position, SendMessageOptions.DontRequireReceiver);
			}
		}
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
