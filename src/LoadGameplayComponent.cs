/*
 * Moves the game into gameplay once a Dispather exists. It loads the gameplay scene additively
 * while filling a loader bar, waits for the player agent on the main camera to initialise, and
 * restores its state from the last checkpoint. It then grounds the player and starts effects and
 * respawning. After a one-second pause it sets isLoaded, hides the loader, removes the menu
 * camera, reports the view and restores the sound volume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class LoadGameplayComponent : Singleton<LoadGameplayComponent>, IDestroyable
{
public bool isLoaded;
public GameObject PlayerGO;
public Transform PlayerTransform;
public Camera MainCamera;

private AsyncOperation LoadLevel;

/// <summary>
/// Удаляем камеру со сцены
/// </summary>
private void Awake()
{
	Destroy(GetComponent<Camera>());
}

/// <summary>
/// Проверяем наличие диспатачера и запускаем StartIE()
/// </summary>
private void Start()
{
	if (FindObjectOfType<Dispather>() == null)
	{
		return;
	}
				
	StartCoroutine(StartIE());
}

/// <summary>
/// Выставляет базовые значения через AsyncOperation и подгружает каждый компонент
/// </summary>
/// <returns></returns>
private IEnumerator StartIE()
    {
        LoadLevel = SceneManager.LoadSceneAsync("_MainGameplay", LoadSceneMode.Additive);
        float t = 0;
        while (!LoadLevel.isDone)
        {
            t += Time.deltaTime;
            // Shown progress is half the scene's load progress plus elapsed seconds, clamped to 1.
            // For example, progress 0.4 after 0.3 s shows 0.5, and the bar is full after one
            // second whatever the load state.
            PlayServices.GetInstance().ShowLoader(Mathf.Clamp(LoadLevel.progress * 0.5f + t, 0f, 1f));
            yield return null;
        }
        ScriptEditor.GetInstance().BinaryGameDatAsset = Levels_Manager.GetInstance().currentLevel.BinaryGameDatAsset;
        var reference = Camera.main.GetComponent<Agent_Human>();
        while (!reference.isInited) yield return null;
        LoadCheckpointData(ref reference);
        PlayServices.GetInstance().ShowLoader(1);
        PlayerGO = GameObject.FindGameObjectWithTag("Player");
        MainCamera = Camera.main;
        PlacePlayerOnGround();
        EffectManager.GetInstance();
        EffectManager.GetInstance().PrewarmEffects();
        Dispather.GetInstance().Respawner.Init();
        if (Levels_Manager.GetInstance().currentLevel.isArena)
        {
            Dispather.GetInstance().Respawner.ArenaOn();
            Dispather.GetInstance().Respawner.StartSpawn();
        }
        GC.Collect();
        yield return new WaitForSeconds(1);
        isLoaded = true;
        PlayServices.GetInstance().HideLoader();
        Destroy(GameObject.Find("MenuCamera"));
        Dispather.GetInstance().Analytics.SendView((Levels_Manager.GetInstance().currentLevel.isArena ? "Arena " : "Level ") + Levels_Manager.GetInstance().currentLevel.Name);
        // Starting a coroutine needs this component active and enabled, so otherwise the volume is
        // not restored.
        if (isActiveAndEnabled) StartCoroutine(FadeInAudio(PlayerBinaryDataManager.SettingsData.SoundLevel));
    }

    /// <summary>
    /// Reads the last entry of the level's checkpoint list, which must not be empty or indexing
    /// throws. Slots 0 and 1 keep stored clip counts only when their weapon key matches the stored
    /// one; otherwise they refill to clip size, and slot 1's reserve is also set to clip size.
    /// </summary>
    private static void LoadCheckpointData(ref Agent_Human reference)
    {
        var checkpoints = PlayerBinaryDataManager.GetLevelData(Levels_Manager.GetInstance().currentLevel.ID).Checkpoints;
        var lastCheckpoint = checkpoints[checkpoints.Count - 1];
        // A stored health of zero or less falls back to base health.
        reference.Health = lastCheckpoint.Health > 0 ? lastCheckpoint.Health : reference.BaseHealth;
        if (reference.WeaponSlots[0].SlotWeapon.GoogleIAPKey == lastCheckpoint.LightWeapon)
        {
            reference.WeaponSlots[0].SlotWeapon.Clip = lastCheckpoint.LightWeaponAmmoInClip;
        }
        else
        {
            reference.WeaponSlots[0].SlotWeapon.Clip = reference.WeaponSlots[0].SlotWeapon.ClipSize;
        }
        if (reference.WeaponSlots[1].SlotWeapon.GoogleIAPKey == lastCheckpoint.HeavyWeapon)
        {
            reference.WeaponSlots[1].SlotWeapon.Clip = lastCheckpoint.HeavyWeaponAmmoInClip;
            reference.WeaponSlots[1].SlotWeapon.Ammo = lastCheckpoint.HeavyWeaponAmmo;
        }
        else
        {
            reference.WeaponSlots[1].SlotWeapon.Clip = reference.WeaponSlots[1].SlotWeapon.ClipSize;
            reference.WeaponSlots[1].SlotWeapon.Ammo = reference.WeaponSlots[1].SlotWeapon.ClipSize;
        }
        reference.Flashlight.Clip = lastCheckpoint.Batteries;
        if (lastCheckpoint.hasExtraWeapon)
        {
            reference.AddExtraWeapon(lastCheckpoint.ExtraWeapon.ToString());
            reference.WeaponSlots[reference.WeaponSlots.Count - 1].SlotWeapon.Ammo = lastCheckpoint.ExtraWeaponAmmo;
            reference.WeaponSlots[reference.WeaponSlots.Count - 1].SlotWeapon.Clip = lastCheckpoint.ExtraWeaponAmmoInClip;
        }
        foreach (var check in lastCheckpoint.CollectedItems)
        {
            var find = GameObject.Find(check);
            // GameObject.Find only returns active objects, so names with no active match are
            // skipped.
            if (find != null) find.SetActive(false);
        }
    }

    private void PlacePlayerOnGround()
{
	PlayerTransform = PlayerGO.transform;
	//Один лучик
	var ray = new Ray(transform.position, Vector3.down);
	RaycastHit hit;
	Physics.Raycast(ray, out hit, 10f);
	var cc = PlayerGO.GetComponent<CharacterController>();
	// Lifts the controller so its capsule bottom rests on the hit point. With center (0,1,0),
	// height 2 and a hit at y 0, the position is 0 - 1 + 1 = 0, plus epsilon.
	Vector3 desiredPos = hit.point - cc.center + new Vector3(0f, cc.height / 2f + Mathf.Epsilon, 0f);
	PlayerTransform.position = desiredPos;
	PlayerTransform.rotation = transform.rotation;

}

private IEnumerator FadeInAudio(float volume)
{
	//Задержка для очистки улетевших значений
	var MixerGroup = new List<AudioMixerGroup>();
	MixerGroup.AddRange(Resources.FindObjectsOfTypeAll<AudioMixerGroup>());
	// Picks the mixer that owns the group named Master among all loaded mixer groups, then sets
	// its exposed Sounds parameter one frame later.
	var Mixer = MixerGroup.Find(query => query.name == "Master").audioMixer;

	yield return null;
	Mixer.SetFloat("Sounds", volume);
}
}
