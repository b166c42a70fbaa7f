/*
 * When the player enters the trigger, sends the weapon name and clip count to the main camera and
 * hides the crate. For one weapon id the crate stays and sends nothing.
 */
using UnityEngine;

public class WeaponCrate : MonoBehaviour
{
    public IAPid Weapon;
    public int AmmoClips;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if(Weapon==IAPid.weapon_mg_l86a1)
            {
                return;
            }
            Camera.main.SendMessage("AddExtraWeapon", Weapon.ToString());
            Camera.main.SendMessage("AddExtraWeaponClip", AmmoClips);
            gameObject.SetActive(false);
        }
    }
}
