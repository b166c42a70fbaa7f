/*
 * Serializable data record for one weapon: caliber and projectile figures, range, damage, class,
 * rate of fire, magazine counts, reload time, weight, store SKU and description, with no logic.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponItem
{
    public string Name;
    public string Country;
    public float Caliber;
    public float ProjectileWeight;
    public float Range;
    public float BaseDamage;
    public Weapon.WeaponClassType Type;
    public int RPM;
    public int ClipSize;
    public int ClipCount;
    public float ReloadTime;
    public float Weight;
    public IAPid SKU;
    public string Description;
}
