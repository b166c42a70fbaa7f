/*
 * Serializable save record for one level: a completion flag, a star count and a list of checkpoint
 * snapshots. Each snapshot holds health, supplies, weapons with their ammo, and collected items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelData
{
    [Serializable]
    public class Checkpoint
    {
        /// <summary>
        /// A fresh checkpoint starts with ID -1, 100 health, 17 rounds in the light weapon's clip
        /// and no heavy ammo.
        /// </summary>
        public int CheckpointID = -1;
        public int Health = 100;
        public int Medkits = 0;
        public int Grenades = 0;
        public int Batteries = 0;
        public IAPid LightWeapon = IAPid.defaultLightWeapon;
        public int LightWeaponAmmoInClip = 17;
        public IAPid HeavyWeapon = IAPid.defaultHeavyWeapon;
        public int HeavyWeaponAmmoInClip = 0;
        public int HeavyWeaponAmmo = 0;
        public List<string> CollectedItems = new List<string>();

        public bool hasExtraWeapon;
        public IAPid ExtraWeapon;
        public int ExtraWeaponAmmoInClip;
        public int ExtraWeaponAmmo;
    }

    public bool isCompleted;
    public int Stars = -1;
    public List<Checkpoint> Checkpoints = new List<Checkpoint>();
}
