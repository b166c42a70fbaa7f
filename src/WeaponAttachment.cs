/*
 * Subclasses Weapon with overrides that do nothing: initialization, parameter calculation, firing,
 * reloading and ammo animation are all empty, and the additional price is 0.
 */
using UnityEngine;

public class WeaponAttachment : Weapon {

    protected override void Init()
    {
    
    }

    public override void CalculateWeaponParameters()
    {
        
    }

    protected override void ReloadAnimation()
    {
        
    }
    protected override void FireNow()
    {
        
    }
    protected override void LoadAmmoIntoClip(int count, int AmmoDecrement)
    {
        
    }
    protected override void ReloadIfEmpty()
    {
        
    }
    protected override void AnimateStatAmmo()
    {
        
    }
    protected override int GetAdditionalPrice()
    {
        return 0;
    }
}
