using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Base of every weapon the player holds or the shop shows. Stats come from the weapon table
/// (Resources/Weapons.csv) by WeaponName or SKU; attachments and sight from the save data. Fire()
/// is the player's trigger: it keeps the fire rate, calls FireNow and starts a reload on an empty
/// clip. Reload() ends by time after ReloadTime through the weapon's ReloadDone, and the swing and
/// throw events (DealDamage, ThrowProjectile, AnimationDone) are raised by time as well, since
/// nothing else fires animation events.
/// </summary>
public abstract class Weapon : MonoBehaviour
{
	public enum AmmoType
	{
		None,
		Batteries,
		Medkits,
		Grenades,
		PistolAmmo,
		RifleAmmo,
		ShotgunAmmo,
		MashinegunAmmo,
		SMGAmmo,
		SniperAmmo,
		Arrows
	}

	public enum WeaponClassType
	{
		AssaultRifle,
		Shotgun,
		Mashinegun,
		SMG,
		Pistol,
		SniperRifle,
		Melee,
		Projectile,
		Attachment
	}

	public enum _Slot
	{
		LightWeapon,
		HeavyWeapon
	}

	public enum AttachmentType
	{
		Silencer,
		Laser,
		GrenadeLauncher
	}

	/// <summary>
	/// Saved per weapon as the int value, so the order must stay.
	/// </summary>
	public enum SightType
	{
		none,
		iron,
		optical,
		cp70301,
		pdp2st,
		acog,
		holo
	}

	[Serializable]
	public class Sight
	{
		public SightType Type;
		public Transform ZoomPivot;
		public GameObject SightObject;
	}

	[Serializable]
	public class Attachment
	{
		public AttachmentType Type;
		public GameObject AttachmentObject;
		/// <summary>
		/// Fitted on this weapon (from the save data, by LoadExtra).
		/// </summary>
		public bool Fitted;
	}

	/// <summary>
	/// Set from the weapon in hand: 10 plus its weight. HandBobbing bobs heavier weapons more.
	/// </summary>
	public static float AccuracyModifier = 10f;

	public string WeaponName;
	public IAPid GoogleIAPKey;
	public WeaponClassType WeaponClass;
	public _Slot Slot;
	public AmmoType CollectableClipID;
	public Sprite WeaponShopIcon;

	public int Clip;
	public int Ammo;
	public int ClipSize;
	public int MaxClips;

	public int BaseDamage;
	public float Spread;
	public float Caliber;
	public float ProjectileWeight;
	public float Range = 100f;
	/// <summary>
	/// Rounds per minute.
	/// </summary>
	public int FireRate;
	public float ReloadTime;
	public float Weight;

	public bool Reloading;
	public bool isFiring;

	public Transform Pivot;
	public Transform Muzzle;
	public GameObject MuzzleFlash;
	public Animation animator;
	public List<AudioClip> ShotSounds = new List<AudioClip>();

	public List<Attachment> Attachments = new List<Attachment>();
	public List<Sight> Sights = new List<Sight>();
	public Sight CurrentSight = new Sight();

	protected Vector3 ShotOrigin;
	protected Vector3 ShotForward;
	protected Vector3 ShotRight;
	protected Vector3 ShotUp;

	private float nextShotTime;

	/// <summary>
	/// Rays ignore the player, the gun models, grenades and the radar/UI layers.
	/// </summary>
	private const int ShotMask = ~((1 << Layers.IgnoreRaycast) | (1 << Layers.UI) | (1 << Layers.RadarUI) | (1 << Layers.UI3D) | (1 << Layers.Navigator) | (1 << Layers.Player) | (1 << Layers.Gun) | (1 << Layers.Grenade) | (1 << Layers.SpawnPoins) | (1 << Layers.SpawnArea));

	protected abstract void Init();

	protected abstract void ReloadAnimation();

	protected abstract void FireNow();

	protected abstract void LoadAmmoIntoClip(int count, int AmmoDecrement);

