/*
 * Kills whatever enters its trigger. Enemy-layer colliders carrying a Zombie_Damager are blown up,
 * and a player-layer collider sends TakeDamage 999 to the main camera's object, with no error if
 * that object has no receiver.
 */
using UnityEngine;

public class KillerTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Layers.Enemies)
        {
            Zombie_Damager component = other.GetComponent<Zombie_Damager>();
            if (component)
            {
                component.BlowIt();
            }
        }
        if (other.gameObject.layer == Layers.Player)
        {
            Camera.main.gameObject.SendMessage("TakeDamage", 999, SendMessageOptions.DontRequireReceiver);
        }
    }
}
