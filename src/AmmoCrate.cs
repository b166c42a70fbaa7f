/*
 * On a Player-tagged trigger entry, the crate messages the main camera to collect ammo and play a
 * pickup sound once per clip, then deactivates itself. That deactivation runs OnDisable, which in
 * arena levels schedules ShowBack to reactivate the crate after RespawnPeriod seconds.
 */
using UnityEngine;
public class AmmoCrate : MonoBehaviour {
    public Weapon.AmmoType AmmoID;
    public int ClipCount = 1;
    [Range(0, 120)]
    public float RespawnPeriod = 30;
    void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            for (int I = 0; I < ClipCount; I++) {
                Camera.main.SendMessage("CollectAmmo", (int)AmmoID);
                if (AmmoID == Weapon.AmmoType.Medkits)
                    Camera.main.SendMessage("PlaySound", "Medkit_pickup");
                else
                    Camera.main.SendMessage("PlaySound", "Ammo_pickup");
            }
            gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        Levels_Manager levelsManager = Levels_Manager.GetInstance();
        if (levelsManager == null)
        {
            return;
        }

        // A period of 0 fails the Epsilon test, so the crate stays hidden for good.
        if (RespawnPeriod > Mathf.Epsilon && Levels_Manager.GetInstance().currentLevel.isArena)
        {
            Invoke("ShowBack", RespawnPeriod);
        }
    }

    void ShowBack() {
        gameObject.SetActive(true);
    }
}