	protected abstract void ReloadIfEmpty();

	protected abstract void AnimateStatAmmo();

	public abstract void CalculateWeaponParameters();

	protected virtual int GetAdditionalPrice()
	{
		return 0;
	}

	protected virtual void OnAmmoCollected()
	{
	}

	private void Awake()
	{
		if (Pivot == null)
		{
			Pivot = transform;
		}
	}

	private void Start()
	{
		Init();
	}

	private void OnEnable()
	{
		AccuracyModifier = 10f + Weight;
	}

	private void OnDisable()
	{
		// A switch away drops a running reload and the pending shot events; the reload starts
		// again on the next trigger pull.
		Reloading = false;
		if (MuzzleFlash != null)
		{
			MuzzleFlash.SetActive(false);
		}
	}

	/// <summary>
	/// Reads this weapon's row of Resources/Weapons.csv (header: name, caliber, projectile weight,
	/// range, damage, class, RPM, clip size, clips, reload time, weight, SKU, description). The row
	/// matches by WeaponName or by SKU.
	/// </summary>
	public void LoadCSVData()
	{
		TextAsset table = Resources.Load<TextAsset>("Weapons");
		if (table == null)
		{
			Debug.LogWarning("Weapon table Resources/Weapons not found");
			return;
		}
		string[] lines = table.text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		// Line 0 is the header.
		for (int i = 1; i < lines.Length; i++)
		{
			string[] cells = lines[i].TrimEnd('\r').Split(new char[] { ',' }, 13);
			if (cells.Length < 12)
			{
				continue;
			}
			string name = cells[0].Trim();
			string sku = cells[11].Trim();
			if (name != WeaponName && sku != GoogleIAPKey.ToString())
			{
				continue;
			}
			WeaponName = name;
			Caliber = ParseFloat(cells[1]);
			ProjectileWeight = ParseFloat(cells[2]);
			Range = ParseFloat(cells[3]);
			BaseDamage = (int)ParseFloat(cells[4]);
			WeaponClass = (WeaponClassType)Enum.Parse(typeof(WeaponClassType), cells[5].Trim());
			FireRate = (int)ParseFloat(cells[6]);
			ClipSize = (int)ParseFloat(cells[7]);
			MaxClips = (int)ParseFloat(cells[8]);
			ReloadTime = ParseFloat(cells[9]);
			Weight = ParseFloat(cells[10]);
			GoogleIAPKey = (IAPid)Enum.Parse(typeof(IAPid), sku);
			return;
		}
		Debug.LogWarning("No weapon table row for " + WeaponName + " " + GoogleIAPKey);
	}

