using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player, on the main camera: health, the weapon slots (light and heavy weapon from the save
/// data, then an extra weapon picked up from a crate), grenades and medkits from the save data,
/// and the flashlight. It listens to the HUD's game signals, registers with the zombies' AI, and
/// ends the level: on death (G_PlayerDie) the GameOver panel, on G_LevelComplete the level is saved
/// as complete with its XP and the LevelComplete (or, after the last level, EndGame) panel shows.
/// Weapon prefabs come from Resources/Weapons, found by their SKU (GoogleIAPKey).
/// </summary>
public class Agent_Human : AI_Agent
{
	[Serializable]
	public class WeaponSlot
	{
		public Weapon SlotWeapon;
	}

	public bool isInited;
	public bool isDead;
	public int BaseHealth = 100;

	public List<WeaponSlot> WeaponSlots = new List<WeaponSlot>();
	public int CurrentSlot;
	public Weapon_Flashlight Flashlight;
	public WeaponProjectile Grenade;

	/// <summary>
	/// Parent of the weapon models (the gun camera); this object when not set.
	/// </summary>
	public Transform WeaponHolder;

	/// <summary>
	/// Clips PlaySound finds by name ("Ammo_pickup", "Medkit_pickup", "Bell", "Dialogue", …).
	/// </summary>
	public List<AudioClip> Sounds = new List<AudioClip>();

	public Text HealthText;
	public Text AmmoText;
	public Text StatisticsText;

	private Weapon extraWeapon;
	private bool levelEnded;
	private bool throwing;
	private ISignals signals;

	public Weapon CurrentWeapon
	{
		get { return WeaponSlots.Count > 0 ? WeaponSlots[CurrentSlot].SlotWeapon : null; }
	}

	private void Start()
	{
		Health = BaseHealth;
		NewAI.GetInstance().RegisterHuman(gameObject);

		signals = Singleton<Dispather>.GetInstance().Signal;
		signals.AddListener(Signal.G_PlayerShoot, Shoot);
		signals.AddListener(Signal.G_Weapon_Next, NextWeapon);
		signals.AddListener(Signal.G_Weapon_Prev, PrevWeapon);
		signals.AddListener(Signal.G_Weapon_Reload, Reload);
		signals.AddListener(Signal.G_PlayerInteract, Interact);
		signals.AddListener(Signal.G_PlayerUseMedkit, UseMedkit);
		signals.AddListener(Signal.G_PlayerThrowGrenade, ThrowGrenade);
		signals.AddListener(Signal.G_PlayerFlashlight_Toggle, FlashlightToggle);
		signals.AddListener(Signal.G_PlayerAbortGame, AbortGame);
		signals.AddListener(Signal.G_PlayerDie, OnPlayerDie);
		signals.AddListener(Signal.G_LevelComplete, OnLevelComplete);

		AddSlot(PlayerBinaryDataManager.WeaponsData.LightWeapon, IAPid.defaultLightWeapon);
		AddSlot(PlayerBinaryDataManager.WeaponsData.HeavyWeapon, IAPid.defaultHeavyWeapon);
		Grenade = CreateWeapon(IAPid.defaultGrenade.ToString()) as WeaponProjectile;
		SelectSlot(WeaponSlots.Count - 1);

		GameSparksServices gs = Singleton<Dispather>.GetInstance().PlayerServices as GameSparksServices;
		if (gs != null)
		{
			gs.SendLevelStart();
		}
		isInited = true;
	}

	private void OnDestroy()
	{
		// The AI outlives the level: the player leaves its targets with the level's scene.
		NewAI ai = FindObjectOfType<NewAI>();
		if (ai != null)
		{
			ai.RemoveNeutralUnit(gameObject);
		}
		if (signals == null)
		{
			return;
		}
		signals.RemoveListener(Signal.G_PlayerShoot, Shoot);
		signals.RemoveListener(Signal.G_Weapon_Next, NextWeapon);
		signals.RemoveListener(Signal.G_Weapon_Prev, PrevWeapon);
		signals.RemoveListener(Signal.G_Weapon_Reload, Reload);
		signals.RemoveListener(Signal.G_PlayerInteract, Interact);
		signals.RemoveListener(Signal.G_PlayerUseMedkit, UseMedkit);
		signals.RemoveListener(Signal.G_PlayerThrowGrenade, ThrowGrenade);
		signals.RemoveListener(Signal.G_PlayerFlashlight_Toggle, FlashlightToggle);
		signals.RemoveListener(Signal.G_PlayerAbortGame, AbortGame);
		signals.RemoveListener(Signal.G_PlayerDie, OnPlayerDie);
		signals.RemoveListener(Signal.G_LevelComplete, OnLevelComplete);
	}

	/// <summary>
	/// With auto fire on, the weapon in hand fires by itself while a living zombie is in its range
	/// under the crosshair.
	/// </summary>
	private void Update()
	{
		if (isInited && !isDead && !levelEnded && PlayerBinaryDataManager.SettingsData.AutoFire && CurrentWeapon != null && !CurrentWeapon.Reloading)
		{
			RaycastHit hit;
			if (Physics.Raycast(transform.position, transform.forward, out hit, CurrentWeapon.Range, ~((1 << Layers.Player) | (1 << Layers.Gun) | (1 << Layers.IgnoreRaycast))) && hit.collider.gameObject.layer == Layers.Enemies && Weapon.IsLivingZombie(hit.collider))
			{
				CurrentWeapon.Fire();
			}
		}
		UpdateHUD();
	}

	#region Weapons
	private void AddSlot(string sku, IAPid fallback)
	{
		Weapon weapon = CreateWeapon(sku);
		if (weapon == null)
		{
			weapon = CreateWeapon(fallback.ToString());
		}
		WeaponSlot slot = new WeaponSlot();
		slot.SlotWeapon = weapon;
		WeaponSlots.Add(slot);
	}

	/// <summary>
	/// Puts a copy of the weapon prefab with this SKU into the hands, set up from the table and
	/// the save data, with a full clip and one clip in reserve, and hidden.
	/// </summary>
	private Weapon CreateWeapon(string sku)
	{
		UnityEngine.Object[] prefabs = Resources.LoadAll("Weapons");
		for (int i = 0; i < prefabs.Length; i++)
		{
			GameObject prefab = prefabs[i] as GameObject;
			if (prefab == null || prefab.GetComponent<Weapon>() == null || prefab.GetComponent<Weapon>().GoogleIAPKey.ToString() != sku)
			{
				continue;
			}
			GameObject instance = Instantiate(prefab);
			instance.name = prefab.name;
			instance.transform.SetParent(WeaponHolder != null ? WeaponHolder : transform, false);
			Weapon weapon = instance.GetComponent<Weapon>();
			weapon.LoadCSVData();
			weapon.LoadExtra();
			weapon.CalculateWeaponParameters();
			weapon.SetSlot();
			weapon.Clip = weapon.ClipSize;
			weapon.Ammo = weapon.CollectableClipID == Weapon.AmmoType.None ? 0 : weapon.ClipSize;
			instance.SetActive(false);
			return weapon;
		}
		Debug.LogWarning("No weapon prefab under Resources/Weapons for " + sku);
		return null;
	}

	private void SelectSlot(int index)
	{
		if (WeaponSlots.Count == 0 || throwing)
		{
			return;
		}
		ZoomControl zoom = FindObjectOfType<ZoomControl>();
		if (zoom != null)
		{
			zoom.ZoomOut();
		}
		if (CurrentWeapon != null)
		{
			CurrentWeapon.gameObject.SetActive(false);
		}
		CurrentSlot = (index + WeaponSlots.Count) % WeaponSlots.Count;
		if (CurrentWeapon == null)
		{
			return;
		}
		CurrentWeapon.gameObject.SetActive(true);
		if (zoom != null)
		{
			zoom.CurrentWeapon = CurrentWeapon;
		}
	}

	private void Shoot()
	{
		if (isDead || CurrentWeapon == null)
		{
			return;
		}
		CurrentWeapon.Fire();
	}

	private void NextWeapon()
	{
		SelectSlot(CurrentSlot + 1);
	}

	private void PrevWeapon()
	{
		SelectSlot(CurrentSlot - 1);
	}

	private void Reload()
	{
		if (CurrentWeapon == null)
		{
			return;
		}
		ZoomControl zoom = FindObjectOfType<ZoomControl>();
		if (zoom != null)
		{
			zoom.ZoomOut();
		}
		CurrentWeapon.Reload();
	}

	/// <summary>
	/// A weapon from a crate: a new one goes into the extra (third) slot in place of an earlier
	/// extra one; one already held is only taken in hand. Either way it is the one the crate's
	/// clips go to.
	/// </summary>
	public void AddExtraWeapon(string sku)
	{
		int held = WeaponSlots.FindIndex(s => s.SlotWeapon != null && s.SlotWeapon.GoogleIAPKey.ToString() == sku);
		if (held >= 0)
		{
			extraWeapon = WeaponSlots[held].SlotWeapon;
			SelectSlot(held);
			return;
		}
		Weapon weapon = CreateWeapon(sku);
		if (weapon == null)
		{
			return;
		}
		weapon.Ammo = 0;
		if (WeaponSlots.Count > 2)
		{
			if (CurrentSlot == WeaponSlots.Count - 1)
			{
				CurrentSlot = 0;
			}
			Destroy(WeaponSlots[WeaponSlots.Count - 1].SlotWeapon.gameObject);
			WeaponSlots.RemoveAt(WeaponSlots.Count - 1);
		}
		WeaponSlot slot = new WeaponSlot();
		slot.SlotWeapon = weapon;
		WeaponSlots.Add(slot);
		extraWeapon = weapon;
		SelectSlot(WeaponSlots.Count - 1);
	}

	public void AddExtraWeaponClip(int clips)
	{
		if (extraWeapon == null)
		{
			return;
		}
		AddAmmo(extraWeapon, clips * extraWeapon.ClipSize);
	}

	/// <summary>
	/// Reserve ammo is at most ClipSize × MaxClips.
	/// </summary>
	private static void AddAmmo(Weapon weapon, int rounds)
	{
		weapon.Ammo += rounds;
		if (weapon.MaxClips > 0)
		{
			weapon.Ammo = Mathf.Min(weapon.Ammo, weapon.ClipSize * weapon.MaxClips);
		}
		weapon.AmmoCollected();
	}

	/// <summary>
	/// A pickup of one clip of the given AmmoType: a medkit or a grenade (kept in the save data),
	/// a battery for the flashlight, or a clip for every held weapon that takes this ammo.
	/// </summary>
	public void CollectAmmo(int id)
	{
		Weapon.AmmoType type = (Weapon.AmmoType)id;
		GameSparksServices gs = Singleton<Dispather>.GetInstance().PlayerServices as GameSparksServices;
		switch (type)
		{
		case Weapon.AmmoType.Medkits:
			PlayerBinaryDataManager.WeaponsData.Medkits++;
			PlayerBinaryDataManager.SaveBinaryPrefs();
			if (gs != null)
			{
				gs.CollectMedkit();
			}
			signals.Dispatch(Signal.G_CollectMedkit);
			break;
		case Weapon.AmmoType.Grenades:
			PlayerBinaryDataManager.WeaponsData.Grenades++;
			PlayerBinaryDataManager.SaveBinaryPrefs();
			if (gs != null)
			{
				gs.CollectGrenade();
			}
			signals.Dispatch(Signal.G_CollectGrenades);
			break;
		case Weapon.AmmoType.Batteries:
			if (Flashlight != null)
			{
				AddAmmo(Flashlight, Flashlight.ClipSize);
			}
			signals.Dispatch(Signal.G_CollectBatteries);
			break;
		default:
			for (int i = 0; i < WeaponSlots.Count; i++)
			{
				Weapon weapon = WeaponSlots[i].SlotWeapon;
				if (weapon != null && weapon.CollectableClipID == type)
				{
					AddAmmo(weapon, weapon.ClipSize);
				}
			}
			signals.Dispatch(Signal.G_CollectAmmo);
			break;
		}
	}

	/// <summary>
	/// Takes the grenade in hand, throws it (one from the save data) and takes the weapon back.
	/// </summary>
	private void ThrowGrenade()
	{
		if (isDead || throwing || Grenade == null || PlayerBinaryDataManager.WeaponsData.Grenades <= 0)
		{
			return;
		}
		StartCoroutine(ThrowGrenadeIE());
	}

	private IEnumerator ThrowGrenadeIE()
	{
		throwing = true;
		PlayerBinaryDataManager.WeaponsData.Grenades--;
		PlayerBinaryDataManager.SaveBinaryPrefs();
		GameSparksServices gs = Singleton<Dispather>.GetInstance().PlayerServices as GameSparksServices;
		if (gs != null)
		{
			gs.UseGrenade();
		}
		if (CurrentWeapon != null)
		{
			CurrentWeapon.gameObject.SetActive(false);
		}
		Grenade.Clip = 1;
		Grenade.Ammo = 0;
		Grenade.gameObject.SetActive(true);
		// The grenade's Start runs before its first frame.
		yield return null;
		Grenade.Fire();
		while (Grenade.isFiring)
		{
			yield return null;
		}
		Grenade.gameObject.SetActive(false);
		if (CurrentWeapon != null)
		{
			CurrentWeapon.gameObject.SetActive(true);
		}
		throwing = false;
	}

	private void FlashlightToggle()
	{
		if (Flashlight == null)
		{
			return;
		}
		if (Flashlight.isFiring)
		{
			Flashlight.FlashlightOff();
		}
		else
		{
			Flashlight.FlashlightOn();
		}
	}
	#endregion

	/// <summary>
	/// Saves the player's kit as the level's newest checkpoint, the one Continue and a replay from
	/// the checkpoint give back: health, batteries, the weapons' clips and ammo, the extra weapon
	/// (the last slot), and the crates taken, which stay taken. Medkits and grenades are recorded
	/// as well; they stay in the save data.
	/// </summary>
	public void RecordCheckpoint()
	{
		LevelData.Checkpoint checkpoint = new LevelData.Checkpoint();
		checkpoint.Health = Health;
		checkpoint.Medkits = PlayerBinaryDataManager.WeaponsData.Medkits;
		checkpoint.Grenades = PlayerBinaryDataManager.WeaponsData.Grenades;
		// The charge and the batteries not yet put in, as much as the flashlight takes.
		checkpoint.Batteries = Mathf.Min(Flashlight.Clip + Flashlight.Ammo, Flashlight.ClipSize);
		checkpoint.LightWeapon = WeaponSlots[0].SlotWeapon.GoogleIAPKey;
		checkpoint.LightWeaponAmmoInClip = WeaponSlots[0].SlotWeapon.Clip;
		checkpoint.HeavyWeapon = WeaponSlots[1].SlotWeapon.GoogleIAPKey;
		checkpoint.HeavyWeaponAmmoInClip = WeaponSlots[1].SlotWeapon.Clip;
		checkpoint.HeavyWeaponAmmo = WeaponSlots[1].SlotWeapon.Ammo;
		checkpoint.hasExtraWeapon = WeaponSlots.Count > 2;
		if (checkpoint.hasExtraWeapon)
		{
			Weapon extra = WeaponSlots[WeaponSlots.Count - 1].SlotWeapon;
			checkpoint.ExtraWeapon = extra.GoogleIAPKey;
			checkpoint.ExtraWeaponAmmoInClip = extra.Clip;
			checkpoint.ExtraWeaponAmmo = extra.Ammo;
		}
		List<MonoBehaviour> crates = new List<MonoBehaviour>(Resources.FindObjectsOfTypeAll<AmmoCrate>());
		crates.AddRange(Resources.FindObjectsOfTypeAll<WeaponCrate>());
		foreach (MonoBehaviour crate in crates)
		{
			if (!crate.gameObject.activeSelf)
			{
				checkpoint.CollectedItems.Add(crate.name);
			}
		}

		string level = Levels_Manager.GetInstance().currentLevel.ID;
		LevelData data = PlayerBinaryDataManager.GetLevelData(level);
		data.Checkpoints.Add(checkpoint);
		PlayerBinaryDataManager.SetLevelData(level, data);
	}

	#region Health
	/// <summary>
	/// A medkit (from the save data) heals to full health.
	/// </summary>
	private void UseMedkit()
	{
		if (isDead || Health >= BaseHealth || PlayerBinaryDataManager.WeaponsData.Medkits <= 0)
		{
			return;
		}
		PlayerBinaryDataManager.WeaponsData.Medkits--;
		PlayerBinaryDataManager.SaveBinaryPrefs();
		Health = BaseHealth;
		PlaySound("Medkit_use");
		GameSparksServices gs = Singleton<Dispather>.GetInstance().PlayerServices as GameSparksServices;
		if (gs != null)
		{
			gs.UseMedkit();
		}
	}

	public override void TakeDamage(int damage)
	{
		if (isDead || levelEnded)
		{
			return;
		}
		base.TakeDamage(damage);
		if (Health <= 0)
		{
			Die();
		}
	}

	public override void Die()
	{
		if (isDead)
		{
			return;
		}
		isDead = true;
		signals.Dispatch(Signal.G_PlayerDie);
	}

	/// <summary>
	/// Giving up from the pause menu ends the level as a death.
	/// </summary>
	private void AbortGame()
	{
		if (isDead || levelEnded)
		{
			return;
		}
		Health = 0;
		Die();
	}
	#endregion

	#region Level end
	private void OnPlayerDie()
	{
		if (levelEnded)
		{
			return;
		}
		levelEnded = true;
		UIManager ui = FindObjectOfType<UIManager>();
		if (ui != null)
		{
			ShowEndPanel(ui, ui.GameOver);
		}
	}

	/// <summary>
	/// Saves the level as complete with stars (one, plus one for half health or more, plus one
	/// for half the shots hitting), adds the level's XP (100, 10 a kill, 5 a headshot), reports the
	/// statistics and shows LevelComplete, or EndGame after the last level of its kind.
	/// </summary>
	private void OnLevelComplete()
	{
		if (levelEnded || isDead)
		{
			return;
		}
		levelEnded = true;
		StatisticsManager stats = StatisticsManager.GetInstance();
		Levels_Manager levels = Levels_Manager.GetInstance();
		Levels_Manager.LevelInfo level = levels.currentLevel;

		LevelData data = PlayerBinaryDataManager.GetLevelData(level.ID);
		data.isCompleted = true;
		int stars = 1 + (Health * 2 >= BaseHealth ? 1 : 0) + (stats.Shots > 0 && stats.Hits * 2 >= stats.Shots ? 1 : 0);
		data.Stars = Mathf.Max(data.Stars, stars);
		PlayerBinaryDataManager.SetLevelData(level.ID, data);

		stats.XP += 100 + stats.Kills * 10 + stats.HeadShots * 5;
		PlayerBinaryDataManager.SaveBinaryPrefs();

		int index = levels.LevelDictionary.IndexOf(level);
		GameSparksServices gs = Singleton<Dispather>.GetInstance().PlayerServices as GameSparksServices;
		if (gs != null)
		{
			gs.SendLevelEnd(stats.Hits, (long)stats.time, stats.Bites, index + 1, stats.Kills, stats.Shots, Health, stats.ArmShots, stats.LegShots, stats.HeadShots);
		}

		bool last = levels.LevelDictionary.FindIndex(index + 1, query => query.isArena == level.isArena) < 0;
		UIManager ui = FindObjectOfType<UIManager>();
		if (ui != null)
		{
			ShowEndPanel(ui, last ? ui.EndGame : ui.LevelComplete);
		}
	}

	/// <summary>
	/// Hides the game's HUD, shows the panel with the statistics and stops time.
	/// </summary>
	private void ShowEndPanel(UIManager ui, GameObject panel)
	{
		if (CurrentWeapon != null)
		{
			CurrentWeapon.gameObject.SetActive(false);
		}
		Singleton<CharacterMoveAndLook>.GetInstance().enabled = false;
		ui.InGameUI.SetActive(false);
		ui.RadarUI.SetActive(false);
		ui.Pause.SetActive(false);
		ui.Settings.SetActive(false);
		panel.SetActive(true);
		ui.Statistics.SetActive(true);
		if (StatisticsText != null)
		{
			StatisticsManager stats = StatisticsManager.GetInstance();
			StatisticsText.text = "Kills " + stats.Kills + "\nShots " + stats.Shots + "\nHits " + stats.Hits
				+ "\nHeadshots " + stats.HeadShots + "\nBites " + stats.Bites + "\nTime " + (int)stats.time
				+ "\nXP " + stats.XP;
		}
		ui.FreezeTime();
	}
	#endregion

	private void UpdateHUD()
	{
		if (HealthText != null)
		{
			HealthText.text = Health.ToString();
		}
		if (AmmoText != null && CurrentWeapon != null)
		{
			AmmoText.text = CurrentWeapon.CollectableClipID == Weapon.AmmoType.None ? CurrentWeapon.Clip.ToString() : CurrentWeapon.Clip + "/" + CurrentWeapon.Ammo;
		}
	}

	private void Interact()
	{
		if (!isDead)
		{
			InteractionManager.GetInstance().Interact();
		}
	}

	/// <summary>
	/// Plays one of Sounds by its clip name; unknown names play nothing.
	/// </summary>
	public void PlaySound(string clipName)
	{
		Utils.PlayOneShot(gameObject, Sounds.Find(query => query != null && query.name == clipName));
	}
}