	private static float ParseFloat(string cell)
	{
		return float.Parse(cell.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Fits the sight and attachments saved for this weapon and shows their models.
	/// </summary>
	public void LoadExtra()
	{
		string id = GoogleIAPKey.ToString();
		int sight = PlayerBinaryDataManager.WeaponsData.GetSight(id);
		CurrentSight = Sights.Find(s => (int)s.Type == sight);
		if (CurrentSight == null)
		{
			CurrentSight = new Sight();
		}
		for (int i = 0; i < Sights.Count; i++)
		{
			if (Sights[i].SightObject != null)
			{
				// Without a fitted sight the weapon's first (base) sight shows.
				bool shown = CurrentSight.Type == SightType.none ? i == 0 : Sights[i] == CurrentSight;
				Sights[i].SightObject.SetActive(shown);
			}
		}
		for (int i = 0; i < Attachments.Count; i++)
		{
			switch (Attachments[i].Type)
			{
			case AttachmentType.Silencer:
				Attachments[i].Fitted = PlayerBinaryDataManager.WeaponsData.GetSilencer(id);
				break;
			case AttachmentType.Laser:
				Attachments[i].Fitted = PlayerBinaryDataManager.WeaponsData.GetLaser(id);
				break;
			case AttachmentType.GrenadeLauncher:
				Attachments[i].Fitted = PlayerBinaryDataManager.WeaponsData.GetGrenadeLaucher(id);
				break;
			}
			if (Attachments[i].AttachmentObject != null)
			{
				Attachments[i].AttachmentObject.SetActive(Attachments[i].Fitted);
			}
		}
	}

	/// <summary>
	/// Pistols, submachine guns and melee weapons go to the light slot, the rest to the heavy one.
	/// </summary>
	public void SetSlot()
	{
		switch (WeaponClass)
		{
		case WeaponClassType.Pistol:
		case WeaponClassType.SMG:
		case WeaponClassType.Melee:
			Slot = _Slot.LightWeapon;
			break;
		case WeaponClassType.Attachment:
			break;
		default:
			Slot = _Slot.HeavyWeapon;
			break;
		}
	}

	/// <summary>
	/// Fitted extras on top of the class formula: a silencer takes a tenth of the damage, a laser
	/// a third of the spread, a fitted scope a fifth.
	/// </summary>
	protected void CalculateExtraParameters()
	{
		for (int i = 0; i < Attachments.Count; i++)
		{
			if (!Attachments[i].Fitted)
			{
				continue;
			}
			if (Attachments[i].Type == AttachmentType.Silencer)
			{
				BaseDamage = Mathf.Max(1, (int)(BaseDamage * 0.9f));
			}
			if (Attachments[i].Type == AttachmentType.Laser)
			{
				Spread = Spread * 0.66f;
			}
		}
		if (CurrentSight != null && CurrentSight.Type != SightType.none)
		{
			Spread = Spread * 0.8f;
		}
	}

	/// <summary>
	/// The player's trigger. Returns whether a shot went off.
	/// </summary>
	public bool Fire()
	{
		if (!isActiveAndEnabled || Reloading)
		{
			return false;
		}
		if (Clip <= 0)
		{
			ReloadIfEmpty();
			return false;
		}
		if (Time.time < nextShotTime)
		{
			return false;
		}
		float interval = 60f / Mathf.Max(FireRate, 1);
		nextShotTime = Time.time + interval;
		isFiring = true;
		FireNow();
		// The shot is heard: idle and walking zombies within the weapon's range come to its origin.
		GetLocalDirections();
		NewAI.GetInstance().AddBeacon(ShotOrigin, Range);
		StartCoroutine(ShotEvents(interval));
		ReloadIfEmpty();
		return true;
	}

	/// <summary>
	/// Stands in for the fire animation's events: the hit or throw mid-swing, the end at the next
	/// shot. Weapons without such a method ignore them.
	/// </summary>
	private IEnumerator ShotEvents(float interval)
	{
		yield return new WaitForSeconds(Mathf.Min(interval * 0.5f, 0.3f));
		SendMessage("DealDamage", SendMessageOptions.DontRequireReceiver);
		SendMessage("ThrowProjectile", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(Mathf.Max(interval - Mathf.Min(interval * 0.5f, 0.3f), 0f));
		SendMessage("AnimationDone", SendMessageOptions.DontRequireReceiver);
		isFiring = false;
	}

	/// <summary>
	/// Starts a reload when the clip is not full and there is ammo to load (or the weapon needs
	/// none); it ends after ReloadTime through the weapon's ReloadDone.
	/// </summary>
	public void Reload()
	{
		if (Reloading || Clip >= ClipSize)
		{
			return;
		}
		if (CollectableClipID != AmmoType.None && Ammo <= 0)
		{
			return;
		}
		Reloading = true;
		ReloadAnimation();
		if (Reloading && isActiveAndEnabled)
		{
			StartCoroutine(ReloadByTime());
		}
	}

	private IEnumerator ReloadByTime()
	{
		yield return new WaitForSeconds(ReloadTime);
		if (Reloading)
		{
			SendMessage("ReloadDone", SendMessageOptions.DontRequireReceiver);
		}
		if (Reloading)
		{
			ReloadEnd();
		}
	}

	protected void ReloadEnd()
	{
		Reloading = false;
		AnimatorChange("Idle");
	}

	/// <summary>
	/// Called when ammo of this weapon's type was picked up.
	/// </summary>
	public void AmmoCollected()
	{
		OnAmmoCollected();
	}

	protected void AnimatorChange(string state)
	{
		if (animator != null)
		{
			animator.Play(state);
		}
	}

	/// <summary>
	/// Takes the shot's frame from the main camera (the player's eyes), or from the pivot without
	/// one.
	/// </summary>
	protected void GetLocalDirections()
	{
		Transform eye = Camera.main != null ? Camera.main.transform : (Pivot != null ? Pivot : transform);
		ShotOrigin = eye.position;
		ShotForward = eye.forward;
		ShotRight = eye.right;
		ShotUp = eye.up;
	}

	/// <summary>
	/// One ray along the view, turned by a random angle up to the spread (grown by recoil). What it
	/// hits gets the surface effect and a "Hit" with BaseDamage. True when a zombie part was hit.
	/// </summary>
	protected bool RaycastShot()
	{
		float angle = Spread * 0.05f + CharacterMoveAndLook.GetInstance().deltaFire * 0.02f;
		Vector3 direction = Quaternion.AngleAxis(Random.Range(-angle, angle), ShotUp) * Quaternion.AngleAxis(Random.Range(-angle, angle), ShotRight) * ShotForward;
		RaycastHit hit;
		if (!Physics.Raycast(ShotOrigin, direction, out hit, Range > 0f ? Range : 100f, ShotMask))
		{
			return false;
		}
		return ApplyHit(hit);
	}

	/// <summary>
	/// A short sphere sweep along the view, for swings.
	/// </summary>
	protected bool SpherecastShot()
	{
		RaycastHit hit;
		if (!Physics.SphereCast(ShotOrigin, 0.3f, ShotForward, out hit, Range > 0f ? Range : 2f, ShotMask))
		{
			return false;
		}
		return ApplyHit(hit);
	}

	private bool ApplyHit(RaycastHit hit)
	{
		EffectManager.GetInstance().InstantiateEffect(hit.collider.sharedMaterial, hit.point, hit.normal, hit.transform);
		bool zombie = IsLivingZombie(hit.collider);
		hit.collider.SendMessage("Hit", BaseDamage, SendMessageOptions.DontRequireReceiver);
		return zombie;
	}

	/// <summary>
	/// A hit zone of a zombie that still lives: a body keeps its zones for its corpse time.
	/// </summary>
	public static bool IsLivingZombie(Collider collider)
	{
		Zombie_Damager part = collider.GetComponent<Zombie_Damager>();
		return part != null && part.Agent.Health > 0;
	}

	/// <summary>
	/// Shows the flash at the given muzzle, or at the weapon's own one for null, for a moment.
	/// </summary>
	protected void MuzzleFlashShow(Transform muzzle)
	{
		if (MuzzleFlash == null)
		{
			return;
		}
		Transform at = muzzle != null ? muzzle : Muzzle;
		if (at != null)
		{
			MuzzleFlash.transform.position = at.position;
			MuzzleFlash.transform.rotation = at.rotation;
		}
		MuzzleFlash.SetActive(true);
		if (isActiveAndEnabled)
		{
			StartCoroutine(HideMuzzleFlash());
		}
	}

	private IEnumerator HideMuzzleFlash()
	{
		yield return new WaitForSeconds(0.05f);
		MuzzleFlash.SetActive(false);
	}

	protected void PlayRandomShotSound()
	{
		if (ShotSounds.Count > 0)
		{
			PlaySound(ShotSounds[Random.Range(0, ShotSounds.Count)]);
		}
	}

	protected void PlaySound(AudioClip clip)
	{
		Utils.PlayOneShot(gameObject, clip);
	}
}
